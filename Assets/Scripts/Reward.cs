/// <summary>
/// What a battle paid, with the dust the player held before it.
/// </summary>
public class Reward
{
    public int Gold;
    public int Crystals;
    public int Exp;
    public int Glory;
    public int Reputation;
    public int PrevMagicDust;
}
