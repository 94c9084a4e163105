using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The inventory window: sprites of the cloth slots, the info panel and the item level rows.
/// </summary>
public class Inventory : MonoBehaviour
{
    [Serializable]
    public class ClothBackSprites
    {
        public Sprite FillContainer;
        public Sprite EmptyContainer;
    }

    public static Inventory Instance;

    public SelectCellImages SelectImages = new SelectCellImages();
    public ClothBackSprites ClothBacks = new ClothBackSprites();
    public GameObject ClothInfoPanel;
    public ItemLevelController[] ItemLevels;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Hides the take-off label of every cloth slot.
    /// </summary>
    public void ClearAllButtons()
    {
        foreach (Image slot in UIDRAGGER.Instance.Slots)
        {
            ClothContainer container = slot.transform.parent.GetComponent<ClothContainer>();
            if (container != null)
                container.SetActiveCloseLabel(false);
        }
    }

    public ClothContainer FirstEmptyClothContainer()
    {
        foreach (Image slot in UIDRAGGER.Instance.Slots)
        {
            ClothContainer container = slot.transform.parent.GetComponent<ClothContainer>();
            if (container != null && !container.Icon.gameObject.activeSelf)
                return container;
        }
        return null;
    }
}
