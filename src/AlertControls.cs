/*
 * A no-op alert implementation: alerts are never shown, and SetActive and SetMessage ignore their
 * arguments.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class AlertControls : AbstractUIAlertControls
{
    public override bool IsVisible { get { return false; } }

    public override void SetActive(bool value)
    {
    }

    public override void SetMessage(string message, float duration)
    {
    }
}
