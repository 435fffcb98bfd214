/*
 * A response menu that builds one button per response from a prefab inside a fading container. It
 * clears the menu by destroying the container's children, and it ignores the countdown timer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using PixelCrushers.DialogueSystem;

[System.Serializable]
public class DialogueResponseMenu : AbstractUIResponseMenuControls
{

    public DialogueSubtitle subtitleReminder;
    public DialogueResponseButton responseButtonPrefab;
    public CanvasFader responseContainer;

    void Awake()
    {
        ClearResponseButtons();
    }

    public override AbstractUISubtitleControls SubtitleReminder { get { return subtitleReminder; } }

    public override void SetActive(bool value)
    {
        responseContainer.Visible = value;
    }

    public override void StartTimer(float timeout)
    {
        //Do nothing.
    }

    protected override void ClearResponseButtons()
    {
        foreach (Transform t in responseContainer.transform)
        {
            // Destroy is deferred to the end of the frame, so no child leaves the hierarchy while
            // this loop iterates over it.
            GameObject.Destroy(t.gameObject);
        }
    }

    protected override void SetResponseButtons(Response[] responses, Transform target)
    {
        var firstResponse = true;
        foreach (var response in responses)
        {
            var responseButton = GameObject.Instantiate(responseButtonPrefab);
            // Each copy is activated explicitly, so an inactive prefab still yields visible
            // buttons.
            responseButton.gameObject.SetActive(true);
            responseButton.Response = response;
            responseButton.target = target;
            // Passing false for worldPositionStays keeps the prefab's local layout under the
            // container instead of its world placement.
            responseButton.transform.SetParent(responseContainer.transform, false);

            if (firstResponse)
            {
                firstResponse = false;
            }
        }
    }
}
