using UnityEngine;

/// <summary>
/// Template for procedural planets: which prefab, and the ranges its scale and rotation period
/// are drawn from.
/// </summary>
public class ProceduralPlanet : ScriptableObject
{
    public string prefabName;
    public float minScale = 1f;
    public float maxScale = 1f;
    public float minRotationPeriod;
    public float maxRotationPeriod;

    /// <summary>
    /// PlanetData for the planet at position index on an orbit of orbitRadius around coreData,
    /// with its seed, scale, rotation period and place on the orbit drawn from random.
    /// </summary>
    public PersistentData GenerateOrbit(PersistentData coreData, int level, float orbitRadius, int index, System.Random random)
    {
        var data = new PlanetData();
        data.prefabName = prefabName;
        data.name = prefabName + " " + index;
        data.level = level;
        data.seed = random.Next();
        data.scale = UniverseGenerator.Range(minScale, maxScale, random);
        data.rotationPeriod = UniverseGenerator.Range(minRotationPeriod, maxRotationPeriod, random);

        float angle = UniverseGenerator.Range(0f, Mathf.PI * 2f, random);
        data.positionX = coreData.positionX + Mathf.Cos(angle) * orbitRadius;
        data.positionY = coreData.positionY;
        data.positionZ = coreData.positionZ + Mathf.Sin(angle) * orbitRadius;
        return data;
    }
}
