using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item kind the player owns. Each copy has a server id in itemsOnHero, with the hero and slot
/// it is on (hero 0: not on a hero).
/// </summary>
public class Item
{
    public class ItemOnHero
    {
        public int heroID;
        public int heroSlot;
    }

    public int itemID;
    public int itemLevel;
    public int itemCount;
    public Sprite ico;
    public string Name = string.Empty;
    public string DescriptionOld = string.Empty;
    public int ItemStatID;
    public float ItemStatValue;

    // The inventory card that shows this item.
    public ItemSlot ItemCell;

    public Dictionary<int, ItemOnHero> itemsOnHero = new Dictionary<int, ItemOnHero>();

    /// <summary>
    /// The server id of the first copy that is on no hero, or 0 when every copy is worn.
    /// </summary>
    public int GetFirstServerID()
    {
        foreach (KeyValuePair<int, ItemOnHero> pair in itemsOnHero)
        {
            if (pair.Value.heroID == 0)
                return pair.Key;
        }
        return 0;
    }

    public int GetFreeCount()
    {
        int count = 0;
        foreach (ItemOnHero onHero in itemsOnHero.Values)
        {
            if (onHero.heroID == 0)
                count++;
        }
        return count;
    }
}
