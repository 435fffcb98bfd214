using System;
using UnityEngine;

/// <summary>
/// On its first frame, damages every enemy Health within radius once: maxDamage at the centre,
/// falling off linearly to nothing at the edge.
/// </summary>
public class AOEBurst : MonoBehaviour, IPoolableComponent
{
    public float radius = 20f;

    [NonSerialized]
    public float maxDamage;
    [NonSerialized]
    public Team team;

    private bool burst = false;
    private LayerMask mask;
    private Collider[] colliderBuffer = new Collider[64];

    void Awake()
    {
        mask = LayerMask.GetMask("Ship");
    }

    void Update()
    {
        if (burst)
        {
            return;
        }
        burst = true;

        int count = Physics.OverlapSphereNonAlloc(transform.position, radius, colliderBuffer, mask);
        for (int i = 0; i < count; i++)
        {
            Health health = colliderBuffer[i].GetComponent<Health>();
            if (health != null && health.IsAlive && team.IsEnemy(health))
            {
                float distance = Vector3.Distance(transform.position, health.transform.position);
                health.TakeDamage(maxDamage * Mathf.Clamp01(1f - distance / radius), team);
            }
        }
    }

    public void Recommission()
    {
        burst = false;
    }
}
