/*
 * Adds no members to DiamondSquarePlanet and generates exactly as it does.
 */
using UnityEngine;

public class TerrestrialPlanet : DiamondSquarePlanet {
}
