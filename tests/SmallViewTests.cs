/*
 * Exercises small views and helpers in a scene built by TestScene.Build, where no game server
 * answers. Each test opens one object, drives it through Program.Run, TestScene.Click or its own
 * methods, and checks fields, active states or the Show dump.
 */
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

        // Each ChangePanel call swaps which of the two panels is active, so two calls restore the
        // start.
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
        // The Vector3 is applied as the icon's local scale.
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

        // Progress is clamped to maxProgress: setting 15 with a maximum of 10 reads back 10, and 4
        // stays 4.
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
        TestScene.Run("open", "Box");
        // At y -1.5 the box survives a tick, and at -2.5 it is destroyed. The == null check uses
        // Unity's overload, which is true for destroyed objects.
        TestScene.Run("move", "Box", "0", "-1.5", "0");
        TestScene.Run("tick", "0.1");
        Assert.False(Scene.Objects["Box"] == null);

        TestScene.Run("move", "Box", "0", "-2.5", "0");
        TestScene.Run("tick", "0.1");
        Assert.True(Scene.Objects["Box"] == null);
    }

    [Fact]
    public void LoopListShowsTheTestEntries()
    {
        TestScene.Build();
        TestScene.Run("open", "ButtonsElement");

        ButtonElement[] rows = Scene.Get<ButtonsElement>().GetComponentsInChildren<ButtonElement>();
        Assert.Equal(new[] { "Play", "Shop", "Quit" }, System.Array.ConvertAll(rows, r => r.text.text));
        // Rows stack downward by the first row's layouHeight, so the third sits two heights below
        // zero.
        Assert.Equal(-2 * rows[0].layouHeight, rows[2].transform.localPosition.y);
    }

    [Fact]
    public void PulseScalesTheElementByItsCurve()
    {
        TestScene.Build();
        TestScene.Run("open", "PulseElementController");
        // Before StartPulse the dump holds only the name line.
        Assert.Equal("PulseElementController", TestScene.Show("PulseElementController").Trim());

        TestScene.Click("PulseElementController", "StartPulse");
        TestScene.Run("tick", "0.1");
        string grown = TestScene.Show("PulseElementController");
        // After 0.1 of pulsing the scale is expected between 1.1 and 1.5.
        Assert.Matches(@"^PulseElementController: scale 1\.[1-5]", grown);

        // Stopping freezes the scale: a further tick leaves the dump unchanged.
        TestScene.Click("PulseElementController", "StopPulse");
        TestScene.Run("tick", "0.2");
        Assert.Equal(grown, TestScene.Show("PulseElementController"));
    }

    [Fact]
    public void SupportMessageChecksTheEmailAndText()
    {
        TestScene.Build();
        SupportWindow support = TestScene.Open<SupportWindow>();
        support.emailInput.text = "not-an-email";
        support.input.text = "Help";
        support.SendMessage();
        // Under Build the label shows the raw key. After Start the same check shows readable text.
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
        // Text that is only spaces sends nothing. No message appears and the email stays in its
        // field.
        support.input.text = "   ";
        support.SendMessage();
        Assert.False(message.activeSelf);
        Assert.Equal("player@mail.example", support.emailInput.text);
    }
}
