using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD log: the last maxLines items, newest last.
/// </summary>
public class UILog : MonoBehaviour
{
    public Text text;
    public int maxLines = 5;

    private List<string> lines = new List<string>();

    public void LogItem(string item)
    {
        lines.Add(item);
        if (lines.Count > maxLines)
        {
            lines.RemoveAt(0);
        }
        text.text = string.Join("\n", lines);
    }
}
