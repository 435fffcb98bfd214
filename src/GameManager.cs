/*
 * Central singleton that owns the game clock, the pause and context state, and the round trip
 * between live game state and a GameData snapshot. Update eases Time.timeScale toward zero while
 * paused or toward unpausedTimeScale otherwise, and advances game time only while unpaused.
 * GetSaveData gathers each manager's state into the one GameData object held in _gameData.
 * GetSaveJson and GameDataFromJson convert that object to and from JSON. LoadFromData tears down
 * the current world and then hands each section back to its manager. QuickSave and QuickLoad keep
 * that same snapshot in memory instead of on disk.
 */
using UnityEngine;


using Newtonsoft.Json;

public class GameManager : Manager<GameManager>, ISaveable<GameData> {

    /// <summary>
    /// One in-game day lasts 300 real seconds, so the date conversions scale by 86400 / 300 = 288,
    /// and each second of game time moves the calendar 4.8 minutes.
    /// </summary>
    public const float SECONDS_PER_DAY = 5.0f * 60.0f;
    /// <summary>
    /// While a WarpTransition is active, game time accumulates 100 times faster than scaled delta
    /// time.
    /// </summary>
    public const float WARP_TIME_SCALE = 100f;

    /// <summary>
    /// Time scale that Update eases back to after a pause; it is captured when leaving a playable
    /// context that was not already paused.
    /// </summary>
    public static float unpausedTimeScale = 1.0f;

    public struct Date {
        public int year;
        public int month;
        public int day;
    }

    public Date gameStartDate;
    public Transform transients;

    [System.NonSerialized]
    public string startSector;

    public static GameData GameData { get { return Instance._gameData; } }

    [SerializeField]
    private GameData _gameData;
    private static bool _paused = false;
    public enum GameContext {
        IN_GAME, STATION, MODAL_DIALOG, START_MENU
    }

    /// <summary>
    /// The old context is checked before pausing changes, so the scale is remembered only when
    /// leaving IN_GAME or START_MENU unpaused. For example, going from IN_GAME at scale 1 to
    /// STATION stores 1 and pauses; returning to IN_GAME unpauses, and Update eases back to 1.
    /// </summary>
    public static GameContext Context {
        get { return _context; }
        set {
            if (_context == GameContext.IN_GAME || _context == GameContext.START_MENU) {
                if (!IsPaused) {
                    unpausedTimeScale = Time.timeScale;
                }
            }
            if (value == GameContext.IN_GAME || value == GameContext.START_MENU) {
                IsPaused = false;
            } else {
                IsPaused = true;
            }
            _context = value;
        }
    }
    private static GameContext _context = GameContext.IN_GAME;

    public static float GameTime { get { return Instance._gameTime; } }
    private float _gameTime;
    /// <summary>
    /// Game time stored in the current snapshot, or 0 when no snapshot exists yet.
    /// </summary>
    public static float LastSaveTime { get { return Instance._gameData == null ? 0f : Instance._gameData.gameTime; } }

    public static bool IsPaused {
        get { return _paused;  }
        set {
            if (_paused != value) {
                _paused = value;
            }
        }
    }

    public static GameTransition Transition { get { return Instance._transition; } }
    private GameTransition _transition;

    public static System.DateTime GetGameDate() {
        System.DateTime dateTime = new System.DateTime(Instance.gameStartDate.year, Instance.gameStartDate.month, Instance.gameStartDate.day);
        // For example, GameTime 600 (two game days) times 288 gives 172800 seconds, which is two
        // calendar days after the start date.
        dateTime = dateTime.AddSeconds(GameTime * (86400f / SECONDS_PER_DAY));
        return dateTime;
    }

    public static System.DateTime GetGameDate(int offset = 0) {
        System.DateTime dateTime = new System.DateTime(Instance.gameStartDate.year, Instance.gameStartDate.month, Instance.gameStartDate.day);
        // The offset is in game-time seconds and is scaled the same way as GameTime, independent
        // of the current clock.
        double secOffset = (double)offset * (86400f / SECONDS_PER_DAY);
        dateTime = dateTime.AddSeconds(secOffset);
        return dateTime;
    }

    /// <summary>
    /// GetSaveData reuses and mutates the existing GameData when there is one, so the returned
    /// object is the manager's own snapshot.
    /// </summary>
    public static GameData QuickSave() {
        Instance._gameData = Instance.GetSaveData();
        return Instance._gameData;
    }

    /// <summary>
    /// Requires _gameData to be set by an earlier QuickSave or load.
    /// </summary>
    public static void QuickLoad() {
        Instance.LoadFromData(Instance._gameData);
    }

    /// <summary>
    /// Only one transition can exist at a time: a second request logs an error and returns null
    /// until ClearTransition is called.
    /// </summary>
    public static GameTransition StartTransition(GameTransition transitionPrefab) {
        if (Instance._transition != null) {
            Debug.LogError("Transition already in progress");
            return null;
        } else {
            Instance._transition = GameObject.Instantiate(transitionPrefab);
            return Instance._transition;
        }
    }

    public static void ClearTransition() {
        Instance._transition = null;
    }

    void Awake () {
        // Duplicate managers deactivate themselves, so only the singleton records the start sector
        // and the initial time scale.
        if (this != Instance) {
            this.gameObject.SetActive(false);
        } else {
            // The start sector comes from a GameSector already present in the scene, if there is
            // one.
            GameSector sector = GameObject.FindObjectOfType<GameSector>();
            if (sector != null) {
                startSector = sector.SectorId;
            }
            unpausedTimeScale = Time.timeScale;
        }
	}

	void Start () {
		
	}

	public override void Init () {
        GameWorld.Instance.Init();
        UIManager.Instance.Init();
        TechnologyManager.Instance.Init();
        TeamManager.Instance.Init();
        MissionManager.Instance.Init();
        ConversationManager.Instance.Init();
        DiscoveryManager.Instance.Init();
        AnomalyManager.Instance.Init();
        ProceduralManager.Instance.Init();
        PoolingManager.Instance.Init();
        Shipbuilder.Instance.Init();
        MapManager.Instance.Init();
        SoundManager.Instance.Init();
        Player.Instance.Init();
	}

	// Update is called once per frame
	void Update () {
        if (IsPaused) {
            // Uses unscaled time so the ease still progresses as the scale falls. At 2 units per
            // real second, a scale of 1 drops below 0.1 in about 0.45 s and then snaps to 0.
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, 0f, Time.unscaledDeltaTime * 2f);
            if (Time.timeScale < 0.1f) {
                Time.timeScale = 0f;
            }
        } else {
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, unpausedTimeScale, Time.unscaledDeltaTime * 2f);
            // Game time uses scaled delta, so it slows and speeds up along with the ease.
            if (_transition is WarpTransition) {
                _gameTime += Time.deltaTime * WARP_TIME_SCALE;
            } else {
                _gameTime += Time.deltaTime;
            }
        }
    }

    /*
     * Scenes and their behaviours all start executing independently so unable to use
     * those for ordered updates. Instead hook into LateUpdate and run ordered updates
     * in scene and player context
     */ 
    void LateUpdate () {
        GameWorld.Instance.OrderedUpdate();
        Player.Instance.cameraController.OrderedUpdate();
        EnvironmentManager.Instance.OrderedUpdate();
    }

    /// <summary>
    /// Creates the snapshot on first use, then stamps local-time ticks, marks it saved, and
    /// replaces every section with fresh data. GameWorld.SaveSectors writes the sector list into
    /// the same object.
    /// </summary>
    public GameData GetSaveData () {
        if (_gameData == null) {
            _gameData = new GameData();
        }
        _gameData.SetTimestamp();
        _gameData.saved = true;
        _gameData.gameTime = _gameTime;
        _gameData.playerData = Player.Instance.GetSaveData();
        _gameData.technologyData = TechnologyManager.Instance.GetSaveData();
        _gameData.loreData = LoreManager.Instance.GetSaveData();
        _gameData.missionManagerData = MissionManager.Instance.GetSaveData();
        _gameData.interactionData = InteractionManager.Instance.GetSaveData();
        _gameData.teamData = TeamManager.Instance.GetSaveData();
        GameWorld.SaveSectors(_gameData);
        return _gameData;
    }

    public string GetSaveJson (GameData gameData) {
        // TypeNameHandling.Auto writes type names wherever the runtime type differs from the
        // declared one, so subclassed data survives the round trip through GameDataFromJson.
        return JsonConvert.SerializeObject(gameData, Formatting.Indented, new JsonSerializerSettings {
            TypeNameHandling = TypeNameHandling.Auto
        });
    }

    public void LoadFromData (GameData data) {
        _gameData = data;
        // Permanents are indexed before anything else loads, so GetPermanent answers from the new
        // data for the rest of the load.
        _gameData.RegisterPermanents();
        GameWorld.ClearWorld();
        _gameTime = data.gameTime;
        if (Player.PlayerShip != null) {
            Destroy(Player.PlayerShip.gameObject);
            Player.PlayerShip = null;
        }
        PoolingManager.Reset();
        // Destroy is deferred to the end of the frame, so these children stay in place while this
        // loop walks them.
        foreach (Transform transient in Instance.transients) {
            Destroy(transient.gameObject);
        }
        MapManager.LoadFromGameData(data);
        Player.Instance.LoadFromData(data.playerData);
        TechnologyManager.Instance.LoadFromData(data.technologyData);
        LoreManager.Instance.LoadFromData(data.loreData);
        MissionManager.Instance.LoadFromData(data.missionManagerData);
        InteractionManager.Instance.LoadFromData(data.interactionData);
        TeamManager.Instance.LoadFromData(data.teamData);
    }

    public GameData GameDataFromJson (string json) {
        // Reads with the same type-name setting as GetSaveJson, and resolves the embedded type
        // names through SaveTypeBinder.
        return JsonConvert.DeserializeObject<GameData>(json, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, SerializationBinder = new SaveTypeBinder() });
    }
}
