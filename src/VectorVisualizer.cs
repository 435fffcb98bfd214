using UnityEngine;

/// <summary>
/// Points along vector and stretches to its length.
/// </summary>
public class VectorVisualizer : MonoBehaviour
{
    public Vector3 vector;

    void Update()
    {
        if (vector.sqrMagnitude > 0f)
        {
            transform.rotation = Quaternion.LookRotation(vector);
        }
        transform.localScale = new Vector3(1f, 1f, vector.magnitude);
    }
}
