using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD prompt for the focused interactable: its title and what pressing X does.
/// </summary>
public class InteractionPrompt : MonoBehaviour
{
    public Text title;
    public Text action;

    public void SetText(string title, string subtitle)
    {
        this.title.text = title;
        action.text = subtitle;
    }
}
