using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inventory card of one item: its icon and how many copies are free to put on.
/// </summary>
public class ItemSlot : ListMember
{
    public Item MyItem;
    public Image ico;
    public Text CountLabel;
    public int FreeCount;

    public override void UpdateInfo()
    {
        if (Index >= InventoryItems.Instance.Items.Count)
            return;

        MyItem = InventoryItems.Instance.Items[Index];
        MyItem.ItemCell = this;
        ico.sprite = MyItem.ico;
        FreeCount = MyItem.GetFreeCount();
        ShowCount();
    }

    /// <summary>
    /// A copy taken off a hero frees one more; a copy put on takes one.
    /// </summary>
    public void SetCountCloth(bool taking)
    {
        FreeCount = Mathf.Max(0, FreeCount + (taking ? 1 : -1));
        ShowCount();
    }

    public void ShowCount()
    {
        if (CountLabel != null)
            CountLabel.text = FreeCount.ToString();
        if (ico != null)
            ico.color = FreeCount > 0 ? Color.white : Color.gray;
    }
}
