using System;

/// <summary>
/// The player's record as the server sends it; OnlineBuffer.CurrentUserData holds the current one.
/// </summary>
[Serializable]
public class UserData
{
    public int id;
    public string name;
    public int gold;
    public int crystals;
    public int level;
    public int magic_dust;
    public int league_id;
    public int island_id;
    public int fraction_id;
    public int register_time;
    public int last_tax_time;
    public int lastWatchVideoTime;
    public int personalRaidPoints;
    public int clanRaidPoints;
    public int team_slots;
    public int storyline_step;
    public bool storyline_wait;
    public bool tutorial_done;
    public int reward_item = -1;
    public string android_id;
    public string hwid;
    public string win_id;
    public string vk_id;
}
