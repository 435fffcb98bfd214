using UnityEngine;
using System;
using System.Collections.Generic;

/*
 * NOTE - to anyone needing to change this - now that save games are in use, any
 *        changes to this structure will require a save game migration process!
 */

[System.Serializable]
public class GameData {

    public GameData () {

    }

    public string saveName;
    public bool saved = false;

    /*
     * Meta-data for the game version and save record
     */
    public string gameVersion;
    public long saveTimestamp;

    /*
     * Sector universe data, including player sector and permanent persistents
     */
    public float gameTime;
    public PlayerData playerData = new PlayerData();

    public List<SectorData> sectors = new List<SectorData>();
    
    /// <summary>
    /// Not serialized as a private field, and null until RegisterPermanents runs, so calling
    /// GetPermanent before that throws.
    /// </summary>
    private Dictionary<string, PersistentData> permanentLookUp;

    /*
     *  Tech is an unlocked state of progression that recurs across sectors.
     */
    public TechnologyData technologyData = new TechnologyData();
    public List<string> loreData = new List<string>();

    public MissionManagerData missionManagerData = new MissionManagerData();
    public List<InteractionData> interactionData = new List<InteractionData>();
    public TeamData teamData = new TeamData();

    public void SetTimestamp () {
        // Local time, counted in 100-nanosecond ticks.
        saveTimestamp = DateTime.Now.Ticks;
    }

    /// <summary>
    /// Rebuilt from scratch on every call. With duplicate ids the first permanent found wins and
    /// later ones are skipped.
    /// </summary>
    public void RegisterPermanents () {
        permanentLookUp = new Dictionary<string, PersistentData>();
        foreach (SectorData sectorData in sectors) {
            foreach (PersistentData persistentData in sectorData.persistents) {
                if (persistentData.permanent) {
                    if (permanentLookUp.ContainsKey(persistentData.persistentId)) {
                        /*
                         * Although can validate the uniqueness of persistent ids in the editor sometimes
                         * when the game is played in editor secondary persitents are added when play mode
                         * is entered.
                         */
                        Debug.LogWarning("Duplicate persistent in permanent lookup: " + persistentData.persistentId);
                        continue;
                    }
                    permanentLookUp[persistentData.persistentId] = persistentData;
                }
            }
        }
    }

    /// <summary>
    /// Returns null for an unknown id. A null id makes the dictionary throw.
    /// </summary>
    public PersistentData GetPermanent (string persistentId) {
        PersistentData persistentData;
        permanentLookUp.TryGetValue(persistentId, out persistentData);
        if (persistentData == null) {
            Debug.LogWarning("Unable to find '" + persistentId + "' in lookup");
        }
        return persistentData;
    }

    /// <summary>
    /// With duplicate ids the last match is replaced and earlier ones stay. An unknown id is
    /// appended.
    /// </summary>
    public void SetSectorData (SectorData sectorData) {
        int requiredIndex = -1;
        for (int i = 0; i < sectors.Count; i++) {
            SectorData otherData = sectors[i];
            if (otherData.SectorId == sectorData.SectorId) {
                if (requiredIndex >= 0) {
                    Debug.LogWarning("Duplicate sector scenes found.");
                }
                requiredIndex = i;
            }
        }
        if (requiredIndex >= 0) {
            sectors[requiredIndex] = sectorData;
        } else {
            sectors.Add(sectorData);
        }
    }

    /// <summary>
    /// Linear scan that returns the first sector with the id, or null when none matches.
    /// </summary>
    public SectorData GetSectorData(string sectorId) {
        foreach (SectorData sectorData in sectors) {
            if (sectorData.SectorId == sectorId) {
                return sectorData;
            }
        }
        return null;
    }
}
