/*
 * Keeps one list of copies per prefab, created on demand and parented under the manager.
 * GetInstance(string) finds the prefab by name in the prefabs list and passes it to
 * GetInstance(GameObject). That method reuses the first inactive copy or instantiates a new one,
 * activates it and calls Recommission on every IPoolableComponent in it and its children. Reset
 * destroys all copies and drops the lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools copies of prefabs. A copy is free while it is inactive (PooledObject.Decommission);
/// GetInstance hands out a free one, or a new one, active and recommissioned.
/// </summary>
public class PoolingManager : Manager<PoolingManager>
{
    /// <summary>
    /// The prefabs GetInstance(string) finds by name.
    /// </summary>
    public List<GameObject> prefabs = new List<GameObject>();

    private Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject GetInstance(string prefabName)
    {
        foreach (GameObject prefab in Instance.prefabs)
        {
            // The first name match wins; with no match it logs an error and returns null.
            if (prefab.name == prefabName)
            {
                return GetInstance(prefab);
            }
        }
        Debug.LogError("No pooled prefab named '" + prefabName + "'");
        return null;
    }

    public static GameObject GetInstance(GameObject prefab)
    {
        List<GameObject> pool;
        if (!Instance.pools.TryGetValue(prefab, out pool))
        {
            pool = new List<GameObject>();
            Instance.pools[prefab] = pool;
        }

        GameObject instance = null;
        foreach (GameObject pooled in pool)
        {
            // Null entries are copies destroyed elsewhere; they are skipped but stay in the list.
            if (pooled != null && !pooled.activeSelf)
            {
                instance = pooled;
                break;
            }
        }
        if (instance == null)
        {
            instance = Instantiate(prefab, Instance.transform);
            if (instance.GetComponent<PooledObject>() == null)
            {
                instance.AddComponent<PooledObject>();
            }
            pool.Add(instance);
        }

        // Activated first because GetComponentsInChildren skips components on inactive objects, so
        // a still-inactive copy would have none recommissioned.
        instance.SetActive(true);
        foreach (MonoBehaviour component in instance.GetComponentsInChildren<MonoBehaviour>())
        {
            if (component is IPoolableComponent)
            {
                ((IPoolableComponent)component).Recommission();
            }
        }
        return instance;
    }

    /// <summary>
    /// Destroys every pooled copy.
    /// </summary>
    public static void Reset()
    {
        foreach (List<GameObject> pool in Instance.pools.Values)
        {
            foreach (GameObject pooled in pool)
            {
                if (pooled != null)
                {
                    Destroy(pooled);
                }
            }
        }
        Instance.pools.Clear();
    }
}
