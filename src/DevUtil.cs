/*
 * Provides developer controls. It updates a frame-rate readout in every build, and in debug builds
 * it maps keys to tools such as changing the time scale, switching the controlled ship, spawning
 * objects, saving and reloading, destroying the player ship, granting resources and jumping
 * between sectors. It also registers itself as a stat modifier on whichever ship the player
 * controls, so the F5 detection boost feeds into that ship's detection range. The JSON stored by
 * F6 is the save that F7 restores.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

using Object = UnityEngine.Object;

public class DevUtil : MonoBehaviour, IStatModifier
{
    public Text fpsDisplay;
    public GameObject testSpawn;
    /// <summary>
    /// Length of the rolling window for both frame-rate averages; it is read only in Start.
    /// </summary>
    public int sampleSize = 10;
    public bool writeSaves = false;
    private float[] fps1Samples;
    private float[] fps2Samples;
    private int fpsIndex = 0;
    private GameData quickSave;
    private string lastJson;
    private Ship playerShip;
    private List<Stat> modifies;
    /// <summary>
    /// Added to DETECTION_RANGE through GetModifier.
    /// </summary>
    private int detectionBoost = 0;

    void Start()
    {
        fps1Samples = new float[sampleSize];
        fps2Samples = new float[sampleSize];
    }

    void Update()
    {
        FpsSample();

        // The FPS readout runs in every build; everything below runs only in debug builds.
        if (!Debug.isDebugBuild)
            return;

        // Update StatModifier if ship changes
        if (playerShip != Player.PlayerShip)
        {
            // Removing the modifier from the previous ship before adding it to the new one keeps
            // the boost on the currently controlled ship only.
            if (playerShip != null)
            {
                playerShip.Stats.RemoveStatModifier(this);
            }

            playerShip = Player.PlayerShip;
            if (playerShip != null)
            {
                playerShip.Stats.AddStatModifier(this);
            }
        }

        if (Input.GetKey(KeyCode.C) && Player.PlayerShip != null)
        {
            // VelocityChange ignores mass and adds 10 units per second of speed along the ship's
            // facing on every frame that C is held.
            Player.PlayerShip.Rigid.AddForce(Player.PlayerShip.transform.forward * 10f, ForceMode.VelocityChange);
        }

        // Slow down time
        if (Input.GetKeyDown(KeyCode.Keypad4))
        {
            GameManager.unpausedTimeScale *= 0.75f;
            // Values near 1 snap to exactly 1, so one step down and one step up return to normal:
            // 1 * 0.75 * 1.333 = 0.99975, which becomes 1.
            if (Mathf.Abs(GameManager.unpausedTimeScale - 1) < 0.1f)
            {
                GameManager.unpausedTimeScale = 1;
            }
        }

        // Speed up time
        if (Input.GetKeyDown(KeyCode.Keypad6))
        {
            GameManager.unpausedTimeScale *= 1.333f;
            if (Mathf.Abs(GameManager.unpausedTimeScale - 1) < 0.1f)
            {
                GameManager.unpausedTimeScale = 1;
            }
            Debug.Log(GameManager.unpausedTimeScale);
        }

        // Cycle player ship
        if (Input.GetKeyDown(KeyCode.Keypad7))
        {
            if (Player.PlayerShip != null)
            {
                var ships = new List<Ship>(GameWorld.ActiveShips);
                // The active ships are copied into a list so they can be indexed. Control moves to
                // the ship after the current one, wrapping from the last to the first, and nothing
                // changes if the player ship is not in the list.
                int i = ships.IndexOf(Player.PlayerShip);
                if (i >= 0)
                {
                    i++;
                    if (i >= ships.Count)
                    {
                        i = 0;
                    }
                    Player.PlayerShip = ships[i];
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.F1))
        {
            UIManager.ShowHUD = !UIManager.ShowHUD;
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            TeamManager.Instance.visualizeAI = !TeamManager.Instance.visualizeAI;
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            ConversationManager.OpenConversation(ActorId.STATION, "Channel Open");
        }

        if (Input.GetKeyDown(KeyCode.F4))
        {
            if (testSpawn != null)
            {
                Instantiate(testSpawn, Player.PlayerPosition, Quaternion.identity, GameManager.Instance.transients);
            }
        }

        // Change player detection boost
        if (Input.GetKeyDown(KeyCode.F5))
        {
            detectionBoost += 500;
            // The boost steps by 500 from 0 up to 20000, and the next press returns it to 0.
            if (detectionBoost > 20000)
            {
                detectionBoost = 0;
            }
        }

        // Create save
        if (Input.GetKeyDown(KeyCode.F6))
        {
            quickSave = GameManager.QuickSave();
            lastJson = GameManager.Instance.GetSaveJson(quickSave);
            Debug.Log("Save size: " + lastJson.Length);
            if (writeSaves)
            {
                CreateGameState(lastJson);
            }
        }

        // Load save
        if (Input.GetKeyDown(KeyCode.F7))
        {
            if (lastJson == null)
            {
                // Returning here ends this frame's Update, so the keys below are not checked when
                // no save exists yet.
                return;
            }
            GameData gameData = GameManager.Instance.GameDataFromJson(lastJson);
            GameManager.Instance.LoadFromData(gameData);
        }

        if (Input.GetKeyDown(KeyCode.F8) && Player.PlayerShip != null)
        {
            Player.Instance.cameraController.AddShake(Player.PlayerShip.transform.forward * 5);
        }

        // Explode player ship
        if (Input.GetKeyDown(KeyCode.F9))
        {
            if (Player.PlayerShip != null)
            {
                Player.PlayerShip.GetModuleAt(HexCoordinates.Origin).Health.Kill();
            }
        }

        if (Input.GetKeyDown(KeyCode.F10))
        {
            UIManager.Instance.stationScreen.OpenStation();
        }

        if (Input.GetKeyDown(KeyCode.F11))
        {
            Player.ResearchPoints += 500;
            // As with F9, the commodities need a player ship.
            if (Player.PlayerShip != null)
            {
                Player.PlayerShip.Commodities.Adjust(Commodity.TITANIUM, 500);
                Player.PlayerShip.Commodities.Adjust(Commodity.NEUTRONIUM, 500);
                Player.PlayerShip.Commodities.Adjust(Commodity.ADAMANTINE, 500);
                Player.PlayerShip.Commodities.Adjust(Commodity.GOLD, 500);
                Player.PlayerShip.Commodities.Adjust(Commodity.PLATINUM, 500);
                Player.PlayerShip.Commodities.Adjust(Commodity.YTTRIUM, 500);
                Player.PlayerShip.Commodities.Adjust(Commodity.CHIRALITE, 500);
                Player.PlayerShip.Commodities.Adjust(Commodity.COBALT_60, 500);
            }
            // Research points and the _DEV_CHEAT tech are granted even when there is no player
            // ship.
            TechnologyManager.AddTech(Player.Team, TechnologyManager.GetTech("_DEV_CHEAT"));
        }

        if (Input.GetKeyDown(KeyCode.F12))
        {
            var data = GameManager.GameData;
            var id = GameWorld.PlayerSector.SectorId;
            var iSectorData = -1;

            // Finds the current sector's position in the save data's sector list.
            for (int i = 0; i < data.sectors.Count; i++)
            {
                if (data.sectors[i].SectorId == id)
                {
                    iSectorData = i;
                    break;
                }
            }

            var warpTo = "";
            // The next sector in list order is chosen, wrapping to the first after the last. If
            // the current sector is not found, iSectorData stays -1 and the jump goes to sector 0.
            if (iSectorData < data.sectors.Count - 1)
            {
                warpTo = data.sectors[iSectorData + 1].SectorId;
            }
            else
            {
                warpTo = data.sectors[0].SectorId;
            }

            Debug.Log("Jumping from " + id + " to " + warpTo);

            GameWorld.PlayerCoordinates = SuperCoordinates.FromSectorId(warpTo);
        }
    }

    private void FpsSample()
    {
        // Samples go into a ring buffer that is averaged as a whole, so fps = sample count / total
        // seconds: ten samples summing to 0.2 s give 50. Slots not yet written still hold 0, which
        // raises the readings until the buffer has filled once.
        if (fpsIndex >= fps1Samples.Length)
        {
            fpsIndex = 0;
        }

        fps1Samples[fpsIndex] = Time.unscaledDeltaTime;
        // The second readout uses the task manager's last frame time, averaged the same way.
        fps2Samples[fpsIndex] = GameTaskManager.Instance.lastFrameTime;

        float fps1Seconds = 0f;
        float fps2Seconds = 0f;
        for (int i = 0; i < fps1Samples.Length; i++)
        {
            fps1Seconds += fps1Samples[i];
            fps2Seconds += fps2Samples[i];
        }

        int fps1 = (int)(fps1Samples.Length / fps1Seconds);
        int fps2 = (int)(fps2Samples.Length / fps2Seconds);
        fpsIndex++;

        if (fpsDisplay != null)
        {
            fpsDisplay.text = "FPS: " + fps1 + " / " + fps2;
        }
    }

    private void CreateGameState(string gameJson)
    {
    }

    /// <summary>
    /// Only DETECTION_RANGE is reported; the list is built once and then reused.
    /// </summary>
    public List<Stat> GetModifies()
    {
        if (modifies == null)
        {
            modifies = new List<Stat>();
            modifies.Add(Stat.DETECTION_RANGE);
        }

        return modifies;
    }

    public int GetModifier(Stat stat)
    {
        if (stat == Stat.DETECTION_RANGE)
            return detectionBoost;
        
        return 0;
    }

    /// <summary>
    /// The position-dependent variant adds nothing for any stat.
    /// </summary>
    public int GetModifier(Stat stat, Vector3 coordinates)
    {
        return 0;
    }
}
