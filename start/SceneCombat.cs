/*
 * Builds the weapon prefabs first, then the warp nexus and the raider that use them, and then
 * changes ships that earlier Build methods made. It reads PlayerShip and AlienShip, so it must run
 * after BuildShips and BuildDialogue, and Build calls it after both. The projectile, missile and
 * fighter prefabs go to the raider's modules. The warp-out prefab goes into PoolingManager's list,
 * and the visualiser goes to TeamManager.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Combat: a raider with turrets, a missile module and a fighter bay patrolling far ahead of the
/// player near a warp nexus, the alien ship's AI, and the weapon, warp-out and visualiser prefabs.
/// </summary>
public static partial class Scene
{
    public static Ship RaiderShip;
    public static WarpNexus Nexus;

    static partial void BuildCombat()
    {
        GameObject projectile = ProjectilePrefab();
        // The blast is handed to MissilePrefab as the object a missile turns into when it
        // detonates.
        GameObject blast = Effect("Missile Blast");
        blast.AddComponent<Rigidbody>();
        blast.AddComponent<AOEBurst>().radius = 20f;
        GameObject missile = MissilePrefab(blast);
        Fighter fighter = FighterPrefab();
        GameObject warpOut = Prefab("AI Warp Out");
        warpOut.AddComponent<AIWarpOut>();
        RootOf<PoolingManager>().prefabs.Add(warpOut);
        RootOf<TeamManager>().aiVisualizerPrefab = VisualizerPrefab();

        // HomeSector is an inactive root, so the nexus wakes with the scene.
        Nexus = Child<WarpNexus>("Warp Nexus", HomeSector.transform);
        Nexus.transform.position = new Vector3(150, 0, 1250);
        // The nexus gets a fixed id and prefab name, and SavePrefab below puts a copy of it into
        // GameWorld's prefab list at the end of Build.
        Nexus.persistentId = "warp_nexus_home";
        Nexus.prefabName = "Warp Nexus";
        Nexus.gameObject.AddComponent<Visible>();
        SavePrefab(Nexus.gameObject);

        // Only the command module is passed, so MakeShip puts just the core at the origin and sets
        // persistentId to "raider". The modules below are placed by hand.
        RaiderShip = MakeShip("Raider", HomeSector.transform, TeamId.RAIDER, new Vector3(0, 0, 1100), typeof(CommandModule));
        // This replaces the 500 energy production that MakeShip gives every ship.
        RaiderShip.GetComponent<ShipStats>().baseValues[Stat.ENERGY_PRODUCTION_100] = 1500;
        RaiderShip.GetComponent<ShipCommodities>().startingResources.Add(new CommodityQuantity(Commodity.MISSILES, 2));
        // Side 1 and then -1 put turrets at axial (1, 0) and (-1, 0) and engines at (1, -1) and
        // (-1, -1). The launcher goes at (0, 1) and the bay at (0, -1).
        foreach (int side in new[] { 1, -1 })
        {
            TurretModule turret = AddModule<TurretModule>(RaiderShip, side, 0);
            turret.projectilePrefab = projectile;
            turret.threat = 5;
            AddModule<EngineModule>(RaiderShip, side, -1).thrust = 150;
        }
        MissileModule launcher = AddModule<MissileModule>(RaiderShip, 0, 1);
        launcher.missilePrefab = missile;
        launcher.threat = 10;
        FighterModule bay = AddModule<FighterModule>(RaiderShip, 0, -1);
        bay.fighterPrefab = fighter;
        bay.threat = 10;
        // The AI is added after all the modules are in place.
        ShipAI raider = RaiderShip.gameObject.AddComponent<ShipAI>();
        raider.homesickFactor = 0.25f;
        raider.topSpeed = 30f;
        SavePrefab(RaiderShip.gameObject);

        // The player's missile launcher is its one weapon, so it is what the raider's turrets see
        // as a threat.
        PlayerShip.GetComponentInChildren<MissileModule>(true).threat = 10;
        // The alien's AI flies it at the player's engine thrust.
        foreach (EngineModule engine in AlienShip.GetComponentsInChildren<EngineModule>(true))
        {
            engine.thrust = 150;
        }
        // It patrols slowly, so it stays near where the player meets it.
        AlienShip.gameObject.AddComponent<ShipAI>().topSpeed = 5f;
    }

    static GameObject ProjectilePrefab()
    {
        // A projectile has no Rigidbody and no Health. It is a pooled bolt with an owner, a
        // collider, a light, a trail and an impact flash.
        GameObject go = Prefab("Projectile");
        go.layer = LayerMask.NameToLayer("Projectile");
        go.AddComponent<PooledObject>();
        go.AddComponent<Owner>();
        go.AddComponent<SphereCollider>().radius = 1f;
        SimpleProjectile shot = go.AddComponent<SimpleProjectile>();
        shot.visual = Child<MeshRenderer>("Bolt", go.transform);
        // Each call makes a new material, so the bolt's tint is set on a material of its own.
        shot.visual.sharedMaterial = new Material(Shader.Find("Bolt"));
        shot.visual.sharedMaterial.SetColor("_TintColor", new Color(1f, 0.5f, 0.2f, 1f));
        shot._light = go.AddComponent<Light>();
        shot.trail = Child<TrailRenderer>("Trail", go.transform);
        shot.trail.time = 0.2f;
        // The impact flash is an Effect prefab with a Rigidbody added, like the missile blast.
        shot.impactEffect = Effect("Projectile Impact");
        shot.impactEffect.AddComponent<Rigidbody>();
        return go;
    }

    static GameObject MissilePrefab(GameObject blast)
    {
        // The missile is a Craft on the Missile layer, so it has Health and can be shot down like
        // a fighter.
        GameObject go = Craft("Missile", "Missile");
        go.AddComponent<PooledObject>();
        // The drone flies at 80 and turns at 120. The missile's detonateRange of 5 sets when the
        // blast is spawned.
        Drone drone = go.AddComponent<Drone>();
        drone.speed = 80f;
        drone.turnRate = 120f;
        Missile missile = go.AddComponent<Missile>();
        missile.detonateRange = 5f;
        missile.detonatePrefab = blast;
        return go;
    }

    static Fighter FighterPrefab()
    {
        // The fighter sits on the Ship layer. Only its drone speed is set, so its turn rate stays
        // at the component's default.
        GameObject go = Craft("Fighter", "Ship");
        go.AddComponent<Drone>().speed = 40f;
        return go.AddComponent<Fighter>();
    }

    /// <summary>
    /// A small craft prefab that can be seen, hit and flown: owner, body, collider and 10 hit points.
    /// </summary>
    static GameObject Craft(string name, string layer)
    {
        GameObject go = Prefab(name);
        go.layer = LayerMask.NameToLayer(layer);
        go.AddComponent<Owner>();
        go.AddComponent<Visible>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<SphereCollider>().radius = 1f;
        Health health = go.AddComponent<Health>();
        // Both values are set to 10, so the craft starts at full health.
        health.maxHitPoints = 10;
        health.hitPoints = 10;
        return go;
    }

    static AIVisualizer VisualizerPrefab()
    {
        // The command texts are UI objects with RectTransforms under a plain visualiser object,
        // and each gets its own size.
        AIVisualizer visualizer = Prefab("AI Visualizer").AddComponent<AIVisualizer>();
        visualizer.intercept = Child<VectorVisualizer>("Intercept", visualizer.transform);
        visualizer.avoidance = Child<VectorVisualizer>("Avoidance", visualizer.transform);
        visualizer.steering = Child<VectorVisualizer>("Steering", visualizer.transform);
        visualizer.commandText = UI<TextMeshProUGUI>("AI Command", visualizer.transform, 300, 60);
        visualizer.commandValues = UI<TextMeshProUGUI>("AI Command Values", visualizer.transform, 300, 200);
        return visualizer;
    }
}
