/*
 * Collects the ship's command modules; all behavior comes from ShipSystem.
 */
using UnityEngine;

public class CommandSystem : ShipSystem<CommandModule>
{
}
