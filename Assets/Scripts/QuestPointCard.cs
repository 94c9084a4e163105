using UnityEngine;

/// <summary>
/// A pack of quest points for crystals.
/// </summary>
public class QuestPointCard : TrainingPointCard
{
    public override void Press()
    {
        if (Player.Instance.Crystals >= Price)
            ServerController.Instance.BuyQuestPoints(Count);
        else
            Interface.Instance.ShowNeedResource(Price - Player.Instance.Crystals, ResourceType.Crystals);
    }
}
