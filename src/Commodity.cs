/// <summary>
/// Lua scripts pass these names to Enum.Parse (Give, Take, GetResources), so they are
/// script-visible.
/// </summary>
public enum Commodity
{
    ADAMANTINE,
    CHIRALITE,
    COBALT_60,
    CREW,
    FOOD,
    FUEL,
    GOLD,
    MISSILES,
    NEUTRONIUM,
    PLATINUM,
    RESEARCH_POINTS,
    TITANIUM,
    YTTRIUM,
}
