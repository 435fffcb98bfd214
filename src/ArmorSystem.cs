/*
 * Rebuilds armor after module changes: every module's armorRating is reset to the ship's ARMOR
 * stat, then each armor module adds its own armorRating to each module that
 * Shipbuilder.GetNeighbors returns around it.
 */
using System.Collections.Generic;

public class ArmorSystem : ShipSystem<ArmorModule>
{
    public override void RefreshModules(ICollection<ShipModule> moduleValues)
    {
        modules.Clear();

        int bonus = Ship.Stats.GetStatValue(Stat.ARMOR);

        foreach (ShipModule m in moduleValues)
        {
            m.Health.armorRating = bonus;

            ArmorModule sm = m as ArmorModule;
            if (sm != null)
            {
                modules.Add(sm);
            }
        }

        // Runs only after all the resets, so bonuses stack: a module beside two armor modules gets
        // both.
        foreach (ArmorModule am in modules)
        {
            List<ShipModule> neighbors = Shipbuilder.GetNeighbors(Ship, am.coordinates);
            foreach (ShipModule n in neighbors)
            {
                n.Health.armorRating += am.armorRating;
            }
        }
    }
}
