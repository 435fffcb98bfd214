// Stand-in for PixelCrushers.DialogueSystem.AbstractUIQTEControls (Dialogue System): quick-time-event controls; the game has none.
using System;

namespace PixelCrushers.DialogueSystem
{
    [Serializable]
    public abstract class AbstractUIQTEControls
    {
    }
}
