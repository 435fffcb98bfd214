/*
 * Base for pickups that expire. Update ages the drop and, after maxAge, starts an EffectFade and
 * disables its colliders. PickedUp does the same at once, first playing the pickup sound and
 * logging PickUpMessage when the collector is the player's ship. Subclasses supply PickUpMessage
 * and extend PickedUp.
 */
using UnityEngine;

public abstract class Drop : MonoBehaviour {
	public float maxAge = 30;

	public abstract string PickUpMessage {
		get;
	}

	private Collider _collider;
	private Rigidbody _rigid;
	private TractorBeam _tractorBeam;

	float _age = 0f;

	public TractorBeam TractorBeam {
		get { return _tractorBeam; }
		set { _tractorBeam = value; }
	}
	public Collider Collider {
		get {
			if (_collider == null) {
				_collider = GetComponentInChildren <Collider>();
			}
			return _collider;
		}
	}
	public Rigidbody Rigid {
		get {
			if (_rigid == null) {
				_rigid = GetComponent<Rigidbody>();
			}
			return _rigid;
		}
	}
	public float Age {
		get {
			return _age;
		}
	}

	/// <summary>
	/// After maxAge this adds one EffectFade, which removes the object.
	/// </summary>
	void Update() {
		this._age += Time.deltaTime;
		if ( _age > maxAge ) {
			// Update keeps running past maxAge, so this check stops a new EffectFade being added
			// every frame.
			if (GetComponent<EffectFade> () == null) {
				gameObject.AddComponent<EffectFade> ();
			}
			Collider[] cols = GetComponents<Collider> ();
			foreach (Collider col in cols) {
				col.enabled = false;
			}
		}
	}

	public virtual bool CanBePickedUp (Ship ship) {
		if (ship == null) {
			return false;
		} 
		return true;
	}

	public virtual void PickedUp (Ship ship) {
		if (ship == Player.PlayerShip ) {
			SoundManager.PlaySound (SoundManager.GameSound.PICKUP_DEFAULT, transform.position,.5f);
			UIManager.Instance.log.LogItem (PickUpMessage);
		}
		gameObject.AddComponent<EffectFade> ();
		Collider[] cols = GetComponents<Collider> ();
		foreach (Collider col in cols) {
			col.enabled = false;
		}
	}
}
