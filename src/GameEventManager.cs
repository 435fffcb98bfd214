/*
 * Static event hub. Each trigger method wraps its arguments in the matching EventArgs class and
 * raises the matching static event, with the manager Instance as sender. Nothing happens when no
 * handler is subscribed. The events are static, so a subscriber stays attached across manager
 * instances until it removes its handler. The EventArgs classes only hold public fields.
 */
using UnityEngine;

public class GameEventManager : Manager<GameEventManager> {
	#region GameEvents
	/// <summary>
	/// Subscribers attach with += and are kept by these static delegates until they detach with -=.
	/// </summary>
	public static event System.EventHandler<PlanetSurveyArgs> PlanetSurveyEvent;
	public static event System.EventHandler<ConversationArgs> ConversationStartedEvent;
	public static event System.EventHandler<ConversationArgs> ConversationEndedEvent;
	public static event System.EventHandler<DamageEventArgs>  DamageEvent;
	public static event System.EventHandler<ShipKilledEventArgs> ShipKilledEvent;
	public static event System.EventHandler<WarpNexusEventArgs> WarpNexusEvent;
	public static event System.EventHandler<LogItemEventArgs> LogItemEvent;
	public static event System.EventHandler<ResearchEventArgs> ResearchEvent;
	public static event System.EventHandler<BlueprintEventArgs> BlueprintBuildEvent;
	#endregion

	#region Trigger
	public static void PlanetSurveyed( Planet planet, PlanetAnomaly anomaly) {
		// Raising a delegate with no subscribers would throw, so each trigger below repeats this
		// null check.
		if (PlanetSurveyEvent != null) {
			// All handlers receive the same args object, so a handler that changes its fields
			// changes what later handlers see.
			PlanetSurveyEvent (Instance,new PlanetSurveyArgs(planet,anomaly));
		}
	}
	public static void ConversationStarted ( string conversationId, ActorId actorId, TeamId teamId) {
		if (ConversationStartedEvent != null ) {
			ConversationStartedEvent (Instance, new ConversationArgs (conversationId, actorId, teamId));
		}
	}
	public static void ConversationEnded (string conversationId, ActorId actorId, TeamId teamId) {
		if (ConversationEndedEvent != null ) {
		ConversationEndedEvent (Instance, new ConversationArgs (conversationId, actorId, teamId));
		}
	}

	/// <summary>
	/// Passes on whatever damage value the caller supplies, together with the attacking and victim
	/// teams.
	/// </summary>
	public static void DamageDealt (TeamId aggressor, TeamId victim, float damage) {
		if (DamageEvent != null ) {
			DamageEvent (Instance,new DamageEventArgs(aggressor,victim,damage));
		}
	}

	public static void ShipKilled ( Ship ship ) {
		if (ShipKilledEvent != null ) {
			ShipKilledEvent (Instance, new ShipKilledEventArgs (ship));
		}
	}

	public static void WarpComplete ( SuperCoordinates start, SuperCoordinates end ) {
		if (WarpNexusEvent != null ) {
			WarpNexusEvent (Instance, new WarpNexusEventArgs(start,end));
		}
	}

	public static void LogItem (LogItem logItem) {
		if (LogItemEvent != null) {
			LogItemEvent (Instance, new LogItemEventArgs (logItem));
		}
	}

	public static void Research ( Technology tech ) {
		if (ResearchEvent != null ) {
			ResearchEvent (Instance, new ResearchEventArgs (tech));
		}
	}

	public static void BuildBlueprint (ShipBlueprint blueprint) {
		if (BlueprintBuildEvent != null ) {
			BlueprintBuildEvent (Instance, new BlueprintEventArgs (blueprint));
		}
	}
	#endregion
	#region Others

	/// <summary>
	/// Adds nothing beyond the base Manager initialisation.
	/// </summary>
	public override void Init () {
		base.Init ();
	}
	#endregion
}
#region EventArgs
/// <summary>
/// Each args class below only copies its constructor arguments into public fields.
/// </summary>
public class PlanetSurveyArgs : System.EventArgs {
	public Planet planet;
	public PlanetAnomaly anomaly;
	public PlanetSurveyArgs (Planet planet, PlanetAnomaly anomaly ) {
		this.planet = planet;
		this.anomaly= anomaly;
	}
}
public class ConversationArgs : System.EventArgs {
	public string conversationId;
	public ActorId actorId;
	public TeamId teamId;
	public ConversationArgs (string conversationId, ActorId actor, TeamId teamId ) {
		this.conversationId = conversationId;
		this.actorId = actor;
		this.teamId = teamId;
	}

}
public class DamageEventArgs : System.EventArgs {
	public TeamId aggressor;
	public TeamId victim;
	public float damage;
	public DamageEventArgs (TeamId aggressor, TeamId victim, float damage ) {
		this.aggressor = aggressor;
		this.victim = victim;
		this.damage= damage;
	}

}
public class ShipKilledEventArgs : System.EventArgs {
	public Ship ship;
	public ShipKilledEventArgs (Ship ship ) {
		this.ship = ship;
	}
}
public class WarpNexusEventArgs : System.EventArgs {
	public SuperCoordinates start;
	public SuperCoordinates end;
	public WarpNexusEventArgs ( SuperCoordinates start, SuperCoordinates end) {
		this.start = start;
		this.end = end;
	}
}
public class LogItemEventArgs : System.EventArgs {
	public LogItem item;
	public LogItemEventArgs (LogItem item) {
		this.item = item;
	}
}
public class ResearchEventArgs : System.EventArgs {
	public Technology tech;
	public ResearchEventArgs (Technology tech) {
		this.tech = tech;
	}
}
public class BlueprintEventArgs : System.EventArgs {
	public ShipBlueprint blueprint;
	public BlueprintEventArgs (ShipBlueprint blueprint) {
		this.blueprint = blueprint;
	}
}
#endregion
