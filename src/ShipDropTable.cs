/*
 * Builds a weighted selector from the drops list on Awake and returns one chosen Drop per
 * SelectDrop call.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShipDropTable : MonoBehaviour  {

	public List<DropEntry> drops;

	WeightedSelector<Drop> selector;

	void Awake () {
		selector = new WeightedSelector<Drop> ();
		foreach ( DropEntry entry in drops ) {
			if (entry.drop != null) {
				selector [entry.drop] = entry.frequency;
			} else {
				// An entry with no drop sets the selector's default frequency instead of adding a
				// weighted element.
				selector.SetDefaultFrequency (entry.frequency);
			}
		}
	}

	public Drop SelectDrop () {
		return selector.ChooseElement ();
	}
}

[System.Serializable]
public class DropEntry {
	public Drop drop;
	public int frequency;
}
