using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The alert panel: a title and a message.
/// </summary>
public class AlertDialogue : MonoBehaviour
{
    public Text titleText;
    public Text messageText;

    public void ShowAlert(string message, string title)
    {
        titleText.text = title;
        messageText.text = message;
        gameObject.SetActive(true);
    }
}
