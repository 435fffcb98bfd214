using UnityEngine;
using System.Collections.Generic;

/** Manages ship visual effects related to entity health */
public class BurnEffect : MonoBehaviour {

	// List of particle effects that show below given amounts of hp
	public List<DamageEffect> damageEffects;
	
	// Parallel arrays for modifying emission frequency
	private ParticleSystem.EmissionModule[] emissions;

	private float _ratio;
	/// <summary>
	/// Each effect emits only while the ratio is at or below its minHealth; the setter does nothing
	/// when the value is unchanged.
	/// </summary>
	public float HealthRatio {
		set {
			if (_ratio != value) {
				for (int i = 0; i < damageEffects.Count; i++) {
					DamageEffect effect = damageEffects[i];
					ParticleSystem.EmissionModule emission = emissions[i];
					if (value > effect.minHealth) {
						emission.enabled = false;
					} else {
						emission.enabled = true;
					}
				}
				_ratio = value;
			}
		}
	}

	private void Awake()
	{
		// Emission modules are cached in the same order as damageEffects, so the index in
		// HealthRatio pairs them.
		emissions = new ParticleSystem.EmissionModule[damageEffects.Count];
		for (int i = 0; i < damageEffects.Count; i++) {
			this.emissions[i] = damageEffects[i].particleSystem.emission;
		}
	}


}
