using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Technology assets from Resources/Technologies, by asset name, and the ones each team has.
/// </summary>
public class TechnologyManager : Manager<TechnologyManager>, ISaveable<TechnologyData>
{
    private Dictionary<string, Technology> techLookUp;
    private TechnologyData data = new TechnologyData();

    public override void Init()
    {
        techLookUp = new Dictionary<string, Technology>();
        foreach (Technology tech in Resources.LoadAll("Technologies", typeof(Technology)))
        {
            techLookUp[tech.name] = tech;
        }
    }

    /// <summary>
    /// Unknown ids give null.
    /// </summary>
    public static Technology GetTech(string id)
    {
        if (Instance.techLookUp == null)
        {
            Instance.Init();
        }
        Technology tech;
        Instance.techLookUp.TryGetValue(id, out tech);
        return tech;
    }

    public static void AddTech(Team team, Technology tech)
    {
        List<string> techs;
        if (!Instance.data.technologies.TryGetValue(team.teamId, out techs))
        {
            techs = new List<string>();
            Instance.data.technologies[team.teamId] = techs;
        }
        if (!techs.Contains(tech.name))
        {
            techs.Add(tech.name);
        }
    }

    public TechnologyData GetSaveData()
    {
        return Copy(data);
    }

    public void LoadFromData(TechnologyData d)
    {
        data = Copy(d);
    }

    /// <summary>
    /// A copy that shares no list with the original, so a save and the live data stay apart.
    /// </summary>
    private static TechnologyData Copy(TechnologyData from)
    {
        var copy = new TechnologyData();
        foreach (KeyValuePair<TeamId, List<string>> pair in from.technologies)
        {
            copy.technologies[pair.Key] = new List<string>(pair.Value);
        }
        return copy;
    }
}
