// Stand-in for PixelCrushers.DialogueSystem.DialogueEntry (Dialogue System): one line, its Lua condition and script, and its links.
using System;

namespace PixelCrushers.DialogueSystem
{
    [Serializable]
    public class DialogueEntry
    {
        public int id;
        /// <summary>"NPC" or "Player".</summary>
        public string actor;
        public string text;
        public string conditions;
        public string script;
        public int[] links;
    }
}
