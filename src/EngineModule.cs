/// <summary>
/// A ship module carrying a thrust value, 10000 unless set otherwise.
/// </summary>
public class EngineModule : ShipModule
{
    public float thrust = 10000f;
}
