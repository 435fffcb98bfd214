using UnityEngine;

/** Divides broken modules into pieces before final demise */
public class ModuleShatter : MonoBehaviour, IPoolableComponent {
	
	// Prefab to use when module destroyed
	public GameObject deathPrefab;

	// Center of module explosion asplosion
	public Rigidbody origin;

	// Delay between creation and break
	public float breakDelay = 0f;

	// Delay between creation and destruction
	public float deathDelay = 1f;

	// Elapsed time
	private float timer = 0f;

	// Internal component references
	private Rigidbody _rigid;
	private ShipModule _module;
	private PooledObject _pooled;

	// Flags to indicate process complete
	private bool broken = false;
	private bool destroyed = false;

	public Rigidbody Rigidbody {
		get {
			if (_rigid == null) {
				_rigid = GetComponent<Rigidbody>();
			}
			return _rigid;
		}
	}

	public ShipModule Module {
		set {
			this._module = value;
			this.transform.position = _module.transform.position;
			this._module.transform.parent = this.transform;
		}
	}

	private PooledObject Pooled {
		get {
			if (_pooled == null) {
				_pooled = GetComponent<PooledObject>();
			}
			return _pooled;
		}
	}

	/// <summary>
	/// Pushed outward once after breakDelay; after deathDelay it drops cargo, spawns the death
	/// effect and fades out, with destroyed stopping repeats.
	/// </summary>
	void Update () {
		if (destroyed) {
			return;
		}
		// Count down
		timer += Time.deltaTime;

		// Break
		if (timer > breakDelay && !broken) {
			if (origin != null) {
				Rigidbody.AddExplosionForce(6f, origin.transform.position, 0f, 0f, ForceMode.VelocityChange);
			}
			broken = true;
		}

		// Boom
		if (timer > deathDelay && !destroyed) {
			
			// Drop commods
			Dropper dropper = _module.GetComponent<Dropper>();
			if (dropper != null) {
				dropper.Drop();
			}
			
			GameObject boom = PoolingManager.GetInstance(deathPrefab.name);
			boom.transform.position = this.transform.position;
			SmoothRemove remover = this.gameObject.AddComponent<SmoothRemove>();
			remover.OnRemoveComplete = Die;
			remover.minLife = 0.2f;
			SoundManager.PlaySound(SoundManager.GameSound.MODULE_DEATH, transform.position, 0.5f);
			destroyed = true;
		}
	}

	/// <summary>
	/// On reuse from the pool, the module left over from the last run is destroyed, and the piece
	/// breaks outward again.
	/// </summary>
	public void Recommission()
	{
		destroyed = false;
		broken = false;
		timer = 0;
		if (_module != null) {
			Destroy(this._module.gameObject);
			this._module = null;
		}
	}

	// Destroy when remove widget done
	private void Die()
	{
		if (Pooled != null) {
			Pooled.Decommission();
		} else {
			Destroy(this.gameObject);
		}
	}
}
