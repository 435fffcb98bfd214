using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's sectors, with one of them active: the player's. Sectors sit at the world
/// origin, so a sector-local position is a world x and z (as Ship.SuperCoordinates reads it).
/// </summary>
public class GameWorld : Manager<GameWorld>
{
    /// <summary>
    /// The prefabs LoadPersistent instantiates, matched by their prefabName.
    /// </summary>
    public List<PersistentObject> prefabs = new List<PersistentObject>();

    private List<GameSector> sectors = new List<GameSector>();
    private GameSector playerSector;
    private SuperCoordinates playerCoordinates;

    private static List<PersistentObject> persistents = new List<PersistentObject>();

    public static GameSector PlayerSector
    {
        get { return Instance.playerSector; }
    }

    /// <summary>
    /// Setting it moves the player ship to that place, activating its sector and deactivating the
    /// others when the sector changes.
    /// </summary>
    public static SuperCoordinates PlayerCoordinates
    {
        get { return Instance.playerCoordinates; }
        set
        {
            GameSector sector = GetSector(GameSector.GenerateSectorId(value.universe, value.sectorX, value.sectorY));
            if (sector == null)
            {
                sector = Instance.AddSector(value.universe, value.sectorX, value.sectorY);
            }
            Ship ship = Player.PlayerShip;
            // The ship is taken out of the old sector first, so it stays active while sectors
            // switch.
            if (ship != null)
            {
                ship.transform.parent = null;
            }
            if (sector != Instance.playerSector)
            {
                Instance.ActivateSector(sector);
            }
            if (ship != null)
            {
                ship.transform.parent = sector.transform;
                ship.transform.position = new Vector3(value.localX, ship.transform.position.y, value.localZ);
            }
            Instance.playerCoordinates = new SuperCoordinates(value);
        }
    }

    public static IEnumerable<PersistentObject> ActivePersistents
    {
        get
        {
            var active = new List<PersistentObject>();
            foreach (PersistentObject p in persistents)
            {
                if (p.IsAlive && p.gameObject.activeInHierarchy)
                {
                    active.Add(p);
                }
            }
            return active;
        }
    }

    public static IEnumerable<Ship> ActiveShips
    {
        get
        {
            var ships = new List<Ship>();
            foreach (PersistentObject p in ActivePersistents)
            {
                if (p is Ship)
                {
                    ships.Add((Ship)p);
                }
            }
            return ships;
        }
    }

    /// <summary>
    /// Gathers the scene's sectors and makes the start sector the active one.
    /// </summary>
    public override void Init()
    {
        sectors = new List<GameSector>(FindObjectsOfType<GameSector>());
        GameSector start = GetSector(GameManager.Instance.startSector);
        ActivateSector(start != null ? start : sectors[0]);
    }

    /// <summary>
    /// Keeps PlayerCoordinates at the player ship's place in its sector.
    /// </summary>
    public void OrderedUpdate()
    {
        if (Player.PlayerShip != null)
        {
            playerCoordinates = Player.PlayerShip.SuperCoordinates;
        }
    }

    public static GameSector GetSector(string sectorId)
    {
        foreach (GameSector sector in Instance.sectors)
        {
            if (sector.SectorId == sectorId)
            {
                return sector;
            }
        }
        return null;
    }

    public static void Register(PersistentObject persistent)
    {
        if (!persistents.Contains(persistent))
        {
            persistents.Add(persistent);
        }
    }

    public static void Unregister(PersistentObject persistent)
    {
        persistents.Remove(persistent);
    }

    public static PersistentObject GetPersistent(string id)
    {
        foreach (PersistentObject p in persistents)
        {
            if (p != null && p.persistentId == id)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Instantiates the prefab the data names and loads the data into it; null when no prefab has
    /// that name.
    /// </summary>
    public static PersistentObject LoadPersistent(PersistentData data)
    {
        foreach (PersistentObject prefab in Instance.prefabs)
        {
            if (prefab.prefabName == data.prefabName)
            {
                PersistentObject instance = Instantiate(prefab);
                instance.LoadFromData(data);
                return instance;
            }
        }
        return null;
    }

    public static void MarkDiscovered(string persistentId)
    {
        PersistentObject p = GetPersistent(persistentId);
        if (p == null)
        {
            Debug.LogWarning("No persistent with id '" + persistentId + "' to discover");
            return;
        }
        p.discovered = true;
    }

    public static void SaveSectors(GameData data)
    {
        foreach (GameSector sector in Instance.sectors)
        {
            data.SetSectorData(sector.GetSaveData());
        }
    }

    public static void ClearWorld()
    {
        foreach (GameSector sector in Instance.sectors)
        {
            sector.ClearSector();
        }
    }

    /// <summary>
    /// The universe runs on past the scene's sectors: a place outside them gets an empty sector,
    /// saved like the others from then on.
    /// </summary>
    private GameSector AddSector(string universe, int x, int y)
    {
        GameSector sector = new GameObject(GameSector.GenerateSectorId(universe, x, y)).AddComponent<GameSector>();
        sector.universe = universe;
        sector.coord = new SectorCoordinates(x, y);
        sectors.Add(sector);
        return sector;
    }

    private void ActivateSector(GameSector sector)
    {
        foreach (GameSector other in sectors)
        {
            other.gameObject.SetActive(other == sector);
        }
        playerSector = sector;
    }
}
