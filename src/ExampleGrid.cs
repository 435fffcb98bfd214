/*
 * Fills an 11 by 11 block of coordinates from -5 to 5 and keeps each cell with a 0.66 chance, so
 * the grid has gaps and can split into separate groups.
 */
using UnityEngine;

public class ExampleGrid : HexGrid<ExampleCell>
{
    public Color hoverColor;
    public Color normalColor = Color.white;

    public override void CreateCells()
    {
        if (cellPrefab == null)
        {
            Debug.LogWarning("No cell prefab");
        }
        else
        {
            for (int dy = -5; dy <= 5; dy++)
            {
                for (int dx = -5; dx <= 5; dx++)
                {
                    if (Random.Range(0f,1f) < 0.66f)
                        AddCellAt(dx, dy);
                }
            }
        }
    }
}
