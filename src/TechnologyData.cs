using System;
using System.Collections.Generic;

/// <summary>
/// The names of each team's technologies.
/// </summary>
[Serializable]
public class TechnologyData
{
    public Dictionary<TeamId, List<string>> technologies = new Dictionary<TeamId, List<string>>();
}
