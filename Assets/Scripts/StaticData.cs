/*
 * Holds the static data as one serializable tree: top-level arrays of definitions, a StaticConfig
 * of cooldowns, caps and minimums, and nested StaticBuilding and StaticRaid records. Every array
 * starts empty, and config and clan_war_map start as new objects, so a freshly made instance gives
 * no entries rather than null. StorylineByID and StoryLinesCount read the storyline array, and
 * other classes reach the data through Instance.
 */
using System;
using StaticClasses;

/// <summary>
/// The game's static data as the server publishes it (StaticData.json); JsonUtility fills it.
/// </summary>
[Serializable]
public class StaticData
{
    public static StaticData Instance;

    public string static_version;
    public StaticConfig config = new StaticConfig();
    public Island[] islands = new Island[0];
    public StaticBuilding[] buildings = new StaticBuilding[0];
    public TaskType[] task_types = new TaskType[0];
    public StaticRaid[] raids = new StaticRaid[0];
    public TeamSlot[] slots = new TeamSlot[0];
    public TrainingStats[] trainings = new TrainingStats[0];
    public ProductVO[] products = new ProductVO[0];
    public stockData[] stocks = new stockData[0];
    public QuestGroup[] quest_groups = new QuestGroup[0];
    public StoryLine[] storyline = new StoryLine[0];
    public MapStructure clan_war_map = new MapStructure();
    /// <summary>
    /// Storage.GetCountry indexes this directly by country code, so entry 0 belongs to code 0.
    /// </summary>
    public string[] countries = new string[0];
    public string[] leagues = new string[0];

    [Serializable]
    public class StaticConfig
    {
        public int taxes_cooldown;
        public int[] tax_periods = new int[0];
        public int[] tax_rates = new int[0];
        public int personal_raid_cooldown;
        public int clan_raid_cooldown;
        public int max_personal_raid_points;
        public int max_clan_raid_points;
        public int raid_member_maximum;
        public int personal_raid_members_minimum;
        public int clan_raid_members_minimum;
        public int max_clan_list;
        public int clan_region_income;
        public int adv_tutorial_start;
    }

    [Serializable]
    public class StaticBuilding
    {
        public int ID;
        public string Name;
        public int GoldReward;
        /// <summary>
        /// WorldController.Load copies these prices, in this order, into its BuildingInfo through
        /// AddPrice.
        /// </summary>
        public BuildingPrice[] prices = new BuildingPrice[0];
    }

    [Serializable]
    public class StaticRaid
    {
        public int level_from;
        public int level_to;
        public int difficulty;
        public RaidsInfo.PersonalRaidRevard[] personal = new RaidsInfo.PersonalRaidRevard[0];
        public RaidsInfo.ClanRaidRevard[] clan = new RaidsInfo.ClanRaidRevard[0];
    }

    public StoryLine StorylineByID(int id)
    {
        // Returns the first storyline with the id; when none has it, returns the type's default
        // (null for a class).
        return Array.Find(storyline, s => s.id == id);
    }

    public int StoryLinesCount()
    {
        return storyline.Length;
    }
}
