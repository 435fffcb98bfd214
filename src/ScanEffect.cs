using UnityEngine;

/// <summary>
/// The scan sweep over a planet; Progress (0 to 1) is passed to its renderer's material as
/// _Progress.
/// </summary>
public class ScanEffect : MonoBehaviour
{
    private Renderer _renderer;

    public float Progress
    {
        set
        {
            if (_renderer == null)
            {
                _renderer = GetComponent<Renderer>();
            }
            _renderer.material.SetFloat("_Progress", value);
        }
    }
}
