/// <summary>
/// The kinds of battle; MainController.CurrentBattle holds the one under way.
/// </summary>
public enum BattleType
{
    None,
    Quest,
    Event,
    PVPLeague,
    PVPClan,
    Rush,
    PersonalRaid,
    ClanRaid
}
