/*
 * Collects the ship's stabilizer modules; all behavior comes from ShipSystem.
 */
using UnityEngine;

public class StabilizerSystem : ShipSystem<StabilizerModule>
{
}
