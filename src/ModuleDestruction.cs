/*
 * Carries modules torn off a ship as one physics body. BreakModules moves them under this object,
 * gives it the ship's position and velocity plus their summed mass, and pushes it away from the
 * blast. After shatterDelay seconds, Update hands each module to its own pooled shatter piece,
 * plays a sound and destroys this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModuleDestruction : MonoBehaviour {

	// Prefab for blast distorions when modules break off
	public GameObject breakPrefab;

	// Prefab for shattered module chunks
	public GameObject shatterPrefab;

	// Time between breakup of module and shattering of chunks
	public float shatterDelay = 1f;
	private float timer = 0;

	// Internal componetn references
	private Rigidbody _rigid;

	private Rigidbody Rigidbody {
		get {
			if (_rigid == null) {
				_rigid = GetComponent<Rigidbody>();
			}
			return _rigid;
		}
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer > shatterDelay) {

			// Shatter modules
			foreach (Transform child in GetComponentsInChildren<Transform>()) {
				ShipModule module = child.GetComponent<ShipModule>();
				if (module != null) {
					// The Module setter moves the module onto the shatter piece, so it is not
					// destroyed along with this object.
					ModuleShatter shatter = PoolingManager.GetInstance(shatterPrefab.name).GetComponent<ModuleShatter>();
					shatter.Module = module;
					// Pieces die 0.25 to 2.25 seconds later, so their explosions are staggered.
					shatter.deathDelay = 0.25f + UnityEngine.Random.Range(0, 2f);
					shatter.origin = Rigidbody;
					shatter.transform.parent = null;
					Rigidbody rigid = shatter.GetComponent<Rigidbody>();
					rigid.mass = module.mass;
					rigid.velocity = Rigidbody.velocity;
					rigid.AddExplosionForce(1.3f, Rigidbody.position, 0f, 0f, ForceMode.VelocityChange);
				}
			}

			SoundManager.PlaySound(SoundManager.GameSound.MODULE_SHATTER, transform.position, 1f);

			Destroy(this.gameObject);
		}
	}



	public void BreakModules(Vector3 origin, Ship ship, ICollection<ShipModule> modules)
	{

		transform.position = ship.Position;
		this.Rigidbody.velocity = ship.Rigid.velocity;

		// Effect to show modules breaking off
		if (breakPrefab != null) {
			GameObject boom = PoolingManager.GetInstance(breakPrefab);
			boom.transform.position = origin;
		}

		float mass = 0f;

		SoundManager.PlaySound(SoundManager.GameSound.MODULE_BREAK, transform.position, 0.85f);
		foreach (ShipModule module in modules) {
			module.transform.parent = this.transform;
			module.Collider.enabled = true;
			// Each module leaves the ship before the refresh below, so the ship rebuilds without
			// it.
			ship.RemoveModule(module);
			module.enabled = false;
			module.transform.parent = this.transform;
			mass += module.mass;
		}
		// Modules of mass 2 and 3 give a body of mass 5.
		Rigidbody.mass = mass;
		Rigidbody.ResetCenterOfMass();

		Rigidbody.AddExplosionForce(15f, origin, 0f, 0f, ForceMode.Impulse);
		ship.RefreshBuild();

	}

}
