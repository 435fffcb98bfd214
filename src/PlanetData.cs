/*
 * Serializable save record for one planet; Planet fills it in GetSaveData and reads it back in
 * LoadFromData.
 */
using System;

[Serializable]
public class PlanetData : PersistentData
{
    public int seed;
    public float scale;
    public float rotationPeriod;
    public int level;
    public string anomaly;
    public PlanetInteractable.PlanetInteractionState state;

    public bool scanned = false;
    public bool surveyed = false;
    public bool incomplete = false;
}
