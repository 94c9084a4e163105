/*
 * Offers a number of training points for crystals. SetInfo stores and shows the count and price,
 * 30 for 1 by default. Press buys through the server when the player has enough crystals, or shows
 * how many crystals are missing.
 */
using UnityEngine;

using UnityEngine.UI;

public class TrainingPointCard : MonoBehaviour
{
    public Text PriceLabel;
    public Text CountLabel;

    public int Count = 0;
    public int Price = 0;

    public void SetInfo(int count = 30, int price = 1)
    {
        Count = count;
        Price = price;

        PriceLabel.text = price.ToString();
        CountLabel.text = count.ToString();
    }
    
    public virtual void Press()
    {
        if (Player.Instance.Crystals >= Price)
        {
            ServerController.Instance.BuyTrainingPoints(Count);
        }
        else
        {
            Interface.Instance.ShowNeedResource(Price - Player.Instance.Crystals, ResourceType.Crystals);
        }
    }
}
