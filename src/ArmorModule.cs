/// <summary>
/// Adds armorRating to the armour of each neighbouring module (see ArmorSystem).
/// </summary>
public class ArmorModule : ShipModule
{
    public int armorRating = 5;
}
