/*
 * Temporary stat bonus. AddToShip registers it with the ship's stats and parents it to the ship,
 * and GetModifier adds amount to its one stat. Once duration passes, Update unregisters it and
 * fades the object out before destroying it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipPowerUp : MonoBehaviour, IStatModifier {
	public Stat stat;
	public int amount;
	public float duration;

	List<Stat> modifiers;
	Ship ship;

	float timer;
	bool done = false;

	public int GetModifier (Stat stat) {
		// The done flag also zeroes the bonus for any query made after the timer expires.
		if ( stat == this.stat && !done) {
			return this.amount;
		}
		return 0;
	}

	/// <summary>
	/// Position-based queries always contribute nothing.
	/// </summary>
	public int GetModifier(Stat stat, Vector3 coordinates) {
		return 0;
	}

	public List<Stat> GetModifies () {
		if (modifiers == null ) {
			modifiers = new List<Stat> ();
			modifiers.Add (stat);
		}
		return modifiers;
	}

	void Update () {
		timer += Time.deltaTime;
		if (timer > duration && !done ) {
			gameObject.AddComponent<SmoothRemove> ().OnRemoveComplete = OnRemoveComplete;
			done = true;
			if (ship != null) {
				ship.Stats.RemoveStatModifier (this);
			}
		}
	}

	void OnRemoveComplete () {
		GameObject.Destroy (gameObject);
	}

	public void AddToShip ( Ship ship ) {
		this.ship = ship;
		ship.Stats.AddStatModifier (this);
		this.transform.parent = ship.transform;
		this.transform.localPosition = Vector3.zero;
	}

}
