/*
 * Drop that, on pickup, instantiates powerUpPrefab and attaches it to the collecting ship. If not
 * collected, after destroyAfter seconds it disables its collider and fades out through
 * SmoothRemove before destroying itself.
 */
using UnityEngine;

public class PowerUpDrop : Drop {

	public ShipPowerUp powerUpPrefab;
	public float destroyAfter = 20f;

	float timer = 0f;
	bool removed = false;

	public override string PickUpMessage {
		get {
			return "Picked up " + this;
		}
	}

	void Update () {
		timer += Time.deltaTime;
		// The removed flag stops a second SmoothRemove being added on later frames.
		if (timer >= destroyAfter && !removed) {
			Collider.enabled = false;
			removed = true;
			gameObject.AddComponent<SmoothRemove> ().OnRemoveComplete = OnRemoveComplete;
		}
	}

	public override void PickedUp (Ship ship) {
		base.PickedUp (ship);
		ShipPowerUp powerUp = GameObject.Instantiate<ShipPowerUp> (powerUpPrefab);
		powerUp.AddToShip (ship);
	}

	void OnRemoveComplete () {
		GameObject.Destroy (gameObject);
	}
}
