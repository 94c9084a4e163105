/// <summary>
/// Another player as lists and fights show them.
/// </summary>
public class RushUser
{
    public int UserID;
    public string UserName;
    public string ClanName;
    public int Level;
    public int LeagueID;
}
