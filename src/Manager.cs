/*
 * Base class for scene singletons. Instance searches the scene for components of type T, warns
 * unless it finds exactly one, caches the first, and returns null when there is none.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

public abstract class Manager<T> : SerializedMonoBehaviour where T : Component
{
    protected Manager() { }  // guarantee this will be always a singleton only - can't use the constructor!

    /// <summary>
    /// Exists searches the scene without caching the result, so each call repeats the search until
    /// Instance has been cached.
    /// </summary>
    public static bool Exists { get { if (_instance != null) { return true; } var instances = FindObjectsOfType(typeof(T)) as T[]; if (instances.Length > 0) { return true; } return false; } }

    public virtual void Init() { }

    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                var instances = FindObjectsOfType(typeof(T)) as T[];
                if (instances.Length != 1) { Debug.LogWarning("Expected exactly one " + typeof(T).Name + " in scene, found " + instances.Length); }
                if (instances.Length > 0) { _instance = instances[0]; }
            }
            return _instance;
        }
    }
}
