using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Planets: Terra (with the Ruins anomaly) and the gas giant Goliath ahead of the player ship in
/// the home sector, the scan effect and lander prefabs, the survey and crew message panels, and
/// a planet randomizer previewing two templates far off to the side.
/// </summary>
public static partial class Scene
{
    public static TerrestrialPlanet Terra;
    public static GasGiantPlanet Goliath;
    public static PlanetRandomizer Randomizer;

    static partial void BuildPlanets()
    {
        ScanEffect scan = Prefab("Scan Effect").AddComponent<ScanEffect>();
        scan.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Scan"));

        AnomalyManager anomalies = RootOf<AnomalyManager>();
        anomalies.landerPrefab = Prefab("Survey Lander").AddComponent<SurveyLander>();
        // Turning at 90 degrees a second (a circle of about 55 units at its speed of 85), the
        // lander can come round to a landing site inside planets of this size.
        anomalies.landerPrefab.turnRate = 90;
        anomalies.database = Resources.Load<DialogueDatabase>("Dialogue/Surveys");

        // Terra is in reach of the player ship after a short burn ahead, Goliath beyond it.
        Terra = Terrestrial<TerrestrialPlanet>("Terra", HomeSector.transform, scan, 150);
        Terra.transform.position = new Vector3(0, 0, 190);
        Terra.persistentId = HomeSector.SectorId + "_terra";
        Terra.seed = 1234;
        Terra.minSeaLevel = 0.3f;
        Terra.maxSeaLevel = 0.6f;
        Terra.Interactable.displayName = "Terra";
        Terra.Interactable.anomaly = Resources.Load<PlanetAnomaly>("Anomalies/Ruins");
        SavePrefab(Terra.gameObject);

        Goliath = GasGiant("Goliath", HomeSector.transform, scan, 200);
        Goliath.transform.position = new Vector3(0, 0, 600);
        Goliath.persistentId = HomeSector.SectorId + "_goliath";
        Goliath.seed = 42;
        Goliath.Interactable.displayName = "Goliath";
        ProximityDiscovery storm = Goliath.gameObject.AddComponent<ProximityDiscovery>();
        storm.discovery = Resources.Load<Discovery>("Discoveries/GreatStorm");
        storm.distance = 300;
        SavePrefab(Goliath.gameObject);

        // The editor made the scene planets' looks from their seeds when the scene was saved.
        Application.isPlaying = false;
        Terra.GenerateFromSeed(Terra.seed);
        Goliath.GenerateFromSeed(Goliath.seed);
        Application.isPlaying = true;

        world.prefabs.Add(Terrestrial<IcePlanet>("Ice Planet", Prefabs, scan, 100));
        world.prefabs.Add(GasGiant("Gas Giant", Prefabs, scan, 200));
        Randomizer = Root<PlanetRandomizer>("Planet Randomizer");
        Randomizer.transform.position = new Vector3(-1500, 0, 1500);
        Randomizer.delay = 10;
        Randomizer.proceduralPlanets = new List<ProceduralPlanet>
        {
            Resources.Load<ProceduralPlanet>("ProceduralPlanets/Ice"),
            Resources.Load<ProceduralPlanet>("ProceduralPlanets/GasGiant"),
        };

        Ui.surveyPanel = SurveyPanel();

        CrewMessagePanel crew = UI<CrewMessagePanel>("Crew Message", Hud, 500, 150);
        crew.title = UI<Text>("Crew Message Title", crew.transform, 500);
        crew.text = UI<Text>("Crew Message Text", crew.transform, 500, 90);
        crew.footer = UI<Text>("Crew Message Footer", crew.transform, 500);
        crew.gameObject.SetActive(false);
        Ui.crewMessagePanel = crew;
    }

    /// <summary>
    /// A planet as its prefab is laid out: the visual (scaled to the planet's size) holding the
    /// atmosphere, and the interactable. Seed, place and id are the caller's.
    /// </summary>
    static T MakePlanet<T>(string name, Transform parent, ScanEffect scan, float scale, string shader) where T : Planet
    {
        T planet = Child<T>(name, parent);
        planet.prefabName = name;
        planet.axis = Vector3.up;
        planet.rotationPeriod = 120;
        planet.visual = Child<MeshRenderer>("Visual", planet.transform).transform;
        planet.visual.localScale = new Vector3(scale, scale, scale);
        planet.visual.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find(shader));
        planet.atmosphereRenderer = Child<MeshRenderer>("Atmosphere", planet.visual);
        Material air = new Material(Shader.Find("Atmosphere"));
        air.SetColor("_Color", new Color(0.4f, 0.6f, 1f, 1f));
        air.SetColor("_InnerRingColor", new Color(0.7f, 0.85f, 1f, 1f));
        planet.atmosphereRenderer.sharedMaterial = air;
        PlanetInteractable interactable = planet.gameObject.AddComponent<PlanetInteractable>();
        interactable.scanEffectPrefab = scan;
        interactable.displayName = "";
        return planet;
    }

    static T Terrestrial<T>(string name, Transform parent, ScanEffect scan, float scale) where T : DiamondSquarePlanet
    {
        T planet = MakePlanet<T>(name, parent, scan, scale, "Terrain Planet");
        planet.elevationKey = Gradient(new Color(0.1f, 0.2f, 0.5f), new Color(0.3f, 0.6f, 0.3f), new Color(0.9f, 0.9f, 0.9f));
        return planet;
    }

    static GasGiantPlanet GasGiant(string name, Transform parent, ScanEffect scan, float scale)
    {
        GasGiantPlanet planet = MakePlanet<GasGiantPlanet>(name, parent, scan, scale, "Gas Giant");
        planet.upperAtmosphere = Gradient(new Color(0.9f, 0.8f, 0.6f), new Color(0.8f, 0.5f, 0.3f));
        planet.lowerAtmosphere = Gradient(new Color(0.6f, 0.4f, 0.3f), new Color(0.4f, 0.3f, 0.5f));
        return planet;
    }

    static Gradient Gradient(params Color[] colors)
    {
        Gradient gradient = new Gradient();
        gradient.colorKeys = new GradientColorKey[colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            gradient.colorKeys[i] = new GradientColorKey(colors[i], i / (colors.Length - 1f));
        }
        return gradient;
    }

    /// <summary>
    /// The survey panel starts active, as it was saved in the scene; its Start hides it.
    /// </summary>
    static SurveyPanel SurveyPanel()
    {
        GameObject go = UI("Survey Panel", Hud, 800, 500);
        go.AddComponent<ModalDialogue>();
        SurveyPanel panel = go.AddComponent<SurveyPanel>();
        panel.uiRoot = go.AddComponent<UnityUIRoot>();
        panel.backFader = UI<CanvasFader>("Survey Back", go.transform, 1920, 1080);
        panel.backFader.GetComponent<CanvasGroup>().alpha = 0;
        panel.dialogueTitle = UI<TextMeshProUGUI>("Survey Title", go.transform, 700);
        panel.dialogueTitle.text = "Surface Survey";
        panel.anomalyImage = UI<Image>("Anomaly Image", go.transform, 300, 300);
        panel.anomalyImage.material = new Material(Shader.Find("Anomaly Image"));
        panel.resourceContainer = UI("Survey Resources", go.transform, 700).GetComponent<RectTransform>();

        panel.uiControls = DialogueControls(go.transform, "Survey ", "Survey Line");
        return panel;
    }
}
