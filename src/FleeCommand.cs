/// <summary>
/// Run from Enemy: worth cowardiceFactor when Enemy is an enemy ship whose threat exceeds the
/// AI's localStrength, otherwise 0.
/// </summary>
public class FleeCommand : ICommand
{
    public Ship Enemy;

    private float _value = 0f;
    public float Value
    {
        get { return _value; }
    }

    public FleeCommand()
    {
    }

    public FleeCommand(ShipAI ai, Ship enemy)
    {
        Enemy = enemy;
        if (ai.Team.IsEnemy(enemy.Owner.teamId) && enemy.threatLevel > ai.localStrength)
        {
            _value = ai.cowardiceFactor;
        }
    }

    public override string ToString()
    {
        return "Flee " + (Enemy != null ? Enemy.name : "-") + ": " + Value.ToString("0.00");
    }
}
