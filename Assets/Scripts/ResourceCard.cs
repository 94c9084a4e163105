/*
 * One purchasable resource pack in a shop list. It keeps the amount, price and the store package
 * key set by its panel, tweens a glow in when selected and out when reset. On mobile platforms it
 * passes its package key to the shop controller to buy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceCard : ListMember
{
    public Text AmountLabel;
    public Text PriceLabel;

    private string PackageKey = null;

    public Image Glow = null;
    public Color TargetColor;

    private int Amount = 0;
    private string Price = null;

    public void SetPackKey(string key)
    {
        PackageKey = key;
    }

    /// <summary>
    /// Resets this card unless it is the card with the given instance id, so the calling card keeps
    /// its own glow.
    /// </summary>
    public void TryReset(int id)
    {
        if (GetInstanceID() != id)
        {
            Reset();
        }
    }

    public void SetPrices(int amount, int bonus, string price, string currency)
    {
        AmountLabel.text = amount.ToString();
        PriceLabel.text = price;

        Amount = amount;
        Price = price;
    }

    public override void MakeSelected()
    {
        // The other packs of the list drop their glow.
        foreach (ResourceCard card in List.SlideObject.GetComponentsInChildren<ResourceCard>(true))
        {
            card.TryReset(GetInstanceID());
        }

        // Tweens the glow's color to TargetColor over half a second.
        GoTweenConfig gTweenConf = new GoTweenConfig();
        gTweenConf.colorProp("color", TargetColor);

        Go.to(Glow, 0.5f, gTweenConf);
    }

    public override void MakeReset()
    {
        // The fade keeps TargetColor's RGB with alpha 0, so only opacity changes, over 0.3
        // seconds.
        Color EmptyColor = new Color(TargetColor.r, TargetColor.g, TargetColor.b, 0.0f);

        GoTweenConfig gTweenConf = new GoTweenConfig();
        gTweenConf.colorProp("color", EmptyColor);

        Go.to(Glow, 0.3f, gTweenConf);
    }

    public override void UpdateInfo()
    {

    }

    public override void SetType(int i)
    {
    }

    public void PressBuy()
    {
        if (Application.isMobilePlatform)
        {
            ShopController.Instance.BuyItem(PackageKey);
        }
       
        else
        {
            // Off mobile, the buy is not sent and a console message is printed instead.
            Interface.Instance.DebugOutToConsole(0, "Need mobile platform to buy");
        }
    }
}
