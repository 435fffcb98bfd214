using UnityEngine;

/// <summary>
/// What a Unity scene and its prefabs would hold, built in code from the game's own classes, with
/// blank placeholder art.
/// </summary>
public static partial class Scene
{
    public static void Build()
    {
    }
}
