/// <summary>
/// Adds lines to the HUD log and raises them as events.
/// </summary>
public class LogManager : Manager<LogManager>
{
    public static void AddItem(string text, LogType type)
    {
        UIManager.Instance.log.LogItem(text);
        GameEventManager.LogItem(new LogItem(text, type));
    }
}
