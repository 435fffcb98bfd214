/*
 * Serializable save record of the player's names, research points, coordinates and ship.
 */
using System;

[Serializable]
public class PlayerData
{
    public string playerName;
    public string shipName;
    public int researchPoints;
    public SuperCoordinates coordinates;
    public PersistentData shipData;
}
