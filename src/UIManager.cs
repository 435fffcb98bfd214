using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's UI panels and HUD.
/// </summary>
public class UIManager : Manager<UIManager>
{
    public GameObject hud;
    public InteractionPrompt interactionPrompt;
    public UILog log;
    public AlertDialogue alert;
    public Edgedar edgedar;
    public Canvas mapCanvas;
    public StationUI stationScreen;
    public SurveyPanel surveyPanel;
    public CrewMessagePanel crewMessagePanel;
    public Dictionary<Commodity, Sprite> commoditySprites = new Dictionary<Commodity, Sprite>();

    /// <summary>
    /// Setting a message shows it on the crew message panel for its duration.
    /// </summary>
    public static CrewMessage CrewMessage
    {
        set { Instance.crewMessagePanel.Show(value); }
    }

    public static bool ShowHUD
    {
        get { return Instance.hud.activeSelf; }
        set { Instance.hud.SetActive(value); }
    }

    public static void OpenModal(ModalDialogue m)
    {
        m.Open();
    }

    public static void CloseModal(ModalDialogue m)
    {
        m.Close();
    }

    /// <summary>
    /// Null for a commodity with no sprite set.
    /// </summary>
    public static Sprite GetCommoditySprite(Commodity c)
    {
        Sprite sprite;
        Instance.commoditySprites.TryGetValue(c, out sprite);
        return sprite;
    }
}
