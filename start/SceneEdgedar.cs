/*
 * Adds an edge-arrow canvas to the HUD and makes the ship and planet arrow prefabs. Each ship,
 * planet, star and docking station under Prefabs and under each root gets an EdgedarTarget that
 * points to one of them. Build calls this method last, so the target search sees every object the
 * earlier methods made. It then fills the map canvas with a background and one label per sector
 * root. Last, it builds the hex-grid demo and rebuilds it until a cell sits at the origin.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's edge arrows with their targets, the map canvas's contents and the hex-grid demo.
/// </summary>
public static partial class Scene
{
    public static EdgedarIconShip ShipIcon;
    public static EdgedarIconPlanet PlanetIcon;
    public static ExampleGrid Grid;

    static partial void BuildEdgedar()
    {
        // The edgedar gets its own Canvas, nested inside the HUD canvas.
        GameObject edgedar = UI("Edgedar", Hud, 1920, 1080);
        edgedar.AddComponent<Canvas>();
        Ui.edgedar = edgedar.AddComponent<Edgedar>();

        // Both icons must exist before Targets runs, since each target keeps a reference to one of
        // them.
        ShipIcon = Icon<EdgedarIconShip>("Ship Arrow");
        ShipIcon.lockReticule = UI<Image>("Lock Reticule", ShipIcon.transform, 40, 40);
        PlanetIcon = Icon<EdgedarIconPlanet>("Planet Arrow");
        // These sprites are made with new and hold no texture, so only their names tell them
        // apart.
        PlanetIcon.exploredSprite = new Sprite { name = "Explored" };
        PlanetIcon.unscannedSprite = new Sprite { name = "Unscanned" };
        PlanetIcon.unexploredSprite = new Sprite { name = "Unexplored" };

        // Everything else is built by now; ships that are only prefabs get theirs for when they spawn.
        Targets(Prefabs);
        // The roots include the sector roots, so every ship, planet and star placed in a sector
        // gets a target.
        foreach (GameObject root in roots)
        {
            Targets(root.transform);
        }

        Image background = UI<Image>("Map Background", MapCanvas.transform, 1920, 1080);
        background.material = new Material(Shader.Find("Map Grid"));
        background.gameObject.AddComponent<UnscaledTimeShaderUpdate>();
        // A label is added for each root that holds a GameSector, with that root's name, such as
        // "Sector home 0,0" from Sector.
        foreach (GameObject root in roots)
        {
            GameSector sector = root.GetComponent<GameSector>();
            if (sector != null)
            {
                UI<Text>("Map Label", MapCanvas.transform, 200, 30).text = sector.name;
            }
        }

        BuildGrid();
    }

    static T Icon<T>(string name) where T : EdgedarIcon
    {
        GameObject go = UI(name, Prefabs, 40, 40);
        go.AddComponent<CanvasGroup>();
        T icon = go.AddComponent<T>();
        icon.directional = UI<Image>("Direction", go.transform, 40, 40);
        icon.icon = UI<Image>("Icon", go.transform, 24, 24);
        // The top and bottom texts share a name. They are told apart only by the fields that hold
        // them.
        icon.topText = UI<TextMeshProUGUI>("Arrow Distance", go.transform);
        icon.bottomText = UI<TextMeshProUGUI>("Arrow Distance", go.transform);
        return icon;
    }

    static void Targets(Transform under)
    {
        // Passing true includes inactive objects. That matters here, because every root and prefab
        // is still inactive at this point.
        foreach (Ship ship in under.GetComponentsInChildren<Ship>(true))
        {
            Target(ship, ShipIcon);
        }
        foreach (Planet planet in under.GetComponentsInChildren<Planet>(true))
        {
            Target(planet, PlanetIcon);
        }
        foreach (Star star in under.GetComponentsInChildren<Star>(true))
        {
            Target(star, PlanetIcon);
        }
        foreach (DockingStation station in under.GetComponentsInChildren<DockingStation>(true))
        {
            Target(station, PlanetIcon);
        }
    }

    static void Target(Component target, EdgedarIcon prefab)
    {
        // A component that already has an EdgedarTarget keeps it and its prefab. This way an
        // object found twice, or one given a target earlier, is never given a second one.
        if (target.GetComponent<EdgedarTarget>() == null)
        {
            target.gameObject.AddComponent<EdgedarTarget>().edgedarPrefab = prefab;
        }
    }

    /// <summary>
    /// The demo grid, far from the sectors. Its cells' labels stay off, so the screen is not
    /// filled with them.
    /// </summary>
    static void BuildGrid()
    {
        // The cell prefab lives under Prefabs, and the grid makes its cells from it.
        ExampleCell cell = Prefab("Cell").AddComponent<ExampleCell>();
        Child<MeshRenderer>("Tile", cell.transform).sharedMaterial = new Material(Shader.Find("Hex Tile"));
        cell.coordinateText = Child<Text>("Coordinates", cell.transform);
        cell.coordinateText.enabled = false;

        // ExampleGrid leaves random gaps; the scene keeps a layout with a cell at the origin.
        Grid = null;
        // On the first pass Grid is null, so a grid is always built. On each later pass, the grid
        // without a cell at (0, 0) is taken out of roots before it is destroyed, so
        // EngineLoop.Load never receives it.
        while (Grid == null || Grid.GetCell(0, 0) == null)
        {
            if (Grid != null)
            {
                roots.Remove(Grid.gameObject);
                Object.Destroy(Grid.gameObject);
            }
            Grid = Root<ExampleGrid>("Hex Grid");
            // At (10000, 0, 10000) the grid is far from the home sector's objects, which lie
            // within a few thousand units of the origin.
            Grid.transform.position = new Vector3(10000, 0, 10000);
            Grid.cellPrefab = cell;
            Grid.hoverColor = new Color(1f, 1f, 0f);
            Grid.horizontalSpacing = 1.5f;
            // The rows use the same HEX_ROW spacing as ship modules, and columns are 1.5 apart.
            Grid.verticalSpacing = HEX_ROW;
        }
        foreach (ExampleCell c in Grid.AllCells)
        {
            // Each cell is named after its axial coordinates, for example "Cell 0,0" for the cell
            // the loop above makes sure exists.
            c.name = "Cell " + c.Coordinates.axialX + "," + c.Coordinates.axialY;
        }
    }
}
