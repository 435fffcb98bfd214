/*
 * Loads every Team asset from Resources/Teams into a lookup keyed by TeamId and seeds the
 * disposition table from each asset's starting list. Dispositions are directed: the value team a
 * holds toward team b is stored under a, apart from b's value toward a. GetTeam and GetDisposition
 * call Init themselves when nothing is loaded yet. Saving and loading both go through Copy, so the
 * live table and a saved one never share dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one Team per TeamId, loaded from Resources/Teams, and the teams' current dispositions,
/// which start from each team's startingDispositions. An unset disposition is 0 (neutral).
/// </summary>
public class TeamManager : Manager<TeamManager>, ISaveable<TeamData>
{
    public AIVisualizer aiVisualizerPrefab;
    public bool visualizeAI = false;

    private Dictionary<TeamId, Team> teams;
    private TeamData data;

    public static int ThreatLayerMask
    {
        get { return LayerMask.GetMask("Ship", "Missile"); }
    }

    public static int CollisionLayerMask
    {
        get { return LayerMask.GetMask("Ship", "Asteroid"); }
    }

    public override void Init()
    {
        teams = new Dictionary<TeamId, Team>();
        // Init starts from an empty table, so calling it again drops any changed or loaded
        // dispositions.
        data = new TeamData();
        foreach (Team team in Resources.LoadAll("Teams", typeof(Team)))
        {
            // If two assets share a teamId, the one loaded later wins, and its starting values
            // overwrite any matching pairs.
            teams[team.teamId] = team;
            foreach (Team.Disposition disposition in team.startingDispositions)
            {
                SetDisposition(team.teamId, disposition.team, disposition.value);
            }
        }
    }

    public static Team GetTeam(TeamId id)
    {
        if (Instance.teams == null)
        {
            Instance.Init();
        }
        Team team;
        Instance.teams.TryGetValue(id, out team);
        return team;
    }

    public static float GetDisposition(TeamId a, TeamId b)
    {
        if (Instance.data == null)
        {
            Instance.Init();
        }
        Dictionary<TeamId, float> toward;
        float disposition = 0f;
        if (Instance.data.dispositions.TryGetValue(a, out toward))
        {
            toward.TryGetValue(b, out disposition);
        }
        return disposition;
    }

    public static void SetDisposition(TeamId a, TeamId b, float disposition)
    {
        // Unlike the two readers, this does not call Init, so data must already exist from Init or
        // LoadFromData.
        if (!Instance.data.dispositions.ContainsKey(a))
        {
            Instance.data.dispositions[a] = new Dictionary<TeamId, float>();
        }
        Instance.data.dispositions[a][b] = disposition;
    }

    public TeamData GetSaveData()
    {
        return Copy(data);
    }

    public void LoadFromData(TeamData d)
    {
        data = Copy(d);
    }

    /// <summary>
    /// A copy that shares no dictionary with the original, so a save and the live data stay apart.
    /// </summary>
    private static TeamData Copy(TeamData from)
    {
        var copy = new TeamData();
        foreach (KeyValuePair<TeamId, Dictionary<TeamId, float>> pair in from.dispositions)
        {
            copy.dispositions[pair.Key] = new Dictionary<TeamId, float>(pair.Value);
        }
        return copy;
    }
}
