/*
 * Sends Unity Analytics custom events for device specs, new games, surveyed anomalies, and mission
 * start and completion. Every method is static, so callers need no scene instance. Each method
 * builds a dictionary of parameters and passes it to Analytics.CustomEvent with an event name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class GameAnalytics : Manager<GameAnalytics>
{
    static Dictionary<string,object> specs;

    public static void ApplicationStart()
    {
        // A new dictionary is built on each call, so calling ApplicationStart twice replaces the
        // stored specs and does not throw on duplicate keys.
        specs = new Dictionary<string, object>();
        specs.Add("deviceModel", SystemInfo.deviceModel);
        specs.Add("deviceUID", SystemInfo.deviceUniqueIdentifier);
        specs.Add("graphicsDeviceType", SystemInfo.graphicsDeviceType);
        specs.Add("graphicsDeviceName", SystemInfo.graphicsDeviceName);
        specs.Add("graphicsMemorySize", SystemInfo.graphicsMemorySize);
        specs.Add("maxTextureSize", SystemInfo.maxTextureSize);
        specs.Add("operatingSystem", SystemInfo.operatingSystem);
        specs.Add("processorFrequency", SystemInfo.processorFrequency);
        specs.Add("processorType", SystemInfo.processorType);
        specs.Add("systemMemorySize", SystemInfo.systemMemorySize);

        Analytics.CustomEvent("systemInfo", specs);
    }

    public static void LogNewGame(GameStartPrefs startPrefs)
    {
        string eventName = "newGame";
        Dictionary<string, object> dictionary = new Dictionary<string, object>();

        // The whole GameStartPrefs object goes in as the value, while the other events send only a
        // name string.
        dictionary.Add("startPrefs", startPrefs);
        Analytics.CustomEvent(eventName, dictionary);
    }

    public static void AnomalySurveyed(PlanetAnomaly anomaly)
    {
        string eventName = "anomalySurveyed";
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        // Only the anomaly's name is sent, so the event data can't tell apart anomalies that share
        // a name.
        dictionary.Add("anomaly", anomaly.name);
        Analytics.CustomEvent(eventName, dictionary);
    }

    public static void StartMission(Mission mission)
    {
        string eventName = "missionStart";
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("mission", mission.name);
        Analytics.CustomEvent(eventName, dictionary);
    }

    public static void CompleteMission(Mission mission)
    {
        string eventName = "missionComplete";
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        dictionary.Add("mission", mission.name);
        Analytics.CustomEvent(eventName, dictionary);
    }
}
