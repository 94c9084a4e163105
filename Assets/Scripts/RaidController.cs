/*
 * On enable, asks the server for both raid lists. The server's update events then refresh the
 * personal or clan panel's raid cards and member cards. Cards call back in to register by raid ID
 * and to start a fight, which adds the player to the member list, orders members by level into
 * waves and sends the fight request. It also builds the countdown strings the panels show each
 * second and opens the users list and clan windows.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;

public class RaidController : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the latest instance; cards and panels reach the controller through this
    /// field.
    /// </summary>
    public static RaidController Instance;

    public RaidPanelController personalRaid;
    public RaidPanelController clanRaid;

    public UserPanelList usersList;

    public Sprite raidCardActiveSprite;
    public Sprite raidCardNonActiveSprite;

    void Awake() {
        Instance = this;
        // Handlers are added in Awake and removed in OnDestroy.
        ServerController.OnPersonalRaidUpdate += updateListsPersonal;
        ServerController.OnClanRaidUpdate += updateListsClan;
    }

    void OnDestroy() {
        ServerController.OnPersonalRaidUpdate -= updateListsPersonal;
        ServerController.OnClanRaidUpdate -= updateListsClan;
    }

    /// <summary>
    /// Runs on each enable, so reopening the window reloads both lists.
    /// </summary>
    void OnEnable() {
        ServerController.Instance.GetRaidPersonalList();
        ServerController.Instance.GetRaidClanList();
    }

    /// <summary>
    /// Raid cards are refreshed before member cards.
    /// </summary>
    void updateListsPersonal() {
        personalRaid.updateRaidCards();
        personalRaid.updateMemberCards();
    }

    void updateListsClan() {
        clanRaid.updateRaidCards();
        clanRaid.updateMemberCards();
    }

    #region Public Functions

    /// <summary>
    /// Registrations
    /// </summary>

    public void RegisterToRaid(int raidID, bool isClanRaid) {
        if (isClanRaid) {
            // The raid ID is turned into its difficulty through the balance table, and only the
            // difficulty goes to the server.
            ServerController.Instance.RaidClanRegister(BalanceController.Instance.RaidsBalance[raidID].Difficulty);
        } else {
            ServerController.Instance.RaidPersonalRegister(BalanceController.Instance.RaidsBalance[raidID].Difficulty);
        }
    }

    /// <summary>
    /// Fights
    /// </summary>
    public void StartFight(bool isClanRaid) {

        // Wraps the player's battle heroes, name and clan in a raid user so the player counts as a
        // member. An entry already stored under the player's id is kept.
        PersonalRaidUser addUser = new PersonalRaidUser();
        addUser.SetAllUnits(Player.Instance.BattleHeroes);

        RushUser user = new RushUser();
        user.ClanName = ClanController.Instance.ClanName;
        user.UserName = Player.Instance.Name;
        addUser.setUser(user);

        if (!isClanRaid) {
            if (!OnlineBuffer.Instance.RaidsPersonalMembers.ContainsKey(Player.Instance.MyData.id)) {
                OnlineBuffer.Instance.RaidsPersonalMembers.Add(Player.Instance.MyData.id, addUser);
            }
        } else {
            if (!OnlineBuffer.Instance.RaidsClanMembers.ContainsKey(Player.Instance.MyData.id)) {
                OnlineBuffer.Instance.RaidsClanMembers.Add(Player.Instance.MyData.id, addUser);
            }
        }

        Dictionary<int, PersonalRaidUser> members = isClanRaid ? OnlineBuffer.Instance.RaidsClanMembers : OnlineBuffer.Instance.RaidsPersonalMembers;

        Dictionary<int, PersonalRaidUser> sortedDict = new Dictionary<int, PersonalRaidUser>();

        List<KeyValuePair<int, PersonalRaidUser>> membersByLevel = members.ToList();

        // Sorts members by ascending user level, so levels 12, 5 and 9 end up as 5, 9, 12. The
        // loop below then gives every hero of each member that member's position, 0, 1 or 2, as
        // RaidWave.
        membersByLevel.Sort(delegate (KeyValuePair<int, PersonalRaidUser> x, KeyValuePair<int, PersonalRaidUser> y) {
            return x.Value.User.Level.CompareTo(y.Value.User.Level);
        });

        for (int i = 0; i < membersByLevel.Count; i++) {
            Hero[] heroes = membersByLevel.ElementAt(i).Value.GetAllUnits();

            for (int j = 0; j < heroes.Length; j++) {
                heroes[j].RaidWave = (ObscuredInt)i;
            }

            if (!sortedDict.ContainsKey(membersByLevel.ElementAt(i).Key)) {
                sortedDict.Add(membersByLevel.ElementAt(i).Key, membersByLevel.ElementAt(i).Value);
            }
        }

        // The sorted dictionary is copied into the shared member list before the battle type is
        // set and the fight request sent.
        if (isClanRaid) { 
            OnlineBuffer.Instance.RaidsClanMembers = sortedDict;
            MainController.CurrentBattle = BattleType.ClanRaid;
            ServerController.Instance.RaidClanFight();
        } else {
            OnlineBuffer.Instance.RaidsPersonalMembers = sortedDict;
            MainController.CurrentBattle = BattleType.PersonalRaid;
            ServerController.Instance.RaidPersonalFight();
        }
    }

    #endregion

    #region UIfunctions

    public void ToFight() {
        // Opens the battle only once an enemy team has been received; otherwise the call does
        // nothing.
        if (OnlineBuffer.Instance.EnemyTeam != null) {
            Interface.Instance.CloseAllWindows();
            Interface.Instance.BattlePanel.GetComponent<BattlePanel>().windowFrom = BattlePanel.WindowFromID.LEAGUE;
            Interface.Instance.ToBattle();
        }
    }

    public void closeWindow() {
		Interface.Instance.CloseRaidsWindow ();
    }

    public void openUsersList(bool isClan, int userID) {
        usersList.gameObject.SetActive(true);
        usersList.setUsers(isClan, userID);
    }

    #endregion

    public static string calculateTimeString(out int minutesLeft, out int secondsLeft, int raidCooldown) {

        // Minutes come from the time left in the current cooldown cycle, read through
        // OnlineBuffer.toDateTime.
        minutesLeft = OnlineBuffer.toDateTime(raidCooldown - OnlineBuffer.ServerTime % raidCooldown).Minute;
        // Counts the current server second down within DAY_MINS_SECONS. On an exact multiple the
        // result equals DAY_MINS_SECONS itself, which is printed as 00.
        secondsLeft = BalanceController.DAY_MINS_SECONS - (OnlineBuffer.toDateTime(OnlineBuffer.ServerTime)).Second % BalanceController.DAY_MINS_SECONS;
        StringConcatenator.Instance
            .Add(string.Format("{0:00}", minutesLeft))
            .Add(":")
            .Add(string.Format("{0:00}", secondsLeft == BalanceController.DAY_MINS_SECONS ? 0 : secondsLeft));
        
        return StringConcatenator.Instance.getString();
    }

    /// <summary>
    /// Countdown to the next UTC midnight in hours, minutes and seconds, from the seconds left in
    /// the day.
    /// </summary>
    public static string calculateWithDaysTimer() {
        int hoursLeft, minutesLeft, secondsLeft;
        // dayLeft runs from 1 up to a full day; at a full day, hoursLeft equals DAY_HOURS.
        int daySeconds = BalanceController.DAY_HOURS * 3600;
        int dayLeft = daySeconds - OnlineBuffer.ServerTime % daySeconds;

        hoursLeft = dayLeft / 3600;
        // Minutes are whole DAY_MINS_SECONS blocks of dayLeft, wrapped by the same constant;
        // seconds are the remainder.
        minutesLeft = dayLeft / BalanceController.DAY_MINS_SECONS % BalanceController.DAY_MINS_SECONS;
        secondsLeft = dayLeft % BalanceController.DAY_MINS_SECONS;

        StringConcatenator.Instance.Add(string.Format("{0:00}", hoursLeft))
            .Add(":").Add(string.Format("{0:00}", minutesLeft == BalanceController.DAY_MINS_SECONS ? 0 : minutesLeft))
            .Add(":").Add(string.Format("{0:00}", secondsLeft == BalanceController.DAY_MINS_SECONS ? 0 : secondsLeft));

        return StringConcatenator.Instance.getString();
    }

    /// <summary>
    /// Closes the raids window before opening the clan window.
    /// </summary>
    public void OpenSearchClan() {
        closeWindow();
        Interface.Instance.OpenMyClan();
    }
}
