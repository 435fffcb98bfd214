using System;
using UnityEngine;

/// <summary>
/// Pulls drop toward ship at pullSpeed. The ship picks it up once it is inside the ship's radius;
/// beyond maxDistance, or when either is gone, the beam lets go. Letting go clears the drop's
/// TractorBeam and returns the beam to its pool.
/// </summary>
public class TractorBeam : MonoBehaviour
{
    public float pullSpeed = 30f;

    [NonSerialized]
    public Drop drop;
    [NonSerialized]
    public Ship ship;
    [NonSerialized]
    public float maxDistance;

    void Update()
    {
        if (ship == null || drop == null)
        {
            Release();
            return;
        }

        transform.position = ship.Position;
        float distance = Vector3.Distance(ship.Position, drop.transform.position);
        if (distance > maxDistance)
        {
            Release();
        }
        else if (distance < ship.Radius)
        {
            if (drop.CanBePickedUp(ship))
            {
                drop.PickedUp(ship);
            }
            Release();
        }
        else
        {
            drop.transform.position = Vector3.MoveTowards(drop.transform.position, ship.Position, pullSpeed * Time.deltaTime);
        }
    }

    private void Release()
    {
        if (drop != null)
        {
            drop.TractorBeam = null;
        }
        drop = null;
        ship = null;

        PooledObject pooled = GetComponent<PooledObject>();
        if (pooled != null)
        {
            pooled.Decommission();
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
