/*
 * Base component for saved sector objects: it registers with GameWorld while enabled, and turns
 * its id, prefab name, flags, position and components' data into a PersistentData and back. Saving
 * and loading both walk GetComponents in the same order and pick only components that are both
 * IPersistentComponent and ISaveable<object>, so the components list is matched by position.
 * Adding, removing or reordering such components changes which entry each one receives.
 */
using System;
using UnityEngine;

/// <summary>
/// Base of everything saved in a sector. GameWorld knows the object while it is active.
/// </summary>
public class PersistentObject : MonoBehaviour
{
    public string persistentId;
    public string prefabName;
    public bool permanent;
    public bool discovered = true;

    /// <summary>
    /// A destroyed object is no longer alive.
    /// </summary>
    public virtual bool IsAlive
    {
        // Uses Unity's overloaded null comparison, so a destroyed object reads as not alive.
        get { return this != null; }
    }

    public Vector3 Position
    {
        get { return transform.position; }
    }

    public Visible Visible
    {
        get { return GetComponent<Visible>(); }
    }

    public static string GenerateID(string sectorId, string prefix)
    {
        // Example: sector "s1" and prefix "ship" give s1_ship_ followed by the 32 hex digits of a
        // new GUID.
        return sectorId + "_" + prefix + "_" + Guid.NewGuid().ToString("N");
    }

    protected virtual void OnEnable()
    {
        GameWorld.Register(this);
    }

    protected virtual void OnDisable()
    {
        GameWorld.Unregister(this);
    }

    protected virtual void Update()
    {
    }

    public virtual PersistentData GetSaveData()
    {
        var data = new PersistentData();
        PopulateDefaultSave(data);
        return data;
    }

    protected void PopulateDefaultSave(PersistentData data)
    {
        data.persistentId = persistentId;
        data.prefabName = prefabName;
        data.name = name;
        data.permanent = permanent;
        data.discovered = discovered;
        data.positionX = transform.position.x;
        data.positionY = transform.position.y;
        data.positionZ = transform.position.z;
        // Cleared so that reusing a data object does not append a second set of component entries.
        data.components.Clear();
        foreach (MonoBehaviour component in GetComponents<MonoBehaviour>())
        {
            if (component is IPersistentComponent && component is ISaveable<object>)
            {
                data.components.Add(((ISaveable<object>)component).GetSaveData());
            }
        }
    }

    public virtual void LoadFromData(PersistentData data)
    {
        persistentId = data.persistentId;
        prefabName = data.prefabName;
        name = data.name;
        permanent = data.permanent;
        discovered = data.discovered;
        transform.position = new Vector3(data.positionX, data.positionY, data.positionZ);
        // i indexes data.components; if there are fewer entries than matching components, the list
        // access throws.
        int i = 0;
        foreach (MonoBehaviour component in GetComponents<MonoBehaviour>())
        {
            if (component is IPersistentComponent && component is ISaveable<object>)
            {
                ((ISaveable<object>)component).LoadFromData(data.components[i]);
                i++;
            }
        }
    }
}
