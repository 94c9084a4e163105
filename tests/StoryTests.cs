using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

public class StoryTests
{
    private static JsonNode User
    {
        get { return TestScene.Server.Player["user"]; }
    }

    private static void Click(params string[] words)
    {
        Program.Run(new[] { "click" }.Concat(words).ToArray());
        Program.Settle();
    }

    private static bool Reported(int id)
    {
        return TestScene.Server.Player["tutorials"].AsArray().Any(t => (int)t["id"] == id);
    }

    // The player loads again after the test changed the server's state.
    private static void Reload()
    {
        ServerController.Instance.ConnectPhase2();
        Program.Settle();
    }

    [Fact]
    public void StorylineAnswerAppliesAndShowsItsRewards()
    {
        EngineHost.ResourcesPath = null;
        TestScene.Start();
        TestScene.Open<StorylineController>();
        Click("StorylineController", "StartStep");
        string shown = TestScene.Show("StorylineController");
        Assert.Contains("messageText: Bandits raid the villages.", shown);
        Assert.Contains("Answer1/buttonText1: Pay them", shown);

        Click("StorylineController", "ButtonAnswer", "0");
        shown = TestScene.Show("StorylineController");
        Assert.Contains("messageText: The bandits flee.", shown);
        Assert.Contains("rewardCards0/resText: +300 gold", shown);
        Assert.DoesNotContain("rewardCards1", shown);
        Assert.Equal(5300, (int)User["gold"]);

        Click("StorylineController", "EndStep");
        Assert.False(Interface.Instance.StorylineController.activeSelf);
        Assert.False(Player.isStorylineWait);
    }

    [Fact]
    public void LastStepShowsTheEndWindowInThePlayersLanguage()
    {
        EngineHost.ResourcesPath = null;
        TestScene.Start();
        User["storyline_step"] = 3;
        Reload();
        TestScene.Open<StorylineController>();
        MainController.CurrentLanguage = 2;
        ServerController.OnLanguageChange();
        Click("StorylineController", "StartStep");
        Assert.Contains("messageText: Ein König bietet ein Bündnis an.", TestScene.Show("StorylineController"));

        Click("StorylineController", "ButtonAnswer", "1");
        Assert.Equal("StorylineController\nStorylineController/storyEndWindow\n", TestScene.Show("StorylineController").Replace("\r", ""));
        Assert.Equal(400, (int)User["magic_dust"]);
        Click("StorylineController", "CloseWindow");
        Assert.False(Interface.Instance.StorylineController.activeSelf);
    }

    [Fact]
    public void GuidedTutorialReportsItsGoalAndPaysItsReward()
    {
        TestScene.Start();
        Assert.Contains("tutorName: Open a team slot", TestScene.Show("TutorialButton"));
        TestScene.Open<HeroPanel>();
        Click("AdditionalTutor", "startTutor");
        Assert.Equal("CardRoot", AdditionalTutor.Instance.arrowController.curTransform.parent.name);
        HeroPanel.Instance.CardList[2].Press();
        Assert.Equal("BuyButton", AdditionalTutor.Instance.arrowController.curTransform.parent.name);

        Click("SlotWindow", "Buy");
        Click("AdditionalTutor", "updateTutorial");
        Assert.True(Reported(1070));
        Assert.Contains("tutorType: Reward", TestScene.Show("TutorialButton"));

        Click("AdditionalTutor", "startTutor");
        Assert.Equal(4300, (int)User["gold"]);
        Assert.Equal(6, AdditionalTutor.Instance.coinsContainer.childCount);
        Assert.Contains("tutorName: Collect taxes", TestScene.Show("TutorialButton"));

        Click("KingMoneyTutor", "SetData", "Gold!");
        Assert.Equal("Gold!", Scene.Get<KingMoneyTutor>().MyText.text);
    }

    [Fact]
    public void CollectTaxGoalWaitsForCollectedTaxes()
    {
        TestScene.Start();
        TestScene.Server.Player["adv_tutorial"].AsArray().RemoveAt(0);
        User["last_tax_time"] = (int)User["register_time"];
        Reload();
        Click("AdditionalTutor", "startTutor");
        Assert.Contains("panelText: Open the treasury", TestScene.Show("AdditionalTutor/panel"));
        Click("AdditionalTutor", "closeBlackWindow");
        Interface.Instance.transform.Find("TaxesButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.Equal("CollectButton", AdditionalTutor.Instance.arrowController.curTransform.parent.name);
        Assert.False(Reported(1310));

        Click("TaxesWindow", "Collect");
        Click("Interface", "CloseTaxesWindow");
        Assert.True(Reported(1310));
        Assert.Contains("tutorType: Reward", TestScene.Show("TutorialButton"));
    }

    [Fact]
    public void FirstRunTutorialStartsForANewPlayerAndWalksItsSteps()
    {
        TestScene.Start();
        User["tutorial_done"] = false;
        Reload();
        TutorialController tutorial = TutorialController.Instance;
        Assert.True(TutorialController.InProgress);
        Assert.Equal(0.25f, tutorial.WorldMusic.volume);
        Assert.Contains("AllTutorial/TutorialWindow1", TestScene.Show("TutorialController"));
        Assert.DoesNotContain("tutorName", TestScene.Show("TutorialButton"));

        Click("TutorialController", "FinishStep", "1");
        Transform panel = ManagePanel.Instance.transform;
        Assert.Equal(panel.parent.childCount - 1, panel.GetSiblingIndex());
        Click("TutorialController", "FinishStep", "2");
        Assert.Equal(0, panel.GetSiblingIndex());
        Click("TutorialController", "FinishStep", "3");
        Assert.NotEqual(Vector3.zero, MapController.Instance.MapRoot.localPosition);
        Click("TutorialController", "BeginStep", "6");
        Assert.True(FightController.Instance.HeroesPaused);
        Click("TutorialController", "FinishStep", "6");
        Assert.False(FightController.Instance.HeroesPaused);

        Click("TutorialController", "FinishStep", "20");
        Assert.True(Interface.Instance.LeagueListWindow.activeSelf);
        Click("TutorialController", "BeginStep", "31");
        Assert.False(Interface.Instance.LeagueListWindow.activeSelf);
        TestScene.Open<BuildingsWindow>().panel.cardList[0].isAlreadyConstructed = true;
        Click("TutorialController", "FinishStep", "31");
        Assert.Equal(33, TutorialController.Step);

        Click("TutorialController", "FinishStep", "33");
        Assert.False(TutorialController.InProgress);
        Assert.True(MapController.Instance.MapScroll.enabled);
        Assert.Equal(0.5f, tutorial.WorldMusic.volume);
        Assert.True(tutorial.AllTutorial == null);
    }

    [Fact]
    public void BuildingTutorialWalksItsStepsAndGoesOnToTheSlot()
    {
        TestScene.Start();
        TestScene.Open<HeroPanel>();
        Click("BuildingTutorial", "StartTutor", "1000");
        Assert.Contains("bg/text: Choose a hero", TestScene.Show("BuildingTutorial"));
        Assert.False(BuildingTutorial.THIS.IsPassRaycasts);

        Click("BuildingTutorial", "MakeStep");
        Assert.Same(HeroPanel.Instance.CardList[0], HeroPanel.Instance.SelectedCard);
        Click("BuildingTutorial", "MakeStep");
        Click("BuildingTutorial", "MakeStep");
        Assert.Contains("bg/text: Open the slot", TestScene.Show("BuildingTutorial"));

        Click("BuildingTutorial", "MakeStep");
        Assert.True(Interface.Instance.SlotWindow.activeSelf);
        Click("BuildingTutorial", "MakeStep");
        Assert.Equal(3, (int)User["team_slots"]);
        Assert.True(Reported(1001));
        Assert.False(BuildingTutorial.THIS.bg.activeSelf);
        Assert.True(BuildingTutorial.THIS.IsPassRaycasts);
    }
}
