using UnityEngine;

/// <summary>
/// Marks an object that ships can see; VisibilityManager decides whether a given ship does.
/// </summary>
public class Visible : MonoBehaviour
{
}
