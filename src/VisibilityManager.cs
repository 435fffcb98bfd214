using UnityEngine;

public static class VisibilityManager
{
    /// <summary>
    /// A ship sees what lies within its DETECTION_RANGE.
    /// </summary>
    public static bool CanShipSee(Ship ship, Visible visible)
    {
        return Vector3.Distance(ship.Position, visible.transform.position) <= ship.Stats.GetStatValue(Stat.DETECTION_RANGE);
    }
}
