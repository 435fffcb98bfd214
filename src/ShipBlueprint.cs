using UnityEngine;

/// <summary>
/// A ship design built at the shipyard.
/// </summary>
public class ShipBlueprint : ScriptableObject
{
}
