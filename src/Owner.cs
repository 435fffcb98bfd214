/*
 * Holds an object's team id, resolved through TeamManager, and judges another Owner hostile by its
 * team; a null Owner is never hostile.
 */
using UnityEngine;

public class Owner : MonoBehaviour
{
    public TeamId teamId;

    public Team Team
    {
        get { return TeamManager.GetTeam(teamId); }
    }

    public bool IsEnemy(Owner other)
    {
        if (other == null)
        {
            return false;
        }
        return Team.IsEnemy(other.teamId);
    }
}
