using System;

/// <summary>
/// A conversation a mission offers to an actor; the highest priority is used first.
/// </summary>
[Serializable]
public class MissionConversation
{
    public ActorId actorId;
    public int priority;
    public string conversationId;

    [NonSerialized]
    public Mission mission;
}
