/// <summary>
/// The choices a new game starts with.
/// </summary>
public class GameStartPrefs
{
}
