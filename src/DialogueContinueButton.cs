/*
 * A continue button for a dialogue UI. Its Visible property fades the button, sets whether it is
 * interactable and selects it, all together. A click is forwarded to the AbstractDialogueUI found
 * at Awake on this object or its parents.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using PixelCrushers.DialogueSystem;

[RequireComponent(typeof(CanvasFader))]
public class DialogueContinueButton : MonoBehaviour
{
    private Button button;
    private CanvasFader fader;

    private AbstractDialogueUI dialogueUI;

    public bool Visible
    {
        get { return fader.Visible; }
        set
        {
            fader.Visible = value;
            button.interactable = value;
            // Selecting the button on show moves event-system focus to it, so it can be submitted
            // without a pointer.
            if (value) button.Select();
        }
    }

    void Awake()
    {
        button = GetComponent<Button>();
        fader = GetComponent<CanvasFader>();
        dialogueUI = GetComponentInParent<AbstractDialogueUI>();
        if (dialogueUI == null)
        {
            Debug.LogWarning(this + " expected to be under a DialogueUI");
        }
    }

    public void OnClick()
    {
        dialogueUI.OnContinue();
    }
}
