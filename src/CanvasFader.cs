using UnityEngine;

/// <summary>
/// Fades the CanvasGroup on its object: Visible fades in or out over fadeTime (unscaled, so it
/// runs while the game is paused); Alpha sets the alpha at once.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class CanvasFader : MonoBehaviour
{
    public float fadeTime = 0.25f;

    private CanvasGroup _group;
    private CanvasGroup Group
    {
        get
        {
            if (_group == null)
            {
                _group = GetComponent<CanvasGroup>();
            }
            return _group;
        }
    }

    /// <summary>
    /// Alpha being faded to; null until Visible or Alpha is first set.
    /// </summary>
    private float? _target;

    public bool Visible
    {
        get { return (_target ?? Group.alpha) > 0f; }
        set { _target = value ? 1f : 0f; }
    }

    public float Alpha
    {
        set
        {
            Group.alpha = value;
            _target = value;
        }
    }

    void Update()
    {
        if (_target.HasValue && Group.alpha != _target.Value)
        {
            Group.alpha = Mathf.MoveTowards(Group.alpha, _target.Value, Time.unscaledDeltaTime / fadeTime);
        }
    }
}
