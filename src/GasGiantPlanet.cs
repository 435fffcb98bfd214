/*
 * Gives a gas giant its look from a seed. A per-planet copy of the material gets random horizontal
 * offsets for its low and high textures and tints drawn from two gradients. Everything runs at
 * once, and the fixed order of draws means a given seed always gives the same result.
 */
using UnityEngine;

public class GasGiantPlanet : Planet
{
    public Gradient upperAtmosphere;
    public Gradient lowerAtmosphere;

    private Material localPlanetMaterial;

    public override void GenerateFromSeed(int seed)
    {
        var renderer = visual.GetComponent<Renderer>();
        localPlanetMaterial = new Material(renderer.sharedMaterial);

        System.Random random = new System.Random(seed);

        // Randomly offset the low level texture.
        var lowTexOffset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_LowTexture", lowTexOffset);

        // Randomly offset the high level texture.
        var highTexOffset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_HighTexture", highTexOffset);

        var highTint = upperAtmosphere.Evaluate((float) random.NextDouble());
        localPlanetMaterial.SetColor("_HighTint", highTint);

        var lowTint = lowerAtmosphere.Evaluate((float) random.NextDouble());
        localPlanetMaterial.SetColor("_LowTint", lowTint);

        renderer.sharedMaterial = localPlanetMaterial;
    }
}
