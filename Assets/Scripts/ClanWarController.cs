/// <summary>
/// The clan war the player's clan is in, if any; OnDataUpdate is raised when the server's data arrives.
/// </summary>
public class ClanWarController
{
    public static ClanWarController Instance = new ClanWarController();
    public static System.Action OnDataUpdate;

    public class WarClan
    {
        public int ClanID;
        public string Name;
        public int Regions;
    }

    public int ClanID1;
    public WarClan Clan1;
    public WarClan Clan2;
    public int EndTime;

    public bool IsHasClanWarNow()
    {
        return Clan1 != null && Clan2 != null && OnlineBuffer.ServerTime < EndTime;
    }
}
