/*
 * Warps a ship out once its AI is assigned: the AI is switched off, this object follows the ship
 * while it shrinks toward zero scale, and after two seconds both are removed.
 */
using UnityEngine;

public class AIWarpOut : MonoBehaviour
{

	// AI from which to warpOut
	private ShipAI ai;
	public ShipAI AI
	{
		set {
			this.ai = value;
			this.ai.enabled = false;
			this.transform.position = ai.transform.position;
		}
	}

	// Elpased time since creation
	private float timer = 0f;

	void Update()
	{
		if (this.ai != null) {
			this.transform.position = ai.Ship.transform.position;
			ai.Ship.transform.localScale = Vector3.MoveTowards(ai.Ship.transform.localScale, Vector3.zero, Time.deltaTime * 4f);
			timer += Time.deltaTime;
			if (timer > 2f) {
				ai.Ship.Remove();
				Destroy(this.gameObject);
			}
		}
	}

}
