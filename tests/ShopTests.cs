/*
 * Checks the shops, the training window and the team slot purchase against the test server's
 * stored player. Actions go through Program.Run or TestScene.Click, and results are read from the
 * on-screen message, from the server's user record through User, and from log output captured by
 * Logged. A purchase that needs a store is expected to end in a PaymentDeclined message with
 * nothing spent.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Returns null while the message window is hidden, so an old label text is never mistaken for
    /// a new message.
    /// </summary>
    private static string Message()
    {
        return Interface.Instance.MessageWindow.activeSelf ? Interface.Instance.MessageLabel.text : null;
    }

    private static int User(string key)
    {
        return (int)TestScene.Server.Player["user"][key];
    }

    /// <summary>
    /// Collects every log message written while run executes, then removes the handler.
    /// </summary>
    private static List<string> Logged(System.Action run)
    {
        List<string> log = new List<string>();
        Application.LogCallback add = (text, stack, type) => log.Add(text);
        Application.logMessageReceived += add;
        run();
        Application.logMessageReceived -= add;
        return log;
    }

    [Fact]
    public void PackRowsShowTwoPacksAndTheUnpaidBuyIsTold()
    {
        TestScene.Start();

        // The "2" argument loads the pack lists. The tests then read the first row's two cards and
        // the second row.
        Program.Run(new[] { "click", "GoldPacks", "Load", "2" });
        Program.Run(new[] { "open", "CrystalPacks" });
        Program.Run(new[] { "click", "CrystalPacks", "Load", "2" });
        // The first pack's 30 hours of the best tax outgrow its 5000 gold; the second keeps its 12000.
        ResourcePanel gold = (ResourcePanel)Scene.Objects["GoldPacks"].GetComponent<MemberList>().CardList[0];
        Assert.True(30 * MainController.TaxesPerHourBest > 5000);
        Assert.Equal(((int)(30 * MainController.TaxesPerHourBest)).ToString(), gold.Card1.AmountLabel.text);
        Assert.Equal("12000", gold.Card2.AmountLabel.text);
        Assert.Equal("$9.99", ((ResourcePanel)gold.List.CardList[1]).Card2.PriceLabel.text);
        Assert.Contains("CrystalPacks/SlideObject/ResourcePanel(Clone)/Card2/AmountLabel: 120", TestScene.Show("CrystalPacks"));

        // Only one card glows at a time. Pressing the second row's Card2 turns the first card's
        // glow alpha to 0 and moves the target color to the new card.
        gold.Card1.Press();
        EngineHost.Tick(1);
        Assert.Equal(gold.Card1.TargetColor, gold.Card1.Glow.color);
        TestScene.Click("GoldPacks/SlideObject/ResourcePanel(Clone)#2/Card2", "Press");
        EngineHost.Tick(1);
        Assert.Equal(0f, gold.Card1.Glow.color.a);
        Assert.Equal(gold.Card1.TargetColor, ((ResourcePanel)gold.List.CardList[1]).Card2.Glow.color);
        // Outside a mobile platform, PressBuy only logs this line.
        Assert.Contains("Need mobile platform to buy", Logged(gold.Card1.PressBuy));

        // The declined test purchase leaves the server's gold at 5000.
        TestScene.Click("TestBuyButton", "TestBuy");
        Assert.Equal("The purchase failed (PaymentDeclined)", Message());
        Assert.Equal(5000, User("gold"));

        // With three gold packs the second row shows no second card.
        string cache = Directory.CreateTempSubdirectory("game-cache").FullName;
        string served = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "GameServerData", "StaticData.json"));
        File.WriteAllText(Path.Combine(cache, "StaticData.json"), served.Replace("\"static_version\":\"3\"", "\"static_version\":\"9\"").Replace("\"type\":1,\"gold\":80000", "\"type\":4,\"gold\":80000"));
        TestScene.Start(cache);
        TestScene.Click("GoldPacks", "Load", "2");
        Assert.False(((ResourcePanel)Scene.Objects["GoldPacks"].GetComponent<MemberList>().CardList[1]).Card2.gameObject.activeSelf);
    }

    [Fact]
    public void QuestShopSellsPointsAndVideoWaitsForItsCooldown()
    {
        TestScene.Start();

        QuestShop shop = TestScene.Open<QuestShop>();
        Assert.Equal("10", shop.PointCard.PriceLabel.text);
        Assert.Equal("20", shop.PointCard.CountLabel.text);
        TestScene.Click("QuestShop/PointCard", "Press");
        // The point card costs 10 crystals for 20 points, so crystals go from 120 to 110 and quest
        // points end at 35.
        Assert.Equal(110, User("crystals"));
        Assert.Equal(35, User("quest_points"));

        // ShowVideo first only logs that ads are unsupported. The second call, made with the last
        // watch set 3600 before server time, shows the no-video message.
        Assert.Contains("Video Ads is not supported at this platform", Logged(shop.ShowVideo));
        Player.Instance.MyData.lastWatchVideoTime = OnlineBuffer.ServerTime - 3600;
        shop.ShowVideo();
        Assert.Equal("No video is available now. Come back later.", Message());
    }

    [Fact]
    public void TrainingButtonsTrainTheSelectedHero()
    {
        TestScene.Start();
        Program.Run(new[] { "open", "Inventory" });
        TrainingWindow window = TestScene.Open<TrainingWindow>();
        TrainingButton[] buttons = window.GetComponentsInChildren<TrainingButton>();
        Assert.Equal("Speed", buttons[3].NameLabel.text);

        // Selecting button 1 after button 0 returns button 0 to the normal sprite, so at most one
        // button shows as selected.
        buttons[0].Select();
        buttons[1].Select();
        buttons[2].SetDisabled();
        Assert.Same(window.NormalButton, buttons[0].GetComponent<UnityEngine.UI.Button>().image.sprite);
        Assert.Same(window.SelectedButton, buttons[1].GetComponent<UnityEngine.UI.Button>().image.sprite);
        Assert.Same(window.DisabledButton, buttons[2].GetComponent<UnityEngine.UI.Button>().image.sprite);

        // Training through TrainingButton2 costs 200 gold (5000 to 4800) and records training 2
        // for the first hero.
        TestScene.Click("TrainingWindow/TrainingButton2", "Train");
        Assert.Equal(4800, User("gold"));
        Assert.Equal(Player.Instance.AllHeroes[0].HeroID, (int)TestScene.Server.Player["trainings"][0]["hero_id"]);
        Assert.Equal(2, (int)TestScene.Server.Player["trainings"][0]["training_id"]);

        // One crystal (120 to 119) brings training points to 70.
        TestScene.Click("TrainingPointCard", "Press");
        Assert.Equal(119, User("crystals"));
        Assert.Equal(70, User("training_points"));
    }

    /// <summary>
    /// Any locked card offers the slot after the open ones, and the panel shows it bought.
    /// </summary>
    [Fact]
    public void TeamSlotIsBoughtForItsGold()
    {
        const string Locked = "HeroPanel/CardRoot/HeroCardBotomPanel(Clone)#4";
        TestScene.Start();
        TestScene.Open<HeroPanel>();
        SlotWindow window = Scene.Get<SlotWindow>();
        // The first purchase costs 1000: gold goes from 5000 to 4000, slots from 2 to 3, the
        // window closes and card 2 becomes an empty slot.
        TestScene.Click(Locked, "Press");
        Assert.Equal("1000", window.PriceLabel.text);

        TestScene.Click("SlotWindow", "Buy");
        Assert.Equal(4000, User("gold"));
        Assert.Equal(3, User("team_slots"));
        Assert.False(window.gameObject.activeSelf);
        Assert.Equal(HeroCard.EmptySlot, HeroPanel.Instance.CardList[2].SlotType);

        // The next slot costs 2500, leaving 1500.
        TestScene.Click(Locked, "Press");
        Assert.Equal("2500", window.PriceLabel.text);
        TestScene.Click("SlotWindow", "Buy");
        Assert.Equal(1500, User("gold"));
    }

    [Fact]
    public void ShortfallIsToldAndNothingIsSpent()
    {
        TestScene.Start();
        SlotWindow slot = Scene.Get<SlotWindow>();
        // With slot 6 set, Buy shows a message and spends no gold.
        slot.SetSlotInfo(6);
        slot.gameObject.SetActive(true);
        TestScene.Click("SlotWindow", "Buy");
        Assert.Equal("You need 5000 gold", Message());

        // The server is given 7 crystals and ConnectPhase2 reloads the player. The 10-crystal
        // point card then reports a shortfall of 3.
        TestScene.Server.Player["user"]["crystals"] = 7;
        ServerController.Instance.ConnectPhase2();
        Program.Settle();
        TestScene.Open<QuestShop>();
        TestScene.Click("QuestShop/PointCard", "Press");
        Assert.Equal("You need 3 crystals", Message());
        // Only the client's count is zeroed, so the 1-crystal card reports 1 while the server
        // still holds 7.
        Player.Instance.Crystals = 0;
        TestScene.Click("TrainingPointCard", "Press");
        Assert.Equal("You need 1 crystals", Message());

        // Every refused purchase left the server's values as they were.
        Assert.Equal(5000, User("gold"));
        Assert.Equal(7, User("crystals"));
        Assert.Equal(2, User("team_slots"));
    }

    [Fact]
    public void SpecialOfferCountsDownOpensAndGoesToBilling()
    {
        TestScene.Start();
        EngineHost.Tick(2);

        Stock stock = Scene.Get<Stock>();
        Assert.True(stock.StockButton.activeSelf);
        // Two days left of the seed's offer: the hours count the days.
        Assert.Matches(@"^47:59:5\d$", stock.buttonText.text);
        Assert.NotEmpty(InventoryItems.Instance.CardList);

        Assert.False(Interface.Instance.SharesWindow.activeSelf);
        TestScene.Click("Stock", "OpenShares");
        Assert.True(Interface.Instance.SharesWindow.activeSelf);
        Assert.True(Interface.Instance.SharesHeroPanel.activeSelf);

        // The declined offer purchase keeps the offer available.
        TestScene.Click("Stock", "BuyStock");
        Assert.Equal("The purchase failed (PaymentDeclined)", Message());
        Assert.True(OnlineBuffer.StockAvaliable);
    }
}
