/*
 * Loads every Mission asset under Resources/Missions into a lookup by asset name, links each
 * mission's conversations back to it and hands them to ConversationManager. GetMission runs Init
 * on first use while the lookup is still null. Saving writes one record per loaded mission.
 * Loading copies each record's fields back onto the asset with the same name and skips names it
 * cannot find, with a warning.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mission assets from Resources/Missions, by asset name. Init registers each mission's
/// conversations with ConversationManager.
/// </summary>
public class MissionManager : Manager<MissionManager>, ISaveable<MissionManagerData>
{
    private Dictionary<string, Mission> missionLookUp;

    public override void Init()
    {
        missionLookUp = new Dictionary<string, Mission>();
        foreach (Mission mission in Resources.LoadAll("Missions", typeof(Mission)))
        {
            // With two assets of the same name the later one replaces the earlier in the lookup,
            // though both still register their conversations.
            missionLookUp[mission.name] = mission;
            foreach (MissionConversation conversation in mission.conversations)
            {
                conversation.mission = mission;
                ConversationManager.AddMissionConversation(conversation);
            }
        }
    }

    /// <summary>
    /// Unknown ids give null.
    /// </summary>
    public static Mission GetMission(string id)
    {
        // Lets GetMission work even when called before Init, such as from LoadFromData.
        if (Instance.missionLookUp == null)
        {
            Instance.Init();
        }
        Mission mission;
        Instance.missionLookUp.TryGetValue(id, out mission);
        return mission;
    }

    public MissionManagerData GetSaveData()
    {
        var data = new MissionManagerData();
        foreach (Mission mission in missionLookUp.Values)
        {
            var record = new MissionManagerData.MissionRecord();
            record.id = mission.name;
            record.state = mission.CurrentState;
            record.given = mission.given;
            record.done = mission.done;
            record.missionFlags = new List<string>(mission.missionFlags);
            data.missions.Add(record);
        }
        return data;
    }

    public void LoadFromData(MissionManagerData d)
    {
        foreach (MissionManagerData.MissionRecord record in d.missions)
        {
            Mission mission = GetMission(record.id);
            if (mission == null)
            {
                Debug.LogWarning("No mission '" + record.id + "' to load");
                continue;
            }
            mission.CurrentState = record.state;
            mission.given = record.given;
            mission.done = record.done;
            // Flags are copied, so the record's list and the mission's list stay separate.
            mission.missionFlags = new List<string>(record.missionFlags);
        }
    }
}
