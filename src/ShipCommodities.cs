/*
 * Holds a ship's commodity counts in a dictionary keyed by Commodity. Awake seeds it from
 * startingResources, GetCurrent returns zero for missing keys, and SetCurrent and Adjust write
 * values. The save methods copy the counts to and from a serializable list of CommodityQuantity.
 * Crew and Missiles are shorthand properties over the same dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct CommodityQuantity {
	public Commodity commodity;
	public int quantity;

	public CommodityQuantity (Commodity commodity, int amount) {
		this.commodity = commodity;
		this.quantity = amount;
	}
	public string CommodityName {
		get {
			// Maps each listed commodity to display text; any other value gets the default.
			switch (commodity ) {
				case Commodity.ADAMANTINE: return "Adamantine";
				case Commodity.CHIRALITE: return "Chiralite";
				case Commodity.COBALT_60: return "Cobalt-60";
				case Commodity.CREW: return "Crew";
				case Commodity.FOOD: return "Food";
				case Commodity.FUEL: return "Fuel";
				case Commodity.GOLD: return "Gold";
				case Commodity.MISSILES: return "Missiles";
				case Commodity.NEUTRONIUM: return "Neutronium";
				case Commodity.PLATINUM: return "Platinum";
				case Commodity.RESEARCH_POINTS: return "Research Points";
				case Commodity.TITANIUM: return "Titanium";
				case Commodity.YTTRIUM: return "Yttrium";
				default: return "Unknown Commodity";
			}
		}
	}
}

public class ShipCommodities : MonoBehaviour, IPersistentComponent, ISaveable<System.Object> {

	public List<CommodityQuantity> startingResources;

	private Dictionary<Commodity,int> resources = new Dictionary<Commodity, int> ();

	private Ship _ship;

	public int Crew {
		get {
			return GetCurrent (Commodity.CREW);
		}
		set {
			// The warning does not block the write, so crew can exceed the ship's MAX_CREW stat.
			if (Ship.Stats.GetStatValue (Stat.MAX_CREW) < value) {
				Debug.LogWarning ("Setting crew over max");
			}
			resources [Commodity.CREW] = value;
		}
	}
	public int Missiles {
		get { 
			return GetCurrent (Commodity.MISSILES);
		}
		set {
			resources [Commodity.MISSILES] = value;
		}
	}

	private Ship Ship {
		get {
			if (_ship == null) {
				_ship = GetComponent<Ship> ();
			}
			return _ship;
		}
	}
	/// <summary>
	/// Starting resources overwrite by key, so a later duplicate entry wins. They are applied on
	/// Awake, before a loaded ship's saved commodities.
	/// </summary>
	void Awake () {
		if (startingResources != null ) {
			foreach ( CommodityQuantity q in startingResources) {
				resources [q.commodity] = q.quantity;
			}
		}
	}

	public int GetCurrent (Commodity resource) {
		int amount = 0;
		resources.TryGetValue (resource, out amount);
		return amount;
	}

	public void SetCurrent(Commodity resource, int amount) {
		resources [resource] = amount;
	}

	public void Adjust (Commodity resource, int delta) {
		int existing = 0;
		resources.TryGetValue (resource, out existing);
		// A missing key starts at zero, and no bounds are applied, so a negative delta can take a
		// count below zero.
		existing += delta;
		resources [resource] = existing;
	}

	public object GetSaveData () {
		ShipCommodityData data = new ShipCommodityData ();
		// Every dictionary entry is saved, including zero counts.
		foreach (KeyValuePair<Commodity,int> pair in resources) {
			data.resources.Add (new CommodityQuantity (pair.Key, pair.Value));
		}
		return data;
	}

	public void LoadFromData (object data) {
		// The data must be a ShipCommodityData, or this cast throws.
		ShipCommodityData sdata = (ShipCommodityData)data;
		// Clearing first drops any commodity absent from the save, including starting resources
		// set in Awake.
		resources.Clear ();
		foreach (CommodityQuantity quant in sdata.resources) {
			resources [quant.commodity] = quant.quantity;
		}
	}
}

[System.Serializable]
public class ShipCommodityData {
	public List<CommodityQuantity> resources = new List<CommodityQuantity> ();
}
