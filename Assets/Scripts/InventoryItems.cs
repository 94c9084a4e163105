using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's items as ItemSlot cards, each under the ItemLevelController of its level. Selecting
/// a card with a free copy while a hero is selected allows putting it on.
/// </summary>
public class InventoryItems : MemberList
{
    public static InventoryItems Instance;

    public bool CanAdd;
    public List<Item> Items = new List<Item>();

    void Awake()
    {
        Instance = this;
        OnSelect += OnItemSelect;
    }

    public void ItemsCreate()
    {
        Items.Clear();
        foreach (Item item in OnlineBuffer.Instance.itemsDB.Values)
        {
            if (item.itemCount > 0 || item.itemsOnHero.Count > 0)
                Items.Add(item);
        }
        Items.Sort((a, b) => a.itemLevel != b.itemLevel ? a.itemLevel.CompareTo(b.itemLevel) : a.itemID.CompareTo(b.itemID));

        Load(Items.Count);

        ItemLevelController[] levels = Inventory.Instance != null ? Inventory.Instance.ItemLevels : null;
        foreach (ListMember card in CardList)
        {
            int level = ((ItemSlot)card).MyItem.itemLevel;
            if (levels != null && level >= 1 && level <= levels.Length && levels[level - 1] != null)
            {
                card.transform.SetParent(levels[level - 1].transform);
                card.transform.localScale = Vector3.one;
            }
        }
        if (CardList.Count > 0)
            SlideArea.GetComponent<ScrollClamp>().SetCards(CardList[0].transform, CardList[CardList.Count - 1].transform);
        UpdateFilters();
    }

    void OnItemSelect(ListMember member)
    {
        ItemSlot slot = (ItemSlot)member;
        bool heroSelected = ProfileItems.Instance != null && ProfileItems.Instance.SelectedMember != null;
        CanAdd = heroSelected && slot.FreeCount > 0;
        if (UIDRAGGER.Instance != null)
            UIDRAGGER.Instance.SetZones(CanAdd ? AddItemInCellType.Allowed : AddItemInCellType.One);
    }

    /// <summary>
    /// Adds (add) or takes back the item's stat bonus on the hero: stats above 7 go to the hero's
    /// own bonuses, the rest to its unit bonuses.
    /// </summary>
    public void SetClothBonuses(int statID, Hero hero, float value, bool isHero, bool add, Item item)
    {
        if (hero == null)
            return;

        BonusEffect bonuses = isHero ? hero.ItemHeroBonus : hero.ItemBonus;
        bonuses.SummEffect(statID, add ? value : -value);
    }

    /// <summary>
    /// Redraws the free counts and greys out the items with no free copy; the selected item can
    /// no longer be added once none is free.
    /// </summary>
    public void UpdateFilters()
    {
        foreach (ListMember card in CardList)
        {
            ItemSlot slot = (ItemSlot)card;
            slot.ShowCount();
            if (slot == SelectedMember && slot.FreeCount <= 0)
                CanAdd = false;
        }
    }

    public void OpenHelpWindow(bool open, Item item, int slotID)
    {
        Inventory.Instance.ClothInfoPanel.SetActive(open);
        if (open && item != null)
            InfoWindow.Instance.Show(item, slotID);
        else
            InfoWindow.Instance.Close();
    }

    /// <summary>
    /// Clears the highlight of every card and of the cloth slots; the selection itself stays.
    /// </summary>
    public void ClearAllSelects()
    {
        foreach (ListMember card in CardList)
            card.MakeReset();
        if (UIDRAGGER.Instance != null)
            UIDRAGGER.Instance.SetZones(AddItemInCellType.Clear);
    }
}
