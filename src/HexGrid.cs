/*
 * Keeps a generic hex grid of cell components keyed by HexCoordinates, builds it once on first
 * use, and answers cell, neighbor and reachability queries. Awake, or whichever accessor runs
 * first, calls Init, which calls the overridable CreateCells. CreateCells places cells into
 * _cellLookup through AddCellAt. GetNeighbors caches each lookup, FloodFill walks those cached
 * lists breadth first, and IsReachable is built on FloodFill.
 */
using System.Collections.Generic;
using UnityEngine;

public class HexGrid<T> : MonoBehaviour where T : MonoBehaviour, IHexCell
{
    public T cellPrefab;

    // Vertical distance between cells
    public float verticalSpacing = 1f;
    // Horizontal distance between cells
    public float horizontalSpacing = 1f;

    protected Dictionary<HexCoordinates, T> _cellLookup = new Dictionary<HexCoordinates, T>();

    /// <summary>
    /// There are six steps, one per hex side, and each triple sums to zero, as cube coordinates do.
    /// </summary>
    private static HexCoordinates[] neighborDirs = new HexCoordinates[]
    {
        new HexCoordinates(1,-1, 0),
        new HexCoordinates(1, 0,-1),
        new HexCoordinates(0, 1,-1),
        new HexCoordinates(-1, 1, 0),
        new HexCoordinates(-1, 0, 1),
        new HexCoordinates(0,-1, 1),
    };

    public List<T> AllCells
    {
        get
        {
            if (!initialized)
            {
                Init();
            }

            // Stop other functions from modifying our main list
            return new List<T>(_cellLookup.Values);
        }
    }

    /// <summary>
    /// Entries are never removed or rebuilt, so a cached list shows only the cells that existed
    /// when that coordinate was first queried.
    /// </summary>
    private Dictionary<HexCoordinates, List<HexCoordinates>> _neighborCache = new Dictionary<HexCoordinates, List<HexCoordinates>>();
    private bool initialized = false;

    private void Awake()
    {
        if (!initialized)
        {
            Init();
        }
    }

    /// <summary>
    /// Returns the cell if it exists, else null
    /// </summary>
    public T GetCell(int x, int y)
    {
        if (!initialized)
        {
            Init();
        }

        HexCoordinates coord = new HexCoordinates(x, y);
        if (_cellLookup.ContainsKey(coord))
        {
            return _cellLookup[coord];
        }
        return null;
    }

    public T GetCell(HexCoordinates coord)
    {
        if (!initialized)
        {
            Init();
        }

        if (_cellLookup.ContainsKey(coord))
        {
            return _cellLookup[coord];
        }
        return null;
    }

    public List<HexCoordinates> GetNeighbors(HexCoordinates coord)
    {
        if (!initialized)
        {
            Init();
        }

        // First, check the cache
        if (_neighborCache.ContainsKey(coord))
        {
            return _neighborCache[coord];
        }

        // If not found, build the neighbor list
        List<HexCoordinates> neighbors = new List<HexCoordinates>();
        for (int i = 0; i < neighborDirs.Length; i++)
        {
            HexCoordinates neighborCoord = coord + neighborDirs[i];
            // Only directions that lead to an existing cell are kept, so an edge cell gets fewer
            // than six entries.
            if (_cellLookup.ContainsKey(neighborCoord))
            {
                neighbors.Add(neighborCoord);
            }
        }
        _neighborCache[coord] = neighbors;
        return neighbors;
    }

    public virtual void CreateCells()
    {
        //   This is called from Init
        if (cellPrefab == null)
        {
            Debug.LogWarning("No cell prefab");
        }
        else
        {
            for (int dy = -3; dy <= 3; dy++)
            {
                for (int dx = -3; dx <= 3; dx++)
                {
                    AddCellAt(dx, dy);
                }
            }
        }
    }

    public Vector3 GetCellPosition(HexCoordinates coord)
    {
        float xPos = coord.axialX * horizontalSpacing;
        float yPos = (coord.axialY * verticalSpacing);
        // The C# remainder keeps the sign, so -1 % 2 is -1 and negative odd columns are shifted
        // too. For example, axialX 1 and axialY 2 with unit spacing give (1, 0, 2.5).
        if (coord.axialX % 2 != 0) // ODD
        {
            yPos += verticalSpacing / 2f;
        }
        return new Vector3(xPos, 0f, yPos);
    }

    protected virtual T AddCellAt(int x, int y)
    {
        HexCoordinates newCoord = new HexCoordinates(x, y);
        // For a duplicate coordinate, the existing cell stays in place, a warning is logged and
        // null is returned, so callers must handle a null result.
        if (_cellLookup.ContainsKey(newCoord))
        {
            Debug.LogWarning("Already a cell at " + x + "," + y);
            return null;
        }

        T newCell = Instantiate(cellPrefab);
        newCell.transform.parent = this.transform;
        newCell.Coordinates = newCoord;

        newCell.transform.localPosition = GetCellPosition(newCoord);
        _cellLookup[newCoord] = newCell;
        return newCell;
    }

    // Inline delegate
    public delegate bool HexTest(HexCoordinates coord);

    public bool IsReachable(HexCoordinates start, HexCoordinates end, HexTest hexPassable)
    {
        if (!initialized)
        {
            Init();
        }

        HashSet<HexCoordinates> visited = new HashSet<HexCoordinates>();
        FloodFill(start, visited, hexPassable);
        // If start fails the test, nothing is visited and the result is false; if start equals end
        // and passes the test, the result is true.
        return visited.Contains(end);
    }

    public virtual void FloodFill(HexCoordinates start, HashSet<HexCoordinates> visited, HexTest hexTest = null)
    {
        if (!initialized)
        {
            Init();
        }

        Queue<HexCoordinates> frontier = new Queue<HexCoordinates>();
        // A coordinate is marked visited when it is enqueued, not when it is dequeued, so each one
        // is queued at most once. The start is not checked against _cellLookup, and any coordinate
        // already in the caller's visited set acts as a barrier.
        if (hexTest == null || hexTest(start))
        {
            frontier.Enqueue(start);
            visited.Add(start);
        }

        // While the frontier still has something inside it
        while (frontier.Count > 0)
        {
            HexCoordinates current = frontier.Dequeue();
            List<HexCoordinates> neighbors = GetNeighbors(current);
            foreach (HexCoordinates neighborCoord in neighbors)
            {
                if (!visited.Contains(neighborCoord))
                {
                    if (hexTest == null || hexTest(neighborCoord))
                    {
                        visited.Add(neighborCoord);
                        frontier.Enqueue(neighborCoord);
                    }
                }
            }
        }
    }

    private void Init()
    {
        // The flag is set before CreateCells so that an accessor called during cell creation does
        // not enter Init a second time.
        initialized = true;
        CreateCells();
    }
}
