using UnityEngine;

public class EffectFade : MonoBehaviour {

	// Total time for fade
	public float duration = 1f;

	// Light with which the effect may be associated
	private Light _light;
	private float intensity;

	private float elapsed = 0;
	
	// Use this for initialization
	void Start () {
		_light = GetComponentInChildren<Light>();
		if (_light != null) {
			intensity = _light.intensity;
		}
		// Stopping the particle systems lets live particles finish while no new ones spawn during
		// the fade.
		ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in pss) {
			ps.Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (elapsed < duration) {
			elapsed += Time.deltaTime;
		} else {
			Destroy(this.gameObject);
		}
		// The clamp keeps the fraction in 0..1 when the last frame overshoots the duration.
		float fraction = Mathf.Clamp(1f - (elapsed / duration), 0, 1f);

		if (_light != null) {
			_light.intensity = intensity * fraction;
		}
	}
}
