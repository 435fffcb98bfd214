using System.Collections.Generic;

/// <summary>
/// The shipyard. Its transform is where a docked ship is parked.
/// </summary>
public class Shipbuilder : Manager<Shipbuilder>
{
    /// <summary>
    /// Cube steps to the six adjacent hexes, as in HexGrid.
    /// </summary>
    private static readonly HexCoordinates[] neighborDirs = new HexCoordinates[]
    {
        new HexCoordinates(1, -1, 0),
        new HexCoordinates(1, 0, -1),
        new HexCoordinates(0, 1, -1),
        new HexCoordinates(-1, 1, 0),
        new HexCoordinates(-1, 0, 1),
        new HexCoordinates(0, -1, 1),
    };

    public static bool IsGridActive { get; set; }

    /// <summary>
    /// The ship's modules on the six hexes next to c.
    /// </summary>
    public static List<ShipModule> GetNeighbors(Ship ship, HexCoordinates c)
    {
        var neighbors = new List<ShipModule>();
        foreach (HexCoordinates dir in neighborDirs)
        {
            ShipModule module = ship.GetModuleAt(c + dir);
            if (module != null)
            {
                neighbors.Add(module);
            }
        }
        return neighbors;
    }
}
