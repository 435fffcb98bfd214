/*
 * Finds nearby drops on a timer and hooks each eligible one to a pooled tractor beam. Start
 * schedules SlowUpdate through GameTaskManager, with one set of timing values for the player's
 * ship and another for other ships. Each run checks a sphere of radius DROP_PICKUP_RANGE on the
 * Drop layer.
 */
using System.Collections;
using UnityEngine;

public class CargoSystem : ShipSystem<CargoModule>
{
    public float PickUpDistance
    {
        get
        {
            return Ship.Stats.GetStatValue(Stat.DROP_PICKUP_RANGE);
        }
    }

    public LayerMask dropMask;
    /// <summary>
    /// The non-allocating overlap query fills this buffer, so at most 16 drops are handled per
    /// scan.
    /// </summary>
    private Collider[] colliderBuffer = new Collider[16];

    private bool IsPlayer
    {
        get
        {
            return Ship.Owner.teamId == TeamId.PLAYER;
        }
    }

    private void Awake()
    {
        dropMask = LayerMask.GetMask("Drop");
    }

    private void Start()
    {
        if (IsPlayer)
        {
            GameTaskManager.ScheduleTask(SlowUpdate, 0.1f, 0.5f, 0.2f);
        }
        else
        {
            GameTaskManager.ScheduleTask(SlowUpdate, 0.5f, 0.5f, 1f);
        }
    }

    private bool CanPickUp(Drop drop)
    {
        if(drop == null)
        {
            return false;
        }
        if(drop.TractorBeam != null)
        {
            return false;
        }
        if(!IsPlayer && drop.Age < 5) // prevents AI from jerkily tracting ship-made drops
        {
            return false;
        }
        return true;
    }

    IEnumerable SlowUpdate()
    {
        int count = Physics.OverlapSphereNonAlloc(Ship.Position, PickUpDistance, colliderBuffer, dropMask);

        if(count > 0)
        {
            for(int i = 0; i < count; i++)
            {
                Drop drop = colliderBuffer[i].GetComponent<Drop>();

                if(CanPickUp(drop))
                {
                    GameObject beamObject = PoolingManager.GetInstance("Tractor Beam");
                    TractorBeam beam = beamObject.GetComponent<TractorBeam>();
                    // The beam's limit is 2 units beyond the scan radius.
                    beam.maxDistance = PickUpDistance + 2;
                    beam.ship = Ship;
                    beam.drop = drop;
                    // Once this is set, CanPickUp rejects the drop, so later scans don't attach a
                    // second beam.
                    drop.TractorBeam = beam;
                }
            }
        }

        yield return null;
        yield break;
    }
}
