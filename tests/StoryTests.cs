/*
 * Drives the game's story and tutorial flows through TestScene and checks the results in two
 * places: in the text that TestScene.Show prints for a window, and in the server's player JSON.
 * The User and Reported helpers read that JSON directly. Reload makes the client connect again, so
 * that edits a test writes into the JSON take effect before the flow starts. Each test first calls
 * TestScene.Start. It then clicks through the steps in the order the flow expects, because each
 * assertion depends on the step before it.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class StoryTests
{
    /// <summary>
    /// The server's live "user" node. Writes through it change the server's state, which the client
    /// sees only after Reload.
    /// </summary>
    private static JsonNode User
    {
        get { return TestScene.Server.Player["user"]; }
    }

    /// <summary>
    /// True when the player's "tutorials" array has an entry with this id. The tests use it to
    /// check whether a tutorial goal has been sent to the server.
    /// </summary>
    private static bool Reported(int id)
    {
        return TestScene.Server.Player["tutorials"].AsArray().Any(t => (int)t["id"] == id);
    }

    // The player loads again after the test changed the server's state.
    private static void Reload()
    {
        // Settle runs right after the reconnect so that the reloaded state is in place before the
        // next step reads it.
        ServerController.Instance.ConnectPhase2();
        Program.Settle();
    }

    [Fact]
    public void StorylineAnswerAppliesAndShowsItsRewards()
    {
        EngineHost.ResourcesPath = null;
        TestScene.Start();
        // StartStep has to run before the message and answers are shown.
        TestScene.Open<StorylineController>();
        TestScene.Click("StorylineController", "StartStep");
        string shown = TestScene.Show("StorylineController");
        Assert.Contains("messageText: Bandits raid the villages.", shown);
        Assert.Contains("Answer1/buttonText1: Pay them", shown);

        TestScene.Click("StorylineController", "ButtonAnswer", "0");
        shown = TestScene.Show("StorylineController");
        Assert.Contains("messageText: The bandits flee.", shown);
        // Only one reward card is shown. The server's gold rises by the same 300: 5300 here
        // against 5558 after collecting 558 taxes in TaxesTests, so the seed starts at 5000.
        Assert.Contains("rewardCards0/resText: +300 gold", shown);
        Assert.DoesNotContain("rewardCards1", shown);
        Assert.Equal(5300, (int)User["gold"]);

        TestScene.Click("StorylineController", "EndStep");
        Assert.False(Interface.Instance.StorylineController.activeSelf);
        Assert.False(Player.isStorylineWait);
    }

    [Fact]
    public void LastStepShowsTheEndWindowInThePlayersLanguage()
    {
        EngineHost.ResourcesPath = null;
        TestScene.Start();
        // The step is changed on the server and the client reloads, so the storyline opens on this
        // later step instead of the first one.
        User["storyline_step"] = 3;
        Reload();
        TestScene.Open<StorylineController>();
        // Setting the language index alone doesn't redraw anything; OnLanguageChange must run
        // before StartStep so that the message comes out in German.
        MainController.CurrentLanguage = 2;
        ServerController.OnLanguageChange();
        TestScene.Click("StorylineController", "StartStep");
        Assert.Contains("messageText: Ein König bietet ein Bündnis an.", TestScene.Show("StorylineController"));

        TestScene.Click("StorylineController", "ButtonAnswer", "1");
        // After answering the last step, the window shows nothing but its end window. The Replace
        // makes the check pass whatever the platform's line endings are.
        Assert.Equal("StorylineController\nStorylineController/storyEndWindow\n", TestScene.Show("StorylineController").Replace("\r", ""));
        Assert.Equal(400, (int)User["magic_dust"]);
        TestScene.Click("StorylineController", "CloseWindow");
        Assert.False(Interface.Instance.StorylineController.activeSelf);
    }

    [Fact]
    public void GuidedTutorialReportsItsGoalAndPaysItsReward()
    {
        TestScene.Start();
        Assert.Contains("tutorName: Open a team slot", TestScene.Show("TutorialButton"));
        TestScene.Open<HeroPanel>();
        TestScene.Click("AdditionalTutor", "startTutor");
        // The arrow follows the goal. It starts at the card list, and after the third card (index
        // 2) is pressed it moves to the buy button.
        Assert.Equal("CardRoot", AdditionalTutor.Instance.arrowController.curTransform.parent.name);
        HeroPanel.Instance.CardList[2].Press();
        Assert.Equal("BuyButton", AdditionalTutor.Instance.arrowController.curTransform.parent.name);

        TestScene.Click("SlotWindow", "Buy");
        // Buying the slot reports the goal to the server, and the tutorial button switches to its
        // reward state.
        Assert.True(Reported(1070));
        Assert.Contains("tutorType: Reward", TestScene.Show("TutorialButton"));

        // Pressing startTutor while a reward is waiting pays the reward, plays six flying coins
        // and moves the button on to the next goal.
        TestScene.Click("AdditionalTutor", "startTutor");
        Assert.Equal(4300, (int)User["gold"]);
        Assert.Equal(6, AdditionalTutor.Instance.coinsContainer.childCount);
        Assert.Contains("tutorName: Collect taxes", TestScene.Show("TutorialButton"));

        TestScene.Click("KingMoneyTutor", "SetData", "Gold!");
        Assert.Equal("Gold!", Scene.Get<KingMoneyTutor>().MyText.text);
    }

    [Fact]
    public void CollectTaxGoalWaitsForCollectedTaxes()
    {
        TestScene.Start();
        // Removing the first entry of "adv_tutorial" makes the tax goal the current one. Setting
        // the last collect back to the register time leaves stored taxes to collect.
        TestScene.Server.Player["adv_tutorial"].AsArray().RemoveAt(0);
        User["last_tax_time"] = (int)User["register_time"];
        Reload();
        TestScene.Click("AdditionalTutor", "startTutor");
        Assert.Contains("panelText: Open the treasury", TestScene.Show("AdditionalTutor/panel"));
        TestScene.Click("AdditionalTutor", "closeBlackWindow");
        Interface.Instance.transform.Find("TaxesButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal("CollectButton", AdditionalTutor.Instance.arrowController.curTransform.parent.name);
        // Opening the window only moves the arrow; the goal hasn't been reported yet.
        Assert.False(Reported(1310));

        TestScene.Click("TaxesWindow", "Collect");
        // The goal is reported only once the taxes are collected and the window is closed.
        TestScene.Click("Interface", "CloseTaxesWindow");
        Assert.True(Reported(1310));
        Assert.Contains("tutorType: Reward", TestScene.Show("TutorialButton"));
    }

    [Fact]
    public void Train1TutorialPointsAtItsOwnTargets()
    {
        TestScene.Start();
        // Each RemoveAt(0) drops the current first goal, so after two of them the training goal
        // comes first.
        TestScene.Server.Player["adv_tutorial"].AsArray().RemoveAt(0);
        TestScene.Server.Player["adv_tutorial"].AsArray().RemoveAt(0);
        Reload();
        TestScene.Click("AdditionalTutor", "startTutor");
        Assert.Contains("panelText: Choose a hero and start a training.", TestScene.Show("AdditionalTutor/panel"));
        TestScene.Click("AdditionalTutor", "closeBlackWindow");
        Assert.Equal("TrainButton", AdditionalTutor.Instance.arrowController.curTransform.parent.name);
        // At the button's left the arrow is turned a quarter to point right at it.
        Assert.Equal(90f, AdditionalTutor.Instance.arrowController.curTransform.eulerAngles.z);
        // Pressing the train button moves the arrow on to the first training slot.
        TestScene.Click("Interface/TrainButton", "onClick");
        Assert.Equal("TrainingButton1", AdditionalTutor.Instance.arrowController.curTransform.parent.name);
    }

    [Fact]
    public void FirstRunTutorialStartsForANewPlayerAndWalksItsSteps()
    {
        TestScene.Start();
        // A fresh account starts the first-run tutorial. It turns the world music down to 0.25 and
        // hides the guided-tutorial name.
        TestScene.SwitchAccount();
        TutorialController tutorial = TutorialController.Instance;
        Assert.True(TutorialController.InProgress);
        Assert.Equal(0.25f, tutorial.WorldMusic.volume);
        Assert.Contains("AllTutorial/TutorialWindow1", TestScene.Show("TutorialController"));
        Assert.DoesNotContain("tutorName", TestScene.Show("TutorialButton"));

        TestScene.Click("TutorialController", "FinishStep", "1");
        Transform panel = ManagePanel.Instance.transform;
        // Step 1 brings the manage panel to the front, as the last sibling, and step 2 sends it
        // back to the bottom.
        Assert.Equal(panel.parent.childCount - 1, panel.GetSiblingIndex());
        TestScene.Click("TutorialController", "FinishStep", "2");
        Assert.Equal(0, panel.GetSiblingIndex());
        TestScene.Click("TutorialController", "FinishStep", "3");
        Assert.NotEqual(Vector3.zero, MapController.Instance.MapRoot.localPosition);
        TestScene.Click("TutorialController", "BeginStep", "6");
        // Beginning step 6 pauses the heroes' fight, and finishing it lets them go on.
        Assert.True(FightController.Instance.HeroesPaused);
        TestScene.Click("TutorialController", "FinishStep", "6");
        Assert.False(FightController.Instance.HeroesPaused);

        TestScene.Click("TutorialController", "FinishStep", "20");
        Assert.True(Interface.Instance.LeagueListWindow.activeSelf);
        TestScene.Click("TutorialController", "BeginStep", "31");
        Assert.False(Interface.Instance.LeagueListWindow.activeSelf);
        // Step 31 finishes only with the first building already built. The test marks it as built,
        // and the tutorial then jumps on to step 33.
        TestScene.Open<BuildingsWindow>().panel.cardList[0].isAlreadyConstructed = true;
        TestScene.Click("TutorialController", "FinishStep", "31");
        Assert.Equal(33, TutorialController.Step);

        TestScene.Click("TutorialController", "FinishStep", "33");
        Assert.False(TutorialController.InProgress);
        Assert.True(MapController.Instance.MapScroll.enabled);
        Assert.Equal(0.5f, tutorial.WorldMusic.volume);
        // Finishing step 33 gives back map scrolling and full music volume and removes the
        // tutorial's objects. The Reload below checks that the tutorial doesn't start again.
        Assert.True(tutorial.AllTutorial == null);

        Reload();
        Assert.False(TutorialController.InProgress);
        Assert.Equal(0.5f, tutorial.WorldMusic.volume);
    }

    [Fact]
    public void BuildingTutorialWalksItsStepsAndGoesOnToTheSlot()
    {
        TestScene.Start();
        TestScene.Open<HeroPanel>();
        // Each MakeStep does the current step's action for the player. The first selects the first
        // hero card, and the fourth opens the slot window.
        TestScene.Click("BuildingTutorial", "StartTutor", "1000");
        Assert.Contains("bg/text: Choose a hero", TestScene.Show("BuildingTutorial"));
        Assert.False(BuildingTutorial.THIS.IsPassRaycasts);

        TestScene.Click("BuildingTutorial", "MakeStep");
        Assert.Same(HeroPanel.Instance.CardList[0], HeroPanel.Instance.SelectedCard);
        TestScene.Click("BuildingTutorial", "MakeStep");
        TestScene.Click("BuildingTutorial", "MakeStep");
        Assert.Contains("bg/text: Open the slot", TestScene.Show("BuildingTutorial"));

        TestScene.Click("BuildingTutorial", "MakeStep");
        Assert.True(Interface.Instance.SlotWindow.activeSelf);
        // The last step buys the slot (3 team slots), reports 1001, hides the dimmed background
        // and lets raycasts through again.
        TestScene.Click("BuildingTutorial", "MakeStep");
        Assert.Equal(3, (int)User["team_slots"]);
        Assert.True(Reported(1001));
        Assert.False(BuildingTutorial.THIS.bg.activeSelf);
        Assert.True(BuildingTutorial.THIS.IsPassRaycasts);
    }
}
