/// <summary>
/// A line of the HUD log, raised through GameEventManager.LogItem.
/// </summary>
public class LogItem
{
    public string text;
    public LogType type;

    public LogItem(string text, LogType type)
    {
        this.text = text;
        this.type = type;
    }
}
