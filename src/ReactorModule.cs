/// <summary>
/// A ShipModule that declares nothing of its own beyond its base class.
/// </summary>
public class ReactorModule : ShipModule
{
}
