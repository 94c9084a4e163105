using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the server last said: the user's data, items, raids, tutorials and offers, and the server
/// clock.
/// </summary>
public class OnlineBuffer
{
    public static OnlineBuffer Instance = new OnlineBuffer();

    public static Action OnUpdate;
    public static bool StockAvaliable;

    private static int serverTimeAtSync;
    private static float syncRealtime;

    /// <summary>
    /// The server's clock in seconds, running on from the last answer.
    /// </summary>
    public static int ServerTime
    {
        get { return serverTimeAtSync + (int)(Time.realtimeSinceStartup - syncRealtime); }
        set
        {
            serverTimeAtSync = value;
            syncRealtime = Time.realtimeSinceStartup;
        }
    }

    public UserData CurrentUserData = new UserData();
    public int LastTaxTime;
    public RushUser CurrentEnemy = new RushUser();
    public List<Hero> EnemyTeam;

    public Dictionary<int, Item> itemsDB = new Dictionary<int, Item>();
    public Dictionary<int, Item> ClothAtUnit = new Dictionary<int, Item>();
    public List<Item> itemsDropAfterRaid = new List<Item>();

    private readonly Dictionary<int, PersonalRaidUser> raidsPersonalMembers = new Dictionary<int, PersonalRaidUser>();
    private readonly Dictionary<int, PersonalRaidUser> raidsClanMembers = new Dictionary<int, PersonalRaidUser>();

    /// <summary>
    /// The raid members: one dictionary for good, as the raid panels hold it; a dictionary set here
    /// has its members copied in, in its order.
    /// </summary>
    public Dictionary<int, PersonalRaidUser> RaidsPersonalMembers
    {
        get { return raidsPersonalMembers; }
        set { CopyMembers(value, raidsPersonalMembers); }
    }

    public Dictionary<int, PersonalRaidUser> RaidsClanMembers
    {
        get { return raidsClanMembers; }
        set { CopyMembers(value, raidsClanMembers); }
    }

    private static void CopyMembers(Dictionary<int, PersonalRaidUser> from, Dictionary<int, PersonalRaidUser> to)
    {
        to.Clear();
        foreach (KeyValuePair<int, PersonalRaidUser> member in from)
        {
            to[member.Key] = member.Value;
        }
    }

    public RaidModel CurrentPersonalRaid = new RaidModel(false);
    public RaidModel CurrentClanRaid = new RaidModel(true);
    public List<RushUser> ClanMembers = new List<RushUser>();

    /// <summary>
    /// Tutorial id to the id of the player's record of it.
    /// </summary>
    public Dictionary<int, int> MyTutorials = new Dictionary<int, int>();

    public stockInfo LastStock;
    public List<stockInfo> StockInfo = new List<stockInfo>();

    public Player.QuestsPurchasing QuestPointsOffer = new Player.QuestsPurchasing();

    public static DateTime toDateTime(int seconds)
    {
        return DateTimeOffset.FromUnixTimeSeconds(seconds).UtcDateTime;
    }

    public Player.QuestsPurchasing GetBuyQuestPoints()
    {
        return QuestPointsOffer;
    }

    /// <summary>
    /// Stars for the share of enemies killed: a third each, up to three.
    /// </summary>
    public int GetRushStarsValue(float percent)
    {
        return Mathf.Clamp((int)(percent * 3f + 0.001f), 0, 3);
    }

    /// <summary>
    /// A player who finished the first-run tutorial before the guided one existed.
    /// </summary>
    public bool CheckOldUser()
    {
        return CurrentUserData.tutorial_done && CurrentUserData.register_time < BalanceController.AdvTutorialStart;
    }

    public void InvokeUpdate()
    {
        if (OnUpdate != null)
            OnUpdate();
    }

    /// <summary>
    /// The player's raid of one kind: which raid, when it was last fought and whether it can be
    /// played now.
    /// </summary>
    public class RaidModel
    {
        public enum RaidErrorStatus
        {
            NOT_ENOUGHT_MATES,
            COOLDOWN,
            NOT_ENOUGHT_POINTS,
            RAID_READY
        }

        public int RaidID;
        public int LastFightTime;
        private readonly bool isClan;

        public RaidModel(bool isClan)
        {
            this.isClan = isClan;
        }

        public RaidErrorStatus isCanBePlayedPersonal()
        {
            return Status(Instance.RaidsPersonalMembers.Count, BalanceController.PersonalRaidCooldown, Player.Instance.MyData.personalRaidPoints);
        }

        public RaidErrorStatus isCanBePlayedClan()
        {
            return Status(Instance.RaidsClanMembers.Count, BalanceController.ClanRaidCooldown, Player.Instance.MyData.clanRaidPoints);
        }

        private RaidErrorStatus Status(int members, int cooldown, int points)
        {
            if (members < (isClan ? BalanceController.ClanRaidMembersMinimum : BalanceController.PersonalRaidMembersMinimum))
                return RaidErrorStatus.NOT_ENOUGHT_MATES;
            // A fight cools the raid down until its cooldown window ends.
            if (LastFightTime >= ServerTime - ServerTime % cooldown)
                return RaidErrorStatus.COOLDOWN;
            if (points <= 0)
                return RaidErrorStatus.NOT_ENOUGHT_POINTS;
            return RaidErrorStatus.RAID_READY;
        }
    }
}
