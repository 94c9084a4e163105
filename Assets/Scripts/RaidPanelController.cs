/*
 * Drives one raid tab, personal or clan, chosen by isClanPanel. updateRaidCards gives each card
 * its difficulty, rewards and status. updateMemberCards shows the raid points and one pooled,
 * star-rated card per member. A repeating one-second timer writes the countdowns and reloads the
 * cards and the server list when a new cycle starts. RaidController calls both update methods when
 * the server reports new lists.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Linq;

public class RaidPanelController : MonoBehaviour {
    public RaidCard[] raidCards;

    [SerializeField]
    private UIelemnts panelUI;
    [SerializeField]
    private Assets panelAssets;

    public bool isClanPanel;
    [Header("For Clan")]
    public GameObject clanExistPanel;

    public GameObject raidMemberCardPrefab;
    public Transform memberContainer;

    private PoolManager<RaidMemberCard> raidMemberCardsPool;

    /// <summary>
    /// Each panel sets this in Awake, so it refers to whichever ran last. UserFromList uses it for
    /// SetStars, which reads no panel state.
    /// </summary>
    public static RaidPanelController Instance;

    private panelSpecialFields raidFields = new panelSpecialFields();

    void Awake() {
        raidMemberCardsPool = new PoolManager<RaidMemberCard>(memberContainer, raidMemberCardPrefab);
        // The points cap and cooldown are taken from the clan or personal balance values once, in
        // Awake.
        raidFields.maxRaidPoints = isClanPanel ? BalanceController.MaxClanRaidPoints : BalanceController.MaxPersonalRaidPoints;
        raidFields.raidCD = isClanPanel ? BalanceController.ClanRaidCooldown : BalanceController.PersonalRaidCooldown;
        // Holds the buffer's dictionary, which stays the same object; StartFight copies its sorted
        // members into it.
        raidFields.raidUsers = (isClanPanel) ? OnlineBuffer.Instance.RaidsClanMembers : OnlineBuffer.Instance.RaidsPersonalMembers;
        Instance = this;
    }

    void OnEnable() {
        if (isClanPanel) {
            // The clan panel is shown when the player has no clan, that is ClanID 0.
            clanExistPanel.SetActive(ClanController.Instance.ClanID == 0);
        }

        // Starts at once and repeats every second until disabled.
        InvokeRepeating("updatePanelTimer", 0, 1);
    }

    void OnDisable() {
        CancelInvoke("updatePanelTimer");
    }

    public void updateRaidCards() {
        for (int i = 0; i < raidCards.Length; i++) {
            if (!isClanPanel) {
                // Card i stands for difficulty i + 1, and i + 1 is also passed to
                // GetRaidByPlayerLevel.
                raidCards[i].setCardPersonal(BalanceController.Instance.GetRaidByPlayerLevel(i + 1).personalRaidRevard[0], i + 1);
            } else {
                raidCards[i].setCardClan(BalanceController.Instance.GetRaidByPlayerLevel(i + 1), i + 1);
            }

            OnlineBuffer.RaidModel currentRaid = !isClanPanel ? OnlineBuffer.Instance.CurrentPersonalRaid : OnlineBuffer.Instance.CurrentClanRaid;
            // A raid ID of 0 means no current raid. Otherwise the card matching the raid's balance
            // difficulty is current, so difficulty 2 marks card 1.
            bool isActiveRaid = currentRaid.RaidID == 0 ? false : true;

            raidCards[i].setRaidStatus(isActiveRaid, isClanPanel, isActiveRaid ? BalanceController.Instance.RaidsBalance[currentRaid.RaidID].Difficulty == i + 1 : false);
        }
    }

    public void updateMemberCards() {

        if (!isClanPanel) {
            panelUI.raidPontsText.text = StringConcatenator.Instance.Add(Player.Instance.MyData.personalRaidPoints.ToString()).Add(" / ").Add(BalanceController.MaxPersonalRaidPoints.ToString()).getString();
        } else {
            panelUI.raidPontsText.text = StringConcatenator.Instance.Add(Player.Instance.MyData.clanRaidPoints.ToString()).Add(" / ").Add(BalanceController.MaxClanRaidPoints.ToString()).getString();
        }

        // Fewer members than RaidMemberMaximum shows the timer on a red background; a full raid
        // hides it and uses gray.
        bool isCanStart = raidFields.raidUsers.Count < BalanceController.RaidMemberMaximum;
        panelUI.timerGO.SetActive(isCanStart);
        panelUI.memberBG.sprite = isCanStart ? panelAssets.redBG : panelAssets.grayBG;

        // Grows the pool to the whole member count, including entries with UserID 0, which get no
        // card.
        raidMemberCardsPool.checkPoolResize(raidFields.raidUsers.Count);

        int i = 0;

        float maxStats = 0;

        // The query is deferred and runs in both loops. Both skip UserID 0; the first finds the
        // top power of each member's first unit.
        var sortedDict = from entry in raidFields.raidUsers orderby entry.Value.getUnit(0).GetPowerHero() descending select entry;
        foreach (var raider in sortedDict) {
            if (raider.Value.User.UserID != 0) {
                if (maxStats < raider.Value.getUnit(0).GetPowerHero()) {
                    maxStats = raider.Value.getUnit(0).GetPowerHero();
                }
            }
        }
        foreach (var raider in sortedDict) {
            if (raider.Value.User.UserID != 0) {
                raidMemberCardsPool.getFromPool(i).setCard(raider.Value, isClanPanel,SetStars(raider.Value.getUnit(0).GetPowerHero(), maxStats));
                i++;
            }
        }
        // Hides pooled cards from the first unused index, so after 4 shown members it hides index
        // 4 and up.
        raidMemberCardsPool.backToPool(i);
    }
    /// <summary>
    /// Rates power as a percentage of the maximum: 85 of 100 gives 5 stars, 30% gives 1, and under
    /// 20% gives 0.
    /// </summary>
    public int SetStars(float StatsHero, float MaxStat) {

        float percent = StatsHero * 100.0f / MaxStat;

        int NewStars = 0;
        if (percent >= 92) {
            NewStars = 6;
        } else
        if (percent >= 80) {
            NewStars = 5;
        } else
        if (percent < 80 && percent >= 70) {
            NewStars = 4;
        } else
        if (percent < 70 && percent >= 55) {
            NewStars = 3;
        } else
        if (percent < 55 && percent >= 40) {
            NewStars = 2;
        } else
        if (percent < 40 && percent >= 20) {
            NewStars = 1;
        } else {
            NewStars = 0;
        }
        return NewStars;
    }
    private int prevMin;

    void updatePanelTimer() {
        int minutesLeft, secondsLeft;

        string timeString = RaidController.calculateTimeString(out minutesLeft, out secondsLeft, raidFields.raidCD);
        panelUI.raidTimer.text = timeString;

        // The clan tab's member timer counts to the day's end; the personal tab reuses the raid
        // timer.
        panelUI.membersUpdateTimer.text = isClanPanel ? RaidController.calculateWithDaysTimer() : timeString;

        // minutesLeft rising above the last tick's value means the countdown wrapped to a new
        // cycle. prevMin starts at 0, so the first tick with minutes left also refreshes.
        if (prevMin < minutesLeft) {
            // update cards
            updateRaidCards();
            if (isClanPanel) {
                ServerController.Instance.GetRaidClanList();
            } else {
                ServerController.Instance.GetRaidPersonalList();
            }
        }

        for (int i = 0; i < raidCards.Length; i++) {
            raidCards[i].timerUpdater(timeString);
        }

        prevMin = minutesLeft;
    }

    [System.Serializable]
    private struct Assets {
        public Sprite redBG;
        public Sprite grayBG;
    }

    [System.Serializable]
    private struct UIelemnts {
        public Text raidPontsText;
        public Text raidTimer;
        public Image memberBG;

        public GameObject timerGO;
        public Text membersUpdateTimer;
    }

    private struct panelSpecialFields {
        public int maxRaidPoints;

        public int raidCD;

        public System.Collections.Generic.Dictionary<int, PersonalRaidUser> raidUsers;
    }
}
