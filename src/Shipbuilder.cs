using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shipyard. Its transform is where a docked ship is parked.
/// </summary>
public class Shipbuilder : Manager<Shipbuilder>
{
    /// <summary>
    /// Cube steps to the six adjacent hexes, as in HexGrid.
    /// </summary>
    public static readonly HexCoordinates[] neighborDirs = new HexCoordinates[]
    {
        new HexCoordinates(1, -1, 0),
        new HexCoordinates(1, 0, -1),
        new HexCoordinates(0, 1, -1),
        new HexCoordinates(-1, 1, 0),
        new HexCoordinates(-1, 0, 1),
        new HexCoordinates(0, -1, 1),
    };

    public HexGrid<ShipGridCell> grid;
    public Color moduleOutline = Color.white;
    public Color moduleFill = new Color(0.3f, 0.6f, 1f, 0.5f);

    /// <summary>
    /// Shows or hides the shipyard's grid.
    /// </summary>
    public static bool IsGridActive
    {
        get { return Instance.grid.gameObject.activeSelf; }
        set { Instance.grid.gameObject.SetActive(value); }
    }

    /// <summary>
    /// While the grid shows, the cells under the player ship's modules take the module tints and
    /// the rest fade to clear.
    /// </summary>
    void Update()
    {
        if (!grid.gameObject.activeSelf || Player.PlayerShip == null)
        {
            return;
        }
        foreach (ShipGridCell cell in grid.AllCells)
        {
            bool under = Player.PlayerShip.GetModuleAt(cell.Coordinates) != null;
            cell.Outline = under ? moduleOutline : Color.clear;
            cell.Fill = under ? moduleFill : Color.clear;
        }
    }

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
