using UnityEngine;

/// <summary>
/// A message from a crew member, shown by UIManager.CrewMessage for duration seconds.
/// </summary>
public class CrewMessage
{
    public string title;
    public string text;
    public Crew speaker;
    public float duration;
    public Sprite image;
    public string footer;

    public CrewMessage(string title, string text, Crew speaker, float duration, Sprite image, string footer)
    {
        this.title = title;
        this.text = text;
        this.speaker = speaker;
        this.duration = duration;
        this.image = image;
        this.footer = footer;
    }
}
