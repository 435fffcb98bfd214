using UnityEngine;

/** Component that fades a light to zero and back to normal intensity over a specified duration. */
public class LightFader : MonoBehaviour, IPoolableComponent {

	// Total time of light fade cycle
	public float duration;

	// Curve to define the x & y transform of the fade
	public AnimationCurve curve;

	// Record start intensity fo the light
	private float normalIntensity;

	// Time elapsed tracking
	private float timer;

	// Internal component references
	private Light _light;

	void Start()
	{
		_light = GetComponent<Light>();
		normalIntensity = _light.intensity;
	}

	void Update()
	{
		timer += Time.deltaTime;
		float fraction = 1;
		if (duration > 0) {
			// Timer is not wrapped, so curve time runs past 1 and the curve's wrap mode decides
			// what follows.
			fraction = curve.Evaluate(timer / duration);
		}
		this._light.intensity = fraction * normalIntensity;
	}

	/// <summary>
	/// Resets when reused from the pool; a null _light means Start has not run yet.
	/// </summary>
	public void Recommission() {
		timer = 0;
		if (_light != null) {
			_light.intensity = normalIntensity;
		}
	}
}
