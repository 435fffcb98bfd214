/*
 * Adds a second sector and places a star and a gas giant in it. Each object gets a persistent id
 * built from the sector's SectorId with its own suffix and a prefab name, and is then saved with
 * SavePrefab. The planet gets a scaled visual and an atmosphere renderer with their own shader
 * materials, plus a PlanetInteractable whose scan effect is a separate prefab.
 */
using UnityEngine;

/// <summary>
/// The world's part of the scene: a second sector beside the home one, with a star and a planet.
/// </summary>
public static partial class Scene
{
    static partial void BuildWorld()
    {
        GameSector sector = Sector("home", 1, 0);

        Star star = Child<Star>("Far Star", sector.transform);
        // The "_star" and "_planet" suffixes keep the two ids in this sector distinct.
        star.persistentId = sector.SectorId + "_star";
        star.prefabName = "Far Star";
        star.planetLight = Child<Light>("Star Light", star.transform);
        star.planetLight.range = 2000;
        SavePrefab(star.gameObject);

        GasGiantPlanet planet = Child<GasGiantPlanet>("Far Planet", sector.transform);
        planet.transform.position = new Vector3(600, 0, 300);
        planet.persistentId = sector.SectorId + "_planet";
        planet.prefabName = "Far Planet";
        planet.seed = 7;
        planet.rotationPeriod = 60;
        planet.axis = Vector3.up;
        planet.upperAtmosphere = new Gradient();
        planet.lowerAtmosphere = new Gradient();
        planet.visual = Child<MeshRenderer>("Visual", planet.transform).transform;
        planet.visual.localScale = new Vector3(100, 100, 100);
        // visual holds only the Transform, so GetComponent fetches the MeshRenderer that was
        // created with it.
        planet.visual.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Gas Giant"));
        planet.atmosphereRenderer = Child<MeshRenderer>("Atmosphere", planet.transform);
        planet.atmosphereRenderer.sharedMaterial = new Material(Shader.Find("Atmosphere"));
        PlanetInteractable interactable = planet.gameObject.AddComponent<PlanetInteractable>();
        interactable.displayName = "Far Planet";
        interactable.radius = 150;
        // The scan effect is a separate prefab with its own MeshRenderer and a Scan-shader
        // material.
        interactable.scanEffectPrefab = Prefab("Far Scan Effect").AddComponent<ScanEffect>();
        interactable.scanEffectPrefab.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Scan"));
        SavePrefab(planet.gameObject);
    }
}
