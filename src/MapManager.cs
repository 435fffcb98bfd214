using UnityEngine;

/// <summary>
/// Loads saved sectors into the scene's sectors.
/// </summary>
public class MapManager : Manager<MapManager>
{
    /// <summary>
    /// Each saved sector is loaded into the GameSector with its id; saved sectors the scene lacks
    /// are skipped with a warning.
    /// </summary>
    public static void LoadFromGameData(GameData data)
    {
        foreach (SectorData sectorData in data.sectors)
        {
            GameSector sector = GameWorld.GetSector(sectorData.SectorId);
            if (sector == null)
            {
                Debug.LogWarning("No sector " + sectorData.SectorId + " in the scene");
                continue;
            }
            sector.LoadFromData(sectorData);
        }
    }
}
