/*
 * A Dialogue System UI for a modal conversation panel. It hands its alert, dialogue and root
 * controls to the base class, and clears interaction resources before each continue or response.
 * On first open it registers the panel as a modal with UIManager, saves the GameManager context
 * and switches the context to MODAL_DIALOG. Closing happens in three steps: Close reports the
 * conversation complete, ClosePlanel undoes the modal, sound and backdrop, and CloseComplete
 * deactivates the object and restores the saved context.
 */
using UnityEngine;
using UnityEngine.UI;
using PixelCrushers.DialogueSystem;
using TMPro;
using PixelCrushers.DialogueSystem.UnityGUI;

public class DialoguePanel : AbstractDialogueUI {

    public AlertControls alertControls = new AlertControls();
    public TextMeshProUGUI dialogueTitle;
    public UnityUIRoot uiRoot;
    public DialogueUIControls uiControls;
    public CanvasFader backFader;

    public AudioClip openSound;
    public AudioClip continueSound;
    public AudioClip closeSound;

    public RectTransform resourceContainer;
    private GameManager.GameContext previousContext;

    /// <summary>
    /// Guards Open so that repeated calls do not reopen the modal or overwrite previousContext with
    /// MODAL_DIALOG, which CloseComplete would then restore instead of the real prior context.
    /// </summary>
    [System.NonSerialized]
    private bool panelOpen = false;

    public override AbstractUIAlertControls Alert { get { return alertControls; } }
    public override AbstractDialogueUIControls Dialogue { get { return uiControls; } }
    public override AbstractUIQTEControls QTEs { get { return null; } }
    public override AbstractUIRoot UIRoot { get { return uiRoot; } }

    private ModalDialogue modal;
    public ModalDialogue ModalDialogue
    {
        get
        {
            // The component is looked up on first use and then cached.
            if (modal == null)
            {
                modal = GetComponent<ModalDialogue>();
            }
            return modal;
        }
    }
    private Animator animator;
    private CanvasGroup canvasGroup;

    public override void Start()
    {
        base.Start();

        canvasGroup = GetComponent<CanvasGroup>();
        animator = GetComponent<Animator>();
    }


    public override void OnContinue()
    {
        InteractionManager.ClearResources();
        base.OnContinue();
    }

    /// <summary>
    /// As in OnContinue, resources are cleared before the base handles the response, so anything
    /// shown for the next line is not wiped.
    /// </summary>
    public override void OnClick(object data)
    {
        InteractionManager.ClearResources();
        base.OnClick(data);
    }

    public override void Open()
    {
        base.Open();

        if (!panelOpen)
        {
            UIManager.OpenModal(ModalDialogue);
            previousContext = GameManager.Context;
            GameManager.Context = GameManager.GameContext.MODAL_DIALOG;
            SoundManager.PlayUI(UISound.OPEN_SURVEY);
            backFader.Visible = true;

            // The continue button starts transparent, with its CanvasGroup non-interactable, until
            // ShowContinueButton enables it.
            uiControls.npcSubtitles.continueButton.GetComponent<CanvasFader>().Alpha = 0;
            uiControls.npcSubtitles.continueButton.GetComponent<CanvasGroup>().interactable = false;
            panelOpen = true;
        }
    }

    public override void Close()
    {
        // Close does not hide the panel itself; ClosePlanel and CloseComplete do that work.
        ConversationManager.ConversationComplete();
    }

    public void ClosePlanel()
    {
        UIManager.CloseModal(ModalDialogue);
        SoundManager.PlayUI(UISound.CLOSE_SURVEY);
        backFader.Visible = false;
        // Resetting the flag lets the next Open register the modal and save the context again.
        panelOpen = false;
    }

    public void CloseComplete()
    {
        gameObject.SetActive(false);
        GameManager.Context = previousContext;
    }

    public override void ShowResponses(Subtitle subtitle, Response[] responses, float timeout)
    {
        base.ShowResponses(subtitle, responses, timeout);
    }

    public override void ShowContinueButton(Subtitle subtitle)
    {
        base.ShowContinueButton(subtitle);
        // This CanvasGroup flag, cleared in Open, is separate from Button.interactable, so it is
        // set here alongside the base call.
        uiControls.npcSubtitles.continueButton.GetComponent<CanvasGroup>().interactable = true;
    }

    public override void HideContinueButton(Subtitle subtitle)
    {
        base.HideContinueButton(subtitle);
        uiControls.npcSubtitles.continueButton.GetComponent<CanvasGroup>().interactable = false;
    }
}
