using System;
using UnityEngine;

/// <summary>
/// Chases target with its Drone and, within attackRange, deals attackDamage to the target's
/// bridge fireRate times a second. It is destroyed when killed or when the target is gone.
/// </summary>
public class Fighter : MonoBehaviour
{
    public float attackDamage = 2f;
    public float fireRate = 1f;
    public float attackRange = 30f;

    [NonSerialized]
    public Ship target;

    private float charge = 0f;
    private Drone drone;
    private Health health;
    private Owner owner;

    void Start()
    {
        drone = GetComponent<Drone>();
        health = GetComponent<Health>();
        owner = GetComponent<Owner>();
        health.OnKilled += OnKilled;
    }

    void Update()
    {
        if (target == null || target.Bridge == null)
        {
            health.Kill();
            return;
        }

        drone.Target = target.transform;
        charge += Time.deltaTime;
        if (charge >= 1f / fireRate && Vector3.Distance(transform.position, target.Position) <= attackRange)
        {
            charge = 0f;
            target.Bridge.Health.TakeDamage(attackDamage, owner.Team);
        }
    }

    void OnKilled(Health h)
    {
        Destroy(gameObject);
    }
}
