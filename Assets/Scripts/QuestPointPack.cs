/// <summary>
/// A plain pair of ID and Price values with no behaviour.
/// </summary>
public class QuestPointPack
{
    public int ID;
    public int Price;
}
