/*
 * A UI switchboard reached through Instance. It opens and closes the scene's windows, shows a
 * one-button message window whose callback runs once, and keeps the static UIMode. Awake
 * subscribes RefreshStatus to OnlineBuffer.OnUpdate, so every stored server answer redraws the
 * status panel once static data is loaded. ToBattle uses CloseAllWindows, which walks a fresh list
 * of every managed window, before it shows the battle panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and hides the windows that the scene gives it, and the message window.
/// </summary>
public class Interface : MonoBehaviour
{
    public static Interface Instance;

    public enum UIMode
    {
        Team,
        Main,
        Map,
        Battle
    }

    /// <summary>
    /// Static and shared; only SetStatusMode and ToBattle set it here.
    /// </summary>
    public static UIMode InterfaceMode = UIMode.Team;

    public Material BlueMaterial;
    public Material DisabledMaterial;
    public Hint hint;
    public GameObject Chat;
    public GameObject BattlePanel;

    public GameObject MessageWindow;
    public Text MessageLabel;
    public Text MessageButtonLabel;
    public GameObject ConfirmWindow;
    public GameObject ProfileWindow;
    public Text ProfileName;
    public GameObject TaxesWindow;
    public GameObject RaidController;
    public GameObject RatingWindow;
    public GameObject RushRatingWindow;
    public GameObject SharesWindow;
    public GameObject SharesHeroPanel;
    public GameObject SlotWindow;
    public GameObject QuestShop;
    public GameObject VictoryWindow;
    public GameObject QuestWindow;
    public GameObject ClanWindow;
    public GameObject ClanWarListWindow;
    public GameObject ClanWarIsland;
    public GameObject LeagueListWindow;
    public GameObject StorylineController;
    public GameObject SupportWindow;
    public GameObject TrainingWindow;
    public GameObject SelectGameUser;

    /// <summary>
    /// The callback of the open message window. MessageButtonPress clears it before running it.
    /// </summary>
    private Action messageAction;

    void Awake()
    {
        Instance = this;
        // OnlineBuffer raises this update after each stored server answer, so the status panel
        // follows every answer.
        OnlineBuffer.OnUpdate += RefreshStatus;
    }

    private List<GameObject> Windows
    {
        get
        {
            // Built anew on each read, so CloseAllWindows sees the current references. Chat,
            // BattlePanel and SharesHeroPanel are not in the list, so closing all windows leaves
            // them as they are.
            return new List<GameObject> { MessageWindow, ConfirmWindow, ProfileWindow, TaxesWindow, RaidController, RatingWindow, RushRatingWindow, SharesWindow, SlotWindow, QuestShop, VictoryWindow, QuestWindow, ClanWindow, ClanWarListWindow, ClanWarIsland, LeagueListWindow, StorylineController, SupportWindow, TrainingWindow, SelectGameUser };
        }
    }

    public static TimeSpan GetTimeSpan(int seconds)
    {
        return TimeSpan.FromSeconds(seconds);
    }

    /// <summary>
    /// Shows text in the message window; the button runs onButton, or just closes the window.
    /// </summary>
    public void ShowMessageWindow(int type, string text, string button = null, Action onButton = null)
    {
        MessageLabel.text = TextController.MakeEnterByTag(text);
        MessageButtonLabel.text = string.IsNullOrEmpty(button) ? "OK" : button;
        // A new message replaces the previous callback, so only the latest one runs. A null
        // onButton means the button only closes the window.
        messageAction = onButton;
        MessageWindow.SetActive(true);
    }

    public void MessageButtonPress()
    {
        MessageWindow.SetActive(false);
        // The callback is taken and cleared before it runs, so it runs at most once. A callback
        // that opens a new message keeps that message's own callback, as when Connect fails again
        // and sets Connect anew.
        Action action = messageAction;
        messageAction = null;
        if (action != null)
            action();
    }

    public void ShowNeedResource(int amount, ResourceType type)
    {
        // The message is the Label_NeedResource text, the amount and the resource's label; for 50
        // Gold the last part is the Label_Gold text.
        ShowMessageWindow(1, TextController.Instance.getText("Label_NeedResource") + " " + amount + " " + TextController.Instance.getText("Label_" + type));
    }

    public void DebugOutToConsole(int type, string text)
    {
        Debug.Log(text);
    }

    public void CloseAllWindows()
    {
        foreach (GameObject window in Windows)
        {
            if (window != null)
                window.SetActive(false);
        }
    }

    public void SetStatusMode(int mode)
    {
        // The int must be a UIMode value: 0 Team, 1 Main, 2 Map, 3 Battle.
        InterfaceMode = (UIMode)mode;
        RefreshStatus();
    }

    /// <summary>
    /// The status panel shows the player's values anew.
    /// </summary>
    private void RefreshStatus()
    {
        // Does nothing until the static data has loaded and a status panel exists.
        if (StatusPanel.Instance != null && ServerController.StaticLoaded)
            StatusPanel.Instance.UpdatePanel();
    }

    public void ToBattle()
    {
        // The flag and the mode are set first, then every managed window closes, then the battle
        // panel opens. CloseAllWindows never touches the battle panel.
        MainController.InBattle = true;
        InterfaceMode = UIMode.Battle;
        CloseAllWindows();
        BattlePanel.SetActive(true);
    }

    public void OpenConfirmWindow() { ConfirmWindow.SetActive(true); }
    public void OpenMyProfile() { OpenProfile(Player.Instance.Name); }

    /// <summary>
    /// The profile window with a member that the server sent.
    /// </summary>
    public void OpenMemberProfile(SimpleJSON.JSONNode member)
    {
        // Only the member's name is read from the node.
        OpenProfile(member["name"].Value);
    }

    private void OpenProfile(string name)
    {
        ProfileName.text = name;
        ProfileWindow.SetActive(true);
    }
    public void CloseTaxesWindow() { TaxesWindow.SetActive(false); }
    public void CloseRaidsWindow() { RaidController.SetActive(false); }
    public void CloseRatingWindow() { RatingWindow.SetActive(false); }
    public void OpenRushRatingWindow() { RushRatingWindow.SetActive(true); }
    public void CloseRushRatingWindow() { RushRatingWindow.SetActive(false); }
    public void CloseSlotWindow() { SlotWindow.SetActive(false); }
    public void CloseQuestShop() { QuestShop.SetActive(false); }
    public void CloseResultWindow() { VictoryWindow.SetActive(false); }
    public void openQuestWindow() { QuestWindow.SetActive(true); }
    public void OpenMyClan() { ClanWindow.SetActive(true); }
    public void OpenClanWarList() { ClanWarListWindow.SetActive(true); }
    public void OpenClanWarMap() { ClanWarIsland.SetActive(true); }
    public void ShowLeagueList() { LeagueListWindow.SetActive(true); }
    public void StoryLineActive(bool active) { StorylineController.SetActive(active); }
    /// <summary>
    /// Each call flips the window between shown and hidden.
    /// </summary>
    public void SupportWindowState() { SupportWindow.SetActive(!SupportWindow.activeSelf); }
    public void CloseSharesWindow() { SharesWindow.SetActive(false); }

    /// <summary>
    /// The offer window; its hero panel shows only for an offer that gives a hero.
    /// </summary>
    public void OpenSharesWindow(bool withoutHero)
    {
        SharesHeroPanel.SetActive(!withoutHero);
        SharesWindow.SetActive(true);
    }

    /// <summary>
    /// A press on the map's background closes the windows over it.
    /// </summary>
    public void BackgroundPress()
    {
        CloseAllWindows();
    }

    public void TrainHero(int trainingID)
    {
        // The hero comes from the open TrainingWindow's HeroID. global:: is needed because this
        // class has a field named TrainingWindow.
        ServerController.Instance.TrainHero(global::TrainingWindow.Instance.HeroID, trainingID);
    }
}
