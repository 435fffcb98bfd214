using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ships, the star and the pooled effects of module break-up. MakeShip builds a ship the way its
/// prefab would be laid out; build it under an inactive parent (a sector before the scene wakes,
/// or Scene.Prefabs to Instantiate later) so Ship.Awake runs once the ship is complete.
/// </summary>
public static partial class Scene
{
    /// <summary>
    /// Hex cells are one unit across: columns 1.5 apart, rows sqrt(3) apart, odd columns half a
    /// row up (as HexGrid.GetCellPosition lays them out).
    /// </summary>
    const float HEX_ROW = 1.732f;

    public static Star HomeStar;
    public static ModuleDestruction DestructionPrefab;
    public static HopTransition HopPrefab;

    static partial void BuildShips()
    {
        SoundManager sound = RootOf<SoundManager>();
        sound.uiSource = Child<AudioSource>("UI Audio", sound.transform);
        sound.worldSource = Child<AudioSource>("World Audio", sound.transform);
        foreach (UISound s in Enum.GetValues(typeof(UISound)))
        {
            sound.uiSounds[s] = Resources.Load<AudioClip>("Sounds/" + s);
        }
        foreach (SoundManager.GameSound s in Enum.GetValues(typeof(SoundManager.GameSound)))
        {
            sound.gameSounds[s] = Resources.Load<AudioClip>("Sounds/" + s);
        }

        GameObject breakEffect = Effect("Module Break");
        GameObject deathEffect = Effect("Module Death");
        ModuleShatter shatter = Prefab("Module Shatter").AddComponent<ModuleShatter>();
        shatter.gameObject.AddComponent<Rigidbody>().drag = 0.5f;
        shatter.deathPrefab = deathEffect;
        DestructionPrefab = Prefab("Module Destruction").AddComponent<ModuleDestruction>();
        DestructionPrefab.gameObject.AddComponent<Rigidbody>().drag = 0.5f;
        DestructionPrefab.breakPrefab = breakEffect;
        DestructionPrefab.shatterPrefab = shatter.gameObject;
        RootOf<PoolingManager>().prefabs.AddRange(new[] { breakEffect, deathEffect, shatter.gameObject });
        HopPrefab = Prefab("Hop Transition").AddComponent<HopTransition>();

        HomeStar = Child<Star>("Sun", HomeSector.transform);
        HomeStar.transform.position = new Vector3(600, 0, -150);
        HomeStar.persistentId = "star_home";
        HomeStar.prefabName = "Star";
        HomeStar.planetLight = Child<Light>("Sun Light", HomeStar.transform);
        HomeStar.planetLight.range = 2000;
        HomeStar.gameObject.AddComponent<ProFlare>();
        HomeStar.gameObject.AddComponent<FlareLight>().sourceLight = HomeStar.planetLight;

        BuildDropPrefabs();
        PlayerShip = MakeShip("Player Ship", HomeSector.transform, TeamId.PLAYER, new Vector3(0, 0, -150));
        AddModule<CommandModule>(PlayerShip, 0, 0);
        AddModule<ReactorModule>(PlayerShip, 0, -1);
        AddModule<EngineModule>(PlayerShip, -1, -1).thrust = 150;
        AddModule<EngineModule>(PlayerShip, 1, -1).thrust = 150;
        AddModule<ArmorModule>(PlayerShip, 0, 1);
        AddModule<CargoModule>(PlayerShip, -1, 0).gameObject.AddComponent<Dropper>().dropPrefab = ResourceDropPrefab;
        AddModule<SurveyModule>(PlayerShip, 1, 0);
        AddModule<MissileModule>(PlayerShip, 0, 2);
        ShipCommodities commodities = PlayerShip.GetComponent<ShipCommodities>();
        commodities.startingResources.Add(new CommodityQuantity(Commodity.CREW, 12));
        commodities.startingResources.Add(new CommodityQuantity(Commodity.MISSILES, 4));
        SavePrefab(PlayerShip.gameObject);
        SavePrefab(HomeStar.gameObject);
    }

    /// <summary>
    /// A ship with base stats, its systems and, when types are given, one module of each: the
    /// first at the origin (the core), the next six around it, then outward along the same six
    /// lines. Other layouts go on with AddModule.
    /// </summary>
    public static Ship MakeShip(string name, Transform parent, TeamId team, Vector3 position, params Type[] modules)
    {
        GameObject go = Child(name, parent);
        go.layer = LayerMask.NameToLayer("Ship");
        go.transform.position = position;
        Ship ship = go.AddComponent<Ship>();
        ship.persistentId = name.ToLowerInvariant().Replace(' ', '_');
        ship.prefabName = name;
        ship.destructionPrefab = DestructionPrefab;
        ship.moduleContainer = Child("Modules", go.transform).transform;

        ShipStats stats = go.AddComponent<ShipStats>();
        stats.baseValues[Stat.ENERGY_PRODUCTION_100] = 500;
        stats.baseValues[Stat.ENERGY_RESERVES] = 100;
        stats.baseValues[Stat.ENERGY_SOLAR] = 1000;
        stats.baseValues[Stat.INERTIA_DAMPING] = 20;
        stats.baseValues[Stat.TURBO_BOOST] = 50;
        stats.baseValues[Stat.DROP_PICKUP_RANGE] = 30;
        stats.baseValues[Stat.DETECTION_RANGE] = 600;
        stats.baseValues[Stat.MISSILES_DAMAGE] = 40;
        stats.baseValues[Stat.MISSILES_RANGE] = 250;
        stats.baseValues[Stat.MISSILES_MAX] = 4;
        stats.baseValues[Stat.MAX_CREW] = 20;

        Rigidbody rigid = go.AddComponent<Rigidbody>();
        rigid.drag = 1f;
        rigid.angularDrag = 2f;
        rigid.useGravity = false;
        go.AddComponent<Owner>().teamId = team;
        go.AddComponent<ShipCommodities>().startingResources = new List<CommodityQuantity>();
        go.AddComponent<Visible>();
        go.AddComponent<ReactorSystem>()._energy = 100;
        go.AddComponent<EngineSystem>().hopTransitionPrefab = HopPrefab;
        go.AddComponent<ArmorSystem>();
        go.AddComponent<CargoSystem>();
        go.AddComponent<MissileSystem>();
        go.AddComponent<FighterSystem>();
        go.AddComponent<TurretSystem>();
        go.AddComponent<SurveySystem>();
        go.AddComponent<CommandSystem>();
        go.AddComponent<StabilizerSystem>();

        for (int i = 0; i < modules.Length; i++)
        {
            HexCoordinates at = HexCoordinates.Origin;
            if (i > 0)
            {
                HexCoordinates step = Shipbuilder.neighborDirs[(i - 1) % Shipbuilder.neighborDirs.Length];
                int reach = 1 + (i - 1) / Shipbuilder.neighborDirs.Length;
                at = new HexCoordinates(step.cubicX * reach, step.cubicY * reach, step.cubicZ * reach);
            }
            AddModule(ship, modules[i], at);
        }
        return ship;
    }

    /// <summary>
    /// A module at axial (x, y) of the ship's grid, with Health, a burn effect, a collider on the
    /// Ship layer and its own Visible (it can still be seen once broken off).
    /// </summary>
    public static T AddModule<T>(Ship ship, int x, int y) where T : ShipModule
    {
        return (T)AddModule(ship, typeof(T), new HexCoordinates(x, y));
    }

    static ShipModule AddModule(Ship ship, Type type, HexCoordinates at)
    {
        GameObject go = Child(type.Name.Replace("Module", " Module") + " " + at, ship.moduleContainer);
        go.layer = LayerMask.NameToLayer("Ship");
        float z = at.axialY * HEX_ROW + (at.axialX % 2 != 0 ? HEX_ROW / 2f : 0f);
        go.transform.localPosition = new Vector3(at.axialX * 1.5f, 0f, z);
        ShipModule module = (ShipModule)go.AddComponent(type);
        module.coordinates = at;
        module.mass = 1f;
        go.AddComponent<Health>();
        go.AddComponent<Visible>();
        go.AddComponent<SphereCollider>().radius = 0.85f;
        BurnEffect burn = go.AddComponent<BurnEffect>();
        DamageEffect smoke = new DamageEffect();
        smoke.minHealth = 0.5f;
        smoke.particleSystem = Child<ParticleSystem>("Smoke", go.transform);
        ParticleSystem.EmissionModule emission = smoke.particleSystem.emission;
        emission.enabled = false;
        burn.damageEffects = new List<DamageEffect> { smoke };
        return module;
    }

    /// <summary>
    /// A flash of light that fades out and then clears itself away.
    /// </summary>
    static GameObject Effect(string name)
    {
        GameObject go = Prefab(name);
        go.layer = LayerMask.NameToLayer("Effect");
        go.AddComponent<Light>().intensity = 4f;
        LightFader fader = go.AddComponent<LightFader>();
        fader.duration = 0.6f;
        fader.curve = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 0f));
        go.AddComponent<ProFlare>();
        go.AddComponent<FlareLight>().sourceLight = go.GetComponent<Light>();
        go.AddComponent<ParticleSystem>();
        go.AddComponent<EffectFade>().duration = 1f;
        return go;
    }

    /// <summary>
    /// The component of that type on one of the scene's roots.
    /// </summary>
    public static T RootOf<T>() where T : Component
    {
        foreach (GameObject root in roots)
        {
            T found = root.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
