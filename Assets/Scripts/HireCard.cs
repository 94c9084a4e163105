using UnityEngine;

/// <summary>
/// One hero offer of the hire list, for gold; Slot is the offer's place in the list.
/// </summary>
public class HireCard : MonoBehaviour
{
    public int Slot;
    public int Price;

    public void Press()
    {
        if (Player.Instance.Gold >= Price)
            ServerController.Instance.HireHero(Slot);
        else
            Interface.Instance.ShowNeedResource(Price - Player.Instance.Gold, ResourceType.Gold);
    }
}
