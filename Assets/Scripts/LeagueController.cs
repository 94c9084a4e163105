/// <summary>
/// The player's league and the tournament's state as the server sent them.
/// </summary>
public class LeagueController
{
    public static LeagueController Instance = new LeagueController();

    public static int CurrentLeague;
    public static int TournamentState;
    public static int BattlesLeft;

    public bool Joined;
    public int EndTime;

    public string GetLeagueText()
    {
        string[] leagues = StaticData.Instance.leagues;
        string key = CurrentLeague >= 0 && CurrentLeague < leagues.Length ? leagues[CurrentLeague] : "Label_NoLeague";
        return TextController.Instance.getText(key);
    }

    public bool isJoined()
    {
        return Joined;
    }

    /// <summary>
    /// Seconds until the tournament's current stage ends.
    /// </summary>
    public int GetLeagueTimer()
    {
        return EndTime - OnlineBuffer.ServerTime;
    }
}
