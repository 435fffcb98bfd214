/*
 * Runs one ship's autonomous behaviour: scheduled tasks pick a turret target, choose a command by
 * utility value and scan for collision threats, while Update acts on that state each frame. Each
 * frame the current command's updater sets interceptVector, the desired velocity, and
 * UpdateEngines turns that vector, bent away from the worst collision threat, into thrust and turn
 * impulses. Turret, missile and fighter updaters fire at the targets these tasks leave behind. The
 * collision scan fills rigidHash, which RepelFromCollisions reads every frame until the next scan.
 * Patrol, Attack and Hold set a command directly and set assignedCommand, which makes
 * ChooseCommand stop replacing it.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// An autonomous ship agent base that one or more persistent commanders can interface with. 
/// </summary>
public class ShipAI : MonoBehaviour
{
    #region Private Constants
    /// <summary>
    /// Seconds of current velocity projected ahead by the collision scan; at a speed of 20 the scan
    /// sphere is centred 60 units ahead with a radius of 70.
    /// </summary>
    private const float COLLISION_LOOK_TIME = 3f;
    /// <summary>
    /// Arrival radius for patrol targets and home; inside it a patrol visit is recorded or
    /// homesickness is cleared.
    /// </summary>
    private const float INTERCEPT_DISTANCE = 60f;
    /// <summary>
    /// Multiplies the summed repulsion vector, which is applied as an acceleration, so ship mass
    /// does not scale it down.
    /// </summary>
    private const float REPULSION = 12f;
    #endregion

    #region Public Fields
    // USER-DEFINABLE PERSONALITY FACTORS
    public float curiosityFactor = 1f;
    /// <summary>
    /// Added to the game time for objects never patrolled, so an unvisited object looks
    /// patrolMemory seconds more overdue than the full game time.
    /// </summary>
    public float patrolMemory = 30f;
    /// <summary>
    /// In ChooseCommand a positive value is needed before any AttackCommand candidates are built;
    /// the same gate applies to curiosityFactor for patrols and cowardiceFactor for fleeing.
    /// </summary>
    public float aggressionFactor = 1f;
    public float homesickFactor = 1f;
    public float cowardiceFactor = 0f;

    /// <summary>
    /// Length of the intercept vectors built by the attack and flee updaters, and the speed limit
    /// outside dense traffic.
    /// </summary>
    public float topSpeed = 20f;
    /// <summary>
    /// Within this distance CalculateIntercept scales the desired speed down linearly with the
    /// distance left.
    /// </summary>
    public float easeDistance = 100f;
    public float minCollisionThreat = 10f;
    public float trafficThrottle = 1f;
    /// <summary>
    /// Lowest speed limit in dense traffic; UpdateEngines blends from here up toward topSpeed.
    /// </summary>
    public float trafficSpeed = 10f;

    public float commandDuration = 5f;
    /// <summary>
    /// Radius of the sphere that UpdateTargets searches for turret targets.
    /// </summary>
    public float threatDistance = 200f;
    /// <summary>
    /// veerRange and unveerRange form a hysteresis band: veering starts under the first distance
    /// and stops beyond the second.
    /// </summary>
    public float veerRange = 25f;
    public float unveerRange = 50f;
    bool isVeering = false;
    /// <summary>
    /// Amount turretTraining rises per shot, toward a ceiling of 0.95.
    /// </summary>
    public float turretTrainRate = 0.1f;
    public int turretBurst = 1;
    public float turretBurstDelay = 0f;
    public float missileTargetingMultiplier = 1f;
    public float missileWaveDelay = 5f;
    /// <summary>
    /// Full cone in degrees; a missile fires only when the target lies within half of it on either
    /// side of the ship's nose.
    /// </summary>
    public float missileFireArc = 90;
    public float fighterWaveDelay = 10f;
    public float fighterRange = 600f;

    [ReadOnly]
    public float homesickness = 0f;
    [ReadOnly]
    public float localStrength = 0f;
    /// <summary>
    /// Captured from the local position in Start; Home adds the sector's position to it.
    /// </summary>
    [ReadOnly] public Vector3 homePoint = Vector3.zero;
    // homeBase takes precedence over literalHome
    private PersistentObject _homeBase = null;
    #endregion

    #region Full Properties
    /// <summary>
    /// Assigning a base makes Home follow that object's position instead of homePoint.
    /// </summary>
    public PersistentObject HomeBase
    {
        get { return _homeBase; }
        set { _homeBase = value; }
    }

    /// <summary>
    /// The AI's home is its home base if it has one. Otherwise it's the literal location stored in 'homePoint'.
    /// </summary>
    public Vector3 Home
    {
        get
        {
            if (_homeBase != null)
            {
                return _homeBase.Position;
            }
            else
            {
                // homePoint holds a local position, so the sector's position is added to produce
                // the world point that the distance checks compare against.
                return homePoint + Ship.Sector.transform.position;
            }
        }
    }
    #endregion

    #region Codependent Properties
    /// <summary>
    /// Engine modules decide mobility; Start also uses this to decide whether the collision scan is
    /// ever scheduled.
    /// </summary>
    bool IsMobile
    {
        get { return Ship.Engines.ModuleCount > 0; }
    }

    /// <summary>
    /// Picks the range by weapon priority: fighters give a fixed 400, otherwise missiles or,
    /// failing that, turrets at 75% of their range.
    /// </summary>
    float AttackRange
    {
        get
        {
            if (Ship.Fighters.ModuleCount > 0)
            {
                return 400f;
            }
            else if (Ship.Missiles.ModuleCount > 0)
            {
                return Ship.Missiles.Range * 0.75f;
            }
            else
            {
                return Ship.Turrets.Range * 0.75f;
            }
        }
    }
    #endregion

    #region Private Fields
    /// <summary>
    /// Recomputed each engine update from traffic density before clamping the steering vector.
    /// </summary>
    private float speedLimit;
    private Vector3 avoidance;
    private Vector3 steering;
    /// <summary>
    /// Best candidate of each kind from the last command choice; the only reader here is the
    /// visualizer text.
    /// </summary>
    private PatrolCommand bestPatrol;
    private AttackCommand bestAttack;
    private FleeCommand bestFlee;

    /// <summary>
    /// When true, age advances twice per frame and warp nexuses become LeaveCommand candidates.
    /// </summary>
    public bool isWandering = false;
    public float minWanderTime = 120f;

    [NonSerialized]
    public float age = 0f;

    private AIVisualizer visualizerInstance = null;
    /// <summary>
    /// Once set by the public interface, ChooseCommand returns at once, and nothing here clears it
    /// again.
    /// </summary>
    private bool assignedCommand = false;
    #endregion

    #region Protected Fields
    /// <summary>
    /// Desired velocity: command updaters write it, UpdateEngines reads it, and it keeps its last
    /// value on frames where an updater leaves it alone.
    /// </summary>
    protected Vector3 interceptVector;
    /// <summary>
    /// Maps a patrol target to the game time the ship was last within the arrival radius of it.
    /// </summary>
    protected Dictionary<PersistentObject, float> patrolTimes = new Dictionary<PersistentObject, float>();
    #endregion

    #region Private References
    private Ship _ship;
    private Team _team;
    private ICommand command;
    private Health turretTarget;
    /// <summary>
    /// Accuracy floor from 0 to 0.95 for turret aim; it is reset to 0 whenever the turret target
    /// changes.
    /// </summary>
    private float turretTraining = 0f;
    private int turretBurstCounter = 0;
    private float turretBurstTimer = 0f;
    private float missileWaveTimer = 0f;
    /// <summary>
    /// Missiles fired in the current wave, compared against the number of missile modules.
    /// </summary>
    private float missileWaveCount = 0f;
    private float fighterWaveTimer = 0f;
    private Rigidbody _collisionThreat;
    public float collisionThreatValue = 0f;
    private int collisionThreats = 0;
    private float collisionThreatTotal = 0f;

    // various buffers and hashtables for memory performance
    private Collider[] colliderBuffer = new Collider[512];
    /// <summary>
    /// Rebuilt on each collision scan; it removes duplicate bodies with several colliders and is
    /// iterated by RepelFromCollisions every frame between scans.
    /// </summary>
    private HashSet<Rigidbody> rigidHash = new HashSet<Rigidbody>();
    #endregion

    #region Convenience Properties

    /// <summary>
    /// Looks up the Ship component on first access and caches it.
    /// </summary>
    public Ship Ship
    {
        get
        {
            if (_ship == null)
            {
                _ship = GetComponent<Ship>();
            }
            return _ship;
        }
    }

    public Team Team
    {
        get
        {
            // Cached from the owner's team id on first access, so a later change of owner is not
            // picked up here.
            if (_team == null)
            {
                _team = TeamManager.GetTeam(Ship.Owner.teamId);
            }
            return _team;
        }
    }
    #endregion

    #region Unity Events
    void Start()
    {
        homePoint = transform.localPosition;
        // Targets are re-evaluated ten times a second, while commands are chosen every 3 seconds and
        // collision threats every half second.
        GameTaskManager.ScheduleTask(UpdateTargets, 0.1f, 0, 0.5f);
        GameTaskManager.ScheduleTask(ChooseCommand, 3f, 0, 0.5f);
        // Checked only once here, so a ship that gains engines later never gets a collision scan.
        if (IsMobile)
        {
            GameTaskManager.ScheduleTask(UpdateCollisionThreats, 0.5f, 0.1f, 1f);
        }
    }

    void Update()
    {
        // Repulsion runs before the command check, so a ship with no command still pushes away
        // from nearby bodies.
        if (IsMobile)
        {
            // if this ship has engines, do avoidance stuff
            RepelFromCollisions();
        }

        // With no command, homesickness, movement, all weapons and the visualizer are skipped for
        // this frame.
        if (command == null)
        {
            return;
        }

        // Grows with time and distance from home; 600 units away for one second adds 0.1.
        homesickness += Time.deltaTime * Vector3.Distance(transform.position, Home) / 6000f;
        if (isWandering)
        {
            age += Time.deltaTime;
        }
        age += Time.deltaTime;
        // Dispatches to the protected virtual updater for the command's type; each of these sets
        // interceptVector for the engines below.
        if (command is PatrolCommand)
        {
            UpdatePatrol((PatrolCommand)command);
        }
        else if (command is HomeCommand)
        {
            UpdateHome((HomeCommand)command);
        }
        else if (command is LeaveCommand)
        {
            UpdateLeave((LeaveCommand)command);
        }
        else if (command is AttackCommand)
        {
            UpdateAttack((AttackCommand)command);
        }
        else if (command is FleeCommand)
        {
            UpdateFlee((FleeCommand)command);
        }
        else if (command is HoldCommand)
        {
            UpdateHold((HoldCommand)command);
        }
        else
        {
            Debug.LogWarning("Unhandled command: " + command);
        }
        
        // Engines run after the command updater so they act on this frame's interceptVector.
        if (IsMobile)
        {
            UpdateEngines();
        }
        
        if (Ship.Turrets.ModuleCount > 0)
        {
            UpdateTurrets();
        }
        
        if (Ship.Missiles.ModuleCount > 0)
        {
            UpdateMissiles();
        }
        
        if (Ship.Fighters.ModuleCount > 0)
        {
            UpdateFighters();
        }
        
        UpdateVisualizer();
    }
    #endregion

    #region Public Interface

    /// <summary>
    /// A new patrol starts with zero time since its last visit and locks out automatic command
    /// choice.
    /// </summary>
    public void Patrol(PersistentObject target)
    {
        command = new PatrolCommand(this, target, 0);
        assignedCommand = true;
    }

    public void Attack(Ship target)
    {
        command = new AttackCommand(this, target);
        assignedCommand = true;
    }

    public void Hold()
    {
        command = new HoldCommand();
        assignedCommand = true;
    }
    #endregion

    #region Updaters
    private void UpdateEngines()
    {
        // A zero intercept returns early and leaves the previous thrust and turn impulses in
        // place.
        if (interceptVector.magnitude == 0)
        {
            return;
        }
        
        // default to the intended intercept vector
        avoidance = interceptVector;

        if (_collisionThreat != null)
        {
            // calculate avoidance vector
            avoidance = (transform.position - _collisionThreat.transform.position).normalized * interceptVector.magnitude * 0.9f;
        }

        // Denser traffic lowers the limit; with defaults a total threat of 100 gives 0.99^100 ≈
        // 0.37, so the limit is about 10 + 0.37 × 10 ≈ 13.7.
        if (collisionThreatTotal > 1f)
        {
            // slow down as we get into dense traffic
            speedLimit = Mathf.Lerp(trafficSpeed, topSpeed, Mathf.Pow(0.99f, collisionThreatTotal));
        }
        else
        {
            speedLimit = topSpeed;
        }

        // calculate a steering deflection
        float dAngle = Vector3.Angle(interceptVector, avoidance) * Mathf.Deg2Rad;
        // Turns the intercept halfway toward the avoidance direction without changing its length;
        // with 90° between them, steering ends up 45° off the intercept.
        steering = Vector3.RotateTowards(interceptVector, avoidance, dAngle / 2, 0);
        steering = Vector3.ClampMagnitude(steering, speedLimit);
        
        // how close is our current heading to our steering heading?
        float angleCos = Vector3.Dot(steering.normalized, transform.forward);
        float thrustAngle = Intercept.DeltaDegrees(transform, steering);

        // let the ship coast if it wants to go fast, thrust if it not
        if (steering.magnitude * angleCos > Ship.Rigid.velocity.magnitude)
        {
            Ship.Engines.ThrustImpulse = angleCos;
        }
        else
        {
            if (angleCos < -0.5f)
            {
                Ship.Engines.ThrustImpulse = -0.5f;
            }
            else
            {
                Ship.Engines.ThrustImpulse = 0f;
            }
        }

        // if we need to turn, do.
        if (Mathf.Abs(thrustAngle) > 5f && steering.magnitude > 0f)
        {
            Ship.Engines.TurnImpulse = thrustAngle / 120;
        }
        else
        {
            Ship.Engines.TurnImpulse = 0;
        }
    }

    private void UpdateTurrets()
    {
        // Once a burst of turretBurst shots is spent, the ship waits turretBurstDelay seconds,
        // then resets and fires again.
        if (turretBurstCounter >= turretBurst)
        {
            // waiting on delay
            if (turretBurstTimer < turretBurstDelay)
            {
                turretBurstTimer += Time.deltaTime;
            }
            // delay is over, reset
            else
            {
                turretBurstCounter = 0;
                turretBurstTimer = 0f;
            }
            return;
        }

        if (!Ship.Turrets.IsReadyToFire)
        {
            return;
        }
        if (turretTarget == null || !turretTarget.IsAlive)
        {
            return;
        }

        Ship.Turrets.Fire(TurretFirePosition());
        turretBurstCounter++;
        // With the default rate the floor climbs 0.1 per shot and reaches 0.95 on the tenth shot.
        turretTraining = Mathf.MoveTowards(turretTraining, 0.95f, turretTrainRate);
    }

    private void UpdateMissiles()
    {
        // A wave fires at most one missile per module, one per call, while attacking; after a full
        // wave the timer must run out before the count resets.
        if (missileWaveCount < Ship.Missiles.ModuleCount)
        {
            if (command is AttackCommand)
            {
                if (!Ship.Missiles.IsReadyToFire)
                {
                    return;
                }
                AttackCommand attack = (AttackCommand)command;
                if (attack.target == null)
                {
                    return;
                }
                float dist = Vector3.Distance(Ship.Position, attack.target.Position);
                // Missiles fire only between 50 units and 90% of missile range.
                if (dist > Ship.Missiles.Range * 0.9f)
                {
                    return;
                }
                if (dist < 50)
                {
                    return;
                }

                float aDelta = Vector3.Angle(transform.forward, attack.target.Position - Ship.Position);
                // With the default arc of 90, the target must be within 45° of the nose.
                if (aDelta > missileFireArc / 2)
                {
                    return;
                }
                Ship.Missiles.Fire(attack.target.Bridge.Health);
                missileWaveCount++;
            }
        }
        else if (missileWaveTimer < missileWaveDelay)
        {
            missileWaveTimer += Time.deltaTime;
        }
        else
        {
            missileWaveTimer = 0;
            missileWaveCount = 0;
        }
    }

    private void UpdateFighters()
    {
        // The delay timer advances only while a wave is ready, and it is reset only by a launch.
        if (Ship.Fighters.WavesReady < 1)
        {
            return;
        }

        // A timer past the delay stays there while not attacking, so the next attack in range
        // launches at once.
        if (fighterWaveTimer > fighterWaveDelay)
        {
            if (command is AttackCommand)
            {
                AttackCommand attack = (AttackCommand)command;
                if (attack.target == null)
                {
                    return;
                }
                float dist = Vector3.Distance(Ship.Position, attack.target.Position);
                if (dist > fighterRange)
                {
                    return;
                }
                Ship.Fighters.LaunchWave(attack.target);
                fighterWaveTimer = 0;
            }
        }
        else
        {
            fighterWaveTimer += Time.deltaTime;
        }
    }

    protected virtual void UpdatePatrol(PatrolCommand patrol)
    {
        // A vanished target clears the command; a new one is chosen at the next scheduled choice
        // unless a command was assigned.
        if (patrol.Target == null)
        {
            command = null;
            return;
        }
        float dist = Vector3.Distance(patrol.Target.Position, Ship.Position);
        // Inside the arrival radius only the visit time is refreshed, so interceptVector keeps its
        // previous value.
        if (dist < INTERCEPT_DISTANCE)
        {
            // very close
            patrolTimes[patrol.Target] = GameManager.GameTime;
        }
        else
        {
            interceptVector = CalculateIntercept(patrol.Target.Position);
        }
    }

    protected virtual void UpdateHome(HomeCommand home)
    {
        float dist = Vector3.Distance(Ship.Position, Home);
        // Reaching home clears homesickness; the intercept is still set and eases toward zero as
        // the distance shrinks.
        if (dist < INTERCEPT_DISTANCE)
        {
            // very close
            homesickness = 0;
        }
        else if (dist > 1200)
        {
            Debug.Log(Ship.persistentId + " is super far from home: " + Home + ", pos: " + Ship.Position + " Sector: " + Ship.Sector);
        }
        interceptVector = CalculateIntercept(Home);
    }

    protected virtual void UpdateLeave(LeaveCommand leave)
    {
        if (leave.nexus == null)
        {
            return;
        }
        float dist = Vector3.Distance(Ship.Position, leave.nexus.Position);
        // Within 20 units a pooled warp-out object is handed this AI, and the intercept is zeroed
        // so UpdateEngines returns early.
        if (dist < 20f)
        {
            GameObject newInstance = PoolingManager.GetInstance("AI Warp Out");
            AIWarpOut warpOut = newInstance.GetComponent<AIWarpOut>();
            interceptVector = Vector3.zero;
            Ship.Engines.ThrustImpulse = 0;
            warpOut.AI = this;
        }
        else
        {
            interceptVector = CalculateIntercept(leave.nexus.Position);
        }
    }

    protected virtual void UpdateAttack(AttackCommand attack)
    {
        if (attack.target == null)
        {
            return;
        }
        
        // Attack intercepts always use full topSpeed with no easing; with defaults the ship closes
        // to under 25 units, backs off or carries straight on until beyond 50, then closes again.
        Vector3 delta = attack.target.Position - Ship.Position;

        // determine if we're too close to our target
        if (isVeering)
        {
            // the length of the orthogonal projection of delta along our pointing direction
            float dotDelta = Vector3.Dot(delta, transform.forward);

            // if we're pointed towards the enemy, head backwards a bit
            if (dotDelta > 0)
            {
                interceptVector = -delta.normalized * topSpeed;
            }
            // otherwise keep going straight
            else
            {
                interceptVector = transform.forward * topSpeed;
            }

            // stop veering if we're at this distance
            if (delta.magnitude > unveerRange)
            {
                isVeering = false;
            }
        }
        else
        {
            // head towards our target
            interceptVector = delta.normalized * topSpeed;

            // start veering if we get this close
            if (delta.magnitude < veerRange)
            {
                isVeering = true;
            }
        }
    }

    protected virtual void UpdateFlee(FleeCommand flee)
    {
        if (flee.Enemy == null)
        {
            return;
        }

        // Flees directly away from the enemy at full speed.
        interceptVector = (Ship.Position - flee.Enemy.Position).normalized * topSpeed;
    }

    protected virtual void UpdateHold(HoldCommand hold)
    {
        // A tiny nonzero vector keeps UpdateEngines from returning early, so with a desired speed
        // near zero it sets thrust to zero rather than leaving the old impulses in place.
        interceptVector = transform.forward.normalized * 0.00001f;
    }
    #endregion

    #region Utils
    protected Vector3 CalculateIntercept(Vector3 targetPos)
    {
        // Example: at 50 units with easeDistance 100 and topSpeed 20, the result points at the
        // target with a length of 10.
        float dist = Vector3.Distance(Ship.Position, targetPos);
        float targetSpeed = topSpeed;
        if (dist < easeDistance)
        {
            targetSpeed = topSpeed * (dist / easeDistance);
        }
        return Vector3.ClampMagnitude(targetPos - Ship.Position, targetSpeed);
    }
    #endregion

    #region Subroutines
    // 
    // SUBROUTINES
    //
    // because we're using a lot less coroutines.

    protected virtual IEnumerable ChooseCommand()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, which
        // stops the scheduled task.
        if (this == null)
        {
            yield break;
        }

        if (assignedCommand)
        {
            yield break;
        }

        List<ICommand> commands = new List<ICommand>();
        // Home is always a candidate and is added first, so it wins any tie in value.
        commands.Add(new HomeCommand(this, homesickness));

        localStrength = 0;
        foreach (Ship ship in GameWorld.ActiveShips)
        {
            if (ship == null)
            {
                continue;
            }
            // Only friendly ships within 500 units add to the local strength.
            if (Team.IsFriend(ship.Owner))
            {
                float dist = Vector3.Distance(Ship.Position, ship.Position);
                if (dist < 500f)
                {
                    localStrength += ship.threatLevel;
                }
            }
        }

        foreach (PersistentObject p in GameWorld.ActivePersistents)
        {
            if (p.Visible == null)
            {
                continue;
            }
            
            // Candidates are limited to visible objects within 2000 units of home, not of the
            // ship.
            float dist = Vector3.Distance(Home, p.Position);
            if (dist >= 2000)
            {
                continue;
            }

            // 
            // COMMAND FILTERS
            //

            // vision check
            if (!CanSee(p.Visible))
            {
                continue;
            }

            // curiosity filter
            if (curiosityFactor > 0)
            {
                // Elapsed time since the last recorded visit, or game time plus patrolMemory for
                // objects never visited.
                float timeSincePatrol = GameManager.GameTime + patrolMemory;
                if (patrolTimes.ContainsKey(p))
                {
                    timeSincePatrol = GameManager.GameTime - patrolTimes[p];
                }
                PatrolCommand patrol = new PatrolCommand(this, p, timeSincePatrol);
                commands.Add(patrol);
            }

            // aggression check
            if (aggressionFactor > 0)
            {
                // Each visible ship becomes an attack candidate here; its Value decides whether it
                // is chosen.
                if (p is Ship)
                {
                    AttackCommand attack = new AttackCommand(this, (Ship)p);
                    commands.Add(attack);
                }
            }

            if (cowardiceFactor > 0)
            {
                if (p is Ship)
                {
                    FleeCommand flee = new FleeCommand(this, (Ship)p);
                    commands.Add(flee);
                }
            }

            // AI leaving check
            if (isWandering)
            {
                if (p is WarpNexus)
                {
                    WarpNexus nexus = p as WarpNexus;
                    commands.Add(new LeaveCommand(this, nexus));
                }
            }
        }

        // evaluate utility function
        float valueTotal = 0;
        // Picks the first candidate with the highest Value above zero; if none is positive, the
        // command becomes null and the ship idles.
        ICommand chosenCommand = null;

        // The best-of-kind trackers start from default-constructed commands, so a candidate must
        // beat their Value to replace them.
        bestPatrol = new PatrolCommand();
        bestAttack = new AttackCommand();
        bestFlee = new FleeCommand();
        foreach (ICommand c in commands)
        {
            if (c is PatrolCommand)
            {
                if (c.Value > bestPatrol.Value)
                {
                    bestPatrol = (PatrolCommand)c;
                }
            }

            if (c is AttackCommand)
            {
                if (c.Value > bestAttack.Value)
                {
                    bestAttack = (AttackCommand)c;
                }
            }

            if (c is FleeCommand)
            {
                if (c.Value > bestFlee.Value)
                {
                    bestFlee = (FleeCommand)c;
                }
            }

            if (c.Value > valueTotal)
            {
                chosenCommand = c;
                valueTotal = c.Value;
            }
        }

        command = chosenCommand;
        yield return null;
    }
    // coroutine for updating the turret target
    private IEnumerable UpdateTargets()
    {
        if (this == null || this.gameObject == null)
        {
            yield break;
        }

        // The local variable shadows the field, so the field changes only below, and a change
        // resets the aim training.
        Health turretTarget = null;
        float threatValue = 0;

        // At most 512 colliders fit in the shared buffer; any beyond that are not considered.
        int bufferCount = Physics.OverlapSphereNonAlloc(transform.position, threatDistance, colliderBuffer, TeamManager.ThreatLayerMask);
        for (int i = 0; i < bufferCount; i++)
        {
            Collider c = colliderBuffer[i];
            Health h = c.GetComponent<Health>();
            if (h != null && h.IsAlive)
            {
                if (!CanSee(h.Visible))
                {
                    continue;
                }
                if (Ship.Turrets.ModuleCount > 0)
                {
                    // Scoring runs only with turrets; with no candidate scoring above zero the
                    // target becomes null and the turrets stop firing.
                    float val = EvaluateTurretTarget(h);
                    if (val > threatValue)
                    {
                        turretTarget = h;
                        threatValue = val;
                    }
                }
            }
        }

        if (turretTarget != this.turretTarget)
        {
            this.turretTarget = turretTarget;
            this.turretTraining = 0;
        }
        yield return null;
    }

    // handles collision avoidance, roughly
    private IEnumerable UpdateCollisionThreats()
    {
        if (this == null || this.gameObject == null)
        {
            yield break;
        }
        _collisionThreat = null;
        collisionThreatValue = 0;
        collisionThreatTotal = 0;
        collisionThreats = 0;
        // Searches a sphere centred on where current velocity carries the ship in
        // COLLISION_LOOK_TIME seconds, with a radius that covers the whole path plus 10.
        Vector3 lookahead = Ship.Position + Ship.Rigid.velocity * COLLISION_LOOK_TIME;
        float radius = (Ship.Rigid.velocity.magnitude * COLLISION_LOOK_TIME) + 10f;
        int bufferCount = Physics.OverlapSphereNonAlloc(lookahead, radius, colliderBuffer, TeamManager.CollisionLayerMask);
        rigidHash.Clear();
        // find the rigidbody with the highest threat value
        for (int i = 0; i < bufferCount; i++)
        {
            Collider c = colliderBuffer[i];
            // if the collider has a rigidbody, add it to the list
            Rigidbody rigid = c.attachedRigidbody;
            // ignore self collision or empty rigidbodies
            if (rigid != null && rigid != Ship.Rigid)
            {
                // A body with several colliders is counted once.
                if (rigidHash.Contains(rigid))
                {
                    continue;
                }

                float value = EvaluateCollision(rigid);
                if (Player.PlayerShip != null && Player.PlayerShip.Rigid == rigid)
                {
                    // The player's ship counts 1.5 times as threatening.
                    value *= 1.5f;
                }

                // increment if we have a real threat
                if (value > 0.1f)
                {
                    // Counts only threats above 0.1, while the total below includes every value.
                    collisionThreats++;
                }

                collisionThreatTotal += value;

                // threatened if this asteroid is more threatened than the current threat
                if (value > collisionThreatValue)
                {
                    collisionThreatValue = value;
                    _collisionThreat = rigid;
                }

                rigidHash.Add(rigid);
            }
        }
        yield return null;
    }

    private void RepelFromCollisions()
    {
        Vector3 forces = Vector3.zero;
        // Distances are measured in ship radii; an equal-mass body two radii away contributes 0.5
        // before the REPULSION scale.
        float maxDist = Ship.Radius;

        // Uses the set from the last scan but reads live positions, so the push follows bodies as
        // they move between scans.
        foreach (Rigidbody rigid in rigidHash)
        {
            if (rigid == null)
            {
                continue;
            }
            // dont repel from the player, theyre the boss
            if (Player.PlayerShip == null || rigid != Player.PlayerShip.Rigid)
            {
                // knockback is based on mass ratio
                float knockback = rigid.mass / Ship.Rigid.mass;
                Vector3 delta = transform.position - rigid.position;
                float distance = delta.magnitude / maxDist;
                forces += delta.normalized * knockback / distance;
            }
        }
        Ship.Rigid.AddForce(forces * REPULSION, ForceMode.Acceleration);
    }

    private float EvaluateCollision(Rigidbody other)
    {
        // calculate miss distance
        float currentDist = Vector3.Distance(Ship.Position, other.position);
        // Compares the current gap with the gap after one second of both velocities.
        float futureDist = Vector3.Distance(Ship.Position + Ship.Rigid.velocity, other.position + other.velocity);
        // Closing distance plus 2; a gap that opens by 2 or more scores 0. Example: 50 now and 40
        // after a second with a mass ratio of 2 gives (10 + 2) × 2 = 24.
        float missDist = (currentDist - futureDist) + 2f;
        if (missDist <= 0)
        {
            return 0;
        }
        float massRatio = other.mass / Ship.Rigid.mass;
        return missDist * massRatio;
    }

    /// <summary>
    /// A rough score that indicates better targets to focus on. a round can kill 2 fighters with 10 health each, so focus fire on a ship with 20 hp.
    /// </summary>
    private float EvaluateTurretTarget(Health target)
    {
        // ignore shots I shouldn't take
        if (!Team.IsEnemy(target))
        {
            return 0;
        }

        float attackRange = Ship.Turrets.Range;
        float dist = Vector3.Distance(transform.position, target.transform.position);
        float threatValue = 0;
        
        // Targets in range score their threat divided by distance; a fighter with damage 5 and
        // fire rate 2 at 100 units scores 0.1.
        if (dist <= attackRange)
        {
            ShipModule module = target.GetComponent<ShipModule>();
            if (module != null)
            {
                // focus fire on ships with more DPS than me
                threatValue = module.ThreatLevel;
            }
            else
            {
                // focus fire on attacking missiles
                Missile missile = target.GetComponent<Missile>();
                if (missile != null)
                {
                    threatValue = missile.damage * missileTargetingMultiplier;
                }

                // focus fire on attacking fighters
                Fighter fighter = target.GetComponent<Fighter>();
                // When a target carries both components, the fighter score replaces the missile
                // score.
                if (fighter != null)
                {
                    threatValue = fighter.attackDamage * fighter.fireRate;
                }
            }
            threatValue /= dist;
        }
        else
        {
            return 0;
        }
        return threatValue;
    }

    protected bool CanSee(Visible visible)
    {
        return VisibilityManager.CanShipSee(Ship, visible);
    }

    protected Vector3 TurretFirePosition()
    {
        Vector3 firePosition = Ship.Position;
        if (turretTarget != null)
        {
            float dist = Vector3.Distance(Ship.Position, turretTarget.transform.position);
            // perfect lead turretation
            Vector3 dumbTarget = turretTarget.transform.position + UnityEngine.Random.insideUnitSphere * dist * 0.5f;
            Vector3 smartTarget = Intercept.FirstOrderIntercept(Ship.Position, Ship.Rigid.velocity, Ship.Turrets.ProjectileSpeed,
                    turretTarget.transform.position, turretTarget.Rigidbody.velocity);

            // The blend toward the lead point is random but never below turretTraining, so a
            // training of 0.95 aims at least 95% of the way to the lead point.
            float turretPercent = UnityEngine.Random.Range(turretTraining, 1.0f);
            firePosition = Vector3.Lerp(dumbTarget, smartTarget, turretPercent);
            // Height is flattened to 0, so shots stay on the plane at height zero.
            firePosition.y = 0f;
        }
        return firePosition;
    }
    #endregion

    #region Debug Logic

    void UpdateVisualizer()
    {
        // The visualizer is created on demand while the global flag is on and destroyed when it
        // goes off; Unity's null check then lets it be created again.
        if (TeamManager.Instance.visualizeAI)
        {
            if (visualizerInstance == null)
            {
                visualizerInstance = Instantiate<AIVisualizer>(TeamManager.Instance.aiVisualizerPrefab);
            }
            visualizerInstance.transform.position = Ship.Position;
            visualizerInstance.intercept.vector = interceptVector;
            visualizerInstance.avoidance.vector = avoidance;
            visualizerInstance.steering.vector = steering;
            visualizerInstance.Command = command;

            // Rebuilds the debug text each frame from the best candidates and current ship state.
            visualizerInstance.commandValues.text = 
                bestPatrol + "\n"
                + bestAttack + "\n"
                + bestFlee + "\n"
                + "Attack Range: " + this.AttackRange + "\n"
                + "Energy: " + this.Ship.Reactor.Energy + "\n"
                + "Hull: " + this.Ship.hullIntegrity + "\n"
                + "Player Disposition: " + Team.GetDisposition(TeamId.PLAYER) + "\n"
                + "Total Collision Threat: " + this.collisionThreatTotal + "\n"
                + "Local Strength: " + localStrength
                ;
        }
        else if (visualizerInstance != null)
        {
            Destroy(visualizerInstance.gameObject);
        }
    }
    #endregion
}
