using UnityEngine;

public class TurretSystem : ShipSystem<TurretModule>
{
    /// <summary>
    /// The longest reach among the turrets.
    /// </summary>
    public float Range
    {
        get
        {
            float range = 0f;
            foreach (TurretModule turret in modules)
            {
                range = Mathf.Max(range, turret.range);
            }
            return range;
        }
    }

    /// <summary>
    /// The fastest shot among the turrets, used to lead targets.
    /// </summary>
    public float ProjectileSpeed
    {
        get
        {
            float speed = 0f;
            foreach (TurretModule turret in modules)
            {
                speed = Mathf.Max(speed, turret.projectileSpeed);
            }
            return speed;
        }
    }

    public bool IsReadyToFire
    {
        get
        {
            foreach (TurretModule turret in modules)
            {
                if (turret.IsReady)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Fires the first ready turret at position.
    /// </summary>
    public void Fire(Vector3 position)
    {
        foreach (TurretModule turret in modules)
        {
            if (turret.IsReady)
            {
                turret.Fire(position, Ship);
                return;
            }
        }
    }
}
