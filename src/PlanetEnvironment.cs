using UnityEngine;

/// <summary>
/// An environment asset that a planet's environments list (Planet.environments) names, to group
/// planets by level; it holds no data of its own.
/// </summary>
public class PlanetEnvironment : ScriptableObject
{
}
