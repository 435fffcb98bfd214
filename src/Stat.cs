/// <summary>
/// Lua scripts pass these names to Enum.Parse (GetStat), so they are script-visible.
/// </summary>
public enum Stat
{
    ARMOR,
    DROP_PICKUP_RANGE,
    DETECTION_RANGE,
    INERTIA_DAMPING,
    TURBO_BOOST,
    MISSILES_DAMAGE,
    MISSILES_RANGE,
    MISSILES_MAX,
    ENERGY_PRODUCTION_100,
    ENERGY_RESERVES,
    ENERGY_SOLAR,
    MAX_CREW,
}
