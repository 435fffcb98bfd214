/*
 * These tests check the docking flow and the station screen. Program.Run feeds scripted input,
 * either key names or "click" followed by a button label. Docking should enter the STATION
 * context, repair the ship, and park it at the Shipbuilder position with frozen constraints and
 * full scale; leaving must restore the recorded position, constraints and scale. Other tests cover
 * refused docking, departures that are blocked by a missing engine or a departure check, delayed
 * area switching, attract mode and an empty status bar.
 */
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

public class StationTests
{
    static StationUI Station
    {
        get { return Scene.Ui.stationScreen; }
    }

    [Fact]
    public void DockingParksAndRepairsTheShipAndLeavingRestoresIt()
    {
        Game.Start();
        Ship ship = Scene.PlayerShip;
        Health core = ship.GetModuleAt(HexCoordinates.Origin).Health;
        // The core is damaged, the position and constraints are recorded, and the scale is halved
        // before docking. This makes the repair visible and lets the test check the restore on
        // leaving.
        core.hitPoints = 10;
        Vector3 docked = ship.transform.position;
        RigidbodyConstraints constraints = ship.Rigid.constraints;
        ship.Scale = 0.5f;
        // One short frame lets the interaction prompt update before its text is read.
        Game.Run(0.1f);
        Assert.Equal("Press 'X' to Dock", Scene.Ui.interactionPrompt.action.text);

        Program.Run("X");
        Assert.Equal(GameManager.GameContext.STATION, GameManager.Context);
        Assert.Equal(core.maxHitPoints, core.hitPoints);
        Assert.Equal(Shipbuilder.Instance.transform.position, ship.transform.position);
        Assert.Equal(RigidbodyConstraints.FreezeAll, ship.Rigid.constraints);
        Assert.Equal(1f, ship.Scale);
        Assert.True(Shipbuilder.IsGridActive);
        // The area title is only checked after a second of running, in line with the delayed title
        // shown in the area-switching test.
        Game.Run(1);
        Assert.Equal("Command Deck", Station.areaTitle.text);
        ShipGridCell cell = Shipbuilder.Instance.grid.GetCell(HexCoordinates.Origin);
        // The module at the origin is outlined with the Shipbuilder's moduleOutline tint.
        Assert.Equal(Shipbuilder.Instance.moduleOutline, cell.outline.material.GetColor("_TintColor"));

        Program.Run("click Leave");
        Assert.Equal(GameManager.GameContext.IN_GAME, GameManager.Context);
        Assert.Equal(docked, ship.transform.position);
        Assert.Equal(0.5f, ship.Scale);
        Assert.Equal(constraints, ship.Rigid.constraints);
        Assert.False(Shipbuilder.IsGridActive);
    }

    [Fact]
    public void NoDockingWithHostilesNear()
    {
        Game.Start();
        // A raider 100 units ahead of the player counts as a hostile nearby. The prompt changes,
        // and pressing X must leave the context at IN_GAME.
        Scene.RaiderShip.transform.position = Scene.PlayerShip.Position + new Vector3(0, 0, 100);
        Game.Run(0.1f);
        Assert.Equal("Cannot dock while hostiles near", Scene.Ui.interactionPrompt.action.text);
        Program.Run("X");
        Assert.Equal(GameManager.GameContext.IN_GAME, GameManager.Context);
    }

    [Fact]
    public void LeavingWithoutEnginesShowsTheAlertAndStaysDocked()
    {
        Game.Start();
        Station.OpenStation();
        // An empty module list leaves the ship without engines. Leaving is then refused with an
        // alert, and the ship stays in STATION.
        Scene.PlayerShip.Engines.RefreshModules(new List<ShipModule>());
        Program.Run("click Leave");
        Assert.True(Scene.Ui.alert.gameObject.activeSelf);
        Assert.Equal("Station Notice", Scene.Ui.alert.titleText.text);
        Assert.Equal(GameManager.GameContext.STATION, GameManager.Context);

        Program.Run("click OK");
        Assert.False(Scene.Ui.alert.gameObject.activeSelf);
    }

    [Fact]
    public void ADepartureCheckThatSaysNoKeepsThePlayerDocked()
    {
        Game.Start();
        Station.OpenStation();
        // CloseStation consults departureCheck, so a delegate that returns false keeps the context
        // in STATION and the ship parked.
        Station.departureCheck = () => false;
        Station.CloseStation();
        Assert.Equal(GameManager.GameContext.STATION, GameManager.Context);
        Assert.Equal(Shipbuilder.Instance.transform.position, Scene.PlayerShip.transform.position);
    }

    [Fact]
    public void AScreenChangeClosesTheOldAreaAndOpensTheNewOneAfterItsDelay()
    {
        Game.Start();
        // The points are set before opening so that the lab's label can be checked against 120.
        Player.ResearchPoints = 120;
        Station.OpenStation();
        Game.Run(1);
        Program.Run("click Research");
        // Switching swaps which area objects are active at once, but the title stays empty until
        // the delay has passed.
        Assert.False(Station.command.gameObject.activeSelf);
        Assert.True(Station.research.gameObject.activeSelf);
        Assert.Equal("", Station.areaTitle.text);

        // The test waits 450 ms of real time and then runs one short frame, so the delayed title
        // can show.
        Thread.Sleep(450);
        Game.Run(0.1f);
        Assert.Equal("Research Lab", Station.areaTitle.text);
        Assert.Equal("120 Research Points", Station.research.researchPoints.text);

        // A second change within the delay leaves only the newest area open.
        Program.Run("click Shipyard");
        // Command is clicked before Shipyard's delay has passed. The test expects only Command to
        // end up open, with its title shown.
        Program.Run("click Command");
        Thread.Sleep(450);
        Game.Run(0.1f);
        Assert.False(Station.shipyard.gameObject.activeSelf);
        Assert.True(Station.command.gameObject.activeSelf);
        Assert.Equal("Command Deck", Station.areaTitle.text);
    }

    [Fact]
    public void AttractModeTurnsOffOnClick()
    {
        Game.Start();
        Station.OpenStation();
        // Attract mode is put on the command button, and clicking that button clears it.
        Station.CommanderAttract();
        Assert.True(Station.commandButton.AttractMode);
        Program.Run("click Command");
        Assert.False(Station.commandButton.AttractMode);
    }

    [Fact]
    public void AStatusBarWithNoMaximumIsEmpty()
    {
        Game.Start();
        Station.OpenStation();
        Station.OpenShipyard();
        StatusBar bar = Station.shipyard.GetComponentInChildren<StatusBar>();
        // A value of 5 on a bar with no maximum must leave the fill at 0.
        bar.value = 5;
        Game.Run(0.1f);
        Assert.Equal(0f, bar.fill.fillAmount);
    }
}
