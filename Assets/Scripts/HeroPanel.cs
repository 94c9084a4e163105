using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The team's slots as HeroCards: the battle heroes first, then the open slots, then the locked
/// ones up to MaxSlots.
/// </summary>
public class HeroPanel : MonoBehaviour
{
    public static HeroPanel Instance;

    public GameObject CardPrefab;
    public Transform CardRoot;
    public SlotWindow BuySlotWindow;
    public GameObject HireWindow;
    public int MaxSlots = 5;

    public List<HeroCard> CardList = new List<HeroCard>();
    public HeroCard SelectedCard;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        List<Hero> heroes = Player.Instance.BattleHeroes;
        int open = Player.Instance.TeamSlots;

        for (int i = 0; i < MaxSlots; i++)
        {
            if (i >= CardList.Count)
            {
                GameObject go = Instantiate(CardPrefab);
                go.transform.SetParent(CardRoot);
                go.transform.localScale = Vector3.one;
                CardList.Add(go.GetComponent<HeroCard>());
            }

            Hero hero = i < heroes.Count && i < open ? heroes[i] : null;
            int type = hero != null ? HeroCard.HeroSlot : (i < open ? HeroCard.EmptySlot : HeroCard.LockedSlot);
            CardList[i].SetCard(i, hero, type);
        }
        SelectedCard = null;
    }

    public void Select(HeroCard card)
    {
        SelectedCard = card;
        foreach (HeroCard c in CardList)
            c.SetSelected(c == card);
    }

    public void OpenSlotWindow(int slotIndex)
    {
        // The server sells the slot after the open ones; slots are counted from 1 in the balance.
        BuySlotWindow.SetSlotInfo(Player.Instance.TeamSlots + 1);
        BuySlotWindow.gameObject.SetActive(true);
    }
}
