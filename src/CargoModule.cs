/// <summary>
/// A ship module that adds no fields or behaviour to ShipModule.
/// </summary>
public class CargoModule : ShipModule
{
}
