using System;
using System.Collections.Generic;

/// <summary>
/// Saved state of a PersistentObject. The position is kept as three floats, and components holds
/// the save data of its IPersistentComponents in component order.
/// </summary>
[Serializable]
public class PersistentData
{
    public string persistentId;
    public string prefabName;
    public string name;
    public bool permanent;
    public bool discovered;
    public float positionX;
    public float positionY;
    public float positionZ;
    public List<object> components = new List<object>();
}
