/// <summary>
/// Plain data record for one fight, with every field stored as an int.
/// </summary>
public class FightInfo
{
    public int ID;
    public int attacker_id;
    public int defender_id;
    public int timestamp;
    public int isWin;
}
