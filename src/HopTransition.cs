using System;
using UnityEngine;

/// <summary>
/// Runs while the hop drive charges. Once EngineSystem sets State to HOPPING it moves ship to
/// ship.Engines.HopDestination, or FIZZLED ends it without a move; either way the transition then
/// ends and is destroyed.
/// </summary>
public class HopTransition : GameTransition
{
    public enum HopState
    {
        CHARGING,
        HOPPING,
        FIZZLED,
    }

    [NonSerialized]
    public Ship ship;
    [NonSerialized]
    public HopState State = HopState.CHARGING;
    [NonSerialized]
    public float distance;

    void Update()
    {
        if (State == HopState.CHARGING)
        {
            return;
        }
        if (State == HopState.HOPPING)
        {
            Hop();
        }
        GameManager.ClearTransition();
        Destroy(gameObject);
    }

    /// <summary>
    /// Local coordinates are world x and z within the current sector, as EngineSystem sets them. A
    /// destination in another sector moves the player there.
    /// </summary>
    private void Hop()
    {
        SuperCoordinates destination = ship.Engines.HopDestination;
        SuperCoordinates here = ship.Sector.SuperCoordinates;
        if (destination.sectorX == here.sectorX && destination.sectorY == here.sectorY)
        {
            ship.transform.position = new Vector3(destination.localX, 0f, destination.localZ);
        }
        else
        {
            GameWorld.PlayerCoordinates = destination;
        }
    }
}
