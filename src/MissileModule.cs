using UnityEngine;

public class MissileModule : ShipModule
{
    public GameObject missilePrefab;
    /// <summary>
    /// Seconds to make one missile at full efficacy.
    /// </summary>
    public float fabricationTime = 4f;

    /// <summary>
    /// Launches a pooled missile (it carries its own Owner) along the ship's heading, owned by the
    /// ship's team.
    /// </summary>
    public Missile Fire(Health target)
    {
        Ship ship = GetComponentInParent<Ship>();
        GameObject instance = PoolingManager.GetInstance(missilePrefab);
        instance.transform.position = transform.position;
        instance.transform.rotation = ship.transform.rotation;
        instance.GetComponent<Owner>().teamId = ship.Owner.teamId;

        Missile missile = instance.GetComponent<Missile>();
        missile.Target = target;
        return missile;
    }
}
