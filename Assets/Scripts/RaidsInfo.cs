/*
 * Holds one balance entry: a player level range, a difficulty, and personal and clan reward lists
 * that start empty for the caller to fill. checkUserRaid tests the current player against the
 * entry.
 */
using System.Collections.Generic;

public class RaidsInfo {
    public class PersonalRaidRevard {
        public int dynamicID;
        public int raidID;
        /// <summary>
        /// Shown on raid cards in place of "&lt;x&gt;" in the reward line.
        /// </summary>
        public int reward_hp_package;
        public float goldTaxPecent;
        public int userExp;
        public int magicDust;
    }

    public class ClanRaidRevard {
        public int dynamicID;

        public int raidID;
        public int reward_hp_package;

        public int item_level;
        public float item_count;
    }

    private int level_from;
    private int level_to;

    private int difficulty;

	// personal
    public List<PersonalRaidRevard> personalRaidRevard;

	// for clan
    public List<ClanRaidRevard> clanRaidRevard;

    public RaidsInfo(int level_from, int level_to, int difficulty) {
        this.level_from = level_from;
        this.level_to = level_to;
        this.difficulty = difficulty;

        personalRaidRevard = new List<PersonalRaidRevard>();
        clanRaidRevard = new List<ClanRaidRevard>();
    }

    public int MinLevel { get { return level_from; } }
    public int MaxLevel { get { return level_to; } }
    public int Difficulty { get { return difficulty; } }

    public bool checkUserRaid(int difficulty) {
        // Bounds are inclusive, so a range of 10 to 20 matches a level 20 player when the
        // difficulty is equal too.
        if (this.difficulty == difficulty && Player.Instance.Level >= level_from && Player.Instance.Level <= level_to) {
            return true;
        }

        return false;
    }

}
