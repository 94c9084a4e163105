/*
 * Wraps the signed-in player's UserData held in OnlineBuffer and exposes its fields as properties;
 * Gold and Crystals write straight into it. ServerController fills the hero lists and item ids on
 * each user answer and copies the storyline and fraction statics there too.
 */
using System.Collections.Generic;

/// <summary>
/// The signed-in player. Every value reads OnlineBuffer.CurrentUserData, so the two never differ;
/// it exists from the start, with id 0 until the server's data arrives.
/// </summary>
public class Player
{
    public static Player Instance = new Player();

    public static int currentStorylineStepID;
    public static bool isStorylineWait;
    public static int FractionID;

    public List<Hero> AllHeroes = new List<Hero>();
    public List<Hero> BattleHeroes = new List<Hero>();
    public List<int> ItemsIDs = new List<int>();

    public class QuestsPurchasing
    {
        public int ID;
        public int Gems;
    }

    public UserData MyData
    {
        get { return OnlineBuffer.Instance.CurrentUserData; }
    }

    public int PlayerID { get { return MyData.id; } }
    public string Name { get { return MyData.name; } }
    public int Gold { get { return MyData.gold; } set { MyData.gold = value; } }
    public int Crystals { get { return MyData.crystals; } set { MyData.crystals = value; } }
    public int Level { get { return MyData.level; } }
    public int MagicDust { get { return MyData.magic_dust; } }
    public int TeamSlots { get { return MyData.team_slots; } }
    public int rewardItem { get { return MyData.reward_item; } }

    public int GetRegisterTime()
    {
        return MyData.register_time;
    }

    public int GetCurrentIsland()
    {
        return MyData.island_id;
    }

    /// <summary>
    /// Only sends the request; the profile window opens when the server's answer arrives.
    /// </summary>
    public void OpenMemberProfile(int userID)
    {
        ServerController.Instance.GetMemberProfile(userID);
    }
}
