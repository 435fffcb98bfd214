// Stand-in for PixelCrushers.DialogueSystem.AbstractDialogueUI (Dialogue System): the UI a conversation is shown on.
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public abstract class AbstractDialogueUI : MonoBehaviour
    {
        public abstract AbstractUIAlertControls Alert { get; }

        public abstract AbstractDialogueUIControls Dialogue { get; }

        public abstract AbstractUIQTEControls QTEs { get; }

        public abstract AbstractUIRoot UIRoot { get; }

        /// <summary>Controls stay hidden until a conversation shows them.</summary>
        public virtual void Start()
        {
            Dialogue.SetActive(false);
        }

        public virtual void Open()
        {
            Dialogue.ShowPanel();
        }

        public virtual void Close()
        {
        }

        public virtual void ShowContinueButton(Subtitle subtitle)
        {
            Dialogue.NPCSubtitle.ShowContinueButton();
        }

        public virtual void HideContinueButton(Subtitle subtitle)
        {
            Dialogue.NPCSubtitle.HideContinueButton();
        }

        public virtual void OnContinue()
        {
            DialogueManager.Continue();
        }

        public virtual void ShowResponses(Subtitle subtitle, Response[] responses, float timeout)
        {
            // This stub ignores subtitle and timeout, so no response timer starts, whereas the
            // library starts the menu's timer when timeout is positive.
            Dialogue.ResponseMenu.ShowResponses(responses, transform);
        }

        /// <summary>data is the Response of the clicked button.</summary>
        public virtual void OnClick(object data)
        {
            DialogueManager.Choose(data as Response);
        }
    }
}
