/*
 * These tests check that a save captures state across many managers and that a load restores it.
 * The covered state includes commodities, interaction flags and values, lore, missions, team
 * dispositions and planets. Other tests cover quick save and quick load, merging sector data,
 * debug keys that switch sector or ship, and rejecting a save that names a type from outside the
 * game. Key presses a key and runs one frame, and Interaction opens an interaction that flags and
 * values are set and read in.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// The press is only handled by the frame that follows it, so one frame is run after it.
    /// </summary>
    static void Key(KeyCode key)
    {
        EngineLoop.Press(key);
        Game.Run(Program.FRAME);
    }

    static void Interaction(string id)
    {
        InteractionManager.StartInteraction(new GameObject("Box").AddComponent<RectTransform>(), id);
    }

    [Fact]
    public void SavedGameLoadsBackEveryPart()
    {
        Game.Start();
        Game.Run(0.1f);
        GameManager game = GameManager.Instance;
        InteractionManager interactions = InteractionManager.Instance;
        Mission mission = MissionManager.GetMission("SupplyRun");
        Planet planet = Object.FindObjectOfType<Planet>();

        // Each part of the state gets a distinctive value before the save, and the save is turned
        // into JSON text.
        Player.PlayerShip.Commodities.SetCurrent(Commodity.CREW, 42);
        Interaction("test");
        interactions.SetFlag("met");
        interactions.SetValue("trust", 3);
        InteractionManager.EndInteraction();
        LoreManager.TellPlayer("ruins");
        mission.Activate();
        TeamManager.SetDisposition(TeamId.ALIEN, TeamId.PLAYER, -0.5f);
        planet.Interactable.State = PlanetInteractable.PlanetInteractionState.UNSURVEYED;
        planet.seed = 1234;

        string json = game.GetSaveJson(GameManager.QuickSave());

        // Every part is then overwritten with a different value, so the assertions can only pass
        // if the load restores what was saved.
        Player.PlayerShip.Commodities.SetCurrent(Commodity.CREW, 0);
        Interaction("test");
        interactions.ClearFlag("met");
        interactions.SetValue("trust", 0);
        InteractionManager.EndInteraction();
        // Loading an empty list clears the lore that the player knows.
        LoreManager.Instance.LoadFromData(new List<string>());
        mission.Complete();
        TeamManager.SetDisposition(TeamId.ALIEN, TeamId.PLAYER, 0.5f);
        planet.Interactable.State = PlanetInteractable.PlanetInteractionState.SURVEY_COMPLETE;
        planet.seed = 1;

        game.LoadFromData(game.GameDataFromJson(json));
        Game.Run(0.1f);

        Assert.Equal(42, Player.PlayerShip.Commodities.GetCurrent(Commodity.CREW));
        Interaction("test");
        Assert.True(interactions.GetFlag("met"));
        Assert.Equal(3, interactions.GetValue("trust"));
        Assert.True(LoreManager.PlayerKnows("ruins"));
        Assert.Equal(Mission.State.ACTIVE, mission.CurrentState);
        Assert.False(mission.done);
        Assert.Equal(-0.5f, TeamManager.GetDisposition(TeamId.ALIEN, TeamId.PLAYER));
        // The planet is looked up again by its persistent id and must be a new object that carries
        // the saved state and seed.
        Planet loaded = (Planet)GameWorld.GetPersistent(planet.persistentId);
        Assert.NotSame(planet, loaded);
        Assert.Equal(PlanetInteractable.PlanetInteractionState.UNSURVEYED, loaded.Interactable.State);
        Assert.Equal(1234, loaded.seed);

        // A save made in the second sector, with the first one inactive, loads back too.
        Key(KeyCode.F12);
        json = game.GetSaveJson(GameManager.QuickSave());
        game.LoadFromData(game.GameDataFromJson(json));
        Game.Run(0.1f);
        Assert.Equal("sector_home_1_0", GameWorld.PlayerSector.SectorId);
        Assert.Equal(GameWorld.PlayerSector, Player.PlayerShip.Sector);
        Assert.Equal(42, Player.PlayerShip.Commodities.GetCurrent(Commodity.CREW));
    }

    [Fact]
    public void AQuickLoadLeavesTheSaveAsItWas()
    {
        Game.Start();
        TeamManager.SetDisposition(TeamId.ALIEN, TeamId.PLAYER, -0.5f);
        GameManager.QuickSave();
        // The first QuickLoad is followed by changes and a second QuickLoad. The saved disposition
        // must return and the added tech must be absent, so a load leaves the stored save intact.
        GameManager.QuickLoad();
        TeamManager.SetDisposition(TeamId.ALIEN, TeamId.PLAYER, 0.5f);
        TechnologyManager.AddTech(Player.Team, TechnologyManager.GetTech("SHIELD_DESIGN"));
        GameManager.QuickLoad();
        Assert.Equal(-0.5f, TeamManager.GetDisposition(TeamId.ALIEN, TeamId.PLAYER));
        // This passes when the player team has no entry at all, and also when its entry lacks the
        // tech.
        Assert.False(TechnologyManager.Instance.GetSaveData().technologies.TryGetValue(TeamId.PLAYER, out List<string> techs) && techs.Contains("SHIELD_DESIGN"));
    }

    [Fact]
    public void SetSectorDataReplacesTheSameSectorAndAddsANewOne()
    {
        Game.Start();
        GameData data = GameManager.QuickSave();
        Assert.Equal(2, data.sectors.Count);

        // The "home" universe at 0,0 resolves to the home sector's id, so this replaces the
        // existing entry and the count stays at 2.
        SectorData home = new SectorData { universe = "home", ux = 0, uz = 0 };
        data.SetSectorData(home);
        Assert.Equal(2, data.sectors.Count);
        Assert.Same(home, data.GetSectorData(Scene.HomeSector.SectorId));

        // A sector at different coordinates is added as a new entry, bringing the count to 3.
        data.SetSectorData(new SectorData { universe = "home", ux = 2, uz = 0 });
        Assert.Equal(3, data.sectors.Count);
    }

    [Fact]
    public void F12JumpsThroughTheSavedSectorsAndWraps()
    {
        Game.Start();
        // The second sector's planet is not loaded at startup.
        Assert.Null(GameWorld.GetPersistent("sector_home_1_0_planet"));
        Key(KeyCode.F6);
        Key(KeyCode.F12);
        Assert.Equal("sector_home_1_0", GameWorld.PlayerSector.SectorId);
        // The sector that was left is deactivated, and the target sector's planet is now loaded.
        Assert.False(Scene.HomeSector.gameObject.activeSelf);
        Assert.Equal(GameWorld.PlayerSector, Player.PlayerShip.Sector);
        Assert.NotNull(GameWorld.GetPersistent("sector_home_1_0_planet"));

        // A further F12 after the last saved sector wraps back to the home sector.
        Key(KeyCode.F12);
        Assert.Equal(Scene.HomeSector, GameWorld.PlayerSector);
        Assert.Equal(Scene.HomeSector, Player.PlayerShip.Sector);
    }

    [Fact]
    public void Keypad7FliesTheNextActiveShip()
    {
        Game.Start();
        Ship first = Player.PlayerShip;
        // The player's ship must change to another ship that is among the active ships.
        Key(KeyCode.Keypad7);
        Assert.NotEqual(first, Player.PlayerShip);
        Assert.Contains(Player.PlayerShip, GameWorld.ActiveShips);
    }

    [Fact]
    public void ASaveNamingATypeOutsideTheGameIsRefused()
    {
        Game.Start();
        GameManager game = GameManager.Instance;
        string json = game.GetSaveJson(GameManager.QuickSave());
        // The save writes type names into the JSON. Swapping the name of one game type for a
        // framework dictionary type must make parsing throw a JsonSerializationException.
        Assert.Contains("\"ShipCommodityData, Game\"", json);
        json = json.Replace("\"ShipCommodityData, Game\"", "\"System.Collections.Generic.Dictionary`2[[System.String, System.Private.CoreLib],[System.Object, System.Private.CoreLib]], System.Private.CoreLib\"");
        Assert.Throws<Newtonsoft.Json.JsonSerializationException>(() => game.GameDataFromJson(json));
    }
}
