using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of a Unity player: builds the scene, runs the frame loop and reads commands
/// from stdin, one a line, until end of input.
/// </summary>
public static class Program
{
    public const float FRAME = 1f / 60f;

    /// <summary>
    /// The README's form of each command; any other first word is a key.
    /// </summary>
    static readonly Dictionary<string, string> Forms = new Dictionary<string, string>
    {
        { "wait", "wait <seconds>" },
        { "hold", "hold <key>[+<key>...] <seconds>" },
        { "scroll", "scroll <amount>" },
        { "click", "click <text>" },
        { "mouse", "mouse enter|exit|down|up <object>" },
    };

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            try
            {
                Run(line);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                string form;
                if (!Forms.TryGetValue(line.Split(' ')[0], out form))
                {
                    form = "a KeyCode name, such as X or F6";
                }
                Console.WriteLine("Bad line '" + line + "'; the form is: " + form);
            }
        }
    }

    /// <summary>
    /// Builds the scene, runs the first frame, then does what the start-up script did.
    /// </summary>
    public static void Start()
    {
        Scene.Build();
        EngineLoop.Step(FRAME);
        GameAnalytics.ApplicationStart();
        GameAnalytics.LogNewGame(new GameStartPrefs());
        GameManager.Instance.Init();
    }

    public static void Run(string line)
    {
        if (line.Length == 0)
        {
            return;
        }
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "wait":
                Wait(Number(rest));
                break;
            case "hold":
                string[] args = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                KeyCode[] keys = args[0].Split('+').Select(Key).ToArray();
                float seconds = Number(args[1]);
                foreach (KeyCode key in keys)
                {
                    EngineLoop.Hold(key, true);
                }
                Wait(seconds);
                foreach (KeyCode key in keys)
                {
                    EngineLoop.Hold(key, false);
                }
                EngineLoop.Step(FRAME);
                break;
            case "scroll":
                EngineLoop.Scroll(Number(rest));
                EngineLoop.Step(FRAME);
                break;
            case "click":
                Click(rest);
                EngineLoop.Step(FRAME);
                break;
            case "mouse":
                string[] mouse = rest.Split(' ', 2);
                GameObject target = GameObject.Find(mouse[1].Trim());
                if (target == null)
                {
                    Console.WriteLine("No object named " + mouse[1].Trim());
                    break;
                }
                target.SendMessage("OnMouse" + char.ToUpper(mouse[0][0]) + mouse[0].Substring(1), SendMessageOptions.DontRequireReceiver);
                EngineLoop.Step(FRAME);
                break;
            case "screen":
                Screen();
                break;
            default:
                EngineLoop.Press(Key(words[0]));
                EngineLoop.Step(FRAME);
                break;
        }
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    /// <summary>
    /// Runs frames at the pace a player runs them, so the real clock keeps up with the frames.
    /// </summary>
    static void Wait(float seconds)
    {
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        for (float t = 0; t < seconds - 0.0001f; t += FRAME)
        {
            EngineLoop.Step(FRAME);
            int ahead = (int)((t + FRAME) * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0)
            {
                System.Threading.Thread.Sleep(ahead);
            }
        }
    }

    static void Click(string label)
    {
        foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            if (!button.interactable || !Shows(button, label, true))
            {
                continue;
            }
            Text text = button.GetComponentInChildren<Text>();
            TextMeshProUGUI tmp = button.GetComponentInChildren<TextMeshProUGUI>();
            if (button.name == label || (text != null && text.text.StartsWith(label)) || (tmp != null && tmp.text.StartsWith(label)))
            {
                button.onClick.Invoke();
                return;
            }
        }
        Console.WriteLine("No button " + label);
    }

    /// <summary>
    /// A text shows when it has any, and no canvas group above it is faded out; a button can be
    /// clicked when no canvas group above it is locked.
    /// </summary>
    static bool Shows(Behaviour element, string value, bool clickable = false)
    {
        if (!element.enabled || string.IsNullOrEmpty(value))
        {
            return false;
        }
        for (Transform t = element.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && (clickable ? !group.interactable : group.alpha <= 0))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The stand-in for the screen: the texts that show, then where each persistent object is.
    /// </summary>
    static void Screen()
    {
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => Shows(t, t.text)))
        {
            Console.WriteLine(text.name + ": " + text.text);
        }
        foreach (TextMeshProUGUI text in UnityEngine.Object.FindObjectsOfType<TextMeshProUGUI>().Where(t => Shows(t, t.text)))
        {
            Console.WriteLine(text.name + ": " + text.text);
        }
        foreach (PersistentObject persistent in UnityEngine.Object.FindObjectsOfType<PersistentObject>())
        {
            Vector3 p = persistent.transform.position;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.0}, {2:0.0})", persistent.name, p.x, p.z));
        }
    }
}
