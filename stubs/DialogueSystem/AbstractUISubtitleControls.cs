// Stand-in for PixelCrushers.DialogueSystem.AbstractUISubtitleControls (Dialogue System): where a subtitle is shown.
using System;

namespace PixelCrushers.DialogueSystem
{
    [Serializable]
    public abstract class AbstractUISubtitleControls : AbstractUIControls
    {
        public abstract bool HasText { get; }

        public abstract void ClearSubtitle();

        public abstract void SetSubtitle(Subtitle subtitle);

        public abstract void ShowContinueButton();

        public abstract void HideContinueButton();
    }
}
