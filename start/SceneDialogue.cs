using System.Collections.Generic;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hails and conversations: the neutral alien ship ahead of the player, the conversation
/// manager's actors and database, the dialogue panel on the HUD and the commodity indicator.
/// </summary>
public static partial class Scene
{
    /// <summary>
    /// The neutral alien ship a little ahead of the player ship.
    /// </summary>
    public static Ship AlienShip;

    static partial void BuildDialogue()
    {
        AlienShip = MakeShip("Alien Ship", HomeSector.transform, TeamId.ALIEN, new Vector3(0, 0, -60),
            typeof(CommandModule), typeof(ReactorModule), typeof(EngineModule), typeof(ArmorModule),
            typeof(CargoModule), typeof(EngineModule), typeof(ArmorModule));
        AlienShip.gameObject.AddComponent<AlienInteractable>().shipName = "Quiet Tide";
        SavePrefab(AlienShip.gameObject);

        ConversationManager conversations = RootOf<ConversationManager>();
        conversations.conversationDatabase = Resources.Load<DialogueDatabase>("Dialogue/Conversations");
        conversations.actorTeams = new Dictionary<ActorId, TeamId> { { ActorId.ALIEN, TeamId.ALIEN }, { ActorId.STATION, TeamId.STATION } };
        conversations.defaultActors = new Dictionary<TeamId, ActorId> { { TeamId.ALIEN, ActorId.ALIEN }, { TeamId.STATION, ActorId.STATION } };
        conversations.dialoguePanel = DialoguePanel();

        CommodityDelta delta = UI<CommodityDelta>("Commodity Delta", Prefabs);
        delta.icon = UI<Image>("Commodity Icon", delta.transform, 30, 30);
        delta.text = UI<TextMeshProUGUI>("Commodity Amount", delta.transform);
        delta.positive = new Color(0.4f, 1f, 0.4f, 1f);
        delta.negative = new Color(1f, 0.4f, 0.4f, 1f);
        RootOf<InteractionManager>().commodityDeltaPrefab = delta;
    }

    /// <summary>
    /// The panel starts closed: the conversation opens it, and its close fade hides it again.
    /// </summary>
    static DialoguePanel DialoguePanel()
    {
        GameObject go = UI("Dialogue Panel", Hud, 800, 400);
        go.AddComponent<ModalDialogue>();
        DialoguePanel panel = go.AddComponent<DialoguePanel>();
        panel.backFader = UI<CanvasFader>("Dialogue Back", go.transform, 1920, 1080);
        panel.backFader.GetComponent<CanvasGroup>().alpha = 0;
        panel.dialogueTitle = UI<TextMeshProUGUI>("Dialogue Title", go.transform, 700);
        panel.resourceContainer = UI("Dialogue Resources", go.transform, 700).GetComponent<RectTransform>();

        panel.uiControls = DialogueControls(go.transform, "", "NPC Line");
        go.SetActive(false);
        return panel;
    }

    /// <summary>
    /// The controls the dialogue and survey panels share: the teletyped NPC line, the continue
    /// button wired to its OnClick, and the response menu with its button prefab.
    /// </summary>
    static DialogueUIControls DialogueControls(Transform panel, string prefix, string line)
    {
        Teletype teletype = UI<TextMeshProUGUI>(line, panel, 700, 120).gameObject.AddComponent<Teletype>();
        teletype.caretColor = Color.white;
        DialogueContinueButton next = UI<DialogueContinueButton>(prefix + "Continue", panel);
        next.gameObject.AddComponent<Button>().onClick.AddListener(next.OnClick);
        UI<TextMeshProUGUI>(prefix + "Continue Label", next.transform).text = "Continue";

        DialogueResponseButton response = UI<DialogueResponseButton>(prefix + "Response Button", Prefabs, 700);
        response.gameObject.AddComponent<Button>();
        response.gameObject.AddComponent<ResponseClick>();
        response.buttonLabel = UI<TextMeshProUGUI>(prefix + "Response Label", response.transform, 700);

        return new DialogueUIControls
        {
            npcSubtitles = new DialogueSubtitle { teletype = teletype, continueButton = next },
            responseMenu = new DialogueResponseMenu
            {
                responseButtonPrefab = response,
                responseContainer = UI<CanvasFader>(prefix + "Responses", panel, 700, 200),
            },
        };
    }

    /// <summary>
    /// The response button prefab's onClick call to its OnClick, as the prefab keeps it: every
    /// copy gets it when it wakes.
    /// </summary>
    public class ResponseClick : MonoBehaviour
    {
        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(GetComponent<DialogueResponseButton>().OnClick);
        }
    }
}
