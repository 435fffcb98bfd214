/*
 * Base for every ship system. Ship is looked up on the same GameObject on first use and cached,
 * and modules holds only this system's module type, rebuilt by RefreshModules from the ship's full
 * module collection.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ShipSystem<T> : MonoBehaviour where T: ShipModule
{
    private Ship _ship;
    public Ship Ship
    {
        get
        {
            if(_ship == null)
            {
                _ship = GetComponent<Ship>();
            }
            return _ship;
        }
    }

    protected List<T> modules = new List<T>();
    public bool HasModules
    {
        get
        {
            return modules.Count > 0;
        }
    }
    public int ModuleCount
    {
        get
        {
            return modules.Count;
        }
    }

    public virtual void RefreshModules(ICollection<ShipModule> moduleValues)
    {
        modules.Clear();
        foreach(ShipModule m in moduleValues)
        {
            // Modules of other types fail the cast and are skipped.
            T sm = m as T;
            if(sm != null)
            {
                modules.Add(sm);
            }
        }
    }
}
