/*
 * A persistent object type that holds a single Light reference, planetLight.
 */
using UnityEngine;

public class Star : PersistentObject
{
    public Light planetLight;
}
