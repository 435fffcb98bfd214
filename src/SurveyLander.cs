/*
 * Flies a lander from its ship down to a planet and back, as a state machine. Launch places it at
 * the ship and picks a far point. Update steers it to that point, then to the landing site, where
 * it fires landed once and waits. Return picks a new far point, and the lander flies there, homes
 * on the ship and removes itself smoothly on arrival. The lower it flies, the smaller it gets.
 */
using UnityEngine;

/** Component to manage where lander should land on planets so as to avoid them. */
public class SurveyLander : MonoBehaviour {

	public enum LanderState
	{
		LANDING_OUT,
		LANDING_IN,
		LANDED,
		RETURNING_OUT,
		RETURNING_IN,
		RETURNED
	}

	// Action called when landing completes
	public System.Action landed;

	public float turnRate = 20f;
	public float speed = 85f;
	public LanderState state = LanderState.LANDING_OUT;
	private Ship ship;
	private Planet planet;

	// Point to which the lander should return first before coming back at the ship
	private Vector3 farPoint;

	private float timer;

	// Ideal place on planet to land, adjusted downward to surface
	private Vector3 LandingSite
	{
		get {

			// Lower to surface
			Vector3 site = planet.visual.position;
			// A planet of Scale 100 puts the site 50 units below its visual centre.
			site.y -= planet.Scale / 2;

			return site;
		}
	}

	void Update()
	{
		float remaining = 0;
		switch (state) {
		case LanderState.LANDING_OUT:
			Vector3 correction = farPoint - this.transform.position;
			// The heading turns at most turnRate degrees per second and the lander always moves
			// along it, so it flies arcs toward the target.
			Vector3 landDir = Vector3.RotateTowards(this.transform.forward, correction, Time.deltaTime * turnRate * Mathf.Deg2Rad, 0f);
			this.transform.rotation = Quaternion.LookRotation(landDir);
			this.transform.position += this.transform.forward * speed * Time.deltaTime;
			remaining = Vector3.Distance(this.transform.position, farPoint);
			if (remaining < 10f) {
				state = LanderState.LANDING_IN;
			}
			break;
		case LanderState.LANDING_IN:
			Vector3 target = LandingSite;
			Vector3 landCorrection = target - this.transform.position;
			landDir = Vector3.RotateTowards(this.transform.forward, landCorrection, Time.deltaTime * turnRate * Mathf.Deg2Rad, 0f);
			this.transform.rotation = Quaternion.LookRotation(landDir);
			this.transform.position += this.transform.forward * speed * Time.deltaTime;
			remaining = Vector3.Distance(this.transform.position, target);
			// The state changes before the callback, so landed is raised only once.
			if (remaining < 15f) {
				state = LanderState.LANDED;
				this.landed();
			}
			break;
		case LanderState.LANDED:
			// Pinned to the site every frame until Return is called.
			this.transform.position = LandingSite;
			break;
		case LanderState.RETURNING_OUT:
			Vector3 retDir = Vector3.RotateTowards(this.transform.forward, farPoint - this.transform.position, Time.deltaTime * turnRate * Mathf.Deg2Rad, 0f);
			this.transform.rotation = Quaternion.LookRotation(retDir);
			this.transform.position += this.transform.forward * speed * Time.deltaTime;
			remaining = Vector3.Distance(this.transform.position, farPoint);
			if (remaining < 10f) {
				state = LanderState.RETURNING_IN;
			}
			break;
		case LanderState.RETURNING_IN:
			Vector3 direction = ship.Position - this.transform.position;
			this.transform.rotation = Quaternion.LookRotation(Vector3.RotateTowards(this.transform.forward, direction, Time.deltaTime * turnRate * Mathf.Deg2Rad, 0f));
			this.transform.position += this.transform.forward * speed * Time.deltaTime;
			remaining = Vector3.Distance(this.transform.position, ship.Position);
			// Speed grows 0.5% per frame, not per second, so from 85 it reaches the 500 cap after
			// about 355 frames.
			speed *= 1.005f;
			if (speed > 500) {
				speed = 500f;
			}
			// RETURNED ends the state changes, so only one SmoothRemove is added.
			if (remaining < 5f) {
				SmoothRemove smooth = this.gameObject.AddComponent<SmoothRemove>();
				smooth.OnRemoveComplete = RemoveComplete;
				state = LanderState.RETURNED;
			}
			break;
		case LanderState.RETURNED:
			this.transform.position = ship.Position;
			break;
		}
		UpdateScale();

	}

	/// <summary>
	/// Must run before the lander is used, since ship and planet are set only here.
	/// </summary>
	public void Launch(Ship ship, Planet planet)
	{
		this.ship = ship;
		this.planet = planet;
		this.transform.position = ship.transform.position;
		this.transform.rotation = ship.transform.rotation;
		SetFarPoint();
	}

	public void Return()
	{
		this.state = LanderState.RETURNING_OUT;
		SetFarPoint();
	}

	// Scale based on altitude climbing out
	private void UpdateScale()
	{
		float alt = Mathf.Clamp(-this.transform.position.y, 0f, 100f);
		// At y = -50 the altitude is 50 and the scale 0.525; at -100 or lower the scale is 0.05.
		float scale = Mathf.Lerp(1f, 0.05f, alt / 100f);
		this.transform.localScale = new Vector3(scale, scale, scale);
	}

	// Far point is closest point relative to planet 
	private void SetFarPoint()
	{
		// Set far point
		float closest = 999f;
		
		farPoint = transform.position;
		farPoint.y = planet.visual.position.y;
		float check = Vector3.Distance(transform.position, planet.visual.position);
		// Steps 10 units along the heading while the point still nears the planet or lies within
		// 0.75 of its scale: with Scale 100, starting 30 units away and heading straight out, it
		// stops at 80.
		while (check < closest || check < (planet.Scale * 0.75f)) {
			closest = check;
			farPoint = farPoint + transform.forward * 10f;
			check = Vector3.Distance(farPoint, planet.visual.position);
		}
		farPoint.y = planet.visual.position.y;
	}

	// Remove when remove widget is done
	private void RemoveComplete()
	{
		Destroy(this.gameObject);
	}

}
