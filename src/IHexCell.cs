/// <summary>
/// Implemented by anything with a HexCoordinates position that can be read and reassigned.
/// </summary>
public interface IHexCell
{
    HexCoordinates Coordinates { get; set; }
}
