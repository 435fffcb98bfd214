// Stand-in for PixelCrushers.DialogueSystem.Conversation (Dialogue System): a titled list of entries; entry 0 starts.
using System;

namespace PixelCrushers.DialogueSystem
{
    [Serializable]
    public class Conversation
    {
        public string title;
        public DialogueEntry[] entries;
    }
}
