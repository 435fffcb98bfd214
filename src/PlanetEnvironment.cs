using UnityEngine;

/// <summary>
/// Level-based planet environment group (Planet.environments); no members are used yet.
/// </summary>
public class PlanetEnvironment : ScriptableObject
{
}
