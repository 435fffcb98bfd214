using UnityEngine;

/// <summary>
/// The player: names, research points and the ship they fly.
/// </summary>
public class Player : Manager<Player>, ISaveable<PlayerData>
{
    /// <summary>
    /// Hostile ships closer than this put the player in combat.
    /// </summary>
    public const float COMBAT_RANGE = 500f;

    public string playerName;
    public string shipName;
    public CameraController cameraController;

    [SerializeField]
    private Ship playerShip;
    private int researchPoints;
    private Vector3 lastPosition;

    public static Ship PlayerShip
    {
        get { return Instance.playerShip; }
        set { Instance.playerShip = value; }
    }

    /// <summary>
    /// The player ship's position, or where it was last when there is none.
    /// </summary>
    public static Vector3 PlayerPosition
    {
        get
        {
            if (PlayerShip != null)
            {
                Instance.lastPosition = PlayerShip.Position;
            }
            return Instance.lastPosition;
        }
    }

    public static int ResearchPoints
    {
        get { return Instance.researchPoints; }
        set { Instance.researchPoints = value; }
    }

    public static Team Team
    {
        get { return TeamManager.GetTeam(TeamId.PLAYER); }
    }

    /// <summary>
    /// True while a living ship of a team hostile to the player is within COMBAT_RANGE.
    /// </summary>
    public static bool InCombat
    {
        get
        {
            foreach (Ship ship in GameWorld.ActiveShips)
            {
                if (ship != PlayerShip && ship.Owner.Team.IsEnemy(TeamId.PLAYER)
                    && Vector3.Distance(ship.Position, PlayerPosition) < COMBAT_RANGE)
                {
                    return true;
                }
            }
            return false;
        }
    }

    private Interactable focus;

    /// <summary>
    /// The player's controls: flight while in game (W/S thrust, A/D turn, LeftShift turbo, H held
    /// charges the hop and letting go executes it), the interaction focus with X, and the camera's
    /// zoom (mouse wheel) and map mode (M).
    /// </summary>
    void Update()
    {
        if (GameManager.Context != GameManager.GameContext.IN_GAME)
        {
            return;
        }
        if (playerShip != null)
        {
            EngineSystem engines = playerShip.Engines;
            engines.ThrustImpulse = (Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0);
            engines.TurnImpulse = (Input.GetKey(KeyCode.D) ? 1 : 0) - (Input.GetKey(KeyCode.A) ? 1 : 0);
            engines.TurboOn = Input.GetKey(KeyCode.LeftShift);
            if (Input.GetKeyDown(KeyCode.H))
            {
                engines.StartHopper();
            }
            else if (engines.HopperCharging && !Input.GetKey(KeyCode.H))
            {
                engines.ExecuteHop();
            }
        }

        Interactable best = null;
        foreach (Interactable interactable in FindObjectsOfType<Interactable>())
        {
            if (interactable.enabled && interactable.InteractPriority > 0 && (best == null || interactable.InteractPriority > best.InteractPriority))
            {
                best = interactable;
            }
        }
        if (focus != null && focus != best)
        {
            focus.HasFocus = false;
        }
        focus = best;
        if (focus != null)
        {
            focus.SetAsFocus();
            if (Input.GetKeyDown(KeyCode.X))
            {
                focus.Interact();
            }
        }
        else
        {
            UIManager.Instance.interactionPrompt.SetText("", "");
        }

        if (Input.mouseScrollDelta.y != 0)
        {
            cameraController.Zoom(Input.mouseScrollDelta.y);
        }
        if (Input.GetKeyDown(KeyCode.M))
        {
            cameraController.IsMapMode = !cameraController.IsMapMode;
        }
    }

    public PlayerData GetSaveData()
    {
        var data = new PlayerData();
        data.playerName = playerName;
        data.shipName = shipName;
        data.researchPoints = researchPoints;
        data.coordinates = GameWorld.PlayerCoordinates;
        if (playerShip != null)
        {
            data.shipData = playerShip.GetSaveData();
        }
        return data;
    }

    /// <summary>
    /// The ship is the one a loaded sector already holds under its id, or else is recreated from
    /// its data; it is then placed at the saved coordinates.
    /// </summary>
    public void LoadFromData(PlayerData data)
    {
        playerName = data.playerName;
        shipName = data.shipName;
        researchPoints = data.researchPoints;
        if (data.shipData != null)
        {
            Ship ship = GameWorld.GetPersistent(data.shipData.persistentId) as Ship;
            if (ship == null)
            {
                ship = GameWorld.LoadPersistent(data.shipData) as Ship;
            }
            PlayerShip = ship;
        }
        if (data.coordinates != null)
        {
            GameWorld.PlayerCoordinates = data.coordinates;
        }
    }
}
