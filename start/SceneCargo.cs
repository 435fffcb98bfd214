/*
 * Builds the drop prefabs and places copies of them near the player ship. BuildDropPrefabs runs
 * inside BuildShips, before the player ship is made, so the cargo module's Dropper can take
 * ResourceDropPrefab. BuildCargo runs after BuildShips, so both prefab fields are already set when
 * PlaceDrop copies them. Each placed drop goes under GameManager's transients root, which
 * BuildManagers made first.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drops and their pickup: the drop prefabs, the pooled tractor beam, a few drops near the player
/// ship, the HUD log and the resource HUD.
/// </summary>
public static partial class Scene
{
    public static ResourceDrop ResourceDropPrefab;
    public static PowerUpDrop PowerUpDropPrefab;

    static void BuildDropPrefabs()
    {
        ResourceDropPrefab = DropPrefab<ResourceDrop>("Titanium Drop");
        ResourceDropPrefab.commodity = Commodity.TITANIUM;
        ResourceDropPrefab.minAmount = 5;
        ResourceDropPrefab.maxAmount = 20;

        // The power-up is a prefab of its own under Prefabs, and the drop only points to it.
        ShipPowerUp powerUp = Prefab("Turbo Power-Up").AddComponent<ShipPowerUp>();
        powerUp.stat = Stat.TURBO_BOOST;
        powerUp.amount = 100;
        powerUp.duration = 20f;
        PowerUpDropPrefab = DropPrefab<PowerUpDrop>("Turbo Drop");
        PowerUpDropPrefab.powerUpPrefab = powerUp;
    }

    static T DropPrefab<T>(string name) where T : Drop
    {
        GameObject go = Prefab(name);
        go.layer = LayerMask.NameToLayer("Drop");
        go.AddComponent<SphereCollider>().radius = 1f;
        go.AddComponent<Rigidbody>().drag = 1f;
        return go.AddComponent<T>();
    }

    static partial void BuildCargo()
    {
        GameObject beam = Prefab("Tractor Beam");
        beam.AddComponent<TractorBeam>();
        RootOf<PoolingManager>().prefabs.Add(beam);

        PlaceDrop(ResourceDropPrefab, "Titanium Drop 1", new Vector3(12, 0, -140));
        // The gold drop is a copy of the titanium prefab with only the copy's commodity changed,
        // so the prefab itself stays titanium.
        ResourceDrop gold = PlaceDrop(ResourceDropPrefab, "Gold Drop 1", new Vector3(-15, 0, -160));
        gold.commodity = Commodity.GOLD;
        PlaceDrop(PowerUpDropPrefab, "Turbo Drop 1", new Vector3(0, 0, -125));
        // DevUtil was made as a root in BuildHud, so RootOf finds it here.
        RootOf<DevUtil>().testSpawn = ResourceDropPrefab.gameObject;

        UILog log = UI<UILog>("Log", Hud, 400, 150);
        log.text = UI<Text>("Log Text", log.transform, 400, 150);
        Ui.log = log;

        ResourceHud resources = UI<ResourceHud>("Resource HUD", Hud, 300, 40);
        resources.crewText = UI<TextMeshProUGUI>("Crew Count", resources.transform);
        resources.missileIcon = UI<Image>("Missile Icon", resources.transform, 30, 30);
        resources.missileText = UI<TextMeshProUGUI>("Missile Count", resources.transform);
    }

    static T PlaceDrop<T>(T prefab, string name, Vector3 position) where T : Drop
    {
        // The prefab sits under the inactive Prefabs root, and the copy lands under the still
        // inactive Transients root, so it wakes with the other roots at the end of Build.
        T drop = Object.Instantiate(prefab, RootOf<GameManager>().transients);
        drop.name = name;
        drop.transform.position = position;
        return drop;
    }
}
