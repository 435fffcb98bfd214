/// <summary>
/// Go home: worth homesickness times homesickFactor.
/// </summary>
public class HomeCommand : ICommand
{
    private float _value = 0f;
    public float Value
    {
        get { return _value; }
    }

    public HomeCommand(ShipAI ai, float homesickness)
    {
        _value = homesickness * ai.homesickFactor;
    }

    public override string ToString()
    {
        return "Home: " + Value.ToString("0.00");
    }
}
