/*
 * Turns a seed into a planet's terrain look. A diamond-square height grid is averaged into a
 * coloured texture whose alpha holds elevation, and a sea level is picked between the lowest and
 * highest elevations. Optional tints and texture offsets are then drawn from the same seeded
 * generator. In the editor the work runs at once at 256 by 256; in play mode it goes to
 * GameTaskManager as a stepped iterator at 512 by 512 that yields after each texture row. The
 * result is written into a per-planet copy of the renderer's material.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class DiamondSquarePlanet : Planet
{
    /// <summary>
    /// Coloured thermal map.
    /// </summary>
    public Texture2D thermalMap;

    /// <summary>
    /// Possible height colours of the planet.
    /// </summary>
    public Gradient elevationKey;

    public Renderer thermalDebug;

    /// <summary>
    /// Lowest averaged elevation found by the last generation; highElevation below holds the
    /// highest.
    /// </summary>
    [ReadOnly]
    public float lowElevation;

    [ReadOnly]
    public float highElevation;

    /// <summary>
    /// Both bounds are passed to UniverseGenerator.Range, and the value it returns is used as a
    /// fraction of the way from lowElevation to highElevation, not as a raw height.
    /// </summary>
    public float minSeaLevel = 0f;

    public float maxSeaLevel = 1f;

    [ReadOnly]
    public float seaLevel = 0f;

    public Gradient baseTintRange;
    public Gradient lowTintRange;
    public Gradient midTintRange;
    public Gradient highTintRange;

    /// <summary>
    /// Each flag that is on takes one draw from the seeded generator, so switching one on or off
    /// shifts every later draw, including the texture offsets, for the same seed.
    /// </summary>
    public bool randomBaseTint = false;
    public bool randomLowTint = false;
    public bool randomMidTint = false;
    public bool randomHighTint = false;

    /// <summary>
    /// Copied from the renderer's shared material at each generation, then assigned back as the
    /// shared material once filled in.
    /// </summary>
    private Material localPlanetMaterial;

    public override void GenerateFromSeed(int seed)
    {
        // Stored in the field because DeferredGeneration takes no arguments and reads the seed
        // from here.
        this.seed = seed;

        if (Application.isPlaying)
        {
            // In play mode the texture build is spread over several steps instead of all running
            // at once.
            GameTaskManager.AddTask(DeferredGeneration, 0f, 1.5f);
        }
        else
        {
            ImmediateGeneration(seed);
        }
    }

    /// <summary>
    /// Editor path, with the same steps as DeferredGeneration but a 256-pixel texture instead of
    /// 512 and no yields, so edit-mode previews differ in resolution from play mode.
    /// </summary>
    private void ImmediateGeneration(int seed)
    {
        var renderer = visual.GetComponent<Renderer>();
        // Copying keeps this planet's changes out of the material asset that other planets share.
        localPlanetMaterial = new Material(renderer.sharedMaterial);

        // Height map distribution.
        var size = 8;
        System.Random random = new System.Random(seed);
        // The loops below read grid indices from 0 to gridSize on both axes, so the grid must hold
        // at least gridSize + 1 points per side.
        float[,] grid = DiamondSquare.Create(size, random, 0.5f);

        // Diamond square to make thermal map.
        var gridSize = (int) Mathf.Pow(2, size);
        // With size 8, gridSize is 256 and the texture is 256 by 256, as the loops write x - 1
        // and y - 1 up to 255.
        thermalMap = new Texture2D(gridSize, gridSize);

        // These start at opposite ends, so any elevation from 0 to 1 replaces both at the first
        // pixel.
        float minElevation = 1f;
        float maxElevation = 0f;

        for (int y = 1; y <= gridSize; y++)
        {
            for (int x = 1; x <= gridSize; x++)
            {
                // Each pixel is the mean of the four grid points at its corners; for example,
                // corners of 0.2, 0.4, 0.6 and 0.8 give 0.5.
                float elevation = grid[x - 1, y - 1] + grid[x, y - 1] + grid[x - 1, y] + grid[x, y];
                elevation /= 4f;

                var color = elevationKey.Evaluate(elevation);
                // Alpha carries the raw elevation next to the gradient colour, so the material
                // gets both from one texture.
                color.a = elevation;

                thermalMap.SetPixel(x - 1, y - 1, color);

                if (elevation > maxElevation)
                {
                    maxElevation = elevation;
                }

                if (elevation < minElevation)
                {
                    minElevation = elevation;
                }
            }
        }

        // Writes made with SetPixel reach the GPU copy of the texture only after Apply.
        thermalMap.Apply();

        localPlanetMaterial.SetTexture("_TerrainMap", thermalMap);
        lowElevation = minElevation;
        highElevation = maxElevation;

        float seaLevelFraction = UniverseGenerator.Range(minSeaLevel, maxSeaLevel, random);
        // Sea level lies between the actual extremes: with a minimum of 0.2, a maximum of 0.8 and
        // a fraction of 0.25, it is 0.35. Mathf.Lerp clamps the fraction to the range 0 to 1.
        seaLevel = Mathf.Lerp(minElevation, maxElevation, seaLevelFraction);
        localPlanetMaterial.SetFloat("_Oceans", seaLevel);

        if (randomBaseTint)
        {
            var baseTint = baseTintRange.Evaluate((float) random.NextDouble());
            localPlanetMaterial.SetColor("_BaseTint", baseTint);
        }

        if (randomLowTint)
        {
            var lowTint = lowTintRange.Evaluate((float) random.NextDouble());
            localPlanetMaterial.SetColor("_LowTint", lowTint);
        }

        if (randomMidTint)
        {
            var midTint = midTintRange.Evaluate((float) random.NextDouble());
            localPlanetMaterial.SetColor("_MidTint", midTint);
        }

        if (randomHighTint)
        {
            var highTint = highTintRange.Evaluate((float) random.NextDouble());
            localPlanetMaterial.SetColor("_HighTint", highTint);
        }

        // Randomly offset the polar caps texture.
        var baseOffset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_Base", baseOffset);

        // Randomly offset the low level texture.
        var lowTexOffset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_LowTexture", lowTexOffset);

        // Randomly offset the mid level texture.
        var midTexOffset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_MidTexture", midTexOffset);

        // Randomly offset the high level texture.
        var highTexOffset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_HighTexture", highTexOffset);

        // Randomly offset the cloud layer.
        var cloud1Offset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_Cloud1", cloud1Offset);
        var cloud2Offset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_Cloud2", cloud2Offset);

        // The planet shows the new material only after this assignment.
        renderer.sharedMaterial = localPlanetMaterial;

        if (thermalDebug != null)
        {
            // This writes into the debug renderer's shared material, so every object using that
            // material shows this map.
            thermalDebug.sharedMaterial.mainTexture = thermalMap;
        }
    }

    /// <summary>
    /// Play-mode version run by GameTaskManager. Each yield ends a step: one after the grid is
    /// built, then one after each of the 512 texture rows.
    /// </summary>
    IEnumerable DeferredGeneration()
    {
        var renderer = visual.GetComponent<Renderer>();
        localPlanetMaterial = new Material(renderer.sharedMaterial);

        // Height map distribution.
        var size = 9;
        System.Random random = new System.Random(seed);
        float[,] grid = DiamondSquare.Create(size, random, 0.5f);

        // Ends the first step once the height grid exists.
        yield return true;

        // Diamond square to make thermal map.
        var gridSize = (int) Mathf.Pow(2, size);
        thermalMap = new Texture2D(gridSize, gridSize);

        float minElevation = 1f;
        float maxElevation = 0f;

        for (int y = 1; y <= gridSize; y++)
        {
            for (int x = 1; x <= gridSize; x++)
            {
                float elevation = grid[x - 1, y - 1] + grid[x, y - 1] + grid[x - 1, y] + grid[x, y];
                elevation /= 4f;

                var color = elevationKey.Evaluate(elevation);
                color.a = elevation;

                thermalMap.SetPixel(x - 1, y - 1, color);

                if (elevation > maxElevation)
                {
                    maxElevation = elevation;
                }

                if (elevation < minElevation)
                {
                    minElevation = elevation;
                }
            }
            // With 512 rows, the texture fill takes 512 steps before the material is updated.
            yield return true;
        }

        thermalMap.Apply();

        localPlanetMaterial.SetTexture("_TerrainMap", thermalMap);
        lowElevation = minElevation;
        highElevation = maxElevation;

        float seaLevelFraction = UniverseGenerator.Range(minSeaLevel, maxSeaLevel, random);
        seaLevel = Mathf.Lerp(minElevation, maxElevation, seaLevelFraction);
        localPlanetMaterial.SetFloat("_Oceans", seaLevel);

        if (randomBaseTint)
        {
            var baseTint = baseTintRange.Evaluate((float) random.NextDouble());
            localPlanetMaterial.SetColor("_BaseTint", baseTint);
        }

        if (randomLowTint)
        {
            var lowTint = lowTintRange.Evaluate((float) random.NextDouble());
            localPlanetMaterial.SetColor("_LowTint", lowTint);
        }

        if (randomMidTint)
        {
            var midTint = midTintRange.Evaluate((float) random.NextDouble());
            localPlanetMaterial.SetColor("_MidTint", midTint);
        }

        if (randomHighTint)
        {
            var highTint = highTintRange.Evaluate((float) random.NextDouble());
            localPlanetMaterial.SetColor("_HighTint", highTint);
        }

        // Randomly offset the polar caps texture.
        var baseOffset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_Base", baseOffset);

        // Randomly offset the low level texture.
        var lowTexOffset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_LowTexture", lowTexOffset);

        // Randomly offset the mid level texture.
        var midTexOffset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_MidTexture", midTexOffset);

        // Randomly offset the high level texture.
        var highTexOffset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_HighTexture", highTexOffset);

        // Randomly offset the cloud layer.
        var cloud1Offset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_Cloud1", cloud1Offset);
        var cloud2Offset = new Vector2((float) random.NextDouble(), 0f);
        localPlanetMaterial.SetTextureOffset("_Cloud2", cloud2Offset);

        // The planet keeps its previous material until every row is written and this line runs.
        renderer.sharedMaterial = localPlanetMaterial;

        if (thermalDebug != null)
        {
            thermalDebug.sharedMaterial.mainTexture = thermalMap;
        }

        yield return null;
    }
}
