/*
 * Reveals the assigned text over real time. Each frame the typed part is wrapped in the normal
 * color, the next character in caretColor and the rest in a nearly transparent color. The result
 * is written to whichever of a legacy Text or TextMeshPro component Awake found.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//  shows text a few characters at a time, with a highlighted 'caret'
public class Teletype : MonoBehaviour
{
	public Color caretColor;
	public float charactersPerSecond = 60.0f;

	private string _content;
	private Text text;
	private TextMeshProUGUI tmpText;
	private Color normalColor;

	public string Text
	{
		get
		{
			return _content;
		}
		set
		{
			_content = value;
			if(text != null)
			{
				text.text = "";
			}
			if(tmpText != null)
			{
				tmpText.text = "";
			}
			// Resetting the timer restarts the reveal from the first character.
			timer = 0.0f;
		}
	}

	private float timer = 0.0f;

	void Awake()
	{
		text = GetComponent<Text>();
		if(text != null)
		{
			text.supportRichText = true;
			normalColor = text.color;
		}
		else
		{
			tmpText = GetComponent<TextMeshProUGUI>();
			normalColor = tmpText.color;
			tmpText.richText = true;
		}
	}

	void Update()
	{
		if(string.IsNullOrEmpty(_content)) return;
		
		timer += Time.unscaledDeltaTime;
		// Example: "Hello" at 60 characters per second after 0.05 s gives n = 3, so "Hel" shows as
		// normal, "l" as the caret and "o" hidden. Once n reaches the length, the plain text is
		// shown with no tags.
		int n = (int)(timer*charactersPerSecond);
		string str = _content;
		if(n < _content.Length)
		{
			str = "<color=#" + ColorUtility.ToHtmlStringRGBA(normalColor) + ">" + _content.Substring(0, n) + "</color>";
		}
		string end = "";
		if(n < _content.Length)
		{
			end = "<color=#" + ColorUtility.ToHtmlStringRGBA(caretColor) + ">" + _content.Substring(n, 1) + "</color>";
		}
		string rest = "";
		if(n+1 < _content.Length)
		{
			// The hidden remainder still takes up space, so line wrapping doesn't change as
			// characters appear.
			rest = "<color=#00000001>" + _content.Substring(n+1) + "</color>";
		}
		if(text != null) text.text = str + end + rest;
		if(tmpText != null) tmpText.text = str + end + rest;
	}
}
