using System;

/// <summary>
/// A store pack: gold or gems for a price, or the pack of a special offer.
/// </summary>
[Serializable]
public class ProductVO
{
    public int ID;
    public string packageName;
    public int type;
    public int gold;
    public int gems;
    public float GoldTaxHour;
    public string price;
    public string currency;
    public int stockId;
}
