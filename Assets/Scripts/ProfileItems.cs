/*
 * Shows the player's heroes as a selectable list. When a hero is chosen, every UIDRAGGER cloth
 * slot is reset and then refilled with the item copies that the item database records on that
 * hero. Awake subscribes the handler. OnEnable reloads the cards and selects the first one when
 * nothing is selected.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's heroes as MiniProfile cards. Selecting one dresses the cloth slots with its items.
/// </summary>
public class ProfileItems : MemberList
{
    public static ProfileItems Instance;

    void Awake()
    {
        Instance = this;
        OnSelect += OnHeroSelect;
    }

    void OnEnable()
    {
        Load(Player.Instance.AllHeroes.Count);
        if (SelectedMember == null && CardList.Count > 0)
            Select(CardList[0]);
    }

    void OnHeroSelect(ListMember member)
    {
        Hero hero = ((MiniProfile)member).MyHero;
        // Leaves the slots unchanged when there is no hero or the slots are not set up yet.
        if (hero == null || UIDRAGGER.Instance == null || UIDRAGGER.Instance.Slots == null)
            return;

        foreach (Image slot in UIDRAGGER.Instance.Slots)
        {
            ClothContainer container = slot.transform.parent.GetComponent<ClothContainer>();
            container.ClearCloth();
            container.SetActiveCloseLabel(false);
            container.ServerItemID = 0;
            container.MyItem = null;
        }

        foreach (Item item in OnlineBuffer.Instance.itemsDB.Values)
        {
            foreach (var pair in item.itemsOnHero)
            {
                // Copies with hero 0 are not worn. Each copy on this hero goes into the container
                // whose SlotID matches its heroSlot, with the copy id as its key.
                if (pair.Value.heroID == 0 || pair.Value.heroID != hero.HeroID)
                    continue;
                ClothContainer container = FindContainer(pair.Value.heroSlot);
                if (container != null)
                    container.SetCloth(item.ico, pair.Key, item);
            }
        }

        // Every selection sets the inventory's CanAdd to false.
        if (InventoryItems.Instance != null)
            InventoryItems.Instance.CanAdd = false;
    }

    ClothContainer FindContainer(int slotID)
    {
        foreach (Image slot in UIDRAGGER.Instance.Slots)
        {
            ClothContainer container = slot.transform.parent.GetComponent<ClothContainer>();
            if (container != null && container.SlotID == slotID)
                return container;
        }
        return null;
    }
}
