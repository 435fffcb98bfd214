/// <summary>
/// Visit Target. The value grows from 0 toward curiosityFactor with the time since Target was last
/// patrolled, reaching half of it after patrolMemory seconds.
/// </summary>
public class PatrolCommand : ICommand
{
    public PersistentObject Target;

    private float _value = 0f;
    public float Value
    {
        get { return _value; }
    }

    public PatrolCommand()
    {
    }

    public PatrolCommand(ShipAI ai, PersistentObject target, float timeSincePatrol)
    {
        Target = target;
        _value = ai.curiosityFactor * timeSincePatrol / (timeSincePatrol + ai.patrolMemory);
    }

    public override string ToString()
    {
        return "Patrol " + (Target != null ? Target.name : "-") + ": " + Value.ToString("0.00");
    }
}
