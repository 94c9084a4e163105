/*
 * Drives the tournament panel with its league, raid and clan-war buttons. Expanding fires the
 * "isOpen" trigger, requests the raid lists from the server and starts a coroutine that refreshes
 * all three labels once a second. Collapsing or disabling the panel stops that coroutine. Each
 * refresh reads the state of LeagueController, OnlineBuffer, Player and ClanWarController and
 * rebuilds the label text with StringConcatenator. The clan button's click listener is replaced on
 * each refresh to open the screen that matches the current clan state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TournamentMenu : MonoBehaviour
{
    [SerializeField]
    private TournamentButtons buttons;
    [SerializeField]
    private TournamentLabels labels;

    private void Start()
    {
        // anim is assigned only here, so startAnimaCollapse needs Start to have run first.
        anim = GetComponent<Animator>();

        // Shows a single hint at start under the same condition (state 2 with battles left) that
        // adds the battle count to the league label.
        if (LeagueController.TournamentState == 2 && LeagueController.BattlesLeft > 0) Interface.Instance.hint.ShowHint("Label_League_Fight_Avail");
    }

    private void OnDisable()
    {
        StopInfoRoutine();
    }

    public void startAnimaCollapse(bool isExpand)
    {
        if (isExpand)
        {
            // StartCoroutine below runs updateInfo up to its first yield at once, so an expand
            // refreshes the labels twice in this call.
            updateButtons();
        }

        string trigger;

        if (isExpand)
        {
            trigger = "isOpen";
            // Fresh personal and clan raid lists are requested on each expand, before the refresh
            // coroutine starts.
            ServerController.Instance.GetRaidPersonalList();
            ServerController.Instance.GetRaidClanList();
            // Stopping first keeps a single refresh coroutine running when expand is called twice
            // in a row.
            StopInfoRoutine();
            infoRoutine = StartCoroutine(updateInfo());
        }
        else
        {
            trigger = "isClose";
            StopInfoRoutine();
        }

        anim.SetTrigger(trigger);

    }

    private void StopInfoRoutine()
    {
        // The null check lets OnDisable and collapse call this when no routine is running.
        if (infoRoutine != null)
        {
            StopCoroutine(infoRoutine);
            infoRoutine = null;
        }
    }

    private void updateButtons()
    {
        updateLeague();
        updateRaidInfo();
        updateClanInfo();
    }

    private IEnumerator updateInfo()
    {
        while (true)
        {
            updateButtons();
            // Reuses one cached WaitForSeconds, so each loop waits about a second without creating
            // a new yield object.
            yield return second;
        }


    }

    private void updateLeague()
    {
        string info = LeagueController.Instance.GetLeagueText();
        // "<n>" becomes a space because the code below adds its own line break before the second
        // line.
        info = info.Replace("<n>", " ");
        labels.League.text = info;
        if (LeagueController.Instance.isJoined())
        {
            // States below 3 use the orange sprite and 3 or above the green one. If the player has
            // not joined, the sprite stays as it was and the label shows only info.
            buttons.leagueButtonImage.sprite = (LeagueController.TournamentState < 3)
                ? buttons.orangeButtonSprite
                : buttons.greenButtonSprite;
            if (LeagueController.TournamentState == 2 && LeagueController.BattlesLeft > 0)
            {
                labels.League.text = StringConcatenator.Instance
                                                       .Add(info)
                                                       .Add("\n")
                                                       .Add(LeagueController.BattlesLeft.ToString())
                                                       .getString();
            }
            else
            {
                // Duration makes the span non-negative, so a timer past its end still prints as a
                // positive time; for example, -00:05:00 shows as 00:05:00.
                System.TimeSpan timer = Interface.GetTimeSpan(LeagueController.Instance.GetLeagueTimer());

                labels.League.text = StringConcatenator.Instance
                                                       .Add(info)
                                                       .Add("\n")
                                                       .Add(timer.Duration().ToString())
                                                       .getString();
            }

        }

    }

    private void updateRaidInfo()
    {
        // A non-zero RaidID takes priority. Otherwise the checks run in order: personal points
        // with enough personal members, then clan points, then a timer.
        if (OnlineBuffer.Instance.CurrentPersonalRaid.RaidID != 0)
        {
            if (OnlineBuffer.Instance.CurrentPersonalRaid.isCanBePlayedPersonal()
                == OnlineBuffer.RaidModel.RaidErrorStatus.RAID_READY)
            {
                labels.Raid.text = StringConcatenator.Instance
                                                       .Add(TextController.Instance.getText("Label_Raids"))
                                                       .Add("\n")
                                                       .Add(TextController.Instance.getText("Button_ToBattle"))
                                                       .getString();
            }
            else
            {
                // hours and minutes are required out parameters of calculateTimeString and are not
                // used here.
                int hours, minutes;
                labels.Raid.text = StringConcatenator.Instance
                                                      .Add(TextController.Instance.getText("Label_Raids_Timer"))
                                                      .Add("\n")
                                                      .Add(RaidController.calculateTimeString(out hours,
                                                      out minutes,
                                                      BalanceController.PersonalRaidCooldown))
                                                      .getString();
            }
        }
        else if (Player.Instance.MyData.personalRaidPoints > 0
                 && OnlineBuffer.Instance.RaidsPersonalMembers.Count
                 >= BalanceController.PersonalRaidMembersMinimum)
        {
            // Shown as current points over the maximum, for example "2 / 5".
            labels.Raid.text = StringConcatenator.Instance
                                                       .Add(TextController.Instance.getText("Label_Raids"))
                                                       .Add("\n")
                                                       .Add(Player.Instance.MyData.personalRaidPoints.ToString())
                                                       .Add(" / ")
                                                       .Add(BalanceController.MaxPersonalRaidPoints.ToString())
                                                       .getString();
        }
        else if (Player.Instance.MyData.clanRaidPoints > 0)
        {
            // With clan points but too few clan members, the raid label keeps whatever text it had
            // before.
            if (OnlineBuffer.Instance.ClanMembers.Count >= BalanceController.ClanRaidMembersMinimum)
            {
                labels.Raid.text = StringConcatenator.Instance
                                                       .Add(TextController.Instance.getText("Label_Raids"))
                                                       .Add("\n")
                                                       .Add(Player.Instance.MyData.clanRaidPoints.ToString())
                                                       .Add(" / ")
                                                       .Add(BalanceController.MaxClanRaidPoints.ToString())
                                                       .getString();
            }
        }
        else
        {
            if (OnlineBuffer.Instance.ClanMembers.Count >= BalanceController.MaxClanList)
            {
                int hours, minutes;
                labels.Raid.text = StringConcatenator.Instance
                                                      .Add(TextController.Instance.getText("Label_Raids_Timer"))
                                                      .Add("\n")
                                                      .Add(RaidController.calculateTimeString(out hours,
                                                      out minutes,
                                                      BalanceController.PersonalRaidCooldown))
                                                      .getString();
                labels.Raid.text = StringConcatenator.Instance
                                                      .Add(TextController.Instance.getText("Label_Raids_Timer"))
                                                      .Add("\n")
                                                      .Add(RaidController.calculateWithDaysTimer())
                                                      .getString();
            }
            else
            {
                labels.Raid.text = StringConcatenator.Instance
                                                      .Add(TextController.Instance.getText("Label_Raids_Timer"))
                                                      .Add("\n")
                                                      .Add(RaidController.calculateWithDaysTimer())
                                                      .getString();
            }

        }

    }

    private void updateClanInfo()
    {
        // A clan war now in progress gives the green sprite and a clickable button; otherwise the
        // button gets the non-active sprite and is not clickable.
        buttons.clanWarButtonImage.sprite = (ClanWarController.Instance.IsHasClanWarNow())
            ? buttons.greenButtonSprite
            : buttons.nonActiveSptite;
        buttons.clanWarButton.interactable = ClanWarController.Instance.IsHasClanWarNow();

        if (ClanController.Instance.ClanID == 0)
        {
            // Without a clan (ClanID 0) the button is made clickable anyway so it can open the
            // clan screen, overriding the war check above.
            buttons.clanWarButton.interactable = true;
            labels.Clan.text = TextController.Instance.getText("Label_ClanSearch");
            addDelegate(() => Interface.Instance.OpenMyClan());
        }
        else if (ClanWarController.Instance.IsHasClanWarNow())
        {
            labels.Clan.text = TextController.Instance.getText("Label_ClanBattle");
            addDelegate(() => Interface.Instance.OpenClanWarList());
        }
        else
        {
            labels.Clan.text = TextController.Instance.getText("Label_ClanBattle");
            addDelegate(() => Interface.Instance.OpenClanWarMap());
        }
    }

    private void addDelegate(UnityAction action)
    {
        // Clearing first leaves exactly one listener. This runs every second while the panel is
        // open, so otherwise each tick would add another.
        buttons.clanWarButton.onClick.RemoveAllListeners();
        buttons.clanWarButton.onClick.AddListener(action);
    }

    [System.Serializable]
    private struct TournamentButtons
    {
        public Button leagueButton;
        public Button raidsButton;
        public Button clanWarButton;

        public Image clanWarButtonImage;
        public Image leagueButtonImage;

        public Sprite greenButtonSprite;
        public Sprite orangeButtonSprite;
        public Sprite nonActiveSptite;
    }

    [System.Serializable]
    private struct TournamentLabels
    {
        public Text League;
        public Text Raid;
        public Text Clan;
    }


    private Animator anim;

    private WaitForSeconds second = new WaitForSeconds(1.0f);

    /// <summary>
    /// Handle of the running refresh coroutine, or null when none is running; only
    /// startAnimaCollapse sets it and StopInfoRoutine clears it.
    /// </summary>
    private Coroutine infoRoutine;

}
