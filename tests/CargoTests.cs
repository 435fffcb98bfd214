/*
 * Exercises resource drops, cargo holds and commodities through whole-game runs: each test calls
 * Game.Start first, then advances simulated time with Game.Run and checks ship counts, log text or
 * scene objects. Spawn puts a yttrium drop under GameManager.Instance.transients, which is also
 * where DestroyedShipSpawnsItsDropTableChoice counts drops. AlienShip builds an ALIEN-team ship
 * through Scene.MakeShip, gives it a ShipDropTable only when entries are passed, and moves it into
 * the home sector.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

public class CargoTests
{
    static ResourceDrop Spawn(Vector3 position)
    {
        // The drop goes under transients, so tests that count ResourceDrop children there see it;
        // the commodity is set after Instantiate, so every drop from Spawn carries YTTRIUM
        // whatever the prefab holds.
        ResourceDrop drop = Object.Instantiate(Scene.ResourceDropPrefab, position, Quaternion.identity, GameManager.Instance.transients);
        drop.commodity = Commodity.YTTRIUM;
        return drop;
    }

    /// <summary>
    /// A ship of another team built at run time the way the scene builds ships.
    /// </summary>
    static Ship AlienShip(Vector3 position, params DropEntry[] drops)
    {
        // The ship is built under an inactive holder and only then reparented at the end. When the
        // sector is active, SetParent sees the ship's activeInHierarchy change and calls
        // PlayerLoop.Refresh.
        GameObject hold = new GameObject("Hold");
        hold.SetActive(false);
        Ship ship = Scene.MakeShip("Alien Test Ship", hold.transform, TeamId.ALIEN, position, typeof(CommandModule), typeof(CargoModule));
        // With no entries the ship gets no ShipDropTable at all, rather than an empty one.
        if (drops.Length > 0)
        {
            ship.gameObject.AddComponent<ShipDropTable>().drops = new List<DropEntry>(drops);
        }
        ship.transform.SetParent(Scene.HomeSector.transform);
        return ship;
    }

    [Fact]
    public void DropInRangeIsPulledInAndPickedUp()
    {
        Game.Start();
        Ship ship = Player.PlayerShip;
        ResourceDrop drop = Spawn(ship.Position + new Vector3(20, 0, 0));
        Game.Run(3f);
        Assert.InRange(ship.Commodities.GetCurrent(Commodity.YTTRIUM), 5, 19);
        Assert.InRange(ship.Commodities.GetCurrent(Commodity.TITANIUM), 5, 19);
        // The log line must quote the exact yttrium count the ship ended with, not just some
        // pickup message.
        Assert.Contains("Picked up " + ship.Commodities.GetCurrent(Commodity.YTTRIUM) + " YTTRIUM", Scene.Ui.log.text.text);
        // Uses == rather than Assert.Null, so any equality operator UnityEngine.Object defines
        // takes part; that operator is how Unity code sees a destroyed object as null.
        Assert.True(drop == null);
    }

    [Fact]
    public void DropHeldByABeamIsSkipped()
    {
        Game.Start();
        ResourceDrop drop = Spawn(Player.PlayerPosition + new Vector3(10, 0, 0));
        GameObject other = new GameObject("Other Beam");
        other.SetActive(false);
        // The beam sits on an inactive object that belongs to no ship. Its only role is to mark
        // the drop as already held, so the player's beams must leave it alone.
        drop.TractorBeam = other.AddComponent<TractorBeam>();
        Game.Run(2f);
        Assert.Equal(0, Player.PlayerShip.Commodities.GetCurrent(Commodity.YTTRIUM));
        // Passes only if the drop has not been pulled: its x must still match the spawn offset of
        // 10 to three decimal places.
        Assert.Equal(Player.PlayerPosition.x + 10, drop.transform.position.x, 3);
    }

    [Fact]
    public void AiShipSkipsDropsYoungerThanFiveSeconds()
    {
        Game.Start();
        Ship ship = AlienShip(new Vector3(1500, 0, -1500));
        Spawn(new Vector3(1510, 0, -1500));
        // The drop is 10 units from the ship. After 4 s it is still younger than five seconds and
        // untouched; 3 s later it is 7 s old and has been collected.
        Game.Run(4f);
        Assert.Equal(0, ship.Commodities.GetCurrent(Commodity.YTTRIUM));
        Game.Run(3f);
        Assert.NotEqual(0, ship.Commodities.GetCurrent(Commodity.YTTRIUM));
    }

    [Fact]
    public void BeamLetsGoPastMaxDistance()
    {
        Game.Start();
        ResourceDrop drop = Spawn(Player.PlayerPosition + new Vector3(29, 0, 0));
        // The drop is at 29 units, inside the 32-unit maxDistance. Stepping one frame at a time
        // for at most 120 frames stops as soon as a beam latches on, so the beam is caught before
        // it pulls the drop far.
        for (int i = 0; i < 120 && drop.TractorBeam == null; i++)
        {
            Game.Run(Program.FRAME);
        }
        TractorBeam beam = drop.TractorBeam;
        Assert.NotNull(beam);
        Assert.Equal(32f, beam.maxDistance);
        // Moving the drop to 40 units puts it past the 32-unit limit. After 0.1 s the drop must
        // have no beam and the beam's object must be inactive.
        drop.transform.position = Player.PlayerPosition + new Vector3(40, 0, 0);
        Game.Run(0.1f);
        Assert.Null(drop.TractorBeam);
        Assert.False(beam.gameObject.activeSelf);
    }

    [Fact]
    public void DestroyedShipSpawnsItsDropTableChoice()
    {
        Game.Start();
        DropEntry titanium = new DropEntry { drop = Scene.ResourceDropPrefab, frequency = 1 };
        Ship full = AlienShip(new Vector3(1500, 0, -1500), titanium);
        // One entry has no prefab at frequency 1 and one has a prefab at frequency 0, so the loop
        // shows a zero-frequency entry is never picked and a prefab-less pick yields null.
        Ship empty = AlienShip(new Vector3(-1500, 0, -1500), new DropEntry { frequency = 1 }, new DropEntry { drop = Scene.ResourceDropPrefab, frequency = 0 });
        for (int i = 0; i < 20; i++)
        {
            Assert.Null(empty.GetComponent<ShipDropTable>().SelectDrop());
        }
        int before = GameManager.Instance.transients.GetComponentsInChildren<ResourceDrop>().Length;
        full.Bridge.Health.Kill();
        empty.Bridge.Health.Kill();
        Game.Run(0.1f);
        ResourceDrop[] drops = GameManager.Instance.transients.GetComponentsInChildren<ResourceDrop>();
        Assert.Equal(before + 1, drops.Length);
        // Assert.Equal goes through Vector3.Equals, which compares components exactly, not the
        // tolerant ==. So the new drop must sit exactly at the full ship's spawn point, and it
        // must be the last child under transients.
        Assert.Equal(new Vector3(1500, 0, -1500), drops[drops.Length - 1].transform.position);
    }

    [Fact]
    public void CommoditiesSaveAndLoadWithAbsentOnesAtZero()
    {
        Game.Start();
        Ship ship = Player.PlayerShip;
        ship.Commodities.Adjust(Commodity.GOLD, 7);
        PersistentData data = ship.GetSaveData();
        // Fuel is added only after the save, so loading must reset it to 0 rather than keep the 3,
        // while gold returns to the saved 7 and crew to 12.
        ship.Commodities.Adjust(Commodity.FUEL, 3);
        ship.LoadFromData(data);
        Assert.Equal(7, ship.Commodities.GetCurrent(Commodity.GOLD));
        Assert.Equal(12, ship.Commodities.Crew);
        Assert.Equal(0, ship.Commodities.GetCurrent(Commodity.FUEL));
    }

    [Fact]
    public void DevCheatAddsResourcesAndTechButKeepsHudCounts()
    {
        Game.Start();
        Game.Run(0.1f);
        // Looked up only after a 0.1 s run, so the HUD exists and has shown its first values
        // before the cheat key is pressed.
        ResourceHud hud = Object.FindObjectOfType<ResourceHud>();
        EngineLoop.Press(KeyCode.F11);
        Game.Run(0.1f);
        Assert.Equal(500, Player.ResearchPoints);
        Assert.Equal(500, Player.PlayerShip.Commodities.GetCurrent(Commodity.COBALT_60));
        Assert.Contains("_DEV_CHEAT", TechnologyManager.Instance.GetSaveData().technologies[TeamId.PLAYER]);
        // The crew and missile texts must keep their pre-cheat values, 12 and 4, even though
        // resources were added.
        Assert.Equal("12", hud.crewText.text);
        Assert.Equal("4", hud.missileText.text);
    }
}
