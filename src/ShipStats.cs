using System.Collections.Generic;
using Sirenix.OdinInspector;

/// <summary>
/// A ship's stats: each is its base value plus what every added modifier that lists it gives.
/// </summary>
public class ShipStats : SerializedMonoBehaviour
{
    public Dictionary<Stat, int> baseValues = new Dictionary<Stat, int>();

    private List<IStatModifier> modifiers = new List<IStatModifier>();

    public int GetStatValue(Stat stat)
    {
        int value;
        baseValues.TryGetValue(stat, out value);
        foreach (IStatModifier modifier in modifiers)
        {
            if (modifier.GetModifies().Contains(stat))
            {
                value += modifier.GetModifier(stat);
            }
        }
        return value;
    }

    public void AddStatModifier(IStatModifier modifier)
    {
        modifiers.Add(modifier);
    }

    public void RemoveStatModifier(IStatModifier modifier)
    {
        modifiers.Remove(modifier);
    }
}
