/*
 * Connects the dialogue system's Lua scripts to game state, one interaction at a time.
 * StartInteraction finds or creates the record for an interaction id, makes it current and copies
 * player names and visit data into Lua variables. The Lua functions registered in OnEnable then
 * read and change that record's flags and values, as well as missions, lore, commodities and tech.
 * EndInteraction stamps the visit and clears the current record. Records live in a dictionary
 * keyed by id, which GetSaveData hands out and LoadFromData replaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using PixelCrushers;
using PixelCrushers.DialogueSystem;

public class InteractionManager : Manager<InteractionManager>, ISaveable<List<InteractionData>>
{

	// Container in which to place item icons when player gets something
	public RectTransform resourceContainer;

	// Prefab we use to indicate resource changes
	public CommodityDelta commodityDeltaPrefab;

	// Data for current interaction
	private InteractionData currentInteraction;

	// Look up dictionary to associate interactions to their save data
	private Dictionary<string, InteractionData> interactionLookUp = new Dictionary<string, InteractionData>();

	// Initialize an interaction and set up system variables
	public static void StartInteraction(RectTransform resourceContainer, string interactionId)
	{
		// Give and Take put their indicators into this container, so it has to be set before the
		// script runs; icons left over from the last interaction are removed first.
		Instance.resourceContainer = resourceContainer;
		foreach (Transform resource in resourceContainer) {
			Destroy(resource.gameObject);
		}
		DialogueLua.SetVariable("playerName", Player.Instance.playerName);
		DialogueLua.SetVariable("shipName", Player.Instance.shipName);
		// A first visit creates its record here, so it is saved even if the script never sets a
		// flag.
		if (Instance.interactionLookUp.ContainsKey(interactionId)) {
			Instance.currentInteraction = Instance.interactionLookUp[interactionId];
		} else {
			Instance.currentInteraction = new InteractionData();
			Instance.currentInteraction.id = interactionId;
			Instance.interactionLookUp[interactionId] = Instance.currentInteraction;
		}
		// Only EndInteraction raises visits, so it counts finished interactions and a script sees
		// 0 on a first visit; lastVisit stays 0 until then.
		DialogueLua.SetVariable("visits", Instance.currentInteraction.visits);
		DialogueLua.SetVariable("lastVisit", Instance.currentInteraction.lastVisit);
		// greeted starts false on every interaction and is not kept in the record.
		DialogueLua.SetVariable("greeted", false);
	}

	/// <summary>
	/// Removes indicator icons from the container set by the most recent StartInteraction.
	/// </summary>
	public static void ClearResources() {
		foreach (Transform resource in Instance.resourceContainer) {
			Destroy(resource.gameObject);
		}
	}

	/// <summary>
	/// Pairs with StartInteraction: the visit is recorded on the current record, then the record is
	/// detached so later Lua calls see no interaction.
	/// </summary>
	public static void EndInteraction()
	{
		if (Instance.currentInteraction == null) {
			Debug.LogWarning("No interaction to end");
		} else {
			// The cast drops the fraction, so a game time of 125.8 is stored as 125.
			Instance.currentInteraction.lastVisit = (int)GameManager.GameTime;
			Instance.currentInteraction.visits++;
			Instance.currentInteraction = null;
		}
	}

	#region LUA functions

	/// <summary>
	/// Each Lua name matches its C# method name; GetMethod finds only public methods and fails on
	/// overloaded names, so every registered method must stay public with a single signature.
	/// </summary>
	private void OnEnable()
	{
		Debug.Log("Registering LUA functions");

		// State
		Lua.RegisterFunction("GetFlag", this, typeof(InteractionManager).GetMethod("GetFlag"));
		Lua.RegisterFunction("SetFlag", this, typeof(InteractionManager).GetMethod("SetFlag"));
		Lua.RegisterFunction("ClearFlag", this, typeof(InteractionManager).GetMethod("ClearFlag"));
		Lua.RegisterFunction("GetValue", this, typeof(InteractionManager).GetMethod("GetValue"));
		Lua.RegisterFunction("SetValue", this, typeof(InteractionManager).GetMethod("SetValue"));

		// Mission
		Lua.RegisterFunction("ActivateMission", this, typeof(InteractionManager).GetMethod("ActivateMission"));
		Lua.RegisterFunction("CompleteMission", this, typeof(InteractionManager).GetMethod("CompleteMission"));
		Lua.RegisterFunction("GetMissionState", this, typeof(InteractionManager).GetMethod("GetMissionState"));
		Lua.RegisterFunction("GetMissionFlag", this, typeof(InteractionManager).GetMethod("GetMissionFlag"));
		Lua.RegisterFunction("SetMissionFlag", this, typeof(InteractionManager).GetMethod("SetMissionFlag"));

		// LoreManager
		Lua.RegisterFunction("MarkDiscovered", this, typeof(InteractionManager).GetMethod("MarkDiscovered"));
		Lua.RegisterFunction("PlayerKnows", this, typeof(InteractionManager).GetMethod("PlayerKnows"));
		Lua.RegisterFunction("TellPlayer", this, typeof(InteractionManager).GetMethod("TellPlayer"));

		// Commodities
		Lua.RegisterFunction("Give", this, typeof(InteractionManager).GetMethod("Give"));
		Lua.RegisterFunction("GiveRange", this, typeof(InteractionManager).GetMethod("GiveRange"));
		Lua.RegisterFunction("GetResources", this, typeof(InteractionManager).GetMethod("GetResources"));
		Lua.RegisterFunction("Take", this, typeof(InteractionManager).GetMethod("Take"));
		Lua.RegisterFunction("TakeRange", this, typeof(InteractionManager).GetMethod("TakeRange"));

		// Player Ship Stats
		Lua.RegisterFunction("GetStat", this, typeof(InteractionManager).GetMethod("GetStat"));
		Lua.RegisterFunction("GivePlayerTech", this, typeof(InteractionManager).GetMethod("GivePlayerTech"));

		// General
		Lua.RegisterFunction("GetGameTime", this, typeof(InteractionManager).GetMethod("GetGameTime"));
		Lua.RegisterFunction("StationNotice", this, typeof(InteractionManager).GetMethod("StationNotice"));
		Lua.RegisterFunction("Random", this, typeof(InteractionManager).GetMethod("Random"));
		Lua.RegisterFunction("SendMessageTo", this, typeof(InteractionManager).GetMethod("SendMessageTo"));
		Lua.RegisterFunction("LuaDebug", this, typeof(InteractionManager).GetMethod("LuaDebug"));
	}

	/// <summary>
	/// With no interaction, or with a record whose flag list is null, every flag reads as unset.
	/// </summary>
	public bool GetFlag(string flagId)
	{
		if (currentInteraction == null || currentInteraction.flags == null) {
			return false;
		}
		return currentInteraction.flags.Contains(flagId);
	}

	/// <summary>
	/// Flags belong to the current record and are saved with it; a null list is replaced by an
	/// empty one first.
	/// </summary>
	public void SetFlag(string flagId)
	{
		if (currentInteraction == null) {
			Debug.LogError("Cannot set flag without interaction");
		} else {
			if (currentInteraction.flags == null) {
				currentInteraction.flags = new List<string>();
			}
			// A flag is stored once, so one ClearFlag takes it out.
			if (!currentInteraction.flags.Contains(flagId)) {
				currentInteraction.flags.Add(flagId);
			}
		}
	}

	/// <summary>
	/// Clearing a flag that was never set changes nothing.
	/// </summary>
	public void ClearFlag(string flagId)
	{
		if (currentInteraction == null) {
			Debug.LogError("Cannot clear flag without interaction");
		} else if (currentInteraction.flags != null) {
			currentInteraction.flags.Remove(flagId);
		}
	}

	/// <summary>
	/// Unset names read as 0, as does a missing interaction, so a script cannot tell never set from
	/// set to 0.
	/// </summary>
	public double GetValue(string name)
	{
		if (currentInteraction == null) {
			Debug.LogError("No current interaction");
			return 0;
		}

		if (currentInteraction.namedValues == null) {
			return 0;
		}

		// The first entry with the name wins; SetValue never adds a second entry for a name.
		foreach (NamedValue nv in currentInteraction.namedValues) {
			if (nv.name == name) {
				return nv.value;
			}
		}

		return 0;
	}

	public void SetValue(string name, double value)
	{
		if (currentInteraction == null) {
			Debug.LogError("No current interaction");
			return;
		}

		if (currentInteraction.namedValues == null) {
			currentInteraction.namedValues = new List<NamedValue>();
		}

		// NamedValue is a class, so assigning through the loop variable changes the stored entry
		// in place.
		foreach (NamedValue nv in currentInteraction.namedValues) {
			if (nv.name == name) {
				nv.value = (float)value;
				return;
			}
		}

		// Lua numbers arrive as double but are stored as float, so 0.1 reads back as about
		// 0.100000001.
		currentInteraction.namedValues.Add(new NamedValue(name, (float)value));
	}

	public bool GetRemoteFlag(string interactionId, string flagId)
	{
		return false;
	}

	/// <summary>
	/// Only an INACTIVE mission is activated; any other state just logs a warning.
	/// </summary>
	public void ActivateMission(string missionId)
	{
		Mission mission = MissionManager.GetMission(missionId);
		if (mission == null) {
			Debug.LogWarning("No such mission: " + missionId);
		} else {
			if (mission.CurrentState == Mission.State.INACTIVE) {
				mission.Activate();
			} else {
				Debug.LogWarning("Mission already activated");
			}
		}
	}

	/// <summary>
	/// Completion requires ACTIVE, so a script must activate a mission before completing it.
	/// </summary>
	public void CompleteMission(string missionId)
	{
		Mission mission = MissionManager.GetMission(missionId);
		if (mission == null) {
			Debug.LogWarning("No such mission: " + missionId);
		} else {
			if (mission.CurrentState == Mission.State.ACTIVE) {
				mission.Complete();
			} else {
				Debug.LogWarning("Mission must be active to complete");
			}
		}
	}

	/// <summary>
	/// Returns the state's enum name, such as ACTIVE or INACTIVE, for scripts to compare as
	/// strings; an unknown id gives ERROR.
	/// </summary>
	public string GetMissionState(string missionId)
	{
		Mission mission = MissionManager.GetMission(missionId);
		if (mission == null) {
			Debug.LogWarning("No such mission: " + missionId);
			return "ERROR";
		}
		return mission.CurrentState.ToString();
	}

	public bool GetMissionFlag(string missionId, string flag)
	{
		Mission mission = MissionManager.GetMission(missionId);
		if (mission == null) {
			Debug.LogWarning("No such mission: " + missionId);
			return false;
		}
		return mission.missionFlags.Contains(flag);
	}

	public void SetMissionFlag(string missionId, string flag)
	{
		Mission mission = MissionManager.GetMission(missionId);
		if (mission == null) {
			Debug.LogWarning("No such mission: " + missionId);
			return;
		}
		mission.missionFlags.Add(flag);
	}

	public void MarkDiscovered(string persistentId)
	{
		GameWorld.MarkDiscovered(persistentId);
	}

	public bool PlayerKnows(string loreId)
	{
		return LoreManager.PlayerKnows(loreId);
	}

	public void TellPlayer(string loreId)
	{
		LoreManager.TellPlayer(loreId);
	}

	/// <summary>
	/// The name must match a Commodity member exactly; Enum.Parse throws on anything else, and
	/// nothing here catches it.
	/// </summary>
	public double GetResources(string commodity)
	{
		Commodity c = (Commodity)System.Enum.Parse(typeof(Commodity), commodity);
		return Player.PlayerShip.Commodities.GetCurrent(c);
	}

	public void Give(string commodity, double amount)
	{
		// Negative amounts become 0, so Give never takes; Take does that.
		if (amount < 0) {
			amount = 0;
		}

		Commodity c = (Commodity)System.Enum.Parse(typeof(Commodity), commodity);
		// The cast truncates toward zero, so giving 2.9 adds 2.
		int quantity = (int)amount;
		Player.PlayerShip.Commodities.Adjust(c, quantity);

		// Generate UI indicators when using interaction system
		if (amount != 0 && resourceContainer != null && commodityDeltaPrefab != null) {
			CommodityDelta indicator = Instantiate(commodityDeltaPrefab, resourceContainer, false);
			indicator.Quantity = new CommodityQuantity(c, quantity);
		}
	}

	/// <summary>
	/// Random.Range over floats can return either end, and the result is rounded: with min 2 and
	/// max 5, a roll of 3.6 gives 4.
	/// </summary>
	public void GiveRange(string commodity, double min, double max)
	{
		float amount = Mathf.Round(UnityEngine.Random.Range((float)min, (float)max));
		Give(commodity, amount);
	}

	public void Take(string commodity, double amount)
	{
		if (amount < 0) {
			amount = 0;
		}
		// The amount is negated before the cast, so taking 3.7 adjusts by -3 and the indicator
		// shows -3.
		int quantity = (int)-amount;
		Commodity c = (Commodity)System.Enum.Parse(typeof(Commodity), commodity);
		Player.PlayerShip.Commodities.Adjust(c, quantity);

		// Generate UI indicators when using interaction system
		if (amount != 0 && resourceContainer != null && commodityDeltaPrefab != null) {
			CommodityDelta indicator = Instantiate(commodityDeltaPrefab, resourceContainer, false);
			indicator.Quantity = new CommodityQuantity(c, quantity);
		}
	}

	public void TakeRange(string commodity, double min, double max)
	{
		double amount = Mathf.Round(UnityEngine.Random.Range((float)min, (float)max));
		Take(commodity, amount);
	}

	/// <summary>
	/// Returns 0 when the player has no ship, and also, with a logged error, when the name is not a
	/// Stat or the lookup throws.
	/// </summary>
	public double GetStat(string statName)
	{
		if (Player.PlayerShip == null) {
			return 0;
		}

		try {
			Stat stat = (Stat)System.Enum.Parse(typeof(Stat), statName);
			return Player.PlayerShip.Stats.GetStatValue(stat);
		} catch (Exception) {
			Debug.LogError("Failed to get stat '" + statName + "'");
		}
		return 0;
	}

	/// <summary>
	/// The tech goes to the player's whole team.
	/// </summary>
	public void GivePlayerTech(string techId)
	{
		Technology tech = TechnologyManager.GetTech(techId);
		if (tech == null) {
			Debug.LogWarning("No such tech: " + techId);
		} else {
			TechnologyManager.AddTech(Player.Team, tech);
		}
	}

	public double GetGameTime()
	{
		return GameManager.GameTime;
	}

	public void StationNotice(string notice)
	{
		LogManager.AddItem(notice, LogType.STATION);
	}

	/// <summary>
	/// Lua gets a float from 0 to 1, either end possible, widened to double.
	/// </summary>
	public double Random()
	{
		return UnityEngine.Random.Range(0f, 1.0f);
	}

	/// <summary>
	/// Unity's SendMessage calls the named method on each MonoBehaviour of the target's GameObject
	/// that has one.
	/// </summary>
	public void SendMessageTo(string persistentId, string method)
	{
		PersistentObject target = GameWorld.GetPersistent(persistentId);
		if (target == null) {
			Debug.LogWarning("No persistent with id '" + persistentId + "'");
		} else {
			Debug.Log("Calling " + method + " on " + target);
			target.SendMessage(method);
		}
	}

	public void LuaDebug(object message)
	{
		Debug.Log("From LUA: " + message.ToString());
	}

	#endregion

	#region SAVE & LOAD

	/// <summary>
	/// Replaces all records; if two entries share an id, the later one wins.
	/// </summary>
	public void LoadFromData(List<InteractionData> data)
	{
		interactionLookUp = new Dictionary<string, InteractionData>();
		foreach (InteractionData d in data) {
			interactionLookUp[d.id] = d;
		}
	}

	/// <summary>
	/// The list holds the same record objects the dictionary uses, not copies.
	/// </summary>
	public List<InteractionData> GetSaveData()
	{
		List<InteractionData> data = new List<InteractionData>();
		foreach (KeyValuePair<string, InteractionData> pair in interactionLookUp) {
			data.Add(pair.Value);
		}
		return data;
	}

	#endregion

}

[Serializable]
public class NamedValue
{
	public string name;
	public float value;

	public NamedValue() {}

	public NamedValue(string name, float value)
	{
		this.name = name;
		this.value = value;
	}
}

[Serializable]
public class InteractionData
{
	public string id;
	/// <summary>
	/// Lists start empty here, but the Lua functions still treat a null list as empty.
	/// </summary>
	public List<string> flags = new List<string>();
	public List<NamedValue> namedValues = new List<NamedValue>();
	public int visits;
	/// <summary>
	/// Game time, cut to whole units, at which the last interaction with this id ended.
	/// </summary>
	public int lastVisit;
}
