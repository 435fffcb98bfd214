using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// A place in the universe: a sector (universe, sectorX, sectorY) and a position in it (localX,
/// localZ) measured from the sector's centre.
/// </summary>
[Serializable]
public class SuperCoordinates
{
    /// <summary>
    /// Width of a sector in world units: local positions run from -SECTOR_SIZE/2 to SECTOR_SIZE/2,
    /// and one sector is one unit on the map.
    /// </summary>
    public const float SECTOR_SIZE = 4000f;

    public string universe;
    public int sectorX;
    public int sectorY;
    public float localX;
    public float localZ;

    public SuperCoordinates()
    {
    }

    public SuperCoordinates(SuperCoordinates other)
    {
        universe = other.universe;
        sectorX = other.sectorX;
        sectorY = other.sectorY;
        localX = other.localX;
        localZ = other.localZ;
    }

    [JsonIgnore]
    public Vector3 MapCoordinates
    {
        get { return new Vector3(sectorX + localX / SECTOR_SIZE, 0f, sectorY + localZ / SECTOR_SIZE); }
    }

    /// <summary>
    /// Parses the id GameSector builds, `sector_{universe}_{x}_{y}`; the universe name may itself
    /// hold underscores.
    /// </summary>
    public static SuperCoordinates FromSectorId(string sectorId)
    {
        string[] parts = sectorId.Split('_');
        var coordinates = new SuperCoordinates();
        coordinates.universe = string.Join("_", parts, 1, parts.Length - 3);
        coordinates.sectorX = int.Parse(parts[parts.Length - 2]);
        coordinates.sectorY = int.Parse(parts[parts.Length - 1]);
        return coordinates;
    }

    /// <summary>
    /// A copy whose local position lies inside its sector, moved into the neighbouring sector for
    /// each edge it is past.
    /// </summary>
    public static SuperCoordinates Normalized(SuperCoordinates c)
    {
        var n = new SuperCoordinates(c);
        int dx = (int)Math.Floor((n.localX + SECTOR_SIZE / 2f) / SECTOR_SIZE);
        int dy = (int)Math.Floor((n.localZ + SECTOR_SIZE / 2f) / SECTOR_SIZE);
        n.sectorX += dx;
        n.sectorY += dy;
        n.localX -= dx * SECTOR_SIZE;
        n.localZ -= dy * SECTOR_SIZE;
        return n;
    }
}
