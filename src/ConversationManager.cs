/*
 * Runs conversations through the Dialogue System. Mission conversations are queued per actor in
 * priority order, and opening a channel with an actor loads the database, the dialogue panel and
 * the Lua variables, then starts the highest-priority conversation. Starting and ending a
 * conversation notify the game event and interaction managers. The current conversant's team is
 * kept in static state, so the Lua functions registered on enable can read and change that team's
 * disposition toward the player. ConversationComplete reads the active conversation, so it expects
 * one to have been started.
 */
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ConversationManager : Manager<ConversationManager>
{
    /// <summary>
    /// Stores both Missions and conversation-related Lore.
    /// </summary>
    static Dictionary<ActorId, List<MissionConversation>> missionConversations = new Dictionary<ActorId, List<MissionConversation>>();

    public DialoguePanel dialoguePanel;
    public DialogueDatabase conversationDatabase;
    public Dictionary<ActorId, TeamId> actorTeams;
    /// <summary>
    /// Used by the team overload of OpenConversation to pick which actor answers a team-level hail.
    /// </summary>
    public Dictionary<TeamId, ActorId> defaultActors;

    private static MissionConversation activeConversation;
    private static TeamId conversantTeam;

    public static void OpenConversation(ActorId actorId, string title = "Channel Open")
    {
        // The database is cleared and re-added on every call, so only the conversation database is
        // loaded when the conversation starts.
        DialogueManager.DatabaseManager.Clear();
        DialogueManager.DatabaseManager.Add(Instance.conversationDatabase);

        DialogueManager.UseDialogueUI(Instance.dialoguePanel.gameObject);

        // An actor missing from actorTeams leaves conversantTeam as the previous conversation set
        // it.
        if (Instance.actorTeams.ContainsKey(actorId))
        {
            conversantTeam = Instance.actorTeams[actorId];
        }

        if (missionConversations.ContainsKey(actorId) && missionConversations[actorId].Count > 0)
        {
            // This call can return without setting activeConversation; the conversation is then
            // not started.
            SetActiveMissionConversation(missionConversations[actorId][0]);
            if (activeConversation != missionConversations[actorId][0])
            {
                return;
            }
        }
        else
        {
            Debug.LogWarning("No conversations for " + actorId);
            return;
        }

        Debug.Log("Starting conversation " + activeConversation.conversationId);
        Instance.dialoguePanel.dialogueTitle.text = title;

        GameEventManager.ConversationStarted(
            activeConversation.conversationId,
            activeConversation.actorId,
            conversantTeam);

        // The panel's resource container is handed to the interaction manager under a key built
        // from the conversation id.
        InteractionManager.StartInteraction(
            Instance.dialoguePanel.resourceContainer,
            "CONVERSATION::" + activeConversation.conversationId);

        DialogueManager.StartConversation(activeConversation.conversationId);
    }

    public static void OpenConversation(TeamId teamId)
    {
        if (Instance.defaultActors.ContainsKey(teamId))
        {
            OpenConversation(Instance.defaultActors[teamId]);
        }
        else
        {
            Debug.LogWarning("No default actord for " + teamId);
        }
    }

    public static void ConversationComplete()
    {
        Instance.dialoguePanel.ClosePlanel();
        InteractionManager.EndInteraction();

        // Reports the same conversation and team that were set when the conversation opened.
        GameEventManager.ConversationEnded(
            activeConversation.conversationId,
            activeConversation.actorId,
            conversantTeam);
    }

    /// <summary>
    /// Stores missions and conversation-relatedlore
    /// </summary>
    public static void AddMissionConversation(MissionConversation missionConvo)
    {
        if (!missionConversations.ContainsKey(missionConvo.actorId))
        {
            // Each actor's list is created the first time that actor gets a conversation.
            missionConversations[missionConvo.actorId] = new List<MissionConversation>();
        }

        missionConversations[missionConvo.actorId].Add(missionConvo);

        // Comparing y against x gives descending priority, so priorities 1, 5, 3 become 5, 3, 1;
        // the list is re-sorted on every add.
        missionConversations[missionConvo.actorId].Sort(
            (MissionConversation x, MissionConversation y) => y.priority.CompareTo(x.priority));
    }

    public static void RemoveMissionConversation(MissionConversation missionConvo)
    {
        if (!missionConversations.ContainsKey(missionConvo.actorId))
        {
            Debug.LogWarning("Cannot remove entry for " + missionConvo.actorId);
        }
        else if (!missionConversations[missionConvo.actorId].Remove(missionConvo))
        {
            // Only the first equal entry is removed. An emptied list stays in the map, and
            // OpenConversation treats it the same as an actor with no conversations.
            Debug.LogWarning("Could not find entry for " + missionConvo);
        }
    }

    private static void SetActiveMissionConversation(MissionConversation conversation)
    {
        if (conversation == null)
        {
            return;
        }

        // A conversation without a mission is rejected, which leaves activeConversation unchanged
        // and makes OpenConversation return early.
        if (conversation.mission == null)
        {
            Debug.LogError(conversation + " missing mission reference");
            return;
        }

        activeConversation = conversation;
        // An actor with no team mapping keeps the team as it was, as in OpenConversation.
        if (Instance.actorTeams.ContainsKey(conversation.actorId))
        {
            conversantTeam = Instance.actorTeams[conversation.actorId];
        }

        // The Lua variables are set before the mission is marked as given, so on the first
        // offering the dialogue still sees given as false.
        DialogueLua.SetVariable("given", conversation.mission.given);
        DialogueLua.SetVariable("done", conversation.mission.done);
        DialogueLua.SetVariable("playerName", Player.Instance.playerName);
        DialogueLua.SetVariable("shipName", Player.Instance.shipName);
        conversation.mission.given = true;
    }

    private void OnEnable()
    {
        // Each function exposes a public instance method of this component to Lua under the same
        // name. The methods are found by name through GetMethod with no binding flags, so they
        // must stay public.
        Lua.RegisterFunction(
            "GetDisposition",
            this,
            typeof(ConversationManager).GetMethod(nameof(GetDisposition))
        );

        Lua.RegisterFunction(
            "GetTeamDisposition",
            this,
            typeof(ConversationManager).GetMethod(nameof(GetTeamDisposition))
        );
        Lua.RegisterFunction(
            "AdjustDisposition",
            this,
            typeof(ConversationManager).GetMethod(nameof(AdjustDisposition))
        );
        Lua.RegisterFunction(
            "SetDisposition",
            this,
            typeof(ConversationManager).GetMethod(nameof(SetDisposition))
        );
    }

    private TeamId GetTeamId(string teamId)
    {
        // Enum.Parse needs the text to match a TeamId member name, case included, and throws
        // otherwise.
        return (TeamId)System.Enum.Parse(typeof(TeamId), teamId);
    }

    private Team GetTeam(string teamId)
    {
        return TeamManager.GetTeam((TeamId)System.Enum.Parse(typeof(TeamId), teamId));
    }

    public double GetDisposition()
    {
        // Disposition is read from the conversant team toward the player.
        return TeamManager.GetTeam(conversantTeam).GetDisposition(TeamId.PLAYER);
    }

    public double GetTeamDisposition(string teamId1, string teamId2)
    {
        return TeamManager.GetDisposition(GetTeamId(teamId1), GetTeamId(teamId2));
    }

    public void AdjustDisposition(double delta)
    {
        // Lua passes numbers as double, so the delta is narrowed to float here.
        TeamManager.GetTeam(conversantTeam).StaticDispositionChange(TeamId.PLAYER, (float)delta);
    }

    public void SetDisposition(double value)
    {
        // A set is done as an adjustment by the difference: with a current value of 20 and a
        // target of 50, the team is adjusted by +30.
        var amount = value - GetDisposition();
        AdjustDisposition(amount);
    }
}
