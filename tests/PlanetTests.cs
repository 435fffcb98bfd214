/*
 * Tests scanning and surveying planets, one-time discoveries, terrain generation, saving and
 * reloading a planet, star-based atmosphere shading, and the planet randomizer. Most tests begin
 * with StartAtTerra and then script input through Program.Run commands such as "X", "wait n" and
 * "click label". The Text helper reads UI text by object name, so those assertions need the named
 * objects to be active at the time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = PlanetInteractable.PlanetInteractionState;

public class PlanetTests
{
    /// <summary>
    /// Starts the game with the player ship parked in Terra's reach and the wandering alien ship
    /// out of the way. DiscoveryManager keeps the player's discoveries in a static set, so earlier
    /// games in this process are forgotten first.
    /// </summary>
    static PlanetInteractable StartAtTerra()
    {
        Game.Start();
        ((HashSet<string>)typeof(DiscoveryManager).GetField("playerDiscoveries", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        Scene.AlienShip.gameObject.SetActive(false);
        Player.PlayerShip.transform.position = new Vector3(0, 0, 40);
        // The short run lets the prompt react to the new ship position before the test reads it.
        Game.Run(0.1f);
        return Scene.Terra.Interactable;
    }

    static string Text(string name)
    {
        // GameObject.Find sees only active objects, so a hidden UI element makes this throw rather
        // than return empty text.
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    /// <summary>
    /// Lands, clicks through the Ruins survey with the given response, and waits for the panel to
    /// close.
    /// </summary>
    static void Survey(string response)
    {
        // X launches the lander, and the 10 s wait covers its flight before the first Continue.
        // The response chosen decides the outcome: "Open" completes the survey and "Return" leaves
        // it incomplete, as the tests below show.
        Program.Run("X");
        Program.Run("wait 10");
        Program.Run("click Continue");
        Program.Run("click " + response);
        Program.Run("wait 2");
        Program.Run("click Continue");
        Program.Run("wait 1");
    }

    [Fact]
    public void ScanAwardsTheDiscoveryAndTheSurveyCompletes()
    {
        PlanetInteractable terra = StartAtTerra();
        Assert.Equal("Press 'X' to Scan", Text("Prompt Action"));
        Planet surveyed = null;
        // The event is static, so the handler is removed once the survey finishes to keep it from
        // outliving this test.
        EventHandler<PlanetSurveyArgs> onSurvey = (sender, e) => surveyed = e.planet;
        GameEventManager.PlanetSurveyEvent += onSurvey;

        Program.Run("X");
        Program.Run("wait 1.2");
        ScanEffect scan = UnityEngine.Object.FindObjectOfType<ScanEffect>();
        // At 1.2 s the effect's progress is about halfway, and after 3 s in total the effect is
        // gone.
        Assert.InRange(scan.GetComponent<Renderer>().material.GetFloat("_Progress"), 0.45f, 0.55f);
        Program.Run("wait 1.8");
        Assert.Null(UnityEngine.Object.FindObjectOfType<ScanEffect>());
        // A scan leaves the state UNSURVEYED but reveals the Ruins anomaly. It awards 25 points
        // and switches the prompt to launching a survey.
        Assert.Equal(State.UNSURVEYED, terra.State);
        Assert.Equal("Discovery: Ancient Ruins", Text("Crew Message Title"));
        Assert.Equal("25 Research Points", Text("Crew Message Footer"));
        Assert.Equal(25, Player.ResearchPoints);
        Assert.Equal("Press 'X' to launch survey team", Text("Prompt Action"));

        Survey("Open");
        GameEventManager.PlanetSurveyEvent -= onSurvey;
        Assert.Equal(State.SURVEY_COMPLETE, terra.State);
        Assert.Same(Scene.Terra, surveyed);
        // After the last Continue the panel is closed and the game context is back in play.
        Assert.False(Scene.Ui.surveyPanel.gameObject.activeSelf);
        Assert.Equal(GameManager.GameContext.IN_GAME, GameManager.Context);
        Assert.Equal("Terra: Survey complete", Text("Prompt Title"));

        // The lander flies back to the ship and is removed; the crew message has run its time.
        Game.Run(10);
        Assert.Null(UnityEngine.Object.FindObjectOfType<SurveyLander>());
        Assert.Null(GameObject.Find("Crew Message"));
    }

    [Fact]
    public void AnIncompleteSurveyCanBeFlownAgain()
    {
        PlanetInteractable terra = StartAtTerra();
        Program.Run("X");
        Program.Run("wait 3");
        Survey("Return");
        // Answering "Return" leaves the survey incomplete, yet the planet still accepts a new one,
        // and the second attempt completes it.
        Assert.Equal(State.SURVEY_INCOMPLETE, terra.State);
        Assert.True(terra.CanStartSurvey);
        Assert.Equal("Press 'X' to re-survey planet", Text("Prompt Action"));

        Survey("Open");
        Assert.Equal(State.SURVEY_COMPLETE, terra.State);
    }

    [Fact]
    public void SurveysAreRefusedUnscannedCompleteWithoutAnomalyAndInCombat()
    {
        PlanetInteractable terra = StartAtTerra();
        // An unscanned planet refuses a survey.
        Assert.False(terra.CanStartSurvey);
        Program.Run("X");
        Program.Run("wait 3");
        Assert.True(terra.CanStartSurvey);

        // A raider 400 from the origin puts the player in combat, so X launches no lander. Moving
        // it out to 1250 ends combat within a frame.
        Scene.RaiderShip.transform.position = new Vector3(0, 0, 400);
        Program.Run("X");
        Assert.True(Player.InCombat);
        Assert.False(terra.CanStartSurvey);
        Assert.Equal("Can't start survey with hostiles near", Text("Prompt Action"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<SurveyLander>());
        Scene.RaiderShip.transform.position = new Vector3(0, 0, 1250);
        Game.Run(0.1f);
        Assert.False(Player.InCombat);

        // A planet that is not surveyable refuses with a prompt of its own.
        terra.surveyable = false;
        Program.Run("X");
        Assert.Equal("Surface Landing Impossible", Text("Prompt Action"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<SurveyLander>());
        terra.surveyable = true;

        // Setting the complete state directly also refuses a new survey.
        terra.State = State.SURVEY_COMPLETE;
        Assert.False(terra.CanStartSurvey);

        // Flying to Goliath and scanning it reports no anomaly. Without an anomaly, even an
        // UNSURVEYED state cannot start a survey.
        Player.PlayerShip.transform.position = new Vector3(0, 0, 450);
        Game.Run(0.1f);
        Program.Run("X");
        Program.Run("wait 3");
        Assert.Equal("Goliath: No surface anomalies detected", Text("Prompt Title"));
        PlanetInteractable goliath = Scene.Goliath.Interactable;
        goliath.State = State.UNSURVEYED;
        Assert.False(goliath.CanStartSurvey);
    }

    [Fact]
    public void ADiscoveryAwardsItsPointsOnce()
    {
        StartAtTerra();
        ProximityDiscovery storm = Scene.Goliath.GetComponent<ProximityDiscovery>();
        // Coming within range of Goliath triggers its proximity discovery. It awards 10 points and
        // the component disables itself.
        Player.PlayerShip.transform.position = new Vector3(0, 0, 400);
        Game.Run(0.5f);
        Assert.Equal("Discovery: Great Storm", Text("Crew Message Title"));
        Assert.Equal(10, Player.ResearchPoints);
        Assert.False(storm.enabled);

        // Reporting the same discovery again leaves the points unchanged.
        DiscoveryManager.PlayerDiscovered(storm.discovery);
        Game.Run(0.5f);
        Assert.Equal(10, Player.ResearchPoints);
    }

    [Fact]
    public void DiamondSquareGivesTheSameGridForASeedWithinZeroToOne()
    {
        // Size 4 gives a grid of 2^4 + 1 = 17 by 17. Assert.Equal compares the arrays element by
        // element, so equal seeds must give identical grids.
        float[,] grid = DiamondSquare.Create(4, new System.Random(7), 0.5f);
        Assert.Equal(17, grid.GetLength(0));
        Assert.Equal(17, grid.GetLength(1));
        Assert.Equal(grid, DiamondSquare.Create(4, new System.Random(7), 0.5f));
        Assert.NotEqual(grid, DiamondSquare.Create(4, new System.Random(8), 0.5f));
        float min = 1f, max = 0f;
        foreach (float h in grid)
        {
            min = Math.Min(min, h);
            max = Math.Max(max, h);
        }
        // The checks for exactly 0 and exactly 1 show the values are rescaled to fill the whole
        // range.
        Assert.Equal(0f, min);
        Assert.Equal(1f, max);
    }

    [Fact]
    public void ASavedPlanetLoadsWithTheSameLook()
    {
        StartAtTerra();
        Program.Run("X");
        Program.Run("wait 3");
        Material scene = Scene.Terra.visual.GetComponent<Renderer>().sharedMaterial;
        // After the scan, the scene's Terra uses a terrain map 256 wide.
        Assert.Equal(256, scene.GetTexture("_TerrainMap").width);

        // Regenerates Terra from its own seed, then saves and reloads it as a copy placed in the
        // home sector.
        Scene.Terra.GenerateFromSeed(Scene.Terra.seed);
        Game.Run(3);
        PlanetData data = (PlanetData)Scene.Terra.GetSaveData();
        Planet copy = (Planet)GameWorld.LoadPersistent(data);
        copy.transform.parent = Scene.HomeSector.transform;
        Game.Run(3);
        Assert.Equal(State.UNSURVEYED, copy.Interactable.State);
        // The survey state and the anomaly both survive the save and load.
        Assert.Equal("Ruins", copy.Interactable.anomaly.name);
        Material a = Scene.Terra.visual.GetComponent<Renderer>().sharedMaterial;
        Material b = copy.visual.GetComponent<Renderer>().sharedMaterial;
        Assert.NotSame(a, b);
        // The copy has its own material and a 512-wide map, yet shares the ocean value, cloud
        // offset and the pixel at (100, 200). The differing second pixel shows the map is not a
        // single flat color.
        Assert.Equal(512, b.GetTexture("_TerrainMap").width);
        Assert.Equal(a.GetFloat("_Oceans"), b.GetFloat("_Oceans"));
        Assert.Equal(a.GetTextureOffset("_Cloud2"), b.GetTextureOffset("_Cloud2"));
        Texture2D mapA = (Texture2D)a.GetTexture("_TerrainMap");
        Texture2D mapB = (Texture2D)b.GetTexture("_TerrainMap");
        Assert.Equal(mapA.GetPixel(100, 200), mapB.GetPixel(100, 200));
        Assert.NotEqual(mapA.GetPixel(100, 200), mapA.GetPixel(300, 50));
    }

    [Fact]
    public void FindStarDarkensTheAtmosphereWithDistance()
    {
        StartAtTerra();
        Material air = Scene.Terra.atmosphereRenderer.material;
        Vector3 star = Scene.HomeStar.transform.position;
        Scene.Terra.transform.position = star + new Vector3(0, 0, 190);
        Scene.Terra.FindStar();
        Color near = air.GetColor("_Color");
        // At 190 units the color moves 190 / 2000 = 0.095 of the way from (0.4, 0.6, 1) toward
        // black. Color.Lerp clamps its factor, so at 2500 both colors are fully black.
        Assert.Equal(Color.Lerp(new Color(0.4f, 0.6f, 1f, 1f), Color.black, 190f / 2000f), near);

        Scene.Terra.transform.position = star + new Vector3(0, 0, 1000);
        Scene.Terra.FindStar();
        Color far = air.GetColor("_Color");
        Assert.True(far.b < near.b && far.b > 0f);
        Scene.Terra.transform.position = star + new Vector3(0, 0, 2500);
        Scene.Terra.FindStar();
        Assert.Equal(Color.black, air.GetColor("_Color"));
        Assert.Equal(Color.black, air.GetColor("_InnerRingColor"));

        // A planet with no atmosphere renderer finds its star all the same.
        Scene.Terra.atmosphereRenderer = null;
        // The check passes as long as this call does not throw.
        Scene.Terra.FindStar();
    }

    [Fact]
    public void ThePlanetRandomizerCyclesItsTemplates()
    {
        StartAtTerra();
        // With a 1 s delay, each 1.1 s run produces a new planet and destroys the previous one,
        // which Unity's == then reports as null. The templates alternate, and each planet is
        // parented to the home sector.
        Scene.Randomizer.delay = 1;
        List<string> shown = new List<string>();
        Planet last = null;
        for (int i = 0; i < 3; i++)
        {
            Game.Run(1.1f);
            Assert.NotSame(last, Scene.Randomizer.generatedPlanet);
            Assert.True(last == null);
            last = Scene.Randomizer.generatedPlanet;
            shown.Add(last.prefabName);
        }
        Assert.Equal(new[] { "Gas Giant", "Ice Planet", "Gas Giant" }, shown);
        Assert.Equal(Scene.HomeSector.transform, last.transform.parent);
    }
}
