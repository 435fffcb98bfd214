/*
 * Projectile with a tinted visual and an optional trail that fade out over the last fadeTime
 * seconds of its life. Recommission restores the saved colour and trail length so the projectile
 * can be reused from the pool.
 */
using UnityEngine;

public class SimpleProjectile : Projectile {

	public Renderer visual;
	public Light _light;
	public TrailRenderer trail;
	public float fadeTime = 0.1f;

	Color _normalColor;
	float trailTime;

	protected override void Awake () {
		base.Awake ();
		// Captured once so each fade scales from the original colour rather than compounding.
		_normalColor = visual.material.GetColor ("_TintColor");
		if (trail != null) {
			this.trailTime = trail.time;
			trail.Clear ();
		}
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update ();

		if (Age > maxLife - fadeTime) {
			// Example: maxLife 2 and fadeTime 0.1 give a ratio of 0.5 at age 1.95, halving both
			// the alpha and the trail time.
			float ratio = (maxLife - Age) / fadeTime;
			Color col = this._normalColor;
			col.a *= ratio;
			visual.material.SetColor ("_TintColor", col);

			if (trail != null) {
				trail.time = this.trailTime * ratio;
			}
		}
	}

	public override void Recommission() {
		base.Recommission ();
		visual.material.SetColor ("_TintColor",_normalColor);
		if (trail != null) {
			trail.time = this.trailTime;
			trail.Clear ();
		}
	}
}
