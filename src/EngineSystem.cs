/*
 * Moves the ship and runs its hop drive. Update eases turning, keeps the ship level on the y = 0
 * plane, sums efficacy-weighted module thrust into maxThrust and sets the engine sounds.
 * FixedUpdate turns ThrustImpulse into a force paid for with reactor energy. Callers set
 * ThrustImpulse, TurnImpulse and TurboOn, and both impulses are clamped to -1..1. Hops need a
 * fixed order: StartHopper opens a HopTransition and begins charging, UpdateHopper feeds reactor
 * energy into the charge and aims HopDestination forward, and ExecuteHop gives the transition its
 * distance or fizzles it.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class EngineSystem : ShipSystem<EngineModule>
{
    public const float MAX_TURN = 220f;
    /// <summary>
    /// Energy per unit of force per physics step: a full thrust of 1000 costs 0.61 energy each
    /// FixedUpdate.
    /// </summary>
    public const float E_PER_THRUST = 0.00061f;
    /// <summary>
    /// Charging starts this far below zero, so at 55 per second about 0.9 s passes before any hop
    /// distance builds up.
    /// </summary>
    public const float HOPPER_START_CHARGE = -50f;
    public const float HOP_DIST_ENERGY = 5; // doesn't really make sense, but ehh, balance

    public AudioSource enginesSound;
    public AudioSource turboSound;

    public HopTransition hopTransitionPrefab;

    [ReadOnly, ShowInInspector]
    private float maxThrust;
    [ShowInInspector, ReadOnly]
    private float currentThrust;
    [ShowInInspector, ReadOnly]
    private float speed;

    private float _thrustImpulse = 0f;
    public float ThrustImpulse
    {
        get { return _thrustImpulse; }
        set
        {
            _thrustImpulse = Mathf.Clamp(value, -1, 1);
        }
    }

    private float _effectiveImpulse = 0f;
    public float TurnRate
    {
        get
        {
            // Rises from 0 toward MAX_TURN as INERTIA_DAMPING outweighs mass. With mass 10 and
            // damping 10 the ratio is 0.5, and 0.5^0.15 ≈ 0.90, so about 0.10 × 220 ≈ 22 degrees
            // per second at full turn impulse. Damping 0 gives no turning.
            return (1f - Mathf.Pow(rigid.mass / (Ship.Stats.GetStatValue(Stat.INERTIA_DAMPING) + rigid.mass), 0.15f)) * MAX_TURN;
        }
    }

    public float PredictedMaxSpeed
    {
        get
        {
            float total = 0;
            foreach (EngineModule em in modules)
            {
                total += em.thrust;
            }

            // Terminal speed where thrust balances Rigidbody drag, F / (mass × drag), using raw
            // module thrust without efficacy.
            return total / (rigid.mass * rigid.drag);
        }
    }

    public float EffectiveImpulse
    {
        get
        {
            return _effectiveImpulse;
        }
    }

    private float _targetTurnImpulse = 0f;
    private float _turnImpulse = 0f;
    private float _currentThrust = 0f;
    private float _inertialDampers = 0f;
    private float _turboBoost = 1f;
    private float _hopperCharge = HOPPER_START_CHARGE;
    private bool _hopperCharging = false;
    private HopTransition _hopTransition = null;

    public bool TurboOn { get; set; }

    public float TurnImpulse
    {
        get { return _targetTurnImpulse; }
        set
        {
            _targetTurnImpulse = Mathf.Clamp(value, -1, 1);
        }
    }

    public float HopDistance
    {
        get
        {
            // A charge of zero or below gives no distance; a charge of 60 gives 300.
            if (_hopperCharge > 0)
                return _hopperCharge * HOP_DIST_ENERGY;

            return 0;
        }
    }
    private SuperCoordinates _hopDestination;
    public SuperCoordinates HopDestination
    {
        get { return _hopDestination; }
    }
    public float HopChargeRate
    {
        get { return 55; }
    }


    public bool HopEngaged
    {
        get { return _hopTransition != null; }
    }
    public bool HopperCharging
    {
        get { return _hopperCharging; }
    }

    Rigidbody rigid;

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        _hopperCharge = HOPPER_START_CHARGE;
    }

	void Update ()
    {
        UpdateHopper();

        speed = transform.InverseTransformDirection(Ship.Rigid.velocity).z;

        UpdateTurn();

        // Recomputed each frame so changes in module Efficacy reach maxThrust, which FixedUpdate
        // reads.
        float total = 0f;
        foreach (EngineModule em in modules)
        {
            total += em.Efficacy * em.thrust;
        }
        maxThrust = total;

        if(enginesSound != null)
        {
            enginesSound.volume = EffectiveImpulse;
        }

        if(turboSound != null)
        {
            if(TurboOn)
            {
                turboSound.volume = Mathf.MoveTowards(turboSound.volume, EffectiveImpulse * 0.2f, Time.deltaTime * 2f);
            }
            else
            {
                turboSound.volume = Mathf.MoveTowards(turboSound.volume, 0f, Time.deltaTime * 2f);
            }
        }

        _turboBoost = 1f + (Ship.Stats.GetStatValue(Stat.TURBO_BOOST) / 100f);
    }

    private void UpdateHopper()
    {
        if (HopperCharging)
        {
            // add charge
            float amount = HopChargeRate * Time.deltaTime;

            // but don't go overboard
            if(amount > Ship.Reactor.Energy)
            {
                // Capping at the reactor's stored energy keeps DrawEnergy from going below zero;
                // with an empty reactor the charge stops growing.
                amount = Ship.Reactor.Energy;
            }

            _hopperCharge += amount;
            Ship.Reactor.DrawEnergy(amount);

            // Without a positive charge the destination stays at the ship's current position.
            // Otherwise it is the point HopDistance ahead of Ship.Position along the forward axis,
            // taken on x and z, then normalized.
            SuperCoordinates softDest = new SuperCoordinates(Ship.SuperCoordinates);

            if(_hopperCharge > 0)
            {
                Vector3 vDest = Ship.Position + (transform.forward * HopDistance);
                softDest.localX = vDest.x;
                softDest.localZ = vDest.z;
            }

            _hopDestination = SuperCoordinates.Normalized(softDest);
        }
    }

    public void StartHopper()
    {
        // Only one GameManager transition can run at a time; if one is running, nothing starts and
        // charging stays off.
        if (GameManager.Transition != null)
        {
            Debug.LogWarning("Can't start transition");
        }
        else
        {
            _hopTransition = GameManager.StartTransition(hopTransitionPrefab) as HopTransition;
            _hopTransition.ship = Ship;
            _hopperCharging = true;
        }
    }

    public void ExecuteHop()
    {
        _hopperCharging = false;
        _targetTurnImpulse = 0;

        // HopDistance is read here, before the charge is reset below. This needs StartHopper to
        // have run first so that _hopTransition is set.
        if (_hopperCharge > 0)
        {
            _hopTransition.State = HopTransition.HopState.HOPPING;
            _hopTransition.distance = HopDistance;
        }
        else
        {
            _hopTransition.State = HopTransition.HopState.FIZZLED;
        }
        _hopperCharge = HOPPER_START_CHARGE;
    }

    private void UpdateTurn()
    {
        // Eases the actual turn toward the requested one: each frame closes 4 × deltaTime of the
        // gap, about 6.7% at 60 fps.
        _turnImpulse = Mathf.Lerp(_turnImpulse, _targetTurnImpulse, Time.deltaTime * 4f);

        // 2D Fix
        Vector3 ship_angles = Ship.transform.eulerAngles;
        // eulerAngles reports 0..360, so a slight negative tilt reads as about 359 and also
        // triggers the snap back to level.
        if (ship_angles.x < -5f || ship_angles.x > 5f || ship_angles.z < -5f || ship_angles.z > 5f)
        {
            Ship.transform.eulerAngles = new Vector3(0f, ship_angles.y, 0f);
        }
        // 2D Fix
        if (Ship.transform.position.y < -0.1f || Ship.transform.position.y > 0.1f)
        {
            Debug.Log("Ship off plane, fixing");
            Ship.transform.position = new Vector3(Ship.transform.position.x, 0f, Ship.transform.position.z);
        }

        float turn_power = TurnRate * _turnImpulse * Time.deltaTime;
        // Converts the container's roll to -180..180, so 350 becomes -10.
        float module_roll = Ship.moduleContainer.localEulerAngles.z;
        if (module_roll > 180f) module_roll -= 360f;

        Ship.transform.Rotate(transform.up * turn_power, Space.World);
        // Banks the container against the turn only while its roll is within ±40 degrees.
        if (module_roll < 40f && module_roll > -40f)
        {
            Ship.moduleContainer.Rotate(new Vector3(0, 0, -turn_power * 0.66f));
        }
        // Always pulls the roll back by 2.5% per frame, so a roll of 20 drops by 0.5 degrees and
        // the container levels out once turning stops.
        Ship.moduleContainer.Rotate(new Vector3(0, 0, -module_roll * 0.025f));
    }

    private void FixedUpdate()
    {
        ImpulseFixedUpdate();
    }

    private void ImpulseFixedUpdate()
    {
        // Energy cap: with maxThrust 1000 at full impulse the step needs 0.61, and a reactor
        // holding 0.305 cuts power to 500.
        float power = Mathf.Abs(maxThrust * ThrustImpulse);
        float energyNeeded = E_PER_THRUST * power;
        if (Ship.Reactor.Energy < energyNeeded)
        {
            power = Ship.Reactor.Energy / E_PER_THRUST;
            energyNeeded = Ship.Reactor.Energy;
        }

        if (ThrustImpulse >= 0)
        {
            if (TurboOn)
            {
                power *= _turboBoost;
                // much higher energy usage for turbo
                energyNeeded *= 2.95f;
            }

            currentThrust = power;
            // Fraction of max thrust delivered, which drives engine volume; with turbo it can
            // exceed 1.
            _effectiveImpulse = maxThrust > 0f ? power / maxThrust : 0f;

            rigid.AddForce(transform.forward * power, ForceMode.Force);

            _currentThrust = maxThrust * ThrustImpulse;
        }
        else // thrusters are front-facing, reverse is weaker and doesn't have turbo boost
        {
            power *= 0.5f;
            _effectiveImpulse = maxThrust > 0f ? -power / maxThrust : 0f;
            rigid.AddForce(-transform.forward * power, ForceMode.Force);
        }

        Ship.Reactor.DrawEnergy(energyNeeded);
    }
}
