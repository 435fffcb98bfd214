using System;

/// <summary>
/// A sector's place in its universe; y is SectorData.uz.
/// </summary>
[Serializable]
public struct SectorCoordinates
{
    public int x;
    public int y;

    public SectorCoordinates(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
