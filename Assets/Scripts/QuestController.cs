/// <summary>
/// The quest faction the player fights for and the reputation levels.
/// </summary>
public class QuestController
{
    public static QuestController Instance = new QuestController();

    public int currentFraction = 1;

    public int GetCurrentReputation()
    {
        QuestGroup group = BalanceController.Instance.GetQuestGroup(currentFraction);
        return group != null ? group.Reputation : 0;
    }

    /// <summary>
    /// Every three reputation points raise the level, up to Honorable.
    /// </summary>
    public Enums.Reputation getReputation(int reputation, int fraction)
    {
        int level = System.Math.Min(reputation / 3, 3);
        return (Enums.Reputation)(level + 1);
    }
}
