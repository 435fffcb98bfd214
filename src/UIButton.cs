/*
 * Wraps a Unity Button and plays a hover sound. While the button is not interactable, its label
 * and background are dimmed by half. In attract mode it pulses an extra image until the button is
 * clicked, then fades that image to black over one second of real time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

//  small UI button component
public class UIButton : MonoBehaviour, IPointerEnterHandler
{
	public TextMeshProUGUI buttonLabel;
	public Image buttonBack;
	//  used to draw attention to the button (such as when player should click it to advance tutorial stage)
	public Image buttonAttract;
	public Color attractColor;

	private Button _button;
	public Button Button
	{
		get
		{
			if(_button == null)
			{
				_button = GetComponent<Button>();
			}
			return _button;
		}
	}

	private Color normalLabelColor;
	private Color normalButtonColor;
	private bool _attractMode;
	public bool AttractMode
	{
		get
		{
			return _attractMode;
		}
		set
		{
			_attractMode = value;
			// Resetting the timer restarts either the pulse or the fade-out from its beginning.
			attractTimer = 0.0f;
		}
	}

	/// <summary>
	/// Starting at 1 puts the fade-out at its end, so the attract image is black before attract
	/// mode is ever used.
	/// </summary>
	private float attractTimer = 1.0f;
	
	public void OnPointerEnter(PointerEventData eventData)
	{
		SoundManager.PlayUI(UISound.BUTTON_HOVER);
	}

	void Awake()
	{
		if(buttonLabel != null)
		{
			normalLabelColor = buttonLabel.color;
		}
		if(buttonBack != null)
		{
			normalButtonColor = buttonBack.color;
		}
		Button.onClick.AddListener(OnClick);
	}

	private void OnClick()
	{
		//	turn off attract mode if it was on
		if(AttractMode)
		{
			AttractMode = false;
		}
	}

	void Update()
	{
		if(Button.interactable)
		{
			if(buttonLabel != null)
			{
				buttonLabel.color = normalLabelColor;
			}

			if(buttonBack != null)
			{
				buttonBack.color = normalButtonColor;
			}

			if(buttonAttract != null)
			{
				if(AttractMode)
				{
					//	pulse on and off
					attractTimer += Time.unscaledDeltaTime;
					// PingPong of time × 1.5 runs from 0 to 1 and back, giving a full pulse about
					// every 1.33 s.
					buttonAttract.color = Color.Lerp(Color.black, attractColor, Mathf.PingPong(attractTimer*1.5f, 1.0f));
				}
				else
				{
					//	fade out
					attractTimer += Time.unscaledDeltaTime;
					buttonAttract.color = Color.Lerp(attractColor, Color.black, attractTimer);
				}
			}
		}
		else 
		{
			if(buttonLabel != null)
			{
				// Disabled state is halfway to transparent; the attract image keeps its last
				// color.
				buttonLabel.color = Color.Lerp(normalLabelColor, Color.clear, 0.5f);
			}

			if(buttonBack != null)
			{
				buttonBack.color = Color.Lerp(normalButtonColor, Color.clear, 0.5f);
			}
		}
	}
}
