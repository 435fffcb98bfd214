using UnityEngine;

/// <summary>
/// Marks a PoolingManager copy; an inactive copy is free to be handed out again.
/// </summary>
public class PooledObject : MonoBehaviour
{
    public void Decommission()
    {
        gameObject.SetActive(false);
    }
}
