/*
 * Keeps the list of lore ids the player has learned, adding each id once, and saves and restores
 * it as a copied list.
 */
using System.Collections.Generic;

/// <summary>
/// The lore keys the player knows.
/// </summary>
public class LoreManager : Manager<LoreManager>, ISaveable<List<string>>
{
    private List<string> known = new List<string>();

    public static bool PlayerKnows(string loreId)
    {
        return Instance.known.Contains(loreId);
    }

    public static void TellPlayer(string loreId)
    {
        // Checked first so a repeated TellPlayer leaves a single entry.
        if (!Instance.known.Contains(loreId))
        {
            Instance.known.Add(loreId);
        }
    }

    public List<string> GetSaveData()
    {
        return new List<string>(known);
    }

    public void LoadFromData(List<string> d)
    {
        known = new List<string>(d);
    }
}
