/*
 * Runs the docked-station interface. OpenStation opens its modal, repairs the player ship and
 * parks it at the shipbuilder, saving its pose, scale and constraints. CloseStation undoes all of
 * that once the departure and engine checks pass. The command, research and shipyard screens are
 * swapped by assigning CurrentArea, which closes the old screen and opens the new one through a
 * real-time coroutine that also sets the area title. CloseStation must follow a successful
 * OpenStation, because it reads back the proxy object that OpenStation creates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//  The station interface
public class StationUI : MonoBehaviour
{
	public TextMeshProUGUI areaTitle;
	public RectTransform panel;
	public StationScreen defaultArea;
	public CommandScreen command;
	public ResearchScreen research;
	public ShipyardScreen shipyard;

	public UIButton commandButton;
	public UIButton researchButton;
	public UIButton shipyardButton;
	public UIButton leaveButton;

	/// <summary>
	/// Screen currently shown; assign through CurrentArea so the old one is closed and the title
	/// updated.
	/// </summary>
	private StationScreen _currentArea;
	private ModalDialogue _modal;
	private Animator animator;
	private CanvasGroup canvasGroup;
	/// <summary>
	/// Empty proxy object holding the ship's pre-docking position and rotation, with its
	/// constraints on a Rigidbody; created in OpenStation and destroyed in CloseStation.
	/// </summary>
	private GameObject playerLastPosition;
	private float playerShipScale;

	public ModalDialogue ModalDialogue
	{
		get
		{
			if(_modal == null)
			{
				_modal = GetComponent<ModalDialogue>();
			}
			return _modal;
		}
	}

	public StationScreen CurrentArea
	{
		get
		{
			return _currentArea;
		}
		set
		{
			// The title stays blank until DelayedAreaOpen actually opens the new area. Example:
			// switching from research to shipyard closes research now and opens shipyard after 0.4
			// s of real time. Opening from nothing uses zero delay, so Open runs before
			// StartCoroutine returns. Assigning null just closes the current screen.
			areaTitle.text = "";

			if(_currentArea != null)
			{
				_currentArea.Close();
				_currentArea = value;
				if(_currentArea != null)
				{
					StartCoroutine(DelayedAreaOpen(_currentArea, 0.4f));
				}
			}
			else
			{
				_currentArea = value;
				if(_currentArea != null)
				{
					StartCoroutine(DelayedAreaOpen(_currentArea, 0.0f));
				}
			}
		}
	}

	public delegate bool DepartureCheck();
	/// <summary>
	/// If set and returning false, CloseStation returns early and the player stays docked.
	/// </summary>
	public DepartureCheck departureCheck = null;	// can block closeup departure if player still needs to do something

	void Awake()
	{
		animator = GetComponent<Animator>();
		areaTitle.text = "";
	}

	public void CommanderAttract()
	{
		// The commander button inside the command screen always pulses; the command tab only
		// pulses when that screen isn't already showing.
		command.commanderButton.AttractMode = true;
		if(CurrentArea != command)
		{
			commandButton.AttractMode = true;
		}
	}

	public void OpenStation()
	{
		Debug.Log("opening station");
		GameManager.Context = GameManager.GameContext.STATION;

		UIManager.OpenModal(ModalDialogue);

		Shipbuilder.IsGridActive = true;
		panel.gameObject.SetActive(true);

		SoundManager.PlayUI(UISound.OPEN_STATION);

		if(Player.PlayerShip == null)
		{
			Debug.LogError("Player has no ship");
		}
		else
		{
			Player.PlayerShip.RepairFully();

			//	store player ship position and then move it to the shipbuilding position
			playerShipScale = Player.PlayerShip.Scale;
			// Scale is forced to 1 for the shipbuilder view; the saved value is put back in
			// CloseStation.
			Player.PlayerShip.Scale = 1.0f;

			playerLastPosition = new GameObject();
			playerLastPosition.name = "Player Station Proxy";
			playerLastPosition.transform.position = Player.PlayerShip.transform.position;
			playerLastPosition.transform.rotation = Player.PlayerShip.transform.rotation;
			// The proxy's Rigidbody exists only to carry the ship's constraint flags until
			// CloseStation copies them back.
			Rigidbody r = playerLastPosition.AddComponent<Rigidbody>();
			r.constraints = Player.PlayerShip.Rigid.constraints;
			r.useGravity = false;

			Player.PlayerShip.transform.position = Shipbuilder.Instance.transform.position;
			Player.PlayerShip.transform.rotation = Shipbuilder.Instance.transform.rotation;
			// Freezing every axis keeps physics from moving the ship off the build position.
			Player.PlayerShip.Rigid.constraints = RigidbodyConstraints.FreezeAll;

			//	update station screens
			shipyard.Ship = Player.PlayerShip;
		}
	}

	public void CloseStation()
	{
		// Both checks run before the modal is closed, so a blocked or engineless departure leaves
		// the station fully open.
		if(departureCheck!=null && departureCheck() == false)
		{
			return;
		}

		//	can't leave without engines
		if(Player.PlayerShip.Engines.ModuleCount < 1)
		{
			UIManager.Instance.alert.ShowAlert("Launching from base without engines violates a number of Starcom regulations.\n\nAlso the laws of physics.", "Station Notice");
			return;
		}

		UIManager.CloseModal(ModalDialogue);

		//	stop UI for ship building
		SoundManager.PlayUI(UISound.CLOSE_STATION);
		Shipbuilder.IsGridActive = false;

		if(CurrentArea != null)
		{
			// Assigning null closes the current screen and blanks the title without opening
			// another.
			CurrentArea = null;
		}

		//	restore player ship position
		Player.PlayerShip.Scale = playerShipScale;
		Player.PlayerShip.transform.position = playerLastPosition.transform.position;
		Player.PlayerShip.transform.rotation = playerLastPosition.transform.rotation;
		Player.PlayerShip.Rigid.constraints = playerLastPosition.GetComponent<Rigidbody>().constraints;
		GameManager.Context = GameManager.GameContext.IN_GAME;
		// The proxy is only needed until its values are copied back above.
		Destroy(playerLastPosition);
	}

	//	station screens

	public void OpenCommand()
	{
		CurrentArea = command;
	}

	public void OpenResearch()
	{
		CurrentArea = research;
	}

	public void OpenShipyard()
	{
		CurrentArea = shipyard;
		// Snaps the ship back to the shipbuilder's rotation each time the shipyard opens.
		Player.PlayerShip.transform.rotation = Shipbuilder.Instance.transform.rotation;
	}

	public void OpenComplete()
	{
		// Does nothing when no default screen is assigned, leaving whatever is shown.
		if(defaultArea!=null)
		{
			CurrentArea = defaultArea;
		}
	}

	/// <summary>
	/// Uses realtimeSinceStartup so the delay still runs when timeScale is 0; the screen is made
	/// active before the wait but Open runs after it, unless another area has replaced it by then.
	/// </summary>
	private IEnumerator DelayedAreaOpen(StationScreen area, float delay)
	{
		area.gameObject.SetActive(true);
		float startTime = Time.realtimeSinceStartup;
		while(Time.realtimeSinceStartup < startTime + delay)
		{
			yield return null;
		}
		if(area != _currentArea)
		{
			yield break;
		}
		areaTitle.text = area.areaName;
		area.Open();
	}
}
