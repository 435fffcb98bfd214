/*
 * Holds the ship's energy pool. When the ENERGY_SOLAR stat is positive, Update adds base
 * production plus solar power from the nearest star within MAX_SOLAR_RANGE, then caps the pool at
 * MaxEnergy. Other systems spend through DrawEnergy, which subtracts even below zero and only logs
 * an error.
 */
using UnityEngine;

public class ReactorSystem : ShipSystem<ReactorModule>
{
    public const float MAX_SOLAR_RANGE = 300f;

    public float _energy;
    public float Energy
    {
        get { return _energy; }
        set
        {
            _energy = value;
            if(_energy > MaxEnergy)
            {
                _energy = MaxEnergy;
            }
        }
    }

    public float EnergyProduction
    {
        get
        {
            // The stat is in hundredths: 250 means 2.5 energy per second.
            return Ship.Stats.GetStatValue(Stat.ENERGY_PRODUCTION_100) * 0.01f;
        }
    }

    public float MaxEnergy
    {
        get
        {
            return Ship.Stats.GetStatValue(Stat.ENERGY_RESERVES);
        }
    }

    public float EnergyPercent
    {
        get
        {
            return (_energy / Ship.Stats.GetStatValue(Stat.ENERGY_RESERVES));
        }
    }

    // Update is called once per frame
    void Update ()
    {
        _energy += EnergyProduction * Time.deltaTime;

        float solarPower = Ship.Stats.GetStatValue(Stat.ENERGY_SOLAR) * 0.01f;

        if(solarPower > 0)
        {
            Star closeStar = null;
            // Starting at the range limit means stars 300 or more away are never picked.
            float minDistance = MAX_SOLAR_RANGE;

            foreach(PersistentObject po in GameWorld.ActivePersistents)
            {
                if(po is Star)
                {
                    float distance = Vector3.Distance(Ship.Position, po.Position);
                    if(distance < minDistance)
                    {
                        closeStar = po as Star;
                        minDistance = distance;
                    }
                }
            }

            if(closeStar != null)
            {
                // MoveTowards(1, 0, d/300) equals 1 − d/300, so a star 150 away gives half the
                // solar stat.
                float productionPercent = Mathf.MoveTowards(1, 0, minDistance / MAX_SOLAR_RANGE);

                float solarProduction = productionPercent * solarPower;
                _energy += solarProduction * Time.deltaTime;
            }
        }


        // The cap applies after both gains, so neither source overfills the pool.
        if (_energy > MaxEnergy)
        {
            _energy = MaxEnergy;
        }
	}

    public void DrawEnergy(float amount)
    {
        _energy -= amount;

        if(_energy < 0)
        {
            Debug.LogError("Energy overdraw");
        }
    }
}
