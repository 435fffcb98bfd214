using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mission asset (Resources/Missions). MissionManager.Init registers its conversations with
/// ConversationManager.AddMissionConversation after setting their mission to this.
/// </summary>
public class Mission : ScriptableObject
{
    /// <summary>
    /// The names reach dialogue Lua through GetMissionState.
    /// </summary>
    public enum State
    {
        INACTIVE,
        ACTIVE,
        COMPLETE,
    }

    public List<MissionConversation> conversations = new List<MissionConversation>();

    public State CurrentState { get; set; }

    public List<string> missionFlags = new List<string>();

    public bool given;

    public bool done;

    public void Activate()
    {
        CurrentState = State.ACTIVE;
        GameAnalytics.StartMission(this);
    }

    public void Complete()
    {
        CurrentState = State.COMPLETE;
        done = true;
        GameAnalytics.CompleteMission(this);
    }
}
