/*
 * Drives an image's fill amount from a value and maximum pair each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusBar : MonoBehaviour
{
	public Image fill;
	public float value;
	public float maxValue;

	public Color Color
	{
		get
		{
			return fill.color;
		}
		set
		{
			fill.color = value;
		}
	}
	void Update()
	{
		float v = 0.0f;
		// A zero or negative maximum leaves the bar empty instead of dividing by it; 30 of 120
		// gives 0.25.
		if(maxValue > 0.0f)
		{
			v = value / maxValue;
		}
		fill.fillAmount = v;
	}
}
