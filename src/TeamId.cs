/// <summary>
/// Lua scripts pass these names to Enum.Parse, so they are script-visible.
/// </summary>
public enum TeamId
{
    PLAYER,
    ALIEN,
    RAIDER,
    STATION,
}
