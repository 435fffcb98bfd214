/*
 * Bullet moved by a Rigidbody, pooled or plain. Setting Range turns distance into a lifetime using
 * the current speed, and Update removes the bullet once that lifetime passes. A trigger hit on a
 * living, non-friendly Health deals damage, spawns an impact effect and plays a sound. Die returns
 * the bullet to its pool when it has a PooledObject and destroys it otherwise.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(Rigidbody))]
public class Projectile : MonoBehaviour, IPoolableComponent {

	[ReadOnly]
	public float damage;
	[ReadOnly]
	public bool punchThru;
	public GameObject impactEffect;

	private PooledObject pooled;

	private Owner _owner;
	private Rigidbody _rigid;

	float _age;
	float _range;

	public Rigidbody Rigidbody {
		get { 
			// Unity's overloaded equality makes this true for a destroyed component, so callers
			// get null instead of an exception.
			if (this == null) {
				return null;
			} else {
				if (_rigid == null) {
					_rigid = GetComponent<Rigidbody> ();
				}
				return _rigid;
			}
		}
	}
	public Owner Owner {
		get {
			if (_owner == null) {
				_owner = GetComponent<Owner> ();
			}
			// The Owner is created on demand so that Owner.Team can always be read for the friend
			// check.
			if (_owner == null) {
				_owner = gameObject.AddComponent<Owner> ();
			}
			return _owner;
		}
	}
	public float Age {
		get { 
			return _age;
		}
	}
	public float Range {
		get { 
			return _range;
		}
		// Range must be set after the velocity. Example: range 300 at speed 150 gives a maxLife of
		// 2 seconds. At zero speed an error is logged and the range and lifetime stay unchanged.
		set {
			float mag = Rigidbody.velocity.magnitude;

			if (mag <= 0f) {
				Debug.LogError ("Projectile velocity is zero");
				return;
			}

			this._range = value;
			this.maxLife = _range / mag;
		}
	}
	public GameObject GameObject {
		get { return gameObject; }
	}
	protected float maxLife;

	protected virtual void Awake() {
		pooled = GetComponent<PooledObject> ();
	}

	protected virtual void Update() {
		_age += Time.deltaTime;
		if (_age > maxLife) {
			Die ();
		}
	}

	protected virtual void Die() {
		if (pooled != null) {
			pooled.Decommission ();
		} else {
			Destroy (gameObject);
		}
	}

	void OnTriggerEnter(Collider other) {
		Health health = other.GetComponent<Health> ();
		if (health != null && health.IsAlive && damage > 0f) {
			if (!Owner.Team.IsFriend(health)) {

				float takenDamage = health.TakeDamage (damage,Owner.Team);

				if (impactEffect != null) {
					GameObject e = PoolingManager.GetInstance (this.impactEffect);
					e.transform.position = transform.position;
					e.transform.rotation = transform.rotation;
					Rigidbody rigid = e.GetComponent<Rigidbody> ();
					if (rigid != null && health.Rigidbody != null) {
						// The effect mostly follows the target's motion (75%), with a small push
						// from the projectile (2%).
						rigid.velocity = Rigidbody.velocity * 0.02f + health.Rigidbody.velocity * 0.75f;
					}
				}
				SoundManager.PlaySound (SoundManager.GameSound.PROJECTILE_IMPACT, transform.position,.1f);

				// A punch-through projectile loses only the damage actually taken. Example: 50
				// damage against a target that takes 20 leaves 30 for the next target. A normal
				// projectile sets its damage to zero, so no later trigger applies damage before it
				// is removed.
				if (punchThru) {
					damage -= takenDamage;
					if (damage <= 0f) {
						Die (); 
					}
				} else {
					damage = 0f;
					Die ();
				}
			}
		}
	}

	/// <summary>
	/// Only the age resets here; damage and range are left to the code that fires the projectile.
	/// </summary>
	public virtual void Recommission() {
		_age = 0f;
	}
}
