/*
 * Loads every PlanetAnomaly asset once into a static table keyed by name, and runs one planet
 * survey at a time. LaunchSurvey records the planet and spawns a lander whose landed callback is
 * SurveyLanded. That callback points the Dialogue System at this manager's database and the survey
 * panel, then starts the conversation named after the anomaly. Closing the panel calls EndSurvey,
 * which reads the conversation's "incomplete" Lua variable, reports the result to the planet,
 * recalls the lander and clears the shared currentInteraction so a new survey may start.
 */
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;

public class AnomalyManager : Manager<AnomalyManager> {
    /// <summary>
    /// Static, so Init loads the assets only once across all instances of the manager.
    /// </summary>
    private static bool initialized = false;
    
    public SurveyLander landerPrefab;
    public DialogueDatabase database;

    private static Dictionary<string, PlanetAnomaly> anomalyLookUp;

    /// <summary>
    /// Returns null for a name with no loaded asset; the lookup is built on first use if Init has
    /// not run yet.
    /// </summary>
    public static PlanetAnomaly GetAnomaly(string anomalyName) {
        if (anomalyLookUp == null) {
            Instance.Init();
        }

        PlanetAnomaly anomaly = null;
        anomalyLookUp.TryGetValue(anomalyName, out anomaly);
        return anomaly;
    }
    
    /// <summary>
    /// Returns a fresh copy on each call, so callers may change the list without touching the
    /// lookup.
    /// </summary>
    public static List<PlanetAnomaly> Anomalies
    {
        get {
            Instance.Init();
            return new List<PlanetAnomaly>(anomalyLookUp.Values);
        }
    }

    /// <summary>
    /// Non-null from LaunchSurvey until the end of EndSurvey; it both blocks a second launch and
    /// lets EndSurvey detect that no survey is running.
    /// </summary>
    private static PlanetInteractable currentInteraction;
    private static SurveyLander landerInstance;

    public static void LaunchSurvey(PlanetInteractable planetInteractable) {
        if (currentInteraction != null) {
            Debug.LogWarning("Cannot start survey while one already underway");
            return;
        }

        if (planetInteractable.anomaly == null) {
            Debug.LogWarning("Cannot survey a planet without an anomaly");
            return;
        }
        currentInteraction = planetInteractable;
        
        // Create a new lander.
        landerInstance = Instantiate(Instance.landerPrefab, Player.PlayerPosition, Player.PlayerShip.transform.rotation);
        landerInstance.Launch(Player.PlayerShip, planetInteractable.Planet);
        // The survey UI and dialogue start only when the lander reports that it has landed, not at
        // launch.
        landerInstance.landed = SurveyLanded;
    }

    private static void SurveyLanded() {
        var anomaly = currentInteraction.anomaly;
        if (anomaly.image) {
            UIManager.Instance.surveyPanel.anomalyImage.material.SetTexture("_SourceImage", anomaly.image.texture);
        } else {
            UIManager.Instance.surveyPanel.anomalyImage.material.SetTexture("_SourceImage", null);
        }
        UIManager.Instance.surveyPanel.OnSurveyClose = EndSurvey;
        
        // Start survey.
        DialogueManager.DatabaseManager.Clear();
        // Clearing first leaves only this database loaded, so the conversation started below is
        // looked up in it alone.
        DialogueManager.DatabaseManager.Add(Instance.database);
        DialogueManager.UseDialogueUI(UIManager.Instance.surveyPanel.gameObject);
        Debug.Log("Starting anomaly " + anomaly.Id);
        InteractionManager.StartInteraction(UIManager.Instance.surveyPanel.resourceContainer, anomaly.Id);
        // The conversation title must match the anomaly asset name, while the interaction above is
        // keyed by Id, which is "ANOMALY::" followed by that name.
        DialogueManager.StartConversation(anomaly.name);
        Debug.Log("Anomaly started");
    }

    public static void EndSurvey() {
        if (currentInteraction == null) {
            Debug.LogWarning("No survey in progress");
            return;
        }

        // A survey counts as complete unless the conversation has set the Lua variable
        // "incomplete" to true.
        bool isComplete = true;

        // Check for a status.
        if (DialogueLua.GetVariable("incomplete").AsBool) {
            isComplete = false;
            Debug.Log("Survey was incomplete");
        }

        InteractionManager.EndInteraction();
        // SurveyReturned runs before the analytics and event calls below, so the planet already
        // holds its new state when they run.
        currentInteraction.SurveyReturned(isComplete);
        landerInstance.Return();

        GameAnalytics.AnomalySurveyed(currentInteraction.anomaly);

        // Signal to user this anomaly is now discovered.
        GameEventManager.PlanetSurveyed(currentInteraction.Planet, currentInteraction.anomaly);

        // Nullify the interaction last to preserve ref.
        currentInteraction = null;
    }

    public override void Init()
    {
        if (initialized)
        {
            return;
        }

        base.Init();

        // Load archive of anomalies.
        anomalyLookUp = new Dictionary<string, PlanetAnomaly>();
        var loadedAnomalies = Resources.LoadAll("Anomalies", typeof(PlanetAnomaly));
        foreach (var result in loadedAnomalies)
        {
            var anomaly = (PlanetAnomaly) result;
            // Keyed by asset name; if two assets share a name, the one loaded later replaces the
            // earlier one.
            anomalyLookUp[anomaly.name] = anomaly;
        }

        Debug.Log("Loaded " + anomalyLookUp.Count + " anomalies");

        initialized = true;
    }

    private PlanetAnomaly CreateAnomalyAsset(string id) {
        return ScriptableObject.CreateInstance<PlanetAnomaly>();
    }
}
