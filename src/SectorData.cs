/*
 * Serializable save record for one sector: its location, level, spawn bookkeeping and persistent
 * objects. SectorId derives the sector's lookup key from universe, ux and uz.
 */
using UnityEngine;

using System.Collections.Generic;

[System.Serializable]
public class SectorData {

    public string universe;
    public int ux;
    public int uz;
    public string sectorPrefab;
    public int level = 0;

    public bool initialSpawn = false;
    public float lastSpawnCheck = 0f;
    public int wanderingEncounters = 0;

    public string SectorId { get { return string.Format("sector_{0}_{1}_{2}", universe, ux, uz); } }

    public List<PersistentData> persistents = new List<PersistentData>();
}
