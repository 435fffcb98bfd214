/// <summary>
/// Declared in the global namespace, so it takes the place of UnityEngine.LogType in the game's
/// files.
/// </summary>
public enum LogType
{
    STATION,
}
