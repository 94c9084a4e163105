/// <summary>
/// The player's clan; ClanID 0 means none.
/// </summary>
public class ClanController
{
    public static ClanController Instance = new ClanController();

    public int ClanID;
    public string ClanName = string.Empty;
    public int RegionsCount;
    public int Income;
}
