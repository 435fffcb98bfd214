using System;
using System.Collections.Generic;

/// <summary>
/// Each team's disposition toward each other team.
/// </summary>
[Serializable]
public class TeamData
{
    public Dictionary<TeamId, Dictionary<TeamId, float>> dispositions = new Dictionary<TeamId, Dictionary<TeamId, float>>();
}
