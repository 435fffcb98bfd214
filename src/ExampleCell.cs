/*
 * A hex grid cell that shows its coordinates as text and tints other cells when the pointer hovers
 * or presses on it. It finds its parent ExampleGrid lazily, then uses that grid's neighbor lookup
 * and flood fill. Hovering tints the neighbors with hoverColor and pressing tints the flood-filled
 * region; leaving or releasing sets the same cells back to normalColor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExampleCell : MonoBehaviour, IHexCell
{
    public HexCoordinates Coordinates
    {
        get => _coordinates;
        set => _coordinates = value;
    }
    public Color Color
    {
        // Renderer.material gives this renderer its own material instance, so tinting one cell
        // leaves the shared material of the other cells unchanged.
        get => _renderer.material.GetColor("_TintColor");
        set => _renderer.material.SetColor("_TintColor", value);
    }

    public Text coordinateText;

    private HexCoordinates _coordinates;

    private Renderer _renderer;
    private ExampleGrid _grid;

    public ExampleGrid ExampleGrid
    {
        get
        {
            if (_grid == null)
            {
                _grid = this.GetComponentInParent<ExampleGrid>();
            }
            return _grid;
        }
    }

    private void Start()
    {
        _renderer= GetComponentInChildren<Renderer>();
        // The first line shows axial x,y and the second shows cubic x,y,z.
        coordinateText.text = Coordinates.axialX + "," + Coordinates.axialY + "\n" + Coordinates.cubicX + "," + Coordinates.cubicY + "," + Coordinates.cubicZ;
    }

    private void OnMouseEnter()
    {
        Debug.Log(Coordinates);
        // Reading the ExampleGrid property here also fills _grid, which the loop below reads
        // directly; without this read first, _grid would still be null on a cell's first hover.
        List<HexCoordinates> neighbors = this.ExampleGrid.GetNeighbors(Coordinates);
        foreach (HexCoordinates coordinates in neighbors)
        {
            ExampleCell cell = _grid.GetCell(coordinates);
            cell.Color = ExampleGrid.hoverColor;
        }
    }

    private void OnMouseExit()
    {
        List<HexCoordinates> neighbors = this.ExampleGrid.GetNeighbors(Coordinates);
        foreach (HexCoordinates coordinates in neighbors)
        {
            ExampleCell cell = _grid.GetCell(coordinates);
            cell.Color = ExampleGrid.normalColor;
        }
    }

    private void OnMouseDown()
    {
        HashSet<HexCoordinates> visited = new HashSet<HexCoordinates>();

        // With no test delegate, the fill spreads through every connected cell, so pressing tints
        // the whole group of linked cells that this cell belongs to.
        ExampleGrid.FloodFill(Coordinates, visited);
        foreach (HexCoordinates coordinates in visited)
        {
            ExampleCell cell = _grid.GetCell(coordinates);
            cell.Color = ExampleGrid.hoverColor;
        }
    }

    private void OnMouseUp()
    {
        HashSet<HexCoordinates> visited = new HashSet<HexCoordinates>();
        ExampleGrid.FloodFill(Coordinates, visited);
        foreach (HexCoordinates coordinates in visited)
        {
            ExampleCell cell = _grid.GetCell(coordinates);
            cell.Color = ExampleGrid.normalColor;
        }
    }
}
