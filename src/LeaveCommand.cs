/// <summary>
/// Leave through nexus: for a wandering AI older than minWanderTime it is worth age /
/// minWanderTime (so more than 1, and growing), otherwise 0.
/// </summary>
public class LeaveCommand : ICommand
{
    public WarpNexus nexus;

    private float _value = 0f;
    public float Value
    {
        get { return _value; }
    }

    public LeaveCommand(ShipAI ai, WarpNexus nexus)
    {
        this.nexus = nexus;
        if (ai.isWandering && ai.age > ai.minWanderTime)
        {
            _value = ai.age / ai.minWanderTime;
        }
    }

    public override string ToString()
    {
        return "Leave: " + Value.ToString("0.00");
    }
}
