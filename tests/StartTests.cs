/*
 * Covers startup against the test server: the values shown, how cached static data is chosen,
 * reconnecting after a failed connection, choosing between accounts on a game-service sign-in, and
 * the status panel's tournament timer. TestScene.Start runs a server and an optional cache
 * directory, TestScene.Build starts without a reachable server, and Program.Settle waits until
 * pending requests finish.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsThePlayersValues()
    {
        TestScene.Start();

        string panel = TestScene.Show("StatusPanel");
        Assert.Contains("StatusPanel/GoldLabel: 5000", panel);
        Assert.Contains("StatusPanel/CrystalLabel: 120", panel);
        Assert.Contains("StatusPanel/GloryLabel: 7", panel);
        Assert.Contains("StatusPanel/DustLabel: 340", panel);
        Assert.Contains("StatusPanel/LeagueLabel: Silver League", panel);
        // The player and the online buffer share one data object, not copies.
        Assert.Same(OnlineBuffer.Instance.CurrentUserData, Player.Instance.MyData);
        Assert.False(ScreenLoader.Instance.Back.activeSelf);
        // Startup writes the static data into the persistent path.
        Assert.True(File.Exists(Path.Combine(EngineHost.PersistentDataPath, "StaticData.json")));
    }

    /// <summary>
    /// A cached static file newer than the server's is used; an older one is replaced.
    /// </summary>
    [Fact]
    public void CachedStaticDataIsUsedOnlyWhenNewer()
    {
        string cache = Directory.CreateTempSubdirectory("game-cache").FullName;
        string cached = Path.Combine(cache, "StaticData.json");
        string served = File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "GameServerData", "StaticData.json"));

        // A cached version of 9 beats the server's 3, so the cached cooldown of 60 is used.
        File.WriteAllText(cached, served.Replace("\"static_version\":\"3\"", "\"static_version\":\"9\"").Replace("\"taxes_cooldown\":3600", "\"taxes_cooldown\":60"));
        TestScene.Start(cache);
        Assert.Equal(60, BalanceController.TaxesCooldown);

        // Version 1 is older, so the server's 3600 is used and the cached file is rewritten with
        // the served content.
        File.WriteAllText(cached, served.Replace("\"static_version\":\"3\"", "\"static_version\":\"1\"").Replace("\"taxes_cooldown\":3600", "\"taxes_cooldown\":60"));
        TestScene.Start(cache);
        Assert.Equal(3600, BalanceController.TaxesCooldown);
        Assert.StartsWith("{\"static_version\":\"3\"", File.ReadAllText(cached));
    }

    [Fact]
    public void UnreachableServerOffersToConnectAgain()
    {
        // With no server, startup shows a message with a Connect button and leaves PlayerID at 0.
        TestScene.Build();

        Assert.Contains("MessageLabel: No connection to the server. Try again.", TestScene.Show("Interface/MessageWindow"));
        Assert.Contains("MessageButtonLabel: Connect", TestScene.Show("Interface/MessageWindow"));
        Assert.Equal(0, Player.Instance.PlayerID);

        GameServer server = new GameServer();
        server.Start();
        // Pointing the RELEASE address at a running server before pressing the button lets the
        // retry succeed. The server stops only after Settle, once loading has finished.
        Scene.Get<ServerController>().ServerAddresses[(int)ServerController.ServerUrls.RELEASE] = server.Url;
        Program.Run(new[] { "click", "Interface", "MessageButtonPress" });
        Program.Settle();
        server.Stop();

        Assert.Equal(5000, Player.Instance.Gold);
        Assert.False(Interface.Instance.MessageWindow.activeSelf);
    }

    [Fact]
    public void SignInWithAnotherAccountLetsThePlayerChoose()
    {
        TestScene.Start();

        // Passing true signs in with another account, so the chooser lists both players: Brenna on
        // the left, Aldric on the right.
        Program.Run(new[] { "click", "GameServiceController", "LoginToGameService", "true" });
        Program.Settle();
        string choice = TestScene.Show("SelectGameUser");
        Assert.Contains("LeftUser/NameUser: Brenna", choice);
        Assert.Contains("RightUser/NameUser: Aldric", choice);

        // Choosing true asks for confirmation naming Brenna. Confirming loads player 2002 with 900
        // gold, and the chooser closes.
        Program.Run(new[] { "click", "SelectGameUser", "SendResult", "true" });
        Assert.True(Interface.Instance.ConfirmWindow.activeSelf);
        Assert.Equal("Brenna", Scene.Get<SelectGameUser>().confirmName.text);
        Program.Run(new[] { "click", "SelectGameUser", "confirmOKPressed" });
        Program.Settle();

        Assert.Equal(2002, Player.Instance.PlayerID);
        string panel = TestScene.Show("StatusPanel");
        Assert.Contains("GoldLabel: 900", panel);
        Assert.DoesNotContain("Button", panel);
        Assert.False(Scene.Get<SelectGameUser>().gameObject.activeSelf);
    }

    [Fact]
    public void KeepingThePreviousAccountBindsTheSignIn()
    {
        TestScene.Start();
        GameServiceController service = Scene.Get<GameServiceController>();
        service.LoginToGameService(true);
        Program.Settle();

        // Keeping the previous account stays on player 1001.
        Scene.Get<SelectGameUser>().SendResult(false);
        Scene.Get<SelectGameUser>().confirmOKPressed();
        Program.Settle();
        Assert.Equal(1001, Player.Instance.PlayerID);

        // A later sign-in after reconnecting does not show the chooser again.
        service.ReconnectToGameService();
        service.LoginToGameService();
        Program.Settle();
        Assert.False(Scene.Get<SelectGameUser>().gameObject.activeSelf);
    }

    [Fact]
    public void StatusPanelFollowsTheTournamentEverySecond()
    {
        TestScene.Start();
        StatusPanel panel = StatusPanel.Instance;
        Assert.Equal("3", panel.TimerLabel.text);
        Assert.True(panel.OrangeButton.activeSelf);

        // With state 3 and the end 90 after server time, one tick of 1.2 switches to the green
        // button and shows about 00:01:29 to 00:01:30 left.
        LeagueController.TournamentState = 3;
        LeagueController.Instance.EndTime = OnlineBuffer.ServerTime + 90;
        EngineHost.Tick(1.2f);
        Assert.True(panel.GreenButton.activeSelf);
        Assert.False(panel.OrangeButton.activeSelf);
        Assert.Matches("^00:01:(29|30)$", panel.TimerLabel.text);

        // When not joined and in main mode, the timer label is still visible after a tick.
        // SetStatusMode(0) hides it.
        LeagueController.Instance.Joined = false;
        Interface.InterfaceMode = Interface.UIMode.Main;
        EngineHost.Tick(1.2f);
        Assert.True(panel.TimerLabel.gameObject.activeSelf);
        Interface.Instance.SetStatusMode(0);
        Assert.False(panel.TimerLabel.gameObject.activeSelf);

        panel.PressProfile();
        Assert.True(Interface.Instance.ProfileWindow.activeSelf);
        Assert.Equal("Aldric", Interface.Instance.ProfileName.text);
    }
}
