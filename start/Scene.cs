using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a Unity scene and its prefabs would hold, built in code from the game's own classes, with
/// blank placeholder art. Each part of the game lives in its own Build method; the roots are built
/// inactive and then woken together, as a scene load does.
/// </summary>
public static partial class Scene
{
    /// <summary>
    /// The inactive root that holds the prefabs, so they never run.
    /// </summary>
    public static Transform Prefabs;
    public static Transform Hud;
    public static Canvas MapCanvas;
    public static GameSector HomeSector;
    public static Ship PlayerShip;
    public static UIManager Ui;

    static List<GameObject> roots;
    static GameWorld world;
    static List<GameObject> saved;

    public static void Build()
    {
        roots = new List<GameObject>();
        saved = new List<GameObject>();
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        Prefabs = prefabs.transform;

        BuildManagers();
        BuildHud();
        BuildPlayer();
        HomeSector = Sector("home", 0, 0);
        BuildShips();
        BuildCargo();
        BuildWorld();
        BuildDialogue();
        BuildPlanets();
        BuildCombat();
        BuildStation();
        BuildEdgedar();
        foreach (GameObject persistent in saved)
        {
            world.prefabs.Add(Object.Instantiate(persistent, Prefabs).GetComponent<PersistentObject>());
        }

        EngineLoop.Load(roots.ToArray());
        Player.PlayerShip = PlayerShip;
    }

    static partial void BuildShips();
    static partial void BuildCargo();
    static partial void BuildWorld();
    static partial void BuildDialogue();
    static partial void BuildPlanets();
    static partial void BuildCombat();
    static partial void BuildStation();
    static partial void BuildEdgedar();

    /// <summary>
    /// A top-level object of the scene; it wakes with the others at the end of Build.
    /// </summary>
    public static GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    public static T Root<T>(string name) where T : Component
    {
        return Root(name).AddComponent<T>();
    }

    public static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    public static T Child<T>(string name, Transform parent) where T : Component
    {
        return Child(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// A UI object: a RectTransform of the given size under parent.
    /// </summary>
    public static GameObject UI(string name, Transform parent, float width = 100, float height = 30)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        go.transform.SetParent(parent, false);
        return go;
    }

    public static T UI<T>(string name, Transform parent, float width = 100, float height = 30) where T : Component
    {
        return UI(name, parent, width, height).AddComponent<T>();
    }

    public static GameObject Prefab(string name)
    {
        return Child(name, Prefabs);
    }

    /// <summary>
    /// Marks a persistent of the scene (with its persistentId and prefabName) as one a save can
    /// hold: once the scene is built, a copy of it goes under Prefabs and into GameWorld's prefab
    /// list, from which a loaded game recreates it. Each kind of persistent needs its own
    /// prefabName.
    /// </summary>
    public static void SavePrefab(GameObject persistent)
    {
        saved.Add(persistent);
    }

    public static GameSector Sector(string universe, int x, int y)
    {
        GameSector sector = Root<GameSector>("Sector " + universe + " " + x + "," + y);
        sector.universe = universe;
        sector.coord = new SectorCoordinates(x, y);
        return sector;
    }

    static void BuildManagers()
    {
        GameManager game = Root<GameManager>("GameManager");
        game.transients = Root("Transients").transform;
        game.gameStartDate = new GameManager.Date { year = 2250, month = 1, day = 1 };
        world = Root<GameWorld>("GameWorld");
        Ui = Root<UIManager>("UIManager");
        Root<TechnologyManager>("TechnologyManager");
        Root<TeamManager>("TeamManager");
        Root<MissionManager>("MissionManager");
        Root<ConversationManager>("ConversationManager");
        Root<DiscoveryManager>("DiscoveryManager");
        Root<AnomalyManager>("AnomalyManager");
        Root<ProceduralManager>("ProceduralManager");
        Root<PoolingManager>("PoolingManager");
        Root<Shipbuilder>("Shipbuilder");
        Root<MapManager>("MapManager");
        Root<SoundManager>("SoundManager");
        Root<EnvironmentManager>("EnvironmentManager").backdrop = Root("Backdrop").transform;
        Root<LoreManager>("LoreManager");
        Root<LogManager>("LogManager");
        Root<GameTaskManager>("GameTaskManager");
        Root<InteractionManager>("InteractionManager");
        Root<GameEventManager>("GameEventManager");
        Root<GameAnalytics>("GameAnalytics");
    }

    static void BuildHud()
    {
        GameObject hud = Root("HUD");
        hud.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        hud.AddComponent<Canvas>();
        Hud = hud.transform;
        Ui.hud = hud;
        DevUtil dev = Root<DevUtil>("DevUtil");
        dev.fpsDisplay = UI<Text>("FPS Text", Hud);
        Ui.interactionPrompt = UI<InteractionPrompt>("Interaction Prompt", Hud);
        Ui.interactionPrompt.title = UI<Text>("Prompt Title", Ui.interactionPrompt.transform);
        Ui.interactionPrompt.action = UI<Text>("Prompt Action", Ui.interactionPrompt.transform);

        GameObject map = Root("Map Canvas");
        map.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        MapCanvas = map.AddComponent<Canvas>();
        map.AddComponent<CanvasGroup>();
        Ui.mapCanvas = MapCanvas;
    }

    static void BuildPlayer()
    {
        Player player = Root<Player>("Player");
        player.playerName = "Commander";
        player.shipName = "Wayfarer";
        CameraController cameras = Root<CameraController>("Cameras");
        cameras.gameCamera = Child<Camera>("Game Camera", cameras.transform);
        cameras.gameCamera.transform.position = new Vector3(0, 500, 0);
        cameras.gameCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        cameras.mapCamera = Child<Camera>("Map Camera", cameras.transform);
        cameras.mapCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
        cameras.zoomRate = 0.1f;
        cameras.startGameHeight = 500;
        cameras.startMapHeight = 4000;
        cameras.minGameElevation = 100;
        cameras.maxGameElevation = 1500;
        cameras.minMapElevation = 2000;
        cameras.maxMapElevation = 10000;
        player.cameraController = cameras;
    }
}
