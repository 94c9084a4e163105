/*
 * Turns the loaded static data into balance values. The constructor copies the config limits into
 * static fields and groups each static raid into a RaidsInfo keyed by raid id, and the lookups
 * search the static lists by id. Server answers later replace Tasks and advTutorial and refill
 * Reputations, which GetQuestGroup and GetSortedTask read. UpdateClanIncome multiplies
 * ClanController's region count by the configured income per region.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The game's balance: made from the static data when it loads (until then Instance is null),
/// with the player's tasks, tutorials, reputations and branches that the server sends.
/// </summary>
public class BalanceController
{
    public static BalanceController Instance;

    public const int DAY_HOURS = 24;
    public const int DAY_MINS_SECONS = 60;

    /// <summary>
    /// The constructor copies these from the config, so they keep the last loaded values and stay
    /// zero until then. MainController compares elapsed server seconds with TaxesCooldown.
    /// </summary>
    public static int TaxesCooldown;
    public static int PersonalRaidCooldown;
    public static int ClanRaidCooldown;
    public static int MaxPersonalRaidPoints;
    public static int MaxClanRaidPoints;
    public static int RaidMemberMaximum;
    public static int PersonalRaidMembersMinimum;
    public static int ClanRaidMembersMinimum;
    public static int MaxClanList;
    public static int AdvTutorialStart;
    public static int FreeTrainCount;

    public Dictionary<int, RaidsInfo> RaidsBalance = new Dictionary<int, RaidsInfo>();
    public List<Tutorial> advTutorial = new List<Tutorial>();
    public List<TaskInfo> Tasks = new List<TaskInfo>();
    public Dictionary<int, int> Reputations = new Dictionary<int, int>();

    private readonly StaticData data;

    public BalanceController(StaticData data)
    {
        this.data = data;
        StaticData.StaticConfig c = data.config;
        TaxesCooldown = c.taxes_cooldown;
        PersonalRaidCooldown = c.personal_raid_cooldown;
        ClanRaidCooldown = c.clan_raid_cooldown;
        MaxPersonalRaidPoints = c.max_personal_raid_points;
        MaxClanRaidPoints = c.max_clan_raid_points;
        RaidMemberMaximum = c.raid_member_maximum;
        PersonalRaidMembersMinimum = c.personal_raid_members_minimum;
        ClanRaidMembersMinimum = c.clan_raid_members_minimum;
        MaxClanList = c.max_clan_list;
        AdvTutorialStart = c.adv_tutorial_start;

        foreach (StaticData.StaticRaid raid in data.raids)
        {
            RaidsInfo info = new RaidsInfo(raid.level_from, raid.level_to, raid.difficulty);
            info.personalRaidRevard.AddRange(raid.personal);
            info.clanRaidRevard.AddRange(raid.clan);
            // A raid with no personal rewards takes its id from its first clan reward. A repeated
            // id overwrites the earlier entry in RaidsBalance.
            int id = raid.personal.Length > 0 ? raid.personal[0].raidID : raid.clan[0].raidID;
            RaidsBalance[id] = info;
        }
    }

    /// <summary>
    /// The raid of that difficulty for the player's level.
    /// </summary>
    public RaidsInfo GetRaidByPlayerLevel(int difficulty)
    {
        // Returns the first raid, in dictionary order, whose checkUserRaid accepts the difficulty,
        // or null when none does.
        return RaidsBalance.Values.FirstOrDefault(r => r.checkUserRaid(difficulty));
    }

    public QuestGroup GetQuestGroup(int id)
    {
        QuestGroup group = data.quest_groups.FirstOrDefault(g => g.ID == id);
        if (group != null)
        {
            int reputation;
            // A group that the server sent no reputation for gets 0. The value is written onto the
            // group object held in the static list, so every holder of that object sees it.
            group.Reputation = Reputations.TryGetValue(id, out reputation) ? reputation : 0;
        }
        return group;
    }

    public BattleBranch GetBattleBranch(int id)
    {
        // Builds a new level-1 branch for any id; nothing is looked up.
        return new BattleBranch { ID = id, Level = 1 };
    }

    public TeamSlot GetSlot(int index)
    {
        return data.slots.FirstOrDefault(s => s.ID == index);
    }

    /// <summary>
    /// Tasks ready to collect first, then by progress.
    /// </summary>
    public TaskInfo GetSortedTask(int index)
    {
        // Descending order puts true above false, so tasks with ProgressProcent of 1 or more come
        // first, then the rest by falling progress: 0.5, 1.2, 0.8 sort as 1.2, 0.8, 0.5. The list
        // is sorted anew on each call, and index must be below Tasks.Count.
        return Tasks.OrderByDescending(t => t.ProgressProcent >= 1f).ThenByDescending(t => t.ProgressProcent).ElementAt(index);
    }

    public TaskType GetTaskType(int id)
    {
        return data.task_types.FirstOrDefault(t => t.ID == id);
    }

    public TrainingStats GetTrainingStats(int id)
    {
        return data.trainings.FirstOrDefault(t => t.ID == id);
    }

    public void UpdateClanIncome()
    {
        ClanController.Instance.Income = ClanController.Instance.RegionsCount * data.config.clan_region_income;
    }
}
