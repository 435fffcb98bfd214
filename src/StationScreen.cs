using UnityEngine;

/// <summary>
/// One area of the station UI. StationUI activates it, then calls Open after its delay; Close
/// hides it.
/// </summary>
public class StationScreen : MonoBehaviour
{
    public string areaName;

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
