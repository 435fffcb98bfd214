/*
 * Drop holding a random amount of one commodity. It is scaled to its share of maxAmount, and the
 * amount is added to the collecting ship's commodities on pickup.
 */
using UnityEngine;

public class ResourceDrop : Drop {

	public Commodity commodity;
	public int minAmount;
	public int maxAmount;

	int amount;

	public override string PickUpMessage {
		get { 
			return "Picked up " + amount + " " + commodity;
		}
	}

	void Start () {
		amount = Random.Range( minAmount,maxAmount );
		// The integer Random.Range excludes maxAmount. Example: min 5 and max 10 yield 5 to 9,
		// giving scales from 0.5 to 0.9.
		float ratio = (float)amount / maxAmount;

		transform.localScale = new Vector3 (ratio,ratio,ratio);
	}

	public override void PickedUp (Ship ship) {
		base.PickedUp (ship);
		ship.Commodities.Adjust (commodity, amount);
	}
}
