/*
 * Reports its discovery once the player's ship comes within distance of this object, and disables
 * itself once DiscoveryManager shows the discovery as recorded.
 */
using UnityEngine;

public class ProximityDiscovery : MonoBehaviour {
	public Discovery discovery;
	public float distance;

	void Update () {
		if (Player.PlayerShip == null) {
			return;
		}
		if (DiscoveryManager.HasPlayerDiscovered (discovery)) {
			enabled = false;
			return;
		}
		float distance = Vector3.Distance (Player.PlayerPosition,transform.position);
		if ( distance < this.distance ) {
			DiscoveryManager.PlayerDiscovered (this.discovery);
		}
	}
}
