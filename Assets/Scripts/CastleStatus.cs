/// <summary>
/// How a castle of the clan war map is shown.
/// </summary>
public enum CastleStatus
{
    Hidden,
    Enemy,
    Captured,
    UnderAttack
}
