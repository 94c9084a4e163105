// The inventory's part of the scene: the window with its cloth slots and hero row, the item rows
// by level, the info panel and the scroll clamps of both lists.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    static partial void WireInventory()
    {
        Inventory inventory = Get<Inventory>();
        InventoryItems items = Get<InventoryItems>();
        ProfileItems heroes = Get<ProfileItems>();
        UIDRAGGER dragger = Get<UIDRAGGER>();

        // The cloth slots: each slot image lies on a tagged container with its icon, highlight
        // and take-off label.
        for (int i = 0; i < dragger.Slots.Length; i++)
        {
            GameObject go = new GameObject("ClothContainer" + (i + 1)) { tag = "ClothPanel" };
            go.transform.SetParent(inventory.transform, false);
            go.transform.localPosition = new Vector3(120 * i, 0);
            go.AddComponent<Image>();
            ClothContainer container = go.AddComponent<ClothContainer>();
            container.SlotID = i + 1;
            container.Icon = Child("Icon", go.transform).gameObject.AddComponent<Image>();
            container.Icon.gameObject.SetActive(false);
            container.SelectImage = Child("SelectImage", go.transform).gameObject.AddComponent<Image>();
            container.SelectImage.gameObject.SetActive(false);
            container.CloseLabel = Child("CloseLabel", go.transform).gameObject;
            container.CloseLabel.SetActive(false);
            dragger.Slots[i].transform.SetParent(go.transform, false);
        }
        dragger.gameObject.AddComponent<Canvas>();
        dragger.UseDragAndDrop = true;
        dragger.ItemsSrollPanel = items.SlideArea;
        Object.Destroy(inventory.ClothInfoPanel);
        inventory.ClothInfoPanel = Objects["InfoWindow"];

        // The item rows scroll with the item list; item images are what a drag takes.
        for (int i = 0; i < inventory.ItemLevels.Length; i++)
        {
            inventory.ItemLevels[i].Level = i + 1;
            inventory.ItemLevels[i].transform.SetParent(items.SlideObject.transform, false);
        }
        items.CardPrefab.GetComponent<ItemSlot>().ico.gameObject.tag = "DragItem";

        ScrollClamp vertical = items.SlideArea.gameObject.AddComponent<ScrollClamp>();
        vertical.SlideObject = items.SlideObject.transform;
        vertical.SlideObject.localPosition = new Vector3(0, -129.95f);
        vertical.Min = -140f;
        items.SlideArea.onValueChanged.AddListener(vertical.ScrollStart);
        ScrollClamp horizontal = heroes.SlideObject.AddComponent<ScrollClamp>();
        horizontal.TypeOfScroll = ScrollClamp.TypeScroll.Horizontal;
        heroes.SlideArea.onValueChanged.AddListener(horizontal.ScrollStart);

        // The hero row belongs to the window. The window wakes with the scene and then waits
        // hidden, so the items find their rows at load and the heroes load when it opens.
        heroes.transform.SetParent(inventory.transform, false);
        inventory.gameObject.SetActive(true);
        inventory.gameObject.SetActive(false);
    }
}
