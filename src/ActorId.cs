/// <summary>
/// Enumerates actors; NONE comes first, so it is the default value.
/// </summary>
public enum ActorId
{
    NONE,
    STATION,
    ALIEN,
}
