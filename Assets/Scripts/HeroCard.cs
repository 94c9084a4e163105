using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One team slot of the hero panel: a hero, an open empty slot, or a locked slot to buy.
/// </summary>
public class HeroCard : MonoBehaviour
{
    public const int HeroSlot = 0;
    public const int EmptySlot = 1;
    public const int LockedSlot = 2;

    public int SlotType;
    public int SlotIndex;
    public Hero MyHero;

    public Image Icon;
    public Text LevelLabel;
    public GameObject SelectFrame;

    public void SetCard(int index, Hero hero, int slotType)
    {
        SlotIndex = index;
        MyHero = hero;
        SlotType = slotType;

        Icon.gameObject.SetActive(hero != null);
        LevelLabel.gameObject.SetActive(hero != null);
        if (hero != null)
        {
            Icon.sprite = Storage.Instance.GetHeroMiniIcon(hero.BasicClass);
            LevelLabel.text = hero.Level.ToString();
        }
        SetSelected(false);
    }

    public void SetSelected(bool selected)
    {
        SelectFrame.SetActive(selected);
    }

    /// <summary>
    /// A locked slot opens the slot purchase, an empty one the hire window, a hero gets selected.
    /// </summary>
    public void Press()
    {
        if (SlotType == LockedSlot)
            HeroPanel.Instance.OpenSlotWindow(SlotIndex);
        else if (SlotType == EmptySlot)
            HeroPanel.Instance.HireWindow.SetActive(true);
        else
            HeroPanel.Instance.Select(this);
    }
}
