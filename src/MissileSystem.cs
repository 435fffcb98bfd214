/*
 * Paces missile launches, rotates them across the missile modules and builds new missiles from
 * reactor energy. Each frame Update fabricates first, then refills fireCharge up to one shot
 * interval. Fire spends one interval, launches from the next module in turn, stamps the stat range
 * and damage on the missile and takes one missile from Ship.Commodities.
 */
using UnityEngine;

public class MissileSystem : ShipSystem<MissileModule>
{
    public float FireRate
    {
        get
        {
            // Each module allows one shot per 0.8 s: two modules give 2.5 shots per second, a 0.4
            // s interval. With no modules the rate is 0 and firing is off.
            return ModuleCount * (1f / 0.8f);
        }
    }

    public float Damage
    {
        get
        {
            return Ship.Stats.GetStatValue(Stat.MISSILES_DAMAGE);
        }
    }

    public float Range
    {
        get
        {
            return Ship.Stats.GetStatValue(Stat.MISSILES_RANGE);
        }
    }

    public int MaxMissiles
    {
        get
        {
            return Ship.Stats.GetStatValue(Stat.MISSILES_MAX);
        }
    }

    public float FabricationEnergy
    {
        get
        {
            return 20f;
        }
    }

    private float fireCharge = 0f;
    private int fireIndex = 0;
    private float fabricationCharge = 0;
    
    public bool IsReadyToFire
    {
        get
        {
            if(FireRate == 0f)
            {
                return false;
            }
            if(Ship.Commodities.Missiles < 1)
            {
                return false;
            }
            return (fireCharge > (1f / FireRate));
        }
    }

    private void Update()
    {
        FabricateMissiles();

        if (FireRate == 0f)
        {
            return;
        }

        // Filling stops once about one interval is stored, so idle time never banks a burst of
        // shots.
        if (fireCharge < 1f/FireRate)
        {
            fireCharge += Time.deltaTime;
        }
    }

    public Missile Fire(Health target)
    {
        if(!IsReadyToFire)
        {
            return null;
        }

        if (fireIndex >= modules.Count)
        {
            fireIndex = 0;
        }

        MissileModule module = modules[fireIndex];
        Missile missile = module.Fire(target);
        fireIndex++;

        // Subtracting instead of zeroing keeps any overshoot for the next shot.
        fireCharge -= 1f/FireRate;

        missile.range = Range;
        missile.damage = Damage;

        Ship.Commodities.Missiles--;

        return missile;
    }

    private void FabricateMissiles()
    {
        if (Ship.Commodities.Missiles >= Ship.Stats.GetStatValue(Stat.MISSILES_MAX))
        {
            return;
        }

        if(Ship.Reactor.EnergyPercent < 0.25f)
        {
            return;
        }

        float charge = 0;
        foreach (MissileModule m in modules)
        {
            // Each module adds Efficacy / fabricationTime missiles per second. Two modules at 10 s
            // with efficacy 1 make one missile every 5 s, each costing 20 energy.
            charge += (1f / m.fabricationTime) * m.Efficacy;
        }
        charge *= Time.deltaTime;

        float energy = FabricationEnergy * charge;
        if(Ship.Reactor.Energy < energy)
        {
            return;
        }

        Ship.Reactor.DrawEnergy(energy);
        fabricationCharge += charge;
        
        // spawn missiles
        if (fabricationCharge > 1)
        {
            Ship.Commodities.Missiles++;
            fabricationCharge -= 1;
        }
    }
}
