/// <summary>
/// A branch of the player's battle magic and its level.
/// </summary>
public class BattleBranch
{
    public int ID;
    public int Level;
}
