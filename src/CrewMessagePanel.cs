using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD panel for UIManager.CrewMessage: shows a message's title, text and footer, and hides
/// itself once the message's duration has passed.
/// </summary>
public class CrewMessagePanel : MonoBehaviour
{
    public Text title;
    public Text text;
    public Text footer;

    private float timer;

    public void Show(CrewMessage message)
    {
        title.text = message.title;
        text.text = message.text;
        footer.text = message.footer;
        timer = message.duration;
        gameObject.SetActive(true);
    }

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0f)
        {
            gameObject.SetActive(false);
        }
    }
}
