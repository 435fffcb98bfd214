using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A team asset (Resources/Teams). Its current dispositions live in TeamManager; a disposition at
/// or below HOSTILE makes an enemy, one at or above FRIENDLY (or the same team) a friend.
/// </summary>
public class Team : ScriptableObject
{
    public const float HOSTILE = -50f;
    public const float FRIENDLY = 50f;

    public TeamId teamId;
    public string DisplayName;
    public float minHailDisposition;
    public List<Disposition> startingDispositions = new List<Disposition>();

    [Serializable]
    public class Disposition
    {
        public TeamId team;
        public float value;
    }

    public float GetDisposition(TeamId t)
    {
        return TeamManager.GetDisposition(teamId, t);
    }

    public void StaticDispositionChange(TeamId t, float delta)
    {
        TeamManager.SetDisposition(teamId, t, GetDisposition(t) + delta);
    }

    public bool IsEnemy(TeamId t)
    {
        return t != teamId && GetDisposition(t) <= HOSTILE;
    }

    public bool IsEnemy(Health h)
    {
        Owner owner = h.Owner;
        return owner != null && IsEnemy(owner.teamId);
    }

    public bool IsFriend(TeamId t)
    {
        return t == teamId || GetDisposition(t) >= FRIENDLY;
    }

    public bool IsFriend(Owner o)
    {
        return IsFriend(o.teamId);
    }

    public bool IsFriend(Health h)
    {
        Owner owner = h.Owner;
        return owner != null && IsFriend(owner.teamId);
    }
}
