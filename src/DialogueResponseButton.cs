/*
 * A button for one dialogue response. Setting Response writes its formatted text to the label, and
 * a click sends OnClick with that response to the target transform.
 */
using UnityEngine;
using TMPro;
using PixelCrushers.DialogueSystem;

public class DialogueResponseButton : MonoBehaviour
{
    public Transform target;
    public TextMeshProUGUI buttonLabel;

    private Response _response;

    void Awake()
    {
        if (buttonLabel == null) buttonLabel = GetComponentInChildren<TextMeshProUGUI>();
    }

    public Response Response
    {
        set
        {
            _response = value;
            buttonLabel.text = _response.formattedText.text;
        }
    }

    public void OnClick()
    {
        // RequireReceiver makes Unity log an error if nothing on the target handles OnClick.
        if (target != null) target.SendMessage("OnClick", _response, SendMessageOptions.RequireReceiver);
    }
}
