using System;
using UnityEngine;

/// <summary>
/// A particle effect that BurnEffect plays while the health ratio is at or below minHealth.
/// </summary>
[Serializable]
public class DamageEffect
{
    public float minHealth;
    public ParticleSystem particleSystem;
}
