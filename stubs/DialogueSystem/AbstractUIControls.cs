// Stand-in for PixelCrushers.DialogueSystem.AbstractUIControls (Dialogue System): the base of every UI control set.
using System;

namespace PixelCrushers.DialogueSystem
{
    [Serializable]
    public abstract class AbstractUIControls
    {
        public abstract void SetActive(bool value);
    }
}
