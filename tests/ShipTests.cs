/*
 * Tests the player ship's energy, thrust, hop drive, armour bonuses, loss of modules, destruction
 * and power-ups. Each test starts a fresh game and works on Player.PlayerShip. Inputs are pinned
 * by writing Reactor._energy or stat base values directly. Printed captures console output across
 * frames so tests can check nothing was logged as "Error". Thrust measures the speed gained in a
 * single physics step.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ShipTests
{
    static Ship StartShip()
    {
        Game.Start();
        return Player.PlayerShip;
    }

    /// <summary>
    /// Runs frames with the console captured and returns what was printed.
    /// </summary>
    static string Printed(float seconds)
    {
        // The previous writer is restored in finally, so a failing frame never leaves the console
        // redirected for later tests.
        TextWriter was = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Game.Run(seconds);
        }
        finally
        {
            Console.SetOut(was);
        }
        return output.ToString();
    }

    [Fact]
    public void ReactorProducesAddsSolarByDistanceAndKeepsOverdraw()
    {
        Ship ship = StartShip();
        Vector3 star = Scene.HomeStar.transform.position;
        ship.transform.position = star + new Vector3(0, 0, -150);
        // Energy is zeroed before each second so the reading is exactly what that second added.
        ship.Reactor._energy = 0f;
        Game.Run(1f);
        // 5 per second from the reactor, and half of 10 from the star 150 away.
        Assert.InRange(ship.Reactor.Energy, 9.5f, 10.5f);

        ship.transform.position = star + new Vector3(0, 0, -400);
        ship.Reactor._energy = 0f;
        Game.Run(1f);
        // At 400 units the gain is about 5, close to the reactor's share alone.
        Assert.InRange(ship.Reactor.Energy, 4.8f, 5.2f);

        Game.Run(30f);
        // 30 s fills the reactor to its cap of 100. Drawing 105 then leaves -5, because a draw
        // larger than the stored energy is not refused.
        Assert.Equal(100f, ship.Reactor.Energy);
        ship.Reactor.DrawEnergy(105f);
        Assert.Equal(-5f, ship.Reactor.Energy);
    }

    /// <summary>
    /// One physics step of thrust from rest with the given keys held; returns the speed gained.
    /// </summary>
    static float Thrust(Ship ship, float energy, params KeyCode[] keys)
    {
        // The first step picks up the held keys. Velocity and energy are then reset so the second
        // step is measured from rest with a known charge. The speed is read in the ship's own
        // frame, so reverse comes out negative.
        foreach (KeyCode key in keys)
        {
            EngineLoop.Hold(key, true);
        }
        EngineLoop.Step(Time.fixedDeltaTime);
        ship.Rigid.velocity = Vector3.zero;
        ship.Reactor._energy = energy;
        EngineLoop.Step(Time.fixedDeltaTime);
        foreach (KeyCode key in keys)
        {
            EngineLoop.Hold(key, false);
        }
        return ship.transform.InverseTransformDirection(ship.Rigid.velocity).z;
    }

    [Fact]
    public void ThrustIsCutToEnergyReverseIsHalfAndTurboBoosts()
    {
        Ship ship = StartShip();
        // With both energy sources zeroed, the only change to energy is the cost of thrust.
        ship.Stats.baseValues[Stat.ENERGY_PRODUCTION_100] = 0;
        ship.Stats.baseValues[Stat.ENERGY_SOLAR] = 0;
        // Two engines of 150 thrust cost 0.183 energy a step.
        float forward = Thrust(ship, 50f, KeyCode.W);
        Assert.Equal(50f - 0.183f, ship.Reactor.Energy, 3);

        float reverse = Thrust(ship, 50f, KeyCode.S);
        // Reverse gives half the forward speed in the opposite direction, for the same cost.
        Assert.Equal(-0.5f * forward, reverse, 3);
        Assert.Equal(50f - 0.183f, ship.Reactor.Energy, 3);

        float turbo = Thrust(ship, 50f, KeyCode.W, KeyCode.LeftShift);
        Assert.Equal(1.5f * forward, turbo, 3);
        // Turbo gives 1.5 times the speed for 2.95 times the energy.
        Assert.Equal(50f - 0.183f * 2.95f, ship.Reactor.Energy, 3);

        // 0.0915 is half of the 0.183 step cost, so thrust is halved and the energy drains to 0.
        float starved = Thrust(ship, 0.0915f, KeyCode.W);
        Assert.Equal(0.5f * forward, starved, 3);
        Assert.Equal(0f, ship.Reactor.Energy, 4);
    }

    [Fact]
    public void HopChargesToADistanceOrFizzles()
    {
        Ship ship = StartShip();
        // A 1 s charge gives a distance of 20 to 30. Releasing jumps the ship that far along z
        // within a frame, with no transition left running.
        EngineLoop.Hold(KeyCode.H, true);
        Game.Run(1f);
        Assert.True(ship.Engines.HopperCharging);
        float distance = ship.Engines.HopDistance;
        Assert.InRange(distance, 20f, 30f);
        float z = ship.Position.z;
        EngineLoop.Hold(KeyCode.H, false);
        Game.Run(0.1f);
        Assert.Equal(z + distance, ship.Position.z, 1);
        Assert.Null(GameManager.Transition);

        EngineLoop.Hold(KeyCode.H, true);
        Game.Run(0.5f);
        // A 0.5 s charge gives a distance of 0, so the release leaves the ship where it was and
        // spawns no HopTransition.
        Assert.Equal(0f, ship.Engines.HopDistance);
        EngineLoop.Hold(KeyCode.H, false);
        Game.Run(0.1f);
        Assert.Equal(z + distance, ship.Position.z, 1);
        Assert.Null(GameManager.Transition);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<HopTransition>());

        // Past the sector's east edge the hop lands in the next sector.
        ship.transform.position = new Vector3(1990, 0, 0);
        ship.transform.rotation = Quaternion.Euler(0, 90, 0);
        ship.Reactor._energy = 100f;
        EngineLoop.Hold(KeyCode.H, true);
        Game.Run(1f);
        distance = ship.Engines.HopDistance;
        Assert.True(distance > 10f);
        EngineLoop.Hold(KeyCode.H, false);
        Game.Run(0.1f);
        Assert.Equal(1, GameWorld.PlayerSector.coord.x);
        // Landing at 1990 + distance crosses the edge, so x is carried into sector 1 by
        // subtracting SECTOR_SIZE.
        Assert.Equal(1990 + distance - SuperCoordinates.SECTOR_SIZE, ship.Position.x, 1);
    }

    [Fact]
    public void AHopPastTheWestEdgeLandsInANewSector()
    {
        Ship ship = StartShip();
        ship.transform.position = new Vector3(-1990, 0, 0);
        // Facing -x from -1990, the hop lands in sector (-1, 0). The ship's sector is updated to
        // match, and the hopper can charge again immediately.
        ship.transform.rotation = Quaternion.Euler(0, -90, 0);
        ship.Reactor._energy = 100f;
        EngineLoop.Hold(KeyCode.H, true);
        Game.Run(1f);
        EngineLoop.Hold(KeyCode.H, false);
        Game.Run(0.1f);
        Assert.Equal("sector_home_-1_0", GameWorld.PlayerSector.SectorId);
        Assert.Equal(GameWorld.PlayerSector, ship.Sector);
        Assert.Null(GameManager.Transition);

        EngineLoop.Hold(KeyCode.H, true);
        Game.Run(0.5f);
        Assert.True(ship.Engines.HopperCharging);
    }

    [Fact]
    public void ArmourBonusesGoToNeighboursWithoutPilingUp()
    {
        Ship ship = StartShip();
        ship.Stats.baseValues[Stat.ARMOR] = 2;
        // Calling RefreshBuild twice would double the bonuses if they stacked. Touching modules
        // show 7, which is the base 2 plus 5, while the armour module itself and those not
        // touching it keep 2.
        ship.RefreshBuild();
        ship.RefreshBuild();
        // The armour module at (0,1) touches the core, the cargo, survey and missile modules.
        Assert.Equal(7, ship.GetModuleAt(HexCoordinates.Origin).Health.armorRating);
        Assert.Equal(7, ship.GetModuleAt(new HexCoordinates(0, 2)).Health.armorRating);
        Assert.Equal(2, ship.GetModuleAt(new HexCoordinates(0, -1)).Health.armorRating);
        Assert.Equal(2, ship.GetModuleAt(new HexCoordinates(0, 1)).Health.armorRating);
        // Damage of 10 on the core returns 3, which is 10 minus its rating of 7.
        Assert.Equal(3f, ship.GetModuleAt(HexCoordinates.Origin).Health.TakeDamage(10f, Player.Team));
    }

    [Fact]
    public void LosingAJoiningModuleBreaksOffTheModulesBeyond()
    {
        Ship ship = StartShip();
        ShipModule missiles = ship.GetModuleAt(new HexCoordinates(0, 2));
        Health armour = ship.GetModuleAt(new HexCoordinates(0, 1)).Health;
        // Destroying the armour at (0, 1) also detaches the missiles at (0, 2), which hang on
        // through it, while (-1, 0) stays attached. The detached module moves under a
        // ModuleDestruction.
        armour.TakeDamage(1000f, TeamManager.GetTeam(TeamId.RAIDER));
        Assert.False(armour.IsAlive);
        Assert.Null(ship.GetModuleAt(new HexCoordinates(0, 1)));
        Assert.Null(ship.GetModuleAt(new HexCoordinates(0, 2)));
        Assert.NotNull(ship.GetModuleAt(new HexCoordinates(-1, 0)));
        Assert.False(ship.Missiles.HasModules);
        Assert.NotNull(missiles.GetComponentInParent<ModuleDestruction>());

        string printed = Printed(4f);
        Assert.DoesNotContain("Error", printed);
        Assert.False(missiles.gameObject.activeInHierarchy);
        // After 4 s the loose piece is inactive, no error has been printed, and 6 modules remain
        // on the ship.
        Assert.Equal(6, ship.GetComponentsInChildren<ShipModule>().Length);
    }

    [Fact]
    public void DeadCoreDestroysTheShipAndRaisesShipKilled()
    {
        Ship ship = StartShip();
        ShipModule[] modules = ship.GetComponentsInChildren<ShipModule>();
        Ship killed = null;
        EventHandler<ShipKilledEventArgs> onKilled = (sender, args) => killed = args.ship;
        GameEventManager.ShipKilledEvent += onKilled;
        try
        {
            // Pressing F9 and running 4 s of frames destroys the ship. The static event handler is
            // removed in finally, even if an assertion fails.
            EngineLoop.Press(KeyCode.F9);
            string printed = Printed(4f);
            Assert.DoesNotContain("Error", printed);
        }
        finally
        {
            GameEventManager.ShipKilledEvent -= onKilled;
        }
        Assert.Same(ship, killed);
        Assert.True(ship == null);
        // Each module was shattered in its own pooled piece, which has died back into the pool.
        Assert.All(modules, module =>
        {
            // Every module must end up inactive beneath its own ModuleShatter.
            Assert.NotNull(module.transform.parent.GetComponent<ModuleShatter>());
            Assert.False(module.gameObject.activeInHierarchy);
        });
        // The cargo module's Dropper left its drop.
        Assert.NotNull(GameManager.Instance.transients.GetComponentInChildren<ResourceDrop>());
    }

    [Fact]
    public void PowerUpAddsItsBonusUntilItExpires()
    {
        Ship ship = StartShip();
        ShipPowerUp powerUp = UnityEngine.Object.Instantiate(Scene.PowerUpDropPrefab.powerUpPrefab);
        powerUp.duration = 1f;
        // The power-up raises turbo boost from 50 to 150. About a second later it falls back to
        // 50, and after another second the power-up object has been destroyed.
        powerUp.AddToShip(ship);
        Assert.Equal(150, ship.Stats.GetStatValue(Stat.TURBO_BOOST));
        Game.Run(1.2f);
        Assert.Equal(50, ship.Stats.GetStatValue(Stat.TURBO_BOOST));
        Game.Run(1f);
        Assert.True(powerUp == null);
    }
}
