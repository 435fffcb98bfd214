using System;
using UnityEngine;

/// <summary>
/// Hit points of a module, missile or fighter. Each hit loses armorRating first; what is left is
/// taken from the hit points, and at zero the object is killed.
/// </summary>
public class Health : MonoBehaviour, IPoolableComponent
{
    public float maxHitPoints = 100f;
    public float hitPoints = 100f;
    public int armorRating = 0;

    public event Action<Health> OnKilled;

    private bool dead = false;

    public bool IsAlive
    {
        get { return !dead; }
    }

    public Owner Owner
    {
        get { return GetComponentInParent<Owner>(); }
    }

    public Rigidbody Rigidbody
    {
        get { return GetComponentInParent<Rigidbody>(); }
    }

    public Visible Visible
    {
        get { return GetComponentInParent<Visible>(); }
    }

    /// <summary>
    /// Returns the hit points taken, which is never more than were left.
    /// </summary>
    public float TakeDamage(float damage, Team attacker)
    {
        float taken = Mathf.Clamp(damage - armorRating, 0f, hitPoints);
        hitPoints -= taken;

        Owner owner = Owner;
        if (owner != null)
        {
            GameEventManager.DamageDealt(attacker.teamId, owner.teamId, taken);
        }

        BurnEffect burn = GetComponent<BurnEffect>();
        if (burn != null)
        {
            burn.HealthRatio = hitPoints / maxHitPoints;
        }

        if (hitPoints <= 0f)
        {
            Kill();
        }
        return taken;
    }

    public void Kill()
    {
        if (dead)
        {
            return;
        }
        dead = true;
        hitPoints = 0f;
        if (OnKilled != null)
        {
            OnKilled(this);
        }
    }

    public void Recommission()
    {
        dead = false;
        hitPoints = maxHitPoints;
    }
}
