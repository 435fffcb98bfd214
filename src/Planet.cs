/*
 * Base for every planet body. It spins the visual mesh, feeds the position of the first sibling
 * star to the atmosphere shader, and saves or restores the seed, scale, rotation, level, anomaly
 * and survey state. Loading ends by calling the subclass's GenerateFromSeed, so the surface is
 * rebuilt from the saved seed rather than stored. The atmosphere colours read in Awake are the
 * base that FindStar darkens according to distance from the star.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public abstract class Planet : PersistentObject
{
    public Color mapTint = Color.white;

    /// <summary>
    /// Mesh containre of planet.
    /// </summary>
    public Transform visual;

    public Renderer atmosphereRenderer;

    /// <summary>
    /// Axis of rotation.
    /// </summary>
    public Vector3 axis;

    /// <summary>
    /// Total time in seconds to rotate once.
    /// </summary>
    public float rotationPeriod;

    /// <summary>
    /// Level-based grouping to select a planet from a group.
    /// </summary>
    public List<PlanetEnvironment> environments;

    public int level;

    public int seed;

    /// <summary>
    /// Reads only the x scale; saving and loading treat the scale as uniform.
    /// </summary>
    public float Scale {
        get { return visual.transform.localScale.x; }
    }

    private Star star;

    /// <summary>
    /// Original atmosphere colours from Awake. FindStar blends from these, so repeated calls do not
    /// darken the atmosphere twice.
    /// </summary>
    private Color atmosphereScatter;
    private Color atmosphereGlow;

    private PlanetInteractable _interactable;
    /// <summary>
    /// Looked up on first use and cached after that.
    /// </summary>
    public PlanetInteractable Interactable
    {
        get
        {
            if (_interactable == null)
            {
                _interactable = GetComponent<PlanetInteractable>();
            }
            return _interactable;
        }
    }

    void Awake()
    {
        if (atmosphereRenderer != null)
        {
            // Renderer.material gives this renderer its own material instance, so colour changes
            // here affect only this planet.
            atmosphereScatter = atmosphereRenderer.material.GetColor("_Color");
            atmosphereGlow = atmosphereRenderer.material.GetColor("_InnerRingColor");
        }
    }

    protected override void Update()
    {
        base.Update();

        // The search runs every frame until a star is found; after that, the distance darkening in
        // FindStar is not run again.
        if (star == null)
        {
            FindStar();
        }

        if (star != null && atmosphereRenderer != null)
        {
            int sunPosId = Shader.PropertyToID("_SunPos");
            atmosphereRenderer.material.SetVector(sunPosId, star.Position);
        }

        if (rotationPeriod > 0f)
        {
            // Rotate planet asynchronously on local y axis.
            visual.Rotate(axis.normalized * Time.deltaTime * 360f / rotationPeriod);
        }
    }

    /// <inheritdoc />
    public override PersistentData GetSaveData()
    {
        var data = new PlanetData();

        // Base template members.
        PopulateDefaultSave(data);

        data.seed = seed;
        data.scale = visual.transform.localScale.x;
        data.rotationPeriod = rotationPeriod;
        data.level = level;
        if (Interactable.anomaly != null) {
            // The anomaly is saved by asset name, and AnomalyManager.GetAnomaly resolves that name
            // again on load.
            data.anomaly = Interactable.anomaly.name;
        }
        data.state = Interactable.State;

        return data;
    }

    /// <inheritdoc />
    public override void LoadFromData(PersistentData data)
    {
        // Load base data.
        base.LoadFromData(data);
        var planetData = (PlanetData) data;
        
        visual.transform.localScale = new Vector3(planetData.scale, planetData.scale, planetData.scale);
        rotationPeriod = planetData.rotationPeriod;
        level = planetData.level;
        if (!string.IsNullOrEmpty(planetData.anomaly)) {
            // An unknown name resolves to null, which leaves the planet without an anomaly.
            Interactable.anomaly = AnomalyManager.GetAnomaly(planetData.anomaly);
        }
        Interactable.State = planetData.state;
        // The seed must be restored before the call below, which rebuilds the surface from it.
        seed = planetData.seed;

        GenerateFromSeed(seed);
    }

    [Button(ButtonSizes.Small)]
    public void RandomSeedTest()
    {
        // This is UnityEngine.Random; its int overload excludes the upper bound.
        seed = Random.Range(0, int.MaxValue);

        GenerateFromSeed(seed);
    }

    public abstract void GenerateFromSeed(int seed);

    public void FindStar()
    {
        // Checks the parent's children in order and stops at the first one with a Star; star stays
        // null if none has one.
        foreach (Transform child in transform.parent)
        {
            this.star = child.GetComponent<Star>();

            if (star != null)
            {
                var lightLerp = 1f;
                var lightDist = Vector3.Distance(star.Position, Position);
                if (lightDist < star.planetLight.range) {
                    // Inside the light's range, the darkening scales with distance: at 25 units
                    // with a range of 100, the colours move 25% of the way to black. At or beyond
                    // the range they are fully black.
                    lightLerp = lightDist / star.planetLight.range;
                }

                if (atmosphereRenderer != null)
                {
                    Color atmosphereScatter = Color.Lerp(this.atmosphereScatter, Color.black, lightLerp);
                    atmosphereRenderer.material.SetColor("_Color", atmosphereScatter);

                    Color atmosphereGlow = Color.Lerp(this.atmosphereGlow, Color.black, lightLerp);
                    atmosphereRenderer.material.SetColor("_InnerRingColor", atmosphereGlow);
                }

                break;
            }
        }
    }
}
