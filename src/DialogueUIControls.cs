using UnityEngine;
using PixelCrushers.DialogueSystem;

/// <summary>
/// The DialogueUIControls class collects subtitle panel controls and the response menu
/// into a convenient package.
/// </summary>
[System.Serializable]
public class DialogueUIControls : AbstractDialogueUIControls
{
    public DialogueSubtitle npcSubtitles;
    public DialogueSubtitle pcSubtitles;
    public DialogueResponseMenu responseMenu;

    public override AbstractUISubtitleControls NPCSubtitle { get { return npcSubtitles; } }

    public override AbstractUISubtitleControls PCSubtitle { get { return pcSubtitles; } }

    public override AbstractUIResponseMenuControls ResponseMenu { get { return responseMenu; } }

    /// <summary>
    /// Intentionally empty: panel visibility is handled by DialoguePanel's faders and animations.
    /// </summary>
    public override void ShowPanel()
    {
    }
}
