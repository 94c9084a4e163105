using UnityEngine;

/// <summary>
/// The inventory row of one item level; InventoryItems puts the item cards of that level under it.
/// </summary>
public class ItemLevelController : MonoBehaviour
{
    public int Level;

    public ItemSlot getSlot(int itemID)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            ItemSlot slot = transform.GetChild(i).GetComponent<ItemSlot>();
            if (slot != null && slot.gameObject.activeSelf && slot.MyItem != null && slot.MyItem.itemID == itemID)
                return slot;
        }
        return null;
    }
}
