/// <summary>
/// A ship module with nothing beyond what ShipModule itself provides.
/// </summary>
public class CommandModule : ShipModule
{
}
