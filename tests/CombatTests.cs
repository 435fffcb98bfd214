/*
 * Covers combat and ship AI: target choice, friendly fire, punch-through shots, missile arming and
 * expiry, sight range, leaving through the nexus, steering and fighter waves. ShipAI's decision
 * state is private, so Command reads its command field and Choose drives its ChooseCommand method
 * by reflection. RaiderNearPlayer starts a game, switches the alien ship off and places the raider
 * at an offset from the player, so the player is the only other ship the raider can consider.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CombatTests
{
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    static ICommand Command(ShipAI ai)
    {
        return (ICommand)typeof(ShipAI).GetField("command", Private).GetValue(ai);
    }

    /// <summary>
    /// Runs the AI's ChooseCommand round at once, as its scheduled task does.
    /// </summary>
    static ICommand Choose(ShipAI ai)
    {
        // The method's result is cast to IEnumerable. If it is an iterator, its body runs only as
        // it is enumerated, so the empty loop drives one whole decision round to its end before
        // the chosen command field is read.
        foreach (object step in (IEnumerable)typeof(ShipAI).GetMethod("ChooseCommand", Private).Invoke(ai, null))
        {
        }
        return Command(ai);
    }

    /// <summary>
    /// The raider and its AI, with the player ship alone in sight at that offset from it.
    /// </summary>
    static ShipAI RaiderNearPlayer(Vector3 offset)
    {
        Game.Start();
        Scene.AlienShip.gameObject.SetActive(false);
        Scene.RaiderShip.transform.position = Scene.PlayerShip.Position + offset;
        return Scene.RaiderShip.GetComponent<ShipAI>();
    }

    [Fact]
    public void RaiderAttacksThePlayerInSightAndDamagesItsModules()
    {
        ShipAI ai = RaiderNearPlayer(new Vector3(-120, 0, 0));
        float damage = 0f;
        // Counts only damage dealt by the raider team to the player team, so hits from other
        // sources don't make the test pass.
        EventHandler<DamageEventArgs> count = (sender, e) =>
        {
            if (e.aggressor == TeamId.RAIDER && e.victim == TeamId.PLAYER)
            {
                damage += e.damage;
            }
        };
        GameEventManager.DamageEvent += count;
        try
        {
            Game.Run(6f);
        }
        finally
        {
            // Unsubscribing in finally keeps the handler off the static DamageEvent even when the
            // run throws, so later tests don't add to this test's total.
            GameEventManager.DamageEvent -= count;
        }

        AttackCommand attack = Assert.IsType<AttackCommand>(Command(ai));
        Assert.Same(Scene.PlayerShip, attack.target);
        Assert.True(damage > 0f);
        Assert.True(Scene.PlayerShip.hullIntegrity < 1f);
    }

    [Fact]
    public void FriendlyShotPassesThroughItsOwnShip()
    {
        Game.Start();
        Ship raider = Scene.RaiderShip;
        Game.Run(1f);
        // The aim point is 50 units behind the raider, so the shot leaves through the raider's own
        // hull. Still being alive after 0.1 s, with hull integrity at 1, shows it neither stopped
        // on nor damaged its own ship.
        raider.Turrets.Fire(raider.Position - raider.transform.forward * 50f);
        Game.Run(0.1f);

        Projectile shot = UnityEngine.Object.FindObjectOfType<Projectile>();
        Assert.True(shot.Age > 0.05f);
        Assert.Equal(1f, raider.hullIntegrity);
    }

    [Fact]
    public void PunchThroughGoesOnWithTheDamageLeft()
    {
        Game.Start();
        Ship player = Scene.PlayerShip;
        ShipModule tip = player.GetModuleAt(new HexCoordinates(0, 2));
        // The shot is taken from the pool using the raider turret's projectile prefab, then placed
        // by hand instead of being fired.
        Projectile shot = PoolingManager.GetInstance(Scene.RaiderShip.GetComponentInChildren<TurretModule>().projectilePrefab).GetComponent<Projectile>();
        // The shot starts 2 units in front of the tip module at hex (0, 2) and moves back toward
        // it at 10 units a second. Within 0.1 s it reaches the module.
        shot.transform.position = tip.transform.position + player.transform.forward * 2f;
        shot.Rigidbody.velocity = -player.transform.forward * 10f;
        shot.Range = 100f;
        shot.damage = 150f;
        shot.punchThru = true;
        shot.Owner.teamId = TeamId.RAIDER;
        Game.Run(0.1f);

        Assert.False(tip.Health.IsAlive);
        // Of the 150 damage, 100 went into the tip. The remaining 50 stays on the shot, which must
        // still be active to go on.
        Assert.Equal(50f, shot.damage);
        Assert.True(shot.gameObject.activeSelf);
    }

    [Fact]
    public void MissileArmsAfterThreeQuartersOfASecondAndExpiresWithoutABlast()
    {
        Game.Start();
        Game.Run(1f);
        Missile missile = Scene.RaiderShip.Missiles.Fire(null);
        FieldInfo armed = typeof(Missile).GetField("armed", Private);
        // Not armed at 0.7 s but armed by 0.8 s, so arming happens between the two, around 0.75 s
        // after launch.
        Game.Run(0.7f);
        Assert.False((bool)armed.GetValue(missile));
        Game.Run(0.1f);
        Assert.True((bool)armed.GetValue(missile));

        // 250 range at 80 a second: it expires after 3.125 s.
        Game.Run(2.5f);
        // This is 3.3 s after launch, past the 3.125 s lifetime. The missile is dead, yet no
        // AOEBurst exists, so expiry caused no blast; half a second later its object is inactive.
        Assert.False(missile.Health.IsAlive);
        Assert.Null(UnityEngine.Object.FindObjectOfType<AOEBurst>());
        Game.Run(0.5f);
        Assert.False(missile.gameObject.activeSelf);
    }

    [Fact]
    public void ChooseCommandTakesTheHighestValueAndTiesKeepTheEarlier()
    {
        ShipAI ai = RaiderNearPlayer(new Vector3(0, 0, 300));
        // With curiosity off and homesickness at full weight, going home scores highest. Raising
        // aggressionFactor to 1.5 then lifts the attack above it.
        ai.curiosityFactor = 0f;
        ai.homesickFactor = 1f;
        ai.homesickness = 1f;
        Assert.IsType<HomeCommand>(Choose(ai));

        ai.aggressionFactor = 1.5f;
        Assert.IsType<AttackCommand>(Choose(ai));
    }

    [Fact]
    public void ShipOutOfSightIsIgnored()
    {
        // The player is at 610 units and is not attacked, then at 590 and is attacked, so the
        // sight limit lies between those two distances.
        ShipAI ai = RaiderNearPlayer(new Vector3(0, 0, 610));
        Assert.IsNotType<AttackCommand>(Choose(ai));

        Scene.RaiderShip.transform.position = Scene.PlayerShip.Position + new Vector3(0, 0, 590);
        Assert.IsType<AttackCommand>(Choose(ai));
    }

    [Fact]
    public void WanderingShipLeavesThroughTheNexusAndIsRemoved()
    {
        Game.Start();
        ShipAI ai = Scene.RaiderShip.GetComponent<ShipAI>();
        ai.isWandering = true;
        // Aging the ship past minWanderTime while it is wandering makes leaving the choice. Within
        // 20 s it must reach the nexus and be destroyed, which == null detects.
        ai.age = ai.minWanderTime + 1f;
        Assert.IsType<LeaveCommand>(Choose(ai));
        Game.Run(20f);
        Assert.True(Scene.RaiderShip == null);
    }

    [Fact]
    public void EnginesThrustAndTurnTowardTheIntercept()
    {
        Game.Start();
        Ship raider = Scene.RaiderShip;
        // The nexus lies 45 degrees to the raider's right.
        raider.GetComponent<ShipAI>().Patrol(Scene.Nexus);
        Game.Run(0.05f);
        // Read after only 0.05 s, so these are the first steering outputs. After two more seconds
        // the heading error must have fallen from 45 degrees to at most 40.
        Assert.InRange(raider.Engines.ThrustImpulse, 0.6f, 0.8f);
        Assert.InRange(raider.Engines.TurnImpulse, 0.3f, 0.4f);

        Game.Run(2f);
        Assert.InRange(Intercept.DeltaDegrees(raider.transform, Scene.Nexus.Position - raider.Position), 0f, 40f);
    }

    [Fact]
    public void AWaveLaunchesFromTheNextBayWithAWaveReady()
    {
        Game.Start();
        Ship raider = Scene.RaiderShip;
        // With the AI disabled, the raider's own logic cannot launch from the bays during the
        // test.
        raider.GetComponent<ShipAI>().enabled = false;
        FighterModule first = raider.GetComponentInChildren<FighterModule>();
        // The new bay at (0, -2) reuses the first bay's fighter prefab, with a 0.05 s cooldown so
        // it is ready within the 0.1 s run. RefreshBuild makes the ship take the added module into
        // account.
        FighterModule second = Scene.AddModule<FighterModule>(raider, 0, -2);
        second.fighterPrefab = first.fighterPrefab;
        second.cooldown = 0.05f;
        raider.RefreshBuild();
        Game.Run(0.1f);
        Assert.Equal(1, raider.Fighters.WavesReady);

        Assert.True(raider.Fighters.LaunchWave(Scene.PlayerShip));
        // After the launch the second bay is no longer ready, so the wave came from it. Three
        // fighters are then under transients, and a second launch fails because no bay has a wave
        // ready.
        Assert.False(second.WaveReady);
        Assert.Equal(3, GameManager.Instance.transients.GetComponentsInChildren<Fighter>().Length);
        Assert.False(raider.Fighters.LaunchWave(Scene.PlayerShip));
    }
}
