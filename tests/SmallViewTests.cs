using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmallViewTests
{
    [Fact]
    public void ChangePanelSwitchesThePanels()
    {
        TestScene.Build();
        TestControll controll = Scene.Get<TestControll>();

        Program.Run(new[] { "click", "TestControll", "ChangePanel" });
        Assert.False(controll.Panel1.activeSelf);
        Assert.True(controll.Panel2.activeSelf);

        Program.Run(new[] { "click", "TestControll", "ChangePanel" });
        Assert.True(controll.Panel1.activeSelf);
        Assert.False(controll.Panel2.activeSelf);
    }

    [Fact]
    public void CardsAndLoaderShowWhatTheyAreGiven()
    {
        TestScene.Build();
        Sprite icon = Sprite.Create(null, new Rect(0, 0, 10, 10), Vector2.zero);

        RewardCard card = TestScene.Open<RewardCard>();
        card.SetInfo("+50 Gold", icon, new Vector3(2, 2, 1));
        Assert.Equal("+50 Gold", card.NameLabel.text);
        Assert.Same(icon, card.Icon.sprite);
        Assert.Equal(2f, card.Icon.transform.localScale.x);
        card.SetVisible(false);
        Assert.False(card.gameObject.activeSelf);

        VKWindow vk = TestScene.Open<VKWindow>();
        vk.Set(icon, "Alice", "42");
        Assert.Equal("Alice", vk.NikName.text);
        Assert.Equal("ID:42", vk.ValueID.text);

        ScreenLoader.Instance.SetActive(true);
        Assert.True(ScreenLoader.Instance.Back.activeSelf);
        ScreenLoader.Instance.SetActive(false);
        Assert.False(ScreenLoader.Instance.Back.activeSelf);

        Achievement achievement = new Achievement(Enums.AchievementType.QuestWin);
        achievement.maxProgress = 10;
        achievement.Progress = 15;
        Assert.Equal(10, achievement.Progress);
        achievement.Progress = 4;
        Assert.Equal(4, achievement.Progress);
    }

    [Fact]
    public void BoxBelowTheFloorIsDestroyed()
    {
        TestScene.Build();
        Box fallen = TestScene.Open<Box>();
        Box standing = new GameObject("Standing").AddComponent<Box>();
        fallen.transform.position = new Vector3(0, -2.5f, 0);
        standing.transform.position = new Vector3(0, -1.5f, 0);

        EngineHost.RunFrame();

        Assert.True(fallen == null);
        Assert.False(standing == null);
    }

    [Fact]
    public void LoopListShowsTheTestEntries()
    {
        TestScene.Build();
        TestScene.Open<test>().list.AddRange(new[] { "Play", "Shop", "Quit" });
        ButtonsElement buttons = Scene.Get<ButtonsElement>();
        buttons.ElementPrefab = TestScene.Prefab<ButtonElement>();

        TestScene.Open<ButtonsElement>();
        EngineHost.RunFrame();

        ButtonElement[] rows = buttons.GetComponentsInChildren<ButtonElement>();
        Assert.Equal(new[] { "Play", "Shop", "Quit" }, System.Array.ConvertAll(rows, r => r.text.text));
        Assert.Equal(-2 * rows[0].layouHeight, rows[2].transform.localPosition.y);
    }

    [Fact]
    public void PulseScalesTheElementByItsCurve()
    {
        TestScene.Build();
        PulseElementController pulse = TestScene.Open<PulseElementController>();
        pulse.speed = 1f;
        pulse.ac = new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.5f, 1.5f), new Keyframe(1, 1));
        EngineHost.RunFrame();

        pulse.StartPulse();
        EngineHost.Tick(0.25f);
        float grown = pulse.transform.localScale.x;
        Assert.InRange(grown, 1.1f, 1.5f);

        pulse.StopPulse();
        EngineHost.Tick(0.2f);
        Assert.Equal(grown, pulse.transform.localScale.x);
    }

    [Fact]
    public void SupportMessageChecksTheEmailAndText()
    {
        TestScene.Build();
        SupportWindow support = TestScene.Open<SupportWindow>();
        support.emailInput.text = "not-an-email";
        support.input.text = "Help";
        support.SendMessage();
        Assert.Equal("Support_ID_Not_Valid", Interface.Instance.MessageLabel.text);

        TestScene.Start();
        support = TestScene.Open<SupportWindow>();
        GameObject message = Interface.Instance.MessageWindow;
        support.emailInput.text = "not-an-email";
        support.input.text = "Help";
        support.SendMessage();
        Assert.Equal("Please enter a valid email address.", Interface.Instance.MessageLabel.text);

        message.SetActive(false);
        support.emailInput.text = "player@mail.example";
        support.input.text = "   ";
        support.SendMessage();
        Assert.False(message.activeSelf);
        Assert.Equal("player@mail.example", support.emailInput.text);
    }
}
