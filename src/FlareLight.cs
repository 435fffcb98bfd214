using UnityEngine;

public class FlareLight : MonoBehaviour {

	// Light that is our source
	public Light sourceLight;

	// Internal component references
	private ProFlare _flare;

	// Current scale factor of the flare (modified by the light intensity)
	private float scale;

	// Intial scales of the flare
	private float startFlareScale;
	private float startLightIntensity;

	void Awake()
	{
		_flare = GetComponent<ProFlare>();
		startFlareScale = _flare.GlobalScale;
		startLightIntensity = sourceLight.intensity;
		scale = startFlareScale;
	}

	void Update()
	{
		// The flare scales in proportion to the light; for example, half the starting intensity
		// gives half the starting scale.
		scale = (sourceLight.intensity / startLightIntensity) * startFlareScale;
		_flare.GlobalScale = scale;
	}
}
