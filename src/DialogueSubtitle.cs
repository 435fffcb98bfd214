/*
 * Subtitle controls that write the line into a Teletype, pass the speaker portrait to a material
 * and show or hide a continue button. Each part is optional and is skipped when unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PixelCrushers.DialogueSystem;

/// <summary>
/// Provides controls for a subtitle.
/// </summary>
[System.Serializable]
public class DialogueSubtitle : AbstractUISubtitleControls
{
    public Image portrait;
    public Teletype teletype;
    public DialogueContinueButton continueButton;
    public bool alwaysVisible = true;

    /// <summary>
    /// HasText is false when no teletype is assigned or when its text is null or empty.
    /// </summary>
    public override bool HasText { get { return (teletype == null) ? false : !string.IsNullOrEmpty(teletype.Text); } }

    public override void ClearSubtitle()
    {
        if (teletype != null) teletype.Text = "";
    }

    public override void SetActive(bool value)
    {
        // With alwaysVisible, which defaults to true, SetActive does nothing, so the text stays
        // shown between lines.
        if (!alwaysVisible)
        {
            if (teletype != null) teletype.gameObject.SetActive(value);
        }
    }

    public override void SetSubtitle(Subtitle subtitle)
    {
        if (portrait != null)
        {
            // The portrait goes into the image material's _SourceImage texture property, not into
            // a sprite.
            portrait.material.SetTexture("_SourceImage", subtitle.GetSpeakerPortrait());
        }
        if (teletype != null) teletype.Text = subtitle.formattedText.text;
    }

    public override void ShowContinueButton()
    {
        if (continueButton != null) continueButton.Visible = true;
    }

    public override void HideContinueButton()
    {
        if (continueButton != null) continueButton.Visible = false;
    }

}
