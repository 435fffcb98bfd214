using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ship built from the ShipModule children of moduleContainer, each at its hex coordinates.
/// Losing the module at the origin (the core) destroys the ship; losing another breaks off it and
/// every module no longer joined to the core.
/// </summary>
public class Ship : PersistentObject
{
    public Transform moduleContainer;
    public ModuleDestruction destructionPrefab;

    [System.NonSerialized]
    public float threatLevel;
    [System.NonSerialized]
    public float Radius;
    [System.NonSerialized]
    public ShipModule Bridge;

    private Dictionary<HexCoordinates, ShipModule> modules = new Dictionary<HexCoordinates, ShipModule>();

    public ShipStats Stats { get; private set; }
    public Rigidbody Rigid { get; private set; }
    public Owner Owner { get; private set; }
    public ShipCommodities Commodities { get; private set; }
    public ReactorSystem Reactor { get; private set; }
    public EngineSystem Engines { get; private set; }
    public MissileSystem Missiles { get; private set; }
    public FighterSystem Fighters { get; private set; }
    public TurretSystem Turrets { get; private set; }
    public SurveySystem Surveyor { get; private set; }
    public EdgedarTarget EdgedarTarget { get; private set; }

    /// <summary>
    /// Uniform scale of the ship.
    /// </summary>
    public float Scale
    {
        get { return transform.localScale.x; }
        set { transform.localScale = new Vector3(value, value, value); }
    }

    /// <summary>
    /// The sector the ship sits in, or the player's sector for a ship outside any.
    /// </summary>
    public GameSector Sector
    {
        get
        {
            GameSector sector = GetComponentInParent<GameSector>();
            if (sector == null)
            {
                sector = GameWorld.PlayerSector;
            }
            return sector;
        }
    }

    /// <summary>
    /// The sector's coordinates, with the ship's world x and z as the local position (as
    /// EngineSystem reads and writes them).
    /// </summary>
    public SuperCoordinates SuperCoordinates
    {
        get
        {
            SuperCoordinates coordinates = new SuperCoordinates(Sector.SuperCoordinates);
            coordinates.localX = Position.x;
            coordinates.localZ = Position.z;
            return coordinates;
        }
    }

    /// <summary>
    /// Hit points left over the modules' full hit points, from 0 to 1.
    /// </summary>
    public float hullIntegrity
    {
        get
        {
            float hitPoints = 0f;
            float maxHitPoints = 0f;
            foreach (ShipModule module in modules.Values)
            {
                hitPoints += module.Health.hitPoints;
                maxHitPoints += module.Health.maxHitPoints;
            }
            return maxHitPoints > 0f ? hitPoints / maxHitPoints : 0f;
        }
    }

    void Awake()
    {
        Stats = GetComponent<ShipStats>();
        Rigid = GetComponent<Rigidbody>();
        Owner = GetComponent<Owner>();
        Commodities = GetComponent<ShipCommodities>();
        Reactor = GetComponent<ReactorSystem>();
        Engines = GetComponent<EngineSystem>();
        Missiles = GetComponent<MissileSystem>();
        Fighters = GetComponent<FighterSystem>();
        Turrets = GetComponent<TurretSystem>();
        Surveyor = GetComponent<SurveySystem>();
        EdgedarTarget = GetComponent<EdgedarTarget>();
        RefreshBuild();
    }

    /// <summary>
    /// Gathers the modules and hands them to every system, then works out the radius, mass,
    /// threat and bridge from them.
    /// </summary>
    public void RefreshBuild()
    {
        modules.Clear();
        foreach (Transform child in moduleContainer)
        {
            ShipModule module = child.GetComponent<ShipModule>();
            if (module != null)
            {
                modules[module.coordinates] = module;
                module.Health.OnKilled -= OnModuleKilled;
                module.Health.OnKilled += OnModuleKilled;
            }
        }

        ICollection<ShipModule> moduleValues = modules.Values;
        Reactor.RefreshModules(moduleValues);
        Engines.RefreshModules(moduleValues);
        GetComponent<ArmorSystem>().RefreshModules(moduleValues);
        GetComponent<CargoSystem>().RefreshModules(moduleValues);
        Missiles.RefreshModules(moduleValues);
        Fighters.RefreshModules(moduleValues);
        Turrets.RefreshModules(moduleValues);
        Surveyor.RefreshModules(moduleValues);
        GetComponent<CommandSystem>().RefreshModules(moduleValues);
        GetComponent<StabilizerSystem>().RefreshModules(moduleValues);

        float farthest = 0f;
        float mass = 0f;
        threatLevel = 0f;
        foreach (ShipModule module in moduleValues)
        {
            farthest = Mathf.Max(farthest, Vector3.Distance(transform.position, module.transform.position));
            mass += module.mass;
            threatLevel += module.ThreatLevel;
        }
        // Half a cell past the centre of the farthest module.
        Radius = farthest + 0.5f;
        Rigid.mass = mass;
        Bridge = GetModuleAt(HexCoordinates.Origin);
    }

    public ShipModule GetModuleAt(HexCoordinates coordinates)
    {
        ShipModule module;
        modules.TryGetValue(coordinates, out module);
        return module;
    }

    public void RemoveModule(ShipModule module)
    {
        module.Health.OnKilled -= OnModuleKilled;
        modules.Remove(module.coordinates);
    }

    public void RepairFully()
    {
        foreach (ShipModule module in modules.Values)
        {
            module.Health.hitPoints = module.Health.maxHitPoints;
            BurnEffect burn = module.GetComponent<BurnEffect>();
            if (burn != null)
            {
                burn.HealthRatio = 1f;
            }
        }
    }

    /// <summary>
    /// Leaves the world at once; the object is destroyed at the end of the frame.
    /// </summary>
    public void Remove()
    {
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    private void OnModuleKilled(Health health)
    {
        ShipModule dead = health.GetComponent<ShipModule>();
        if (dead == Bridge)
        {
            BreakOff(new List<ShipModule>(modules.Values), dead.transform.position);
            ShipDropTable dropTable = GetComponent<ShipDropTable>();
            if (dropTable != null)
            {
                Drop drop = dropTable.SelectDrop();
                if (drop != null)
                {
                    Instantiate(drop, Position, Quaternion.identity, GameManager.Instance.transients);
                }
            }
            GameEventManager.ShipKilled(this);
            Remove();
            return;
        }

        // Walk out from the core through living neighbours; whatever is not reached breaks off.
        HashSet<ShipModule> joined = new HashSet<ShipModule>();
        Queue<ShipModule> open = new Queue<ShipModule>();
        joined.Add(Bridge);
        open.Enqueue(Bridge);
        while (open.Count > 0)
        {
            ShipModule module = open.Dequeue();
            foreach (ShipModule neighbor in Shipbuilder.GetNeighbors(this, module.coordinates))
            {
                if (neighbor != dead && joined.Add(neighbor))
                {
                    open.Enqueue(neighbor);
                }
            }
        }

        List<ShipModule> broken = new List<ShipModule>();
        foreach (ShipModule module in modules.Values)
        {
            if (!joined.Contains(module))
            {
                broken.Add(module);
            }
        }
        BreakOff(broken, dead.transform.position);
    }

    private void BreakOff(List<ShipModule> pieces, Vector3 origin)
    {
        ModuleDestruction destruction = Instantiate(destructionPrefab, GameManager.Instance.transients);
        destruction.BreakModules(origin, this, pieces);
    }
}
