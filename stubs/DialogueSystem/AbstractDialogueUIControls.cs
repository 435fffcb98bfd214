// Stand-in for PixelCrushers.DialogueSystem.AbstractDialogueUIControls (Dialogue System): subtitles and response menu together.
using System;

namespace PixelCrushers.DialogueSystem
{
    [Serializable]
    public abstract class AbstractDialogueUIControls : AbstractUIControls
    {
        public abstract AbstractUISubtitleControls NPCSubtitle { get; }

        public abstract AbstractUISubtitleControls PCSubtitle { get; }

        public abstract AbstractUIResponseMenuControls ResponseMenu { get; }

        public abstract void ShowPanel();

        /// <summary>Controls left unassigned are skipped.</summary>
        public override void SetActive(bool value)
        {
            if (value) ShowPanel();
            if (NPCSubtitle != null) NPCSubtitle.SetActive(value);
            if (PCSubtitle != null) PCSubtitle.SetActive(value);
            if (ResponseMenu != null) ResponseMenu.SetActive(value);
        }
    }
}
