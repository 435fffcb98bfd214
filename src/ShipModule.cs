using UnityEngine;

/// <summary>
/// One hex of a ship, a child of its moduleContainer at coordinates.
/// </summary>
public class ShipModule : MonoBehaviour
{
    public HexCoordinates coordinates;
    public float mass = 1f;
    /// <summary>
    /// Threat at full health; the ship adds these up into its threatLevel.
    /// </summary>
    public float threat = 0f;

    private Health _health;
    private Collider _collider;

    public Health Health
    {
        get
        {
            if (_health == null)
            {
                _health = GetComponent<Health>();
            }
            return _health;
        }
    }

    public Collider Collider
    {
        get
        {
            if (_collider == null)
            {
                _collider = GetComponent<Collider>();
            }
            return _collider;
        }
    }

    /// <summary>
    /// Falls with the module's health: 1 when whole, 0.5 at half its hit points.
    /// </summary>
    public float Efficacy
    {
        get { return Health.hitPoints / Health.maxHitPoints; }
    }

    public float ThreatLevel
    {
        get { return threat * Efficacy; }
    }
}
