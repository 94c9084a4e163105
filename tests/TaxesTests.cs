/*
 * Checks tax collection, island travel and task rewards by driving windows through TestScene and
 * reading the gold the server stores. Tax income comes in periods: each period pays a smaller
 * share of the full hourly rate, and once a collect is made, no other is allowed for an hour. Time
 * moves by the server's AdvanceTime, by TestScene ticks, or by the real time that passes while
 * frames run. Server calls made without a click are followed by Program.Settle, so that their
 * answer is applied before the checks.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class TaxesTests
{
    private static int Gold
    {
        get { return (int)TestScene.Server.Player["user"]["gold"]; }
    }

    /// <summary>
    /// The seed's taxes were last collected two hours ago: 310 an hour, 558 stored.
    /// </summary>
    [Fact]
    public void CollectPaysTheStoredGoldWithCoinsAndSound()
    {
        TestScene.Start();
        TaxesWindow window = TestScene.Open<TaxesWindow>();
        // Settle lets the window's tax request come back before the total is read.
        Program.Settle();
        // Worked number: 310 for the first hour at 100 % plus 248 for the second at 80 % gives
        // 558.
        Assert.Contains("TaxesWindow/GoldTotal: 558", TestScene.Show("TaxesWindow"));

        TestScene.Run("click", "TaxesWindow", "Collect");
        Assert.Equal(5558, Gold);
        Assert.Contains("GoldLabel: 5558", TestScene.Show("StatusPanel"));
        Assert.Contains("GoldTotal: 0", TestScene.Show("TaxesWindow"));
        Assert.Equal("TaxCollect", SoundController.Instance.Source.lastOneShot.name);
        Assert.Equal(6, window.coinsContainer.GetComponentsInChildren<ObjectFlyController>().Length);
        // The six coins are removed once one second has passed.
        EngineHost.Tick(1);
        Assert.Empty(window.coinsContainer.GetComponentsInChildren<ObjectFlyController>());

        // A second collect straight away pays nothing and shows no message.
        TestScene.Run("click", "TaxesWindow", "Collect");
        Assert.Equal(5558, Gold);
        Assert.False(Interface.Instance.MessageWindow.activeSelf);
    }

    /// <summary>
    /// Periods of 1 h at 100 %, 1 h at 80 %, 2 h at 60 % ...; no collect within an hour of the last.
    /// </summary>
    [Fact]
    public void TaxesFollowThePeriodsAndTheCooldown()
    {
        TestScene.Start();
        TaxesWindow window = TestScene.Open<TaxesWindow>();
        Program.Settle();
        // Two hours in, the index is 2: the 60 % period, 0.6 × 310 = 186 an hour. That period
        // lasts 2 h, so about 7200 s are left.
        Assert.Equal(2, MainController.TaxPeriodIndex);
        Assert.Equal(186f, MainController.TaxesPerHour);
        Assert.Equal(310f, MainController.TaxesPerHourBest);
        Assert.InRange(MainController.SecondsToNextPeriod, 7190, 7200);
        Assert.Equal(window.Color3, window.IncomeProgress.Fill.color);

        TestScene.Run("click", "TaxesWindow", "Collect");
        Assert.Equal(0, MainController.TaxPeriodIndex);
        Assert.Equal(310f, MainController.TaxesPerHour);
        // Collecting starts again at period 0, at the full 310 an hour for 3600 s.
        Assert.InRange(MainController.SecondsToNextPeriod, 3590, 3600);

        TestScene.Server.AdvanceTime(1800);
        TestScene.Run("click", "TaxesWindow", "CheckServerTax");
        // Half an hour at 310 an hour gives 155, which is half of an hour's income. The one-hour
        // cooldown still has 30 minutes to run.
        Assert.Equal(155f, MainController.CurrentTaxesAmount);
        Assert.InRange(MainController.TaxesProgress, 0.49f, 0.51f);
        Assert.False(MainController.Instance.IsCanCollect());
        Assert.Matches("CollectDisabled/ButtonTimerLabel: 00:(29:5.|30:00)", TestScene.Show("TaxesWindow"));
        TestScene.Run("click", "TaxesWindow", "Collect");
        Assert.Equal(5558, Gold);

        // Asking the server directly during the cooldown pays nothing, and the server's refusal
        // shows in the message window.
        ServerController.Instance.CollectTaxes();
        Program.Settle();
        Assert.Equal(5558, Gold);
        Assert.Contains("Taxes cannot be collected yet.", TestScene.Show("Interface/MessageWindow"));

        TestScene.Server.AdvanceTime(100000);
        TestScene.Run("click", "TaxesWindow", "CheckServerTax");
        // By index 7 the rate has fallen to zero, so the stored amount stays at 1798 however much
        // more time passes.
        Assert.Equal(7, MainController.TaxPeriodIndex);
        Assert.Equal(0f, MainController.TaxesPerHour);
        Assert.Equal(1798f, MainController.CurrentTaxesAmount);
        TestScene.Run("click", "TaxesWindow", "Collect");
        Assert.Equal(5558 + 1798, Gold);
    }

    [Fact]
    public void TickMovesTheServersClockToo()
    {
        TestScene.Start();
        TestScene.Run("open", "TaxesWindow");
        TestScene.Click("TaxesWindow", "Collect");
        // Ticking 3601 s moves the server's clock as well, so one full hour at 310 is stored.
        TestScene.Run("tick", "3601");
        Assert.Contains("TaxesWindow/GoldTotal: 310", TestScene.Show("TaxesWindow"));
        // The server's clock also runs on in real time while the frames run: a few gold more.
        TestScene.Click("TaxesWindow", "Collect");
        Assert.InRange(Gold, 5558 + 310, 5558 + 330);
    }

    [Fact]
    public void GoOnAnIslandCardTravelsThere()
    {
        TestScene.Start();
        IslandList list = TestScene.Open<IslandList>();
        Program.Settle();
        string shown = TestScene.Show("IslandList");
        // The cards are told apart by the label that follows each name; Replace makes the newline
        // check work whatever the line endings are.
        Assert.Contains("IslandCard(Clone)/NameLabel: Green Isle\nIslandList/SlideObject/IslandCard(Clone)/ProgressLabel: 2/4", shown.Replace("\r", ""));
        Assert.Contains("IslandCard(Clone)/NameLabel: Stone Isle\nIslandList/SlideObject/IslandCard(Clone)/ProgressLabel: 0/3", shown.Replace("\r", ""));
        Assert.Equal(2, list.CardList.Count);
        // The second island's icon uses the disabled material.
        Assert.Same(Interface.Instance.DisabledMaterial, ((IslandCard)list.CardList[1]).Icon.material);
        int updates = 0;
        ServerController.OnMapUpdated += () => updates++;
        Assert.Contains("MapRoot/City1", TestScene.Show("MapController"));

        EngineHost.Tick(1);
        // A press in the same frame as a scroll doesn't travel, so no map update is counted.
        list.OnScroll(Vector2.zero);
        Program.Run(new[] { "point", "IslandList/SlideObject/IslandCard(Clone)#2/Go" });
        TestScene.Run("click", "IslandList", "OnPress");
        Assert.Equal(0, updates);

        EngineHost.Tick(1);
        // "#2" picks the second card's Go button; one tick later the same press travels.
        TestScene.Run("point", "IslandList/SlideObject/IslandCard(Clone)#2/Go");
        TestScene.Run("click", "IslandList", "OnPress");
        Assert.Equal(2, (int)TestScene.Server.Player["user"]["island_id"]);
        Assert.Equal(2, Player.Instance.GetCurrentIsland());
        Assert.Equal(1, updates);
        Assert.Contains("MapRoot/City5", TestScene.Show("MapController"));
        Assert.DoesNotContain("MapRoot/City1", TestScene.Show("MapController"));

        // After switching accounts the map shows the first island's cities again.
        TestScene.SwitchAccount();
        Assert.Contains("MapRoot/City1", TestScene.Show("MapController"));
        Assert.DoesNotContain("MapRoot/City5", TestScene.Show("MapController"));
    }

    [Fact]
    public void ADoneTaskPaysItsRewardOnce()
    {
        TestScene.Start();
        TaskList list = TestScene.Open<TaskList>();
        Program.Settle();
        string shown = TestScene.Show("TaskList");
        Assert.Contains("TaskCard(Clone)/TaskName: Conqueror", shown);
        Assert.Contains("TaskCard(Clone)/CollectButton", shown);
        Assert.Contains("ProgressPanel/ProgressNow: 1/5", shown);

        TestScene.Run("click", "TaskList/SlideObject/TaskCard(Clone)", "Collect");
        // Collecting the done task takes gold from 5000 to 5400 and removes the task's card.
        Assert.Equal(5400, Gold);
        Assert.Contains("GoldLabel: 5400", TestScene.Show("StatusPanel"));
        Assert.Equal(2, list.CardList.Count);
        Assert.DoesNotContain("Conqueror", TestScene.Show("TaskList"));

        // Asking the server directly for task 501's reward changes no gold and shows the server's
        // error in the message window.
        ServerController.Instance.CollectTaskReward(501);
        Program.Settle();
        Assert.Equal(5400, Gold);
        Assert.Contains("This task does not exist.", TestScene.Show("Interface/MessageWindow"));
    }
}
