using UnityEngine;

/// <summary>
/// A technology asset (Resources/Technologies), known by its asset name.
/// </summary>
public class Technology : ScriptableObject
{
}
