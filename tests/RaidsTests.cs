/*
 * Drives the raid features through TestScene and its server: registering for personal and clan
 * raids, starting fights, the status checks that gate a raid, the timers tied to the personal raid
 * window and the day, stars from power share, the tournament menu labels, and the victory window
 * for each battle type. Most tests act on the scene by object path and command name, then check
 * the server's player record, the OnlineBuffer state or the text dump from TestScene.Show. Result
 * is the shared victory window helper: it closes the window, sets type and reward, and reopens it
 * so the panels are built from the new values.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Status = OnlineBuffer.RaidModel.RaidErrorStatus;

public class RaidsTests
{
    [Fact]
    public void RaidRegistersFightsAndEntersBattle()
    {
        TestScene.Start();
        TestScene.Run("open", "RaidController");
        string card = "RaidController/personalRaid/raidCards0", members = "RaidController/personalRaid/memberContainer";
        Assert.Contains("raidName: Easy raid", TestScene.Show(card));
        // Before registering, the personal card offers the search button.
        Assert.Contains("/startSearchRaidButton", TestScene.Show(card));
        Assert.Contains("playerName: Selene", TestScene.Show(members));
        Assert.Contains("playerName: Hakon", TestScene.Show("RaidController/clanRaid/memberContainer"));

        // Registering with clan flag false stores raid 1 as the server's personal raid and adds
        // Aldric to the members; the card switches to its start button.
        TestScene.Run("click", card, "registerToRaid", "false");
        Assert.Equal(1, (int)TestScene.Server.Player["raids"]["personal"]["raid_id"]);
        Assert.Contains("playerName: Aldric", TestScene.Show(members));
        Assert.Contains("/startRaidButton", TestScene.Show(card));

        // Starting loads three enemies and spends one personal raid point, leaving 2.
        TestScene.Run("click", card, "strartRaid", "false");
        Assert.Equal(3, OnlineBuffer.Instance.EnemyTeam.Count);
        Assert.Equal(2, (int)TestScene.Server.Player["user"]["personalRaidPoints"]);
        // Waves by level: Selene 5, Mira 6, Aldric 7, Torvald 8.
        Assert.Equal(new[] { 3003, 3001, 1001, 3002 }, OnlineBuffer.Instance.RaidsPersonalMembers.Keys);
        // Member 1001, third in key order, is on wave 2, so waves count from 0 in that order.
        Assert.Equal(2, (int)OnlineBuffer.Instance.RaidsPersonalMembers[1001].getUnit(0).RaidWave);

        TestScene.Run("click", members + "/RaidMemberCard(Clone)", "userPressed");
        string users = TestScene.Show("RaidController/usersList");
        // The users list puts Torvald above Selene, which by the levels above is highest level
        // first.
        Assert.True(users.IndexOf("userName: Torvald") < users.IndexOf("userName: Selene"));

        // ToFight enters battle: the battle panel shows and the raid panel hides.
        TestScene.Run("click", "RaidController", "ToFight");
        Assert.True(MainController.InBattle);
        Assert.True(Interface.Instance.BattlePanel.activeSelf);
        Assert.False(Interface.Instance.RaidController.activeSelf);

        // After the fight the other account's panel lists its own raid's members.
        TestScene.SwitchAccount();
        TestScene.Run("open", "RaidController");
        Assert.Contains("playerName: Selene", TestScene.Show(members));
        // Aldric joined only the first account's raid, so the other account's list lacks him.
        Assert.DoesNotContain("playerName: Aldric", TestScene.Show(members));
    }

    [Fact]
    public void RaidStatusFollowsMatesCooldownAndPoints()
    {
        TestScene.Start();
        OnlineBuffer.RaidModel raid = OnlineBuffer.Instance.CurrentPersonalRaid;
        OnlineBuffer.Instance.RaidsPersonalMembers.Clear();
        Assert.Equal(Status.NOT_ENOUGHT_MATES, raid.isCanBePlayedPersonal());
        // Three members make the personal raid ready but are too few for the clan raid.
        for (int i = 0; i < 3; i++)
        {
            OnlineBuffer.Instance.RaidsPersonalMembers[i] = new PersonalRaidUser();
            OnlineBuffer.Instance.RaidsClanMembers[i] = new PersonalRaidUser();
        }
        Assert.Equal(Status.NOT_ENOUGHT_MATES, OnlineBuffer.Instance.CurrentClanRaid.isCanBePlayedClan());
        Assert.Equal(Status.RAID_READY, raid.isCanBePlayedPersonal());
        Player.Instance.MyData.personalRaidPoints = 0;
        // With mates enough, zero personal raid points gives NOT_ENOUGHT_POINTS.
        Assert.Equal(Status.NOT_ENOUGHT_POINTS, raid.isCanBePlayedPersonal());

        // A raid waiting for mates: the personal card shows its timer, the clan card nothing.
        TestScene.Open<RaidController>();
        RaidCard card = Scene.Get<RaidController>().personalRaid.raidCards[0];
        OnlineBuffer.Instance.RaidsPersonalMembers.Clear();
        OnlineBuffer.Instance.RaidsClanMembers.Clear();
        // With the second argument false the card shows its timer; with it true neither the timer
        // nor the start button shows.
        card.setRaidStatus(true, false, true);
        Assert.True(card.raidTimerButton.activeSelf);
        card.setRaidStatus(true, true, true);
        Assert.False(card.raidTimerButton.activeSelf || card.startRaidButton.gameObject.activeSelf);

        // Without a clan the clan panel is covered and the server refuses the clan raid.
        TestScene.Server.Player["clan"]["id"] = 0;
        // ConnectPhase2 runs again so the client picks up clan id 0, and the panel is reopened to
        // rebuild from it.
        ServerController.Instance.ConnectPhase2();
        TestScene.Run("close", "RaidController");
        TestScene.Run("open", "RaidController");
        Assert.True(Scene.Get<RaidController>().clanRaid.clanExistPanel.activeSelf);
        TestScene.Run("click", "RaidController/clanRaid/raidCards0", "registerToRaid", "true");
        Assert.Contains("not in a clan", TestScene.Show("Interface/MessageWindow"));
    }

    [Fact]
    public void RaidTimersEndWithTheirWindowAndTheDay()
    {
        TestScene.Start();
        // 19:26:30 UTC: 04:33:30 to midnight, 03:30 to the next 10-minute personal raid window.
        TestScene.Server.AdvanceTime((69990 - TestScene.Server.Now % 86400 + 86400) % 86400);
        TestScene.Run("open", "RaidController");
        EngineHost.Tick(1);
        // After a one-second tick the clan members timer counts to midnight: 04:33:30 less the
        // tick shows as 04:33.
        Assert.Contains("membersUpdateTimer: 04:33:", TestScene.Show("RaidController/clanRaid/panelUI"));

        string card = "RaidController/personalRaid/raidCards0";
        // Registering and starting put the personal raid on cooldown; after reopening, the card
        // shows its timer instead of the start button.
        TestScene.Click(card, "registerToRaid", "false");
        TestScene.Click(card, "strartRaid", "false");
        TestScene.Run("close", "RaidController");
        TestScene.Run("open", "RaidController");
        Assert.Contains("/raidTimerButton\nRaidController/personalRaid/raidCards0/raidTimer: 03:", TestScene.Show(card));
        // The card's timer ends with the window, and so does the cooldown, here and on the server.
        TestScene.Server.AdvanceTime(215);
        EngineHost.Tick(215);
        Program.Settle();
        Assert.Contains("/startRaidButton", TestScene.Show(card));
        TestScene.Click(card, "strartRaid", "false");
        // A second start after the cooldown spends another point, leaving 1.
        Assert.Equal(1, (int)TestScene.Server.Player["user"]["personalRaidPoints"]);
    }

    [Fact]
    public void StarsFollowThePowerShare()
    {
        RaidPanelController panel = new GameObject("p").AddComponent<RaidPanelController>();
        int[] stars = new[] { 100f, 92f, 91.9f, 80f, 70f, 69.9f, 55f, 40f, 20f, 19.9f }.Select(p => panel.SetStars(p, 100)).ToArray();
        // Each neighbouring pair pins a boundary: 92 gives 6 but 91.9 gives 5, 70 gives 4 but 69.9
        // gives 3, and 20 gives 1 but 19.9 gives 0.
        Assert.Equal(new[] { 6, 6, 5, 5, 4, 3, 3, 2, 1, 0 }, stars);
    }

    [Fact]
    public void TournamentMenuRefreshesLabelsAndOpensTheClanWindow()
    {
        TestScene.Start();
        TestScene.Run("open", "TournamentMenu");
        Assert.Contains("A league battle is available!", TestScene.Show("Interface/hint"));
        TestScene.Run("click", "TournamentMenu", "startAnimaCollapse", "true");
        // startAnimaCollapse with true fires the animator's isOpen trigger.
        Assert.Equal("isOpen", Scene.Get<TournamentMenu>().GetComponent<Animator>().trigger);
        // The labels hold a literal backslash and n, which the dump shows as \\n; the raid label
        // reads 2 / 3 before the raid panel opens.
        Assert.Contains("League: Silver League\\n3\nTournamentMenu/labels/Raid: Raids\\n2 / 3\nTournamentMenu/labels/Clan: Clan battle", TestScene.Show("TournamentMenu/labels"));
        // Three members, the personal minimum: the personal points.
        TestScene.Run("open", "RaidController");
        EngineHost.Tick(1);
        Assert.Contains("Raid: Raids\\n3 / 5", TestScene.Show("TournamentMenu/labels"));

        ServerController.Instance.RaidPersonalRegister(1);
        Program.Settle();
        EngineHost.Tick(1);
        // Once registered, the raid label reads To battle.
        Assert.Contains("Raid: Raids\\nTo battle", TestScene.Show("TournamentMenu/labels"));

        TestScene.Run("click", "TournamentMenu/buttons/clanWarButton", "onClick");
        // With a war on, the clan war button opens the war list window.
        Assert.True(Interface.Instance.ClanWarListWindow.activeSelf);

        // At peace the button is off.
        ClanWarController.Instance.Clan2 = null;
        EngineHost.Tick(1);
        TestScene.Run("click", "TournamentMenu/buttons/clanWarButton", "onClick");
        Assert.False(Interface.Instance.ClanWarIsland.activeSelf);

        ClanController.Instance.ClanID = 0;
        EngineHost.Tick(1);
        // With no clan, the label invites finding one and the button opens the clan window
        // instead.
        Assert.Contains("Clan: Find a clan", TestScene.Show("TournamentMenu/labels"));
        TestScene.Run("click", "TournamentMenu/buttons/clanWarButton", "onClick");
        Assert.True(Interface.Instance.ClanWindow.activeSelf);
    }

    static string Result(BattleType type, bool win, string reward)
    {
        // The window is closed first, so the open after setting type and reward builds its panels
        // from them.
        TestScene.Run("close", "VictoryWindow");
        TestScene.Run("click", "VictoryWindow", "SetWindowType", type.ToString(), win.ToString());
        TestScene.Run("click", "VictoryWindow", "SetReward", reward);
        TestScene.Run("open", "VictoryWindow");
        return TestScene.Show("VictoryWindow");
    }

    [Fact]
    public void VictoryWindowShowsEachBattlesResult()
    {
        TestScene.Start();
        string quest = Result(BattleType.Quest, true, "{\"Gold\":300,\"Exp\":50,\"Reputation\":2,\"PrevMagicDust\":300}");
        Assert.Contains("QuestRewardPanel/GoldLabel: 300", quest);
        // PrevMagicDust 300 shows a dust label of 40, the same as in the personal raid result
        // below; Reputation 2 shows as Friendly.
        Assert.Contains("QuestRewardPanel/DustLabel: 40", quest);
        Assert.Contains("ReputationLabel: Friendly", quest);
        TestScene.Run("click", "VictoryWindow", "CloseWindow");
        // Closing a quest result returns to the quest window, and closing a lost league fight
        // returns to the league list.
        Assert.True(Scene.Objects["QuestWindow"].activeSelf);

        Assert.Contains("PVPLoosePanel/GloryLabel: 12", Result(BattleType.PVPLeague, false, "{\"Glory\":12}"));
        TestScene.Run("click", "VictoryWindow", "CloseWindow");
        Assert.True(Interface.Instance.LeagueListWindow.activeSelf);

        // Rush: 6 kills of 8 is two stars, 20 glory; gold grabbed since the fight began.
        FightController.Instance.gold = 4000;
        FightController.Instance.CurrentRushEnemyCount = 8;
        MainController.LastBattleKills = 6;
        string rush = Result(BattleType.Rush, true, "{}");
        Assert.Contains("RushRewardPanel/GoldLabel: 1000", rush);
        // The reward JSON is empty, so gold and glory here come from the fight values set above.
        Assert.Contains("RushRewardPanel/GloryLabel: 20", rush);

        Assert.Contains("RaidPanel/DustLabel: 40", Result(BattleType.PersonalRaid, true, "{\"PrevMagicDust\":300}"));
        // The clan raid's chest comes with its fight.
        TestScene.Run("open", "RaidController");
        TestScene.Click("RaidController/clanRaid/raidCards0", "registerToRaid", "true");
        // Registering and starting the clan raid attach its chest to the fight, so the clan result
        // shows the chest button and no gold label.
        TestScene.Click("RaidController/clanRaid/raidCards0", "strartRaid", "true");
        string clan = Result(BattleType.ClanRaid, true, "{}");
        Assert.Contains("RaidPanel/ChestButton", clan);
        Assert.DoesNotContain("RaidPanel/GoldLabel", clan);
        TestScene.Run("click", "VictoryWindow", "raidClanRewardInfo");
        string chest = TestScene.Show("VictoryWindow/raidRevardClanPanel");
        Assert.Contains("Names0: Iron Sword", chest);
        // The chest lists exactly one item, the Iron Sword.
        Assert.DoesNotContain("Names1", chest);
    }

    [Fact]
    public void DraftCardAndDataPanelShowARaidWave()
    {
        TestScene.Start();
        TestScene.Run("open", "BattlePanel");
        TestScene.Run("open", "DraftCard");
        TestScene.Run("click", "DraftCard", "SetInfo", "4", "1", "Boss", "NPC", "900", "45");
        DraftCard card = Scene.Get<DraftCard>();
        // The SetInfo arguments give wave 2/4 and a half-filled indicator.
        Assert.Equal("2/4", card.Wave.text);
        Assert.Equal(0.5f, card.Indicator.fillAmount);
        TestScene.Run("click", "DraftCard", "RootOff");
        // RootOff hides the enemy team root of the battle raid panel.
        Assert.False(BattleInterface.Instance.RaidController.RootEnemyTeam.activeSelf);

        TestScene.Run("open", "RaidDataPanel");
        TestScene.Run("click", "RaidDataPanel", "Set", "3", "2", "1");
        // Set with 3, 2 and 1 shows a reserve count of 2.
        Assert.Contains("RaidDataPanel/ReserveCount: 2", TestScene.Show("RaidDataPanel"));
    }
}
