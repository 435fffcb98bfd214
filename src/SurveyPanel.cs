/*
 * Dialogue System UI for survey conversations. On the first Open it makes the panel modal and
 * switches the game context to MODAL_DIALOG. CloseComplete restores the saved context, hides the
 * object and raises OnSurveyClose. Close only releases the modal, plays a sound and fades the
 * backdrop out, so CloseComplete is what finishes the shutdown. Continuing or clicking clears
 * InteractionManager resource locks.
 */
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SurveyPanel : AbstractDialogueUI
{
	public TextMeshProUGUI			dialogueTitle;
	public UnityUIRoot				uiRoot;
	public DialogueUIControls		uiControls;
	public AlertControls			alertControls = new AlertControls();
	public CanvasFader				backFader;

	public Image					anomalyImage;
	public RectTransform 			resourceContainer;

	/// <summary>
	/// Context in force before the survey opened, restored by CloseComplete.
	/// </summary>
	private GameManager.GameContext previousContext;
	private ModalDialogue 			modal;
	private CanvasGroup 			canvasGroup;

	public System.Action			OnSurveyClose;

	public override AbstractUIAlertControls Alert
	{
		get { return alertControls; }
	}

	public override AbstractDialogueUIControls Dialogue
	{
		get { return uiControls; }
	}

	public override AbstractUIQTEControls QTEs
	{
		// No quick-time-event controls are provided.
		get { return null; }
	}

	public override AbstractUIRoot UIRoot
	{
		get { return uiRoot; }
	}

	public ModalDialogue ModalDialogue
	{
		get
		{
			if(modal == null)
			{
				modal = GetComponent<ModalDialogue>();
			}
			return modal;
		}
	}

	/// <summary>
	/// Guards the one-time setup in Open so repeated Open calls during a survey don't overwrite
	/// previousContext with MODAL_DIALOG.
	/// </summary>
	[System.NonSerialized] private bool panelOpen = false;


	public override void Start()
	{
		base.Start();
		// The panel starts hidden once the base setup has run.
		gameObject.SetActive(false);
	}

	public override void OnContinue()
	{
		//  clear any resource locks
		InteractionManager.ClearResources();

		// Locks are cleared before the base class advances the conversation.
		base.OnContinue();
	}

	public override void OnClick(object data)
	{
		base.OnClick(data);

		//  clear any resource locks if leaving
		InteractionManager.ClearResources();
	}

	public override void Open()
	{
		base.Open();

		if(!panelOpen)
		{
			UIManager.OpenModal(ModalDialogue);

			Debug.Log("Dialogue Open...");

			previousContext = GameManager.Context;
			GameManager.Context = GameManager.GameContext.MODAL_DIALOG;

			SoundManager.PlayUI(UISound.OPEN_SURVEY);

			backFader.Visible = true;

			//  dialogue is considered finished when 'continue' button can appear and be clicked
			//  but we don't want that to happen until survey ui is all on screen
			uiControls.npcSubtitles.continueButton.GetComponent<CanvasFader>().Alpha = 0.0f;
			uiControls.npcSubtitles.continueButton.GetComponent<Button>().interactable = false;

			panelOpen = true;
		}
	}

	public override void Close()
	{
		UIManager.CloseModal(ModalDialogue);

		SoundManager.PlayUI(UISound.CLOSE_SURVEY);

		backFader.Visible = false;
	}

	public void CloseComplete()
	{
		gameObject.SetActive(false);
		GameManager.Context = previousContext;
		panelOpen = false;
		// Invoked only after context and panelOpen are reset, so a handler that calls Open again
		// gets the full setup.
		if(OnSurveyClose != null)
		{
			OnSurveyClose();
		}
	}

	public override void ShowResponses(Subtitle subtitle, Response[] responses, float timeout)
	{
		// Only forwards to the base implementation.
		base.ShowResponses(subtitle, responses, timeout);
	}

	private void ClearResources()
	{
	}
}
