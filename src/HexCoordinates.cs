using System;

/// <summary>
/// A hex cell's place as an axial pair (column, row) and as a cube triple. The pair follows
/// HexGrid.GetCellPosition, where odd columns sit half a row up: cubic x is the column, cubic y
/// is the row less half the column rounded down, and the three cubic values sum to zero.
/// </summary>
[Serializable]
public struct HexCoordinates : IEquatable<HexCoordinates>
{
    public static readonly HexCoordinates Origin = new HexCoordinates(0, 0);

    public int axialX;
    public int axialY;
    public int cubicX;
    public int cubicY;
    public int cubicZ;

    public HexCoordinates(int x, int y)
    {
        axialX = x;
        axialY = y;
        cubicX = x;
        cubicY = y - (x >> 1);
        cubicZ = -cubicX - cubicY;
    }

    public HexCoordinates(int x, int y, int z)
    {
        cubicX = x;
        cubicY = y;
        cubicZ = z;
        axialX = x;
        axialY = y + (x >> 1);
    }

    public static HexCoordinates operator +(HexCoordinates a, HexCoordinates b)
    {
        return new HexCoordinates(a.cubicX + b.cubicX, a.cubicY + b.cubicY, a.cubicZ + b.cubicZ);
    }

    public bool Equals(HexCoordinates other)
    {
        return cubicX == other.cubicX && cubicY == other.cubicY && cubicZ == other.cubicZ;
    }

    public override bool Equals(object obj)
    {
        return obj is HexCoordinates && Equals((HexCoordinates)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(cubicX, cubicY, cubicZ);
    }

    public override string ToString()
    {
        return "(" + axialX + "," + axialY + ")";
    }
}
