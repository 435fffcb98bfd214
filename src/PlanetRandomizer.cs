/*
 * Cycles through procedural planet templates on a timer. Every delay seconds it destroys the last
 * generated planet and builds a new one from the next template, using one star data object created
 * at Start. The new planet is placed at this object's position in the player's sector.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class PlanetRandomizer : MonoBehaviour
{
    public Planet generatedPlanet;
    public List<ProceduralPlanet> proceduralPlanets;
    public float delay = 1.0f;
    private PersistentData coreData;
    private System.Random random;
    private int templateIndex = 0;
    private float timer = 0;

    void Start()
    {
        random = new System.Random();
        coreData = new StarData();
    }

    void Update()
    {
        // The frame that generates a planet does not add deltaTime, and the timer starts again
        // from 0.
        if (timer > delay)
        {
            GeneratePlanet();
            timer = 0;
        }
        else
        {
            timer += Time.deltaTime;
        }
    }

    void GeneratePlanet()
    {
        if (generatedPlanet != null)
        {
            Destroy(generatedPlanet.gameObject);
        }

        // The index advances before it is used, so with three templates the order is 1, 2, 0, 1
        // and so on.
        templateIndex++;
        if (templateIndex >= proceduralPlanets.Count)
        {
            templateIndex = 0;
        }
        var proceduralPlanet = proceduralPlanets[templateIndex];

        var planetData = proceduralPlanet.GenerateOrbit(coreData, 0, 300, 0, random) as PlanetData;
        planetData.scale = 100;
        // The planet gets an id tied to the current sector before it is loaded into the world.
        planetData.persistentId = PersistentObject.GenerateID(GameWorld.PlayerSector.SectorId, "Planet");

        generatedPlanet = GameWorld.LoadPersistent(planetData) as Planet;
        generatedPlanet.transform.position = transform.position;
        generatedPlanet.transform.parent = GameWorld.PlayerSector.transform;
        generatedPlanet.FindStar();
    }
}
