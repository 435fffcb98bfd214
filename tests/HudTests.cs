/*
 * Tests the edge-of-screen target arrows, the camera's zoom and map mode, and the hex grid with
 * its demo. Each test begins a fresh game with Game.Start, drives input through EngineLoop and
 * lets time pass with Game.Run, so each check assumes enough frames have run. Arrow builds a
 * target and returns the arrow icon spawned for it. FullGrid builds a 49-cell grid from the scene
 * grid's settings. Touching defines adjacency purely by distance, and the neighbor, flood-fill and
 * demo tests compare the grid's own answers against it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
    /// <summary>
    /// The PersistentObject's discovered flag is what makes a target eligible for an arrow. The 0.1
    /// s of frames let the icon spawn, and Single throws unless exactly one icon points at this
    /// target.
    /// </summary>
    static EdgedarIcon Arrow(string name, Vector3 at, bool discovered)
    {
        GameObject go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<PersistentObject>().discovered = discovered;
        EdgedarTarget target = go.AddComponent<EdgedarTarget>();
        target.edgedarPrefab = Scene.PlanetIcon;
        Game.Run(0.1f);
        return Object.FindObjectsOfType<EdgedarIcon>().Single(i => i.target == target);
    }

    [Fact]
    public void OffScreenDiscoveredTargetsInRangeGetArrowsWithTheirDistance()
    {
        Game.Start();
        Vector3 camera = Player.Instance.cameraController.gameCamera.transform.position;
        // Flattening the camera position to y = 0 keeps every target on the ground plane, so each
        // distance below is purely horizontal.
        camera.y = 0;
        // Ahead and to the right, clear of the scene's own arrows; the second lies on the same line.
        EdgedarIcon ahead = Arrow("Ahead", camera + new Vector3(300, 0, 800), true);
        EdgedarIcon behind = Arrow("Behind", camera + new Vector3(375, 0, 1000), true);
        EdgedarIcon onScreen = Arrow("On Screen", camera + new Vector3(100, 0, 100), true);
        // Placed 100 beyond Edgedar.MAX_RANGE, so it is out of range whatever that constant is.
        EdgedarIcon tooFar = Arrow("Too Far", camera + new Vector3(0, 0, -Edgedar.MAX_RANGE - 100), true);
        // In range and off screen but not discovered, so only the flag keeps its arrow hidden.
        EdgedarIcon unknown = Arrow("Unknown", camera + new Vector3(0, 0, -800), false);
        Game.Run(0.5f);

        Assert.True(ahead.Visible);
        Assert.Equal(3, ahead.edge);
        // The horizontal distance to (300, 800) is the square root of 90000 + 640000, about 854.4,
        // which is why the range is 854 to 855 and the label reads "854".
        Assert.InRange(ahead.dist, 854, 855);
        Assert.False(ahead.topText.gameObject.activeSelf);
        Assert.True(ahead.bottomText.gameObject.activeSelf);
        Assert.Equal("854", ahead.bottomText.text);
        Assert.True(ahead.RectTransform.anchoredPosition.y > 500);

        Assert.True(behind.Visible);
        // (375, 1000) is 1.25 times (300, 800), the same bearing but farther. It overlaps the
        // nearer arrow without being the closest, so its distance label stays off.
        Assert.False(behind.overlapClosest);
        Assert.False(behind.bottomText.gameObject.activeSelf);

        Assert.False(onScreen.Visible);
        Assert.False(tooFar.Visible);
        Assert.False(unknown.Visible);

        // An arrow whose target is gone fades out and then removes itself.
        Object.Destroy(ahead.target.gameObject);
        Game.Run(0.5f);
        // Unity's overloaded == treats a destroyed object as null, so this checks that the icon's
        // object was destroyed.
        Assert.True(ahead == null);
    }

    [Fact]
    public void ZoomIsClampedAndMapModeSwapsTheElevations()
    {
        Game.Start();
        CameraController cameras = Player.Instance.cameraController;
        Transform ship = Player.PlayerShip.transform;
        EngineLoop.Press(KeyCode.F8);
        Game.Run(0.05f);
        Assert.NotEqual(ship.position.z, cameras.gameCamera.transform.position.z);

        // A large scroll held for 6 s drives the elevation to its game-mode limits: 1500 when
        // zoomed out and 100 when zoomed in.
        EngineLoop.Scroll(-100);
        Game.Run(6);
        Assert.Equal(1500f, cameras.Elevation);
        Assert.Equal(ship.position.z, cameras.gameCamera.transform.position.z, 3);
        Assert.False(Scene.MapCanvas.gameObject.activeSelf);
        EngineLoop.Scroll(100);
        Game.Run(6);
        Assert.Equal(100f, cameras.Elevation);

        // M switches to map mode. The elevation moves to 4000, the map canvas fades fully in, and
        // the background material receives the unscaled time. Zooming out in map mode is clamped
        // at 10000 instead.
        EngineLoop.Press(KeyCode.M);
        Game.Run(6);
        Assert.Equal(4000f, cameras.Elevation);
        Assert.Equal(1f, cameras.mapCanvasGroup.alpha);
        Assert.True(Scene.MapCanvas.gameObject.activeSelf);
        Assert.Equal(Time.unscaledTime, GameObject.Find("Map Background").GetComponent<Image>().material.GetFloat("_UnscaledTime"));
        EngineLoop.Scroll(-100);
        Game.Run(6);
        Assert.Equal(10000f, cameras.Elevation);

        // Each mode keeps its own elevation: leaving the map restores 100, and entering it again
        // restores 10000.
        EngineLoop.Press(KeyCode.M);
        Game.Run(6);
        Assert.Equal(100f, cameras.Elevation);
        Assert.False(Scene.MapCanvas.gameObject.activeSelf);
        EngineLoop.Press(KeyCode.M);
        Game.Run(6);
        Assert.Equal(10000f, cameras.Elevation);
    }

    /// <summary>
    /// A grid with every cell of HexGrid's own 7x7 layout, from -3 to 3 each way.
    /// </summary>
    static HexGrid<ExampleCell> FullGrid()
    {
        // The object stays inactive while the prefab and spacings are copied, so the grid's
        // startup on SetActive(true) already sees them.
        GameObject go = new GameObject("Full Grid");
        go.SetActive(false);
        HexGrid<ExampleCell> grid = go.AddComponent<HexGrid<ExampleCell>>();
        grid.cellPrefab = Scene.Grid.cellPrefab;
        grid.horizontalSpacing = Scene.Grid.horizontalSpacing;
        grid.verticalSpacing = Scene.Grid.verticalSpacing;
        go.SetActive(true);
        return grid;
    }

    /// <summary>
    /// The cells of the grid that touch the one at c: one spacing away, where the next ring is
    /// almost twice as far.
    /// </summary>
    static HashSet<HexCoordinates> Touching<T>(HexGrid<T> grid, HexCoordinates c) where T : MonoBehaviour, IHexCell
    {
        // Adjacency here comes from world positions alone, so it checks GetNeighbors without
        // relying on the coordinate math. The cell itself is excluded.
        Vector3 at = grid.GetCellPosition(c);
        return new HashSet<HexCoordinates>(grid.AllCells.Select(cell => cell.Coordinates)
            .Where(o => !o.Equals(c) && Vector3.Distance(grid.GetCellPosition(o), at) < 2f));
    }

    [Fact]
    public void NeighborsAreTheTouchingCellsThatExist()
    {
        Game.Start();
        HexGrid<ExampleCell> full = FullGrid();
        Assert.Equal(49, full.AllCells.Count);
        // The scene grid is checked too, so cells it lacks must never appear as neighbors.
        foreach (HexGrid<ExampleCell> grid in new[] { full, Scene.Grid })
        {
            foreach (ExampleCell cell in grid.AllCells)
            {
                // cell.name is the failure message, so a failure names the offending cell.
                Assert.True(Touching(grid, cell.Coordinates).SetEquals(grid.GetNeighbors(cell.Coordinates)), cell.name);
            }
        }
        // (-1, -2) and (2, 1) are inner cells, one in an odd column and one in an even column, and
        // both have all six neighbors.
        Assert.Equal(6, full.GetNeighbors(new HexCoordinates(-1, -2)).Count);
        Assert.Equal(6, full.GetNeighbors(new HexCoordinates(2, 1)).Count);
    }

    [Fact]
    public void FloodFillAndIsReachableStopAtTheSplit()
    {
        Game.Start();
        HexGrid<ExampleCell> grid = FullGrid();
        // Blocking column axialX == 0 splits the grid into a left half and a right half.
        HexGrid<ExampleCell>.HexTest open = c => c.axialX != 0;

        var left = new HashSet<HexCoordinates>();
        grid.FloodFill(new HexCoordinates(-2, 1), left, open);
        // Columns -3 to -1 hold 7 cells each, giving 21.
        Assert.Equal(21, left.Count);
        Assert.All(left, c => Assert.True(c.axialX < 0));
        var all = new HashSet<HexCoordinates>();
        // With no test given, the fill covers all 49 cells.
        grid.FloodFill(new HexCoordinates(-2, 1), all);
        Assert.Equal(49, all.Count);

        // Both ends lie in the left half, so a path exists without crossing column 0.
        Assert.True(grid.IsReachable(new HexCoordinates(-3, -3), new HexCoordinates(-1, 3), open));
        Assert.False(grid.IsReachable(new HexCoordinates(-1, 0), new HexCoordinates(1, 0), open));
        // A null test lets the search cross column 0.
        Assert.True(grid.IsReachable(new HexCoordinates(-1, 0), new HexCoordinates(1, 0), null));
        // A start that fails the test reaches nothing, not even itself.
        Assert.False(grid.IsReachable(new HexCoordinates(0, 0), new HexCoordinates(0, 0), open));
    }

    [Fact]
    public void CellPositionsRaiseOddColumnsHalfARow()
    {
        Game.Start();
        ExampleGrid grid = Scene.Grid;
        float row = grid.verticalSpacing;
        // Even column 2 sits on row 0, while odd columns 1 and -1 are raised half a row. For (-3,
        // -2), x is -3 spacings and z is -2 rows plus half a row, which is -1.5 rows.
        Assert.Equal(0f, grid.GetCellPosition(new HexCoordinates(2, 0)).z, 4);
        Assert.Equal(row / 2, grid.GetCellPosition(new HexCoordinates(1, 0)).z, 4);
        Assert.Equal(row / 2, grid.GetCellPosition(new HexCoordinates(-1, 0)).z, 4);
        Vector3 p = grid.GetCellPosition(new HexCoordinates(-3, -2));
        Assert.Equal(-3 * grid.horizontalSpacing, p.x, 4);
        Assert.Equal(-1.5f * row, p.z, 4);
    }

    [Fact]
    public void TheDemoLightsTheNeighborsOnHoverAndTheRegionOnPress()
    {
        Game.Start();
        ExampleGrid grid = Scene.Grid;
        ExampleCell origin = GameObject.Find("Cell 0,0").GetComponent<ExampleCell>();
        var region = new HashSet<HexCoordinates> { origin.Coordinates };
        // Grows the region ring by ring until a pass adds nothing, leaving every cell connected to
        // the origin. ToList is needed because the set must not change while it is being
        // enumerated.
        for (int n = 0; n != region.Count;)
        {
            n = region.Count;
            region.UnionWith(region.SelectMany(c => Touching(grid, c)).ToList());
        }

        // SendMessage calls the cell's mouse handlers directly, with no pointer or raycast
        // involved.
        origin.SendMessage("OnMouseEnter");
        Assert.True(Touching(grid, origin.Coordinates).SetEquals(Lit(grid)));
        origin.SendMessage("OnMouseExit");
        Assert.Empty(Lit(grid));
        origin.SendMessage("OnMouseDown");
        Assert.True(region.SetEquals(Lit(grid)));
        origin.SendMessage("OnMouseUp");
        Assert.Empty(Lit(grid));
    }

    static IEnumerable<HexCoordinates> Lit(ExampleGrid grid)
    {
        // A cell counts as lit when its color equals the grid's hover color exactly.
        return grid.AllCells.Where(c => c.Color == grid.hoverColor).Select(c => c.Coordinates);
    }
}
