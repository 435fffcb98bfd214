/*
 * Pooled homing missile. When autoTarget is set, Update finds a target by sphere cast. The missile
 * arms after 0.75 seconds and detonates within detonateRange of its target, and it kills itself
 * once it has flown range at Drone.speed. Recommission resets its state and hooks OnKilled.
 * OnKilled schedules the return to the pool and, if the missile was armed, spawns a pooled blast
 * set to the owner's team and this missile's damage.
 */
using UnityEngine;

public class Missile : MonoBehaviour, IPoolableComponent {

	const float SPHERECAST_RADIUS = 25f;
	const float SPHERECAST_DISTANCE = 150f;
	[System.NonSerialized]
	public float damage;
	[System.NonSerialized]
	public float range;

	public bool autoTarget;

	public float detonateRange;
	public GameObject detonatePrefab;

	private Drone _drone;
	private Rigidbody _rigid;
	PooledObject pooled;

	private Health _health;
	private Health _target;
	bool armed = false;

	float age;
	LayerMask targetMask;

	/// <summary>
	/// Reused buffer for SphereCastNonAlloc, so at most 16 hits are seen in one search.
	/// </summary>
	RaycastHit[] hitBuffer = new RaycastHit[16];

	public Drone Drone {
		get {
			if (_drone == null) {
				_drone = GetComponent<Drone> ();
			}
			return _drone;
		}
	}
	public Health Health {
		get {
			if (_health == null) {
				_health = GetComponent <Health>();
			}
			return _health;
		}
	}
	public Owner Owner {
		get {
			return Health.Owner;
		}
	}
	public Health Target {
		get {
			return _target;
		}
		// A non-null target steers the Drone toward it; setting null leaves the Drone's previous
		// target in place.
		set {
			this._target = value;
			if ( _target != null) {
				this.Drone.Target = _target.transform;
			}
		}
	}

	private Rigidbody Rigid {
		get {
			if (_rigid == null) {
				_rigid = GetComponent<Rigidbody> ();
			}
			return _rigid;
		}
	}

	void Awake() {
		this.pooled = GetComponent<PooledObject> ();
		this.targetMask = LayerMask.GetMask ("Ship");
	}

	protected void Update() {

		if (Target == null && autoTarget) {
			Target = ChooseTarget ();
		}
		if (Target != null) {
			Vector3 tp = Target.transform.position;
			float distance = Vector3.Distance (transform.position,tp);
			if (distance < detonateRange && armed) {
				this.Health.Kill ();
			}
		}

		age += Time.deltaTime;

		// Example: range 600 at speed 200 gives a 3-second flight, so the missile is armed from
		// 0.75 to 3 seconds of age.
		if (age > 0.75f && age < range / Drone.speed) {
			armed = true;
		}

		// The IsAlive check makes this kill run only once. Disarming first means OnKilled spawns
		// no blast for a missile that ran out of range.
		if (Health.IsAlive && age > range / Drone.speed) {
			armed = false;
			Health.Kill();
		}
	}

	void OnTriggerEnter(Collider other) {
		// Contacts are ignored until the missile is armed, so nothing is struck in its first 0.75
		// seconds.
		if (!armed) {
			return;
		}
		if (Target != null && Owner != null) {
			Health health = other.GetComponent<Health> ();
			if ( health != null) {
				if (Owner.IsEnemy (health.Owner)) {
					Health.Kill ();
				} 
			}
		}
	}

	public void Recommission() {
		age = 0;
		armed = false;
		transform.rotation = Quaternion.identity;
		// Removing the handler before adding it keeps a single subscription each time the pooled
		// missile is reused.
		Health.OnKilled -= OnKilled;
		Health.OnKilled += OnKilled;
	}

	Health ChooseTarget() {

		// The ray starts 5 units ahead of the missile and sweeps a 25-unit sphere 150 units
		// forward over the Ship layer.
		Ray ray = new Ray (transform.position + transform.forward *5f, transform.forward);
		int count = Physics.SphereCastNonAlloc (ray, SPHERECAST_RADIUS, hitBuffer, SPHERECAST_DISTANCE, targetMask);

		Health chosen = null;
		float minDistSq = float.MaxValue;

		for (int i = 0; i < count; i++) {
			RaycastHit hit = hitBuffer [i];
			Health other = hit.collider.GetComponent<Health> ();
			if (other != null && other.IsAlive) {
				// Make sure the sphere cast target is a Health component of some kind
				if (Owner.IsEnemy (other.Owner)) {
					// Make sure the owner is an enemy of the missiles owner

					// Choose the target whose hit point is closest to the missile.
					float distSq = Vector3.SqrMagnitude (transform.position - hit.point);
					if (distSq < minDistSq) {
						chosen = other;
						minDistSq = distSq;
					}
				}
			}
		}
		return chosen;
	}

	void OnKilled(Health health) {
		health.OnKilled -= OnKilled;
		SmoothRemove remove = gameObject.AddComponent<SmoothRemove> ();
		remove.minLife = 0.25f;
		// When the removal finishes, the object is handed back to its pool.
		remove.OnRemoveComplete = pooled.Decommission;

		if (armed) {
			GameObject blast = PoolingManager.GetInstance (this.detonatePrefab);
			SoundManager.PlaySound (SoundManager.GameSound.MISSILE_BLAST, transform.position, 1f);
			blast.transform.position = transform.position;
			AOEBurst burst = blast.GetComponent<AOEBurst> ();
			burst.team = Owner.Team;
			burst.maxDamage = damage;

			Rigidbody rigid = blast.GetComponent<Rigidbody> ();
			// The blast drifts at a quarter of the missile's velocity.
			rigid.velocity = Rigid.velocity * 0.25f;
		}
	}
}
