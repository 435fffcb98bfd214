/*
 * Drives the conversation system as a player would: a hail, or
 * ConversationManager.OpenConversation, opens the dialogue panel, and Program.Run issues commands
 * such as "click <label>" to pick its buttons. Panel is the manager's dialogue panel, Responses
 * gathers the labels of every response button in the scene, and HailAlien brings the player next
 * to the alien ship and issues the X command. Checks cover game context, subtitle and title text,
 * commodity changes with their delta labels, dispositions, mission conversation priority,
 * visit-dependent lines and InteractionManager's flag, value and mission functions.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DialogueTests
{
    static DialoguePanel Panel
    {
        get { return ConversationManager.Instance.dialoguePanel; }
    }

    static string[] Responses()
    {
        // Labels come in whatever order FindObjectsOfType gives, so callers test membership with
        // Contains, not positions.
        return UnityEngine.Object.FindObjectsOfType<DialogueResponseButton>().Select(b => b.buttonLabel.text).ToArray();
    }

    static void HailAlien()
    {
        // The player is placed 30 units behind the alien ship along z. A 0.1 s tick passes before
        // the X command, so the game has seen the ships this close.
        Scene.PlayerShip.transform.position = Scene.AlienShip.transform.position + new Vector3(0, 0, -30);
        Game.Run(0.1f);
        Program.Run("X");
    }

    [Fact]
    public void AHailOpensTheConversationAndAResponseGives()
    {
        Game.Start();
        HailAlien();
        Assert.Equal(GameManager.GameContext.MODAL_DIALOG, GameManager.Context);
        Assert.Equal("Channel Open", Panel.dialogueTitle.text);
        Assert.StartsWith("Unknown vessel", Panel.uiControls.npcSubtitles.teletype.Text);

        // The titanium count is taken before the three clicks, so the check measures exactly the
        // 20 the reply grants, and the panel's delta label must read "+20 Titanium".
        int titanium = Scene.PlayerShip.Commodities.GetCurrent(Commodity.TITANIUM);
        Program.Run("click Continue");
        Program.Run("click I am Commander of the Wayfarer.");
        Program.Run("click Continue");
        Assert.Equal(titanium + 20, Scene.PlayerShip.Commodities.GetCurrent(Commodity.TITANIUM));
        Assert.Equal("+20 Titanium", Panel.resourceContainer.GetComponentInChildren<CommodityDelta>().text.text);

        Program.Run("click Continue");
        // After the last click the game runs for a second so the panel can close. Then the context
        // must be back to IN_GAME.
        Game.Run(1);
        Assert.False(Panel.gameObject.activeSelf);
        Assert.Equal(GameManager.GameContext.IN_GAME, GameManager.Context);
    }

    [Fact]
    public void ATeamBelowItsMinimumHailDispositionIgnoresTheHail()
    {
        Game.Start();
        // Setting the disposition one below the alien team's minHailDisposition is the smallest
        // shortfall that makes the hail fail. The prompt then reports it and no modal opens.
        TeamManager.SetDisposition(TeamId.ALIEN, TeamId.PLAYER, TeamManager.GetTeam(TeamId.ALIEN).minHailDisposition - 1);
        HailAlien();
        Assert.Equal("Our hail was ignored", Scene.Ui.interactionPrompt.action.text);
        Assert.Equal(GameManager.GameContext.IN_GAME, GameManager.Context);
        Assert.False(Panel.gameObject.activeSelf);
    }

    [Fact]
    public void TheHighestPriorityMissionConversationIsUsed()
    {
        Game.Start();
        MissionConversation urgent = new MissionConversation { actorId = ActorId.ALIEN, priority = 5, conversationId = "Station Channel", mission = MissionManager.GetMission("FirstContact") };
        // An actor with no team talks all the same.
        MissionConversation stray = new MissionConversation { actorId = ActorId.NONE, priority = 1, conversationId = "Veil Trader", mission = MissionManager.GetMission("FirstContact") };
        // The registrations are removed in finally, so a failed assertion cannot leave these
        // mission conversations in ConversationManager for later tests.
        ConversationManager.AddMissionConversation(urgent);
        ConversationManager.AddMissionConversation(stray);
        try
        {
            ConversationManager.OpenConversation(ActorId.ALIEN);
            // The priority-5 entry makes the alien open "Station Channel" instead of its usual
            // talk, whose subtitle begins "Home Station".
            Assert.StartsWith("Home Station", Panel.uiControls.npcSubtitles.teletype.Text);
            ConversationManager.OpenConversation(ActorId.NONE);
            Assert.StartsWith("Unknown vessel", Panel.uiControls.npcSubtitles.teletype.Text);
        }
        finally
        {
            ConversationManager.RemoveMissionConversation(urgent);
            ConversationManager.RemoveMissionConversation(stray);
        }
    }

    [Fact]
    public void SetDispositionAppliesTheDifference()
    {
        Game.Start();
        ConversationManager.OpenConversation(ActorId.STATION);
        TeamManager.SetDisposition(TeamId.STATION, TeamId.PLAYER, 20);
        // The disposition starts at 20. Ending at exactly 50, not 20 + 50 = 70, shows the call
        // moves the disposition to the given value by adding the difference of 30.
        ConversationManager.Instance.SetDisposition(50);
        Assert.Equal(50f, TeamManager.GetDisposition(TeamId.STATION, TeamId.PLAYER));
        Assert.Equal(50.0, ConversationManager.Instance.GetDisposition());
    }

    [Fact]
    public void LuaFunctionsWithoutAnInteractionOrWithAnUnknownMissionOnlyLog()
    {
        Game.Start();
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured, and restored in finally, so messages written while no
        // conversation is open can be checked once the writer is back.
        Console.SetOut(log);
        try
        {
            InteractionManager lua = InteractionManager.Instance;
            lua.SetFlag("seen");
            lua.SetValue("count", 3);
            // With no interaction open, SetFlag and SetValue store nothing, so the flag reads
            // false and the value 0. An unknown mission reports its state as "ERROR".
            Assert.False(lua.GetFlag("seen"));
            Assert.Equal(0.0, lua.GetValue("count"));
            lua.ActivateMission("NoSuchMission");
            lua.CompleteMission("NoSuchMission");
            lua.SetMissionFlag("NoSuchMission", "flag");
            Assert.False(lua.GetMissionFlag("NoSuchMission", "flag"));
            Assert.Equal("ERROR", lua.GetMissionState("NoSuchMission"));
        }
        finally
        {
            Console.SetOut(stdout);
        }
        Assert.Contains("Error: Cannot set flag without interaction", log.ToString());
        Assert.Contains("Error: No current interaction", log.ToString());
        Assert.Contains("Warning: No such mission: NoSuchMission", log.ToString());
    }

    [Fact]
    public void TheFirstVisitSeesNoVisitsAndTheNextSeesOne()
    {
        Game.Start();
        ConversationManager.OpenConversation(ActorId.ALIEN);
        Program.Run("click Continue");
        Assert.Contains("I am Commander of the Wayfarer. Can you spare some titanium?", Responses());
        // Farewell, Continue and a second of run time close the first conversation. The next
        // opening must then offer the line meant for a repeat visit.
        Program.Run("click Farewell.");
        Program.Run("click Continue");
        Game.Run(1);

        ConversationManager.OpenConversation(ActorId.ALIEN);
        Program.Run("click Continue");
        Assert.Contains("It's Commander again. Any titanium to spare?", Responses());
    }

    [Fact]
    public void AResponseKeepsWhatItsNextLineTakes()
    {
        Game.Start();
        // Gold is set to exactly 10, so a trade of 10 gold must leave 0, and the panel's delta
        // label must read "-10 Gold".
        Scene.PlayerShip.Commodities.SetCurrent(Commodity.GOLD, 10);
        HailAlien();
        Program.Run("click Continue");
        Program.Run("click Trade 10 gold");
        Game.Run(0.1f);
        Assert.Equal(0, Scene.PlayerShip.Commodities.GetCurrent(Commodity.GOLD));
        Assert.Equal("-10 Gold", Panel.resourceContainer.GetComponentInChildren<CommodityDelta>().text.text);
    }

    [Fact]
    public void AFlagSetTwiceIsGoneAfterOneClear()
    {
        Game.Start();
        ConversationManager.OpenConversation(ActorId.ALIEN);
        InteractionManager lua = InteractionManager.Instance;
        // Setting the flag twice does not count up: one ClearFlag is enough for GetFlag to return
        // false.
        lua.SetFlag("met");
        lua.SetFlag("met");
        lua.ClearFlag("met");
        Assert.False(lua.GetFlag("met"));
    }
}
