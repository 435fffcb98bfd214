/*
 * A single sector of a universe grid, whose child objects are its persistent contents.
 * LoadFromData copies location, level and spawn counters from a SectorData, clears the existing
 * children, and spawns each persistent through GameWorld.LoadPersistent under this transform.
 * GetSaveData walks the children back into a fresh SectorData. The sector ID is built lazily from
 * the universe and coordinates, and SuperCoordinates is in turn parsed from that ID.
 */
using UnityEngine;
using System;

public class GameSector : MonoBehaviour, ISaveable<SectorData>
{
    public int level;
    public string universe;
    public SectorCoordinates coord;

    [NonSerialized]
    private SuperCoordinates _center;

    [NonSerialized]
    public float lastSpawnCheck = 0f;

    [NonSerialized]
    public int wanderingEncounters = 0;

    [NonSerialized]
    private string _sectorId;
    public string SectorId {
        get {
            // The ID is cached on first read. For example, universe "alpha" with coord (3, -2)
            // gives "sector_alpha_3_-2", and that value is kept from then on.
            if (string.IsNullOrEmpty(_sectorId)) {
                _sectorId = string.Format("sector_{0}_{1}_{2}", universe, coord.x, coord.y);
            }
            return _sectorId;
        }
    }

    /// <summary>
    /// Uses the same format as SectorId and SectorData.SectorId, so IDs built from coordinates
    /// match live sectors.
    /// </summary>
    public static string GenerateSectorId(string universe, int ux, int uy) {
        return "sector_" + universe + "_" + ux + "_" + uy;
    }

    public SuperCoordinates SuperCoordinates {
        get {
            // Rebuilt from this sector's ID when it is missing or has an empty universe.
            if (_center == null || string.IsNullOrEmpty(_center.universe)) {
                _center = global::SuperCoordinates.FromSectorId(SectorId);
            }
            return _center;
        }
    }

    public bool HasInitialEncounter { get; set; }
    public string sectorPrefab { get => gameObject.name; }

    public void ClearSector() {
        foreach (Transform child in transform) {
            // Deactivating first hides the child at once, because Destroy only takes effect at the
            // end of the frame.
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
    }

    public void LoadFromData (SectorData data) {
        universe = data.universe;
        // The saved uz value maps to coord.y, mirroring GetSaveData.
        coord = new SectorCoordinates(data.ux, data.uz);
        level = data.level;
        wanderingEncounters = data.wanderingEncounters;
        lastSpawnCheck = data.lastSpawnCheck;
        
        // Children are cleared before spawning, so the loaded persistents replace the current
        // contents instead of adding to them.
        ClearSector();

        foreach (PersistentData persistentData in data.persistents) {
            PersistentObject instance = GameWorld.LoadPersistent(persistentData);
            // A persistent that fails to load is logged and skipped, and the rest still load.
            if (instance == null) {
                Debug.LogError("Failed to load persistent " + persistentData.name);
                continue;
            }
            instance.transform.parent = this.transform;
        }
    }

    public SectorData GetSaveData () {
        SectorData sectorData = new SectorData();
        sectorData.universe = universe;
        sectorData.ux = coord.x;
        sectorData.uz = coord.y;
        sectorData.sectorPrefab = gameObject.name;
        sectorData.level = level;
        sectorData.wanderingEncounters = wanderingEncounters;
        sectorData.lastSpawnCheck = lastSpawnCheck;

        // Children without a PersistentObject, dead ones, and ones with no prefab name are all
        // left out of the saved list.
        foreach (Transform child in transform) {
            PersistentObject persistentObject = child.GetComponent<PersistentObject>();
            if (persistentObject == null) {
                Debug.LogWarning("Child of Sector missing PersistentObject");
                continue;
            }
            if (!persistentObject.IsAlive) {
                continue;
            }
            PersistentData saveData = persistentObject.GetSaveData();
            if (string.IsNullOrEmpty(saveData.prefabName)) {
                Debug.LogWarning("Persistent Object failed to define prefab name");
                continue;
            }
            sectorData.persistents.Add(persistentObject.GetSaveData());
        }
        return sectorData;
    }
}
