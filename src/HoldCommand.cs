/// <summary>
/// Hold position; only ever given as an order, so it is worth 0.
/// </summary>
public class HoldCommand : ICommand
{
    public float Value
    {
        get { return 0f; }
    }

    public override string ToString()
    {
        return "Hold";
    }
}
