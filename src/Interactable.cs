using UnityEngine;

/// <summary>
/// Something the player can interact with. Player.Update gives focus each frame to the active
/// Interactable with the highest InteractPriority above 0, and clears HasFocus on the old one.
/// </summary>
public abstract class Interactable : MonoBehaviour
{
    public float radius;

    public bool HasFocus { get; set; }

    public virtual float InteractPriority
    {
        get
        {
            return 1f;
        }
    }

    protected virtual void Start()
    {
    }

    public abstract void Interact();

    public virtual void SetAsFocus()
    {
        HasFocus = true;
    }
}
