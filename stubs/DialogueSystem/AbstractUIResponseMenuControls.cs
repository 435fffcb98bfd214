// Stand-in for PixelCrushers.DialogueSystem.AbstractUIResponseMenuControls (Dialogue System): the player's response menu.
using System;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    [Serializable]
    public abstract class AbstractUIResponseMenuControls : AbstractUIControls
    {
        public abstract AbstractUISubtitleControls SubtitleReminder { get; }

        public abstract void StartTimer(float timeout);

        protected abstract void ClearResponseButtons();

        /// <summary>Buttons send their response to target's OnClick.</summary>
        protected abstract void SetResponseButtons(Response[] responses, Transform target);

        public virtual void ShowResponses(Response[] responses, Transform target)
        {
            ClearResponseButtons();
            SetResponseButtons(responses, target);
            SetActive(true);
        }
    }
}
