/*
 * Spawns one copy of dropPrefab under GameManager's transients at this object's position,
 * flattened onto the y = 0 plane.
 */
using UnityEngine;

[RequireComponent(typeof(Health))]
public class Dropper : MonoBehaviour {

	public Drop dropPrefab;

	public void Drop () {
		if (dropPrefab != null) {
			Drop drop = GameObject.Instantiate<Drop> (dropPrefab, GameManager.Instance.transients);
			Vector3 position = transform.position;
			position.y = 0;
			drop.transform.position = position;
		}
	}
}
