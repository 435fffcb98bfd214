/*
 * Asset describing a planet anomaly: what a scan reveals, whether a surface survey is possible,
 * and an image for the survey panel. Id prefixes the asset name, and IsValidForPlanet rejects
 * planets that already carry an anomaly.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Planet Anomaly", menuName = "Planet Anomaly")]
public class PlanetAnomaly : ScriptableObject {
    public Discovery scanDiscovery;

    public bool procedural = true;

    public int minOccurrences = 1;

    public int maxOccurrences = 1;

    public bool surfaceEncounter;

    public Sprite image;

    public string Id {
        get {
            return "ANOMALY::" + name;
        }
    }

    public bool IsValidForPlanet(PlanetData planetData, Planet planetPrefab) {
        if (!string.IsNullOrEmpty(planetData.anomaly)) {
            return false;
        }

        return true;
    }
}
