using UnityEngine;

/// <summary>
/// Fires pooled projectiles, one every 1 / fireRate seconds.
/// </summary>
public class TurretModule : ShipModule
{
    public GameObject projectilePrefab;
    public float damage = 10f;
    public float fireRate = 2f;
    public float projectileSpeed = 100f;
    public float range = 150f;

    private float charge = 0f;

    public bool IsReady
    {
        get { return charge >= 1f / fireRate; }
    }

    void Update()
    {
        if (!IsReady)
        {
            charge += Time.deltaTime;
        }
    }

    /// <summary>
    /// The shot leaves at projectileSpeed toward position, on top of the ship's own velocity.
    /// </summary>
    public void Fire(Vector3 position, Ship ship)
    {
        charge = 0f;

        Vector3 direction = position - transform.position;
        direction.y = 0f;
        direction.Normalize();

        GameObject instance = PoolingManager.GetInstance(projectilePrefab);
        instance.transform.position = transform.position;
        instance.transform.rotation = Quaternion.LookRotation(direction);

        Projectile projectile = instance.GetComponent<Projectile>();
        // Velocity first: Range works out the projectile's lifetime from its speed.
        projectile.Rigidbody.velocity = direction * projectileSpeed + ship.Rigid.velocity;
        projectile.Range = range;
        projectile.damage = damage;
        projectile.Owner.teamId = ship.Owner.teamId;
    }
}
