/*
 * Shows the end-of-battle result screen. Callers set the battle type and win flag with
 * SetWindowType and the reward with SetReward. Enabling the object runs UpdateWindow, which hides
 * every panel, sets the victory or defeat banner and calls the result method for the battle type.
 * Most reward figures are differences between current player values and earlier snapshots, such as
 * CurrentReward.PrevMagicDust and FightController's gold. CloseWindow closes the screen and then
 * either advances the tutorial or opens the list that fits the battle type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VictoryWindow : MonoBehaviour
{
    public GameObject QuestRewardPanel;
    public GameObject PVPRewardPanel;
    public GameObject QuestLoosePanel;
    public GameObject PVPLoosePanel;
    public GameObject RushRewardPanel;
    public GameObject RushLoosePanel;
    public GameObject PVPClanPanel;
    public GameObject RaidPanel;
    public GameObject WinAnim;
    public GameObject LooseAnim;
    public GameObject WinBack;
    public GameObject LooseBack;
    public Text WinLabel;
    public Text LooseLabel;
    public Image QuesIco;
    public Image PVPIco;
    public Text FractionLabel;
    public Text ReputationLabel;

    public Text LeagueName;

    public GameObject LeftPanelQuest;
    public GameObject LeftPanelPVP;
    public GameObject QuestPvPSection;
    public GameObject EventSection;
    public GameObject raidRevardClanPanel;

    public Text EventEnemyCount;
    public Text EventResultLabel;
    public GameObject DustPanel;

    private Reward CurrentReward;
    /// <summary>
    /// UpdateWindow picks the banner from MainController.CurrentBattle but picks the result panel
    /// from this field.
    /// </summary>
    private BattleType RewardType;
    private bool isWin;

    public GameObject RushInfo;
    public List<GameObject> Stars = new List<GameObject>();
    public RushResultData PlayerData = new RushResultData();
    public RushResultData OpponentData = new RushResultData();

    void OnEnable()
    {
        // Runs on every enable, so SetWindowType and SetReward must be called before the object is
        // activated; otherwise the window shows the previously set values.
        UpdateWindow();
    }

    //тип битвы для выводимого сообщения
    public void SetWindowType(BattleType type, bool result)
    {
        RewardType = type;
        isWin = result;
    }

    public void SetReward(Reward r)
    {
        CurrentReward = r;
    }

    public void UpdateWindow()
    {
        QuestLoosePanel.SetActive(false);
        QuestRewardPanel.SetActive(false);
        PVPRewardPanel.SetActive(false);
        PVPLoosePanel.SetActive(false);
        LeftPanelPVP.SetActive(false);
        LeftPanelQuest.SetActive(false);
        PVPClanPanel.SetActive(false);
        RaidPanel.SetActive(false);
        RushRewardPanel.SetActive(false);
        RushLoosePanel.SetActive(false);
        WinAnim.SetActive(false);
        WinBack.SetActive(false);
        LooseAnim.SetActive(false);
        LooseBack.SetActive(false);
        // Stars are reset only when the current battle is Rush, before ShowRushResult lights the
        // earned ones.
        if (MainController.CurrentBattle == BattleType.Rush) {
            for (int i = 0; i < Stars.Count; i++) {
                Stars[i].SetActive(false);
            }
        }
        //надпись победил или проиграл
        if (MainController.CurrentBattle != BattleType.ClanRaid &&
            MainController.CurrentBattle != BattleType.PersonalRaid) {
            if (isWin) {
                WinLabel.text = TextController.Instance.getText(Enums.LabelType.Label_Victory.ToString());
                WinAnim.SetActive(true);
                WinBack.SetActive(true);
            }
            else {
                LooseLabel.text = TextController.Instance.getText(Enums.LabelType.Label_Loose.ToString());
                LooseAnim.SetActive(true);
                LooseBack.SetActive(true);
            }
        }
        else {
            // Raids always get the raid banner and the win effects, whatever isWin holds.
            WinLabel.text = TextController.Instance.getText("Label_Raids");
            WinAnim.SetActive(true);
            WinBack.SetActive(true);
        }
        //в зависимости от типа битвы показываем наши окна
        if (RewardType == BattleType.Quest || RewardType == BattleType.Event) {
            ShowQuestResult();
        }
        else if (RewardType == BattleType.PVPLeague) {
            ShowPVPResult();
        }
        else if (RewardType == BattleType.PVPClan) {
            ShowPVPClanResult();
        }
        else if (RewardType == BattleType.Rush) {
            ShowRushResult();
        }
        else if (RewardType == BattleType.PersonalRaid) {
            ShowRaidResult(false);
        }
        else if (RewardType == BattleType.ClanRaid) {
            ShowRaidResult(true);
        }
        // This toggle and the section switch below run after the result method, so their settings
        // replace any the result method made; only Event battles show the event section.
        if (RewardType == BattleType.Rush) {
            RushInfo.SetActive(true);
        }
        else {
            RushInfo.SetActive(false);
        }
        if (RewardType != BattleType.Event) {
            QuestPvPSection.SetActive(true);
            EventSection.SetActive(false);
        }
        else {
            QuestPvPSection.SetActive(false);
            EventSection.SetActive(true);
        }
        CheckAchievement();
    }

    //окно для квестов
    private void ShowQuestResult()
    {
        LeftPanelQuest.SetActive(true);
        RushRewardPanel.SetActive(false);
        RushLoosePanel.SetActive(false);
        //наша фракция
        if (RewardType == BattleType.Quest)
        {
            QuestPvPSection.SetActive(true);
            EventSection.SetActive(false);
            QuestGroup group = BalanceController.Instance.GetQuestGroup(QuestController.Instance.currentFraction);
            string name = TextController.Instance.getText(group.Name);
            FractionLabel.text = name.ToUpper();
            //репутация
            Enums.Reputation rep = QuestController.Instance.getReputation(QuestController.Instance.GetCurrentReputation(), QuestController.Instance.currentFraction);
            ReputationLabel.text = TextController.Instance.getReputationText((int)rep);
        }
        else
        {
            // Event battles show only the kill count and a win or loss text, and skip the faction
            // and reputation labels.
            EventEnemyCount.text = string.Empty + MainController.LastBattleKills;
            if (isWin)
            {
                EventResultLabel.text = TextController.Instance.getText("EventSiege.Result");
            }
            else
            {
                EventResultLabel.text = TextController.Instance.getText("EventSiege.Loose");
            }
        }


        if (isWin)
        {
            //панель наград
            //заполнение окна наград

            RewardPanel panel = QuestRewardPanel.GetComponent<RewardPanel>();
            // Dust earned is current dust minus the snapshot stored in the reward. For example,
            // 150 - 120 = 30 shows the dust panel; zero or less hides it.
            int dustReward = Player.Instance.MagicDust - CurrentReward.PrevMagicDust;
            panel.SetReward(CurrentReward.Gold, CurrentReward.Reputation, CurrentReward.Exp, dustReward);
            if (dustReward > 0) {
                DustPanel.SetActive(true);
            }
            else {
                DustPanel.SetActive(false);
            }
            QuestRewardPanel.SetActive(true);
        }
        else
        {
            //поражение
            QuestLoosePanel.SetActive(true);
        }
        //иконка
        Sprite LeagueIcon = Storage.Instance.GetQuestGroupIcon(QuestController.Instance.currentFraction);
        // When no icon is found, the quest icon is left as it was.
        if (LeagueIcon != null)
        {
            QuesIco.gameObject.SetActive(true);
            QuesIco.sprite = LeagueIcon;
            QuesIco.SetNativeSize();
        }
    }

    //окно для ПВП
    private void ShowPVPResult()
    {
        LeftPanelPVP.SetActive(true);
        RushInfo.SetActive(false);
        RushRewardPanel.SetActive(false);
        RushLoosePanel.SetActive(false);
        //иконка
        Sprite LeagueOfPlayer = Storage.Instance.GetLeagueIcon(LeagueController.CurrentLeague);

        if (LeagueOfPlayer != null)
        {
            PVPIco.gameObject.SetActive(true);
            PVPIco.sprite = LeagueOfPlayer;
            PVPIco.SetNativeSize();
        }

        if (isWin)
        {
            //панель наград
            //заполнение окна наград

            RewardPanel panel = PVPRewardPanel.GetComponent<RewardPanel>();

            Sprite icon = null;
            string itemName = string.Empty;

            // A value of -1 means no item reward, and the panel gets a null icon and an empty
            // name. Otherwise the item's name and old description are joined on two lines.
            if (Player.Instance.rewardItem != -1)
            {
                icon = OnlineBuffer.Instance.itemsDB[Player.Instance.rewardItem].ico;
                itemName = OnlineBuffer.Instance.itemsDB[Player.Instance.rewardItem].Name + "\n" + OnlineBuffer.Instance.itemsDB[Player.Instance.rewardItem].DescriptionOld;
            }
            panel.SetRewardPVP(CurrentReward.Gold, CurrentReward.Glory, CurrentReward.Exp, CurrentReward.Crystals, icon, itemName);
            PVPRewardPanel.SetActive(true);
        }
        else
        {
            //поражение

            RewardPanel panel = PVPLoosePanel.GetComponent<RewardPanel>();
            // A loss shows only the glory value.
            panel.SetDrop(CurrentReward.Glory);
            PVPLoosePanel.SetActive(true);

        }
    }

    private void ShowPVPClanResult()
    {
        LeftPanelPVP.SetActive(false);
        RushInfo.SetActive(false);
        RushRewardPanel.SetActive(false);
        RushLoosePanel.SetActive(false);
        //панель наград
        //заполнение окна наград

        RewardPanel panel = PVPClanPanel.GetComponent<RewardPanel>();

        if (isWin)
        {          
            panel.SetRewardPVPClan(true);          
        }
        else
        {
            panel.SetRewardPVPClan(false);
        }
        PVPClanPanel.SetActive(true);
    }

    private void ShowRushResult()
    {
        LeftPanelPVP.SetActive(false);
        RushInfo.SetActive(true);

        // Gold earned is the user's current gold minus the gold value stored in FightController.
        int goldReward = OnlineBuffer.Instance.CurrentUserData.gold - FightController.Instance.gold;
        // Uses float division, e.g. 6 kills of 8 enemies gives 0.75. GetRushStarsValue turns the
        // ratio into a star count, which indexes gloryReward and sets how many stars light up. A
        // zero enemy count gives Infinity or NaN here rather than an exception.
        float killRatio = (float)MainController.LastBattleKills / FightController.Instance.CurrentRushEnemyCount;
        int starsCount = OnlineBuffer.Instance.GetRushStarsValue(killRatio);       
        int gloryReward = RushController.Instance.gloryReward[starsCount];

        Sprite LeagueOfPlayer = Storage.Instance.GetLeagueIcon(OnlineBuffer.Instance.CurrentUserData.league_id);
        Sprite LeagueOfOponent = Storage.Instance.GetLeagueIcon(OnlineBuffer.Instance.CurrentEnemy.LeagueID);
        if (LeagueOfPlayer != null)
        {
            PlayerData.LeagueImage.sprite = LeagueOfPlayer;
            PlayerData.LeagueImage.SetNativeSize();
            // SetNativeSize first applies the sprite's pixel size, which is then divided by 3.3 on
            // each side, e.g. 330 by 165 becomes 100 by 50.
            float playerWidth = PlayerData.LeagueImage.rectTransform.GetWidth()/3.3f;
            float playerHeight = PlayerData.LeagueImage.rectTransform.GetHeight() / 3.3f;
            PlayerData.LeagueImage.rectTransform.SetWidth(playerWidth);
            PlayerData.LeagueImage.rectTransform.SetHeight(playerHeight);
        }
        if (LeagueOfOponent != null)
        {
            OpponentData.LeagueImage.sprite = LeagueOfOponent;
            OpponentData.LeagueImage.SetNativeSize();
            float opponentWidth = OpponentData.LeagueImage.rectTransform.GetWidth()/3.3f;
            float opponentHeight = OpponentData.LeagueImage.rectTransform.GetHeight() / 3.3f;
            OpponentData.LeagueImage.rectTransform.SetWidth(opponentWidth);
            OpponentData.LeagueImage.rectTransform.SetHeight(opponentHeight);
        }

        // The opponent row shows the player's kills out of the opponent's hero count.
        OpponentData.KillCount.text = MainController.LastBattleKills + "/" + FightController.Instance.CurrentRushEnemyCount;

        PlayerData.KillCount.text = MainController.KillsMyHeroes + "/" + FightController.Instance.PlayerHeroesCount;//тут кол-во убийств командой
        PlayerData.UserName.text = Player.Instance.Name;
        OpponentData.UserName.text = OnlineBuffer.Instance.CurrentEnemy.UserName;

        // Lights the first starsCount entries, so Stars must hold at least that many.
        for (int i = 0; i < starsCount; i++)
        {
            if (i >= 0 || i <= 2) {
                Stars[i].SetActive(true);
            }
        }
              
        if (isWin)
        {
            //панель наград
            //заполнение окна наград

            RewardPanel panel = RushRewardPanel.GetComponent<RewardPanel>();

            if (RewardType == BattleType.Rush)
            {
                panel.SetRewardRush(goldReward, gloryReward);
            }
            RushLoosePanel.SetActive(false);
            RushRewardPanel.SetActive(true);
        }
        else {
            //поражение
            RewardPanel panel = RushLoosePanel.GetComponent<RewardPanel>();
            if (RewardType == BattleType.Rush)
            {
                panel.SetDrop(gloryReward);
            }
            RushRewardPanel.SetActive(false);
            RushLoosePanel.SetActive(true);
        }
    }

    private void ShowRaidResult(bool isClan)
    {
        RewardPanel panel = RaidPanel.GetComponent<RewardPanel>();    
        //здесь замес награды за рейд
        RaidPanel.SetActive(true);
        if (!isClan)
        {
            // Personal raids show gold and dust gains worked out the same way as in Rush and quest
            // results; clan raids pass zeros.
            int goldReward = OnlineBuffer.Instance.CurrentUserData.gold - FightController.Instance.gold;
            int dustReward = Player.Instance.MagicDust - CurrentReward.PrevMagicDust;

            panel.SetRewardRaid(false, goldReward, dustReward);
        }else
        {
            panel.SetRewardRaid(true, 0, 0);
        }
    }

    private void CheckAchievement()
    {
    }

    public void CloseWindow()
    {
        Interface.Instance.CloseResultWindow();
        //если этап обучения, то сразу перейти на следующий этап
        if (TutorialController.InProgress && TutorialController.Step == 14) {
            TutorialController.Instance.FinishStep(14);
        }
        else if (RewardType == BattleType.Quest) {
            Interface.Instance.openQuestWindow();
        }
        else if (RewardType == BattleType.PVPClan)
        {
            Interface.Instance.OpenClanWarList();
        }
        else if (RewardType == BattleType.PVPLeague)
        {
            Interface.Instance.ShowLeagueList();
        }
    }

    public void raidClanRewardInfo()
    {
        raidRevardClanPanel.SetActive(true);
        // Passes the raid drops held in OnlineBuffer to the ChestRewardController on the panel.
        raidRevardClanPanel.GetComponent<ChestRewardController>().showReward(OnlineBuffer.Instance.itemsDropAfterRaid);
    }
}

/// <summary>
/// Serializable so each side's name text, kill-count text and league image can be assigned in the
/// inspector; VictoryWindow keeps one instance for the player and one for the opponent.
/// </summary>
[Serializable]
public class RushResultData
{
    public Text UserName;
    public Text KillCount;
    public Image LeagueImage;
}
