// Stand-in for PixelCrushers.DialogueSystem.AbstractUIAlertControls (Dialogue System): the alert a dialogue UI can show.
using System;

namespace PixelCrushers.DialogueSystem
{
    [Serializable]
    public abstract class AbstractUIAlertControls : AbstractUIControls
    {
        public abstract bool IsVisible { get; }

        public abstract void SetMessage(string message, float duration);
    }
}
