/// <summary>
/// Adds no members to DiamondSquarePlanet and generates exactly as it does.
/// </summary>
public class IcePlanet : DiamondSquarePlanet {
}
