/// <summary>
/// Attack target: worth aggressionFactor against an enemy ship, 0 against any other.
/// </summary>
public class AttackCommand : ICommand
{
    public Ship target;

    private float _value = 0f;
    public float Value
    {
        get { return _value; }
    }

    public AttackCommand()
    {
    }

    public AttackCommand(ShipAI ai, Ship target)
    {
        this.target = target;
        if (ai.Team.IsEnemy(target.Owner.teamId))
        {
            _value = ai.aggressionFactor;
        }
    }

    public override string ToString()
    {
        return "Attack " + (target != null ? target.name : "-") + ": " + Value.ToString("0.00");
    }
}
