/*
 * Runs the inventory's dressing screen. Each left mouse press raycasts the UI. A press on a tagged
 * cloth slot or a draggable item either asks the server to put an item on or take it off, or opens
 * the item's info window. Drag events move the picked image with the pointer, and a drop inside
 * one of Slots sends the same put-on request. AddItem and RemoveCloth update local state for one
 * container: the ClothAtUnit map, the item's hero placement, stat bonuses and the hero profile.
 * SelectClothContainer, set by the last cloth-slot click, is the container that RemoveCloth and
 * RemoveClothButton act on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIDRAGGER : MonoBehaviour, IDragHandler, IEndDragHandler {

    public bool UseDragAndDrop;
    public Canvas parentCanvasOfImageToMove;
    public Image[] Slots;
    public ScrollRect ItemsSrollPanel;

    private Image selectedImage;
    private ItemSlot SelectedSlot;
    private Vector3 moveOffset;
    private float lastClickTime;
    /// <summary>
    /// Window for a double click: two mouse presses less than 0.25 seconds apart, the second on a
    /// drag item, dress the selected item.
    /// </summary>
    private float catchTime = 0.25f;
    private float _maxCurrentTime;

    [HideInInspector]
    public ClothContainer SelectClothContainer;

    public static UIDRAGGER Instance;

    bool FakeDrag;
    [HideInInspector]
    public bool CanSwithProfile = true;
    [HideInInspector]
    public bool CanDress = true;
    [HideInInspector]
    public bool EmptyClick = true;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Replaces any inspector value with the Canvas on this same object; OnDrag converts
        // pointer positions through this canvas.
        parentCanvasOfImageToMove = this.gameObject.GetComponent<Canvas>();
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
        // Leaving the screen cancels steps 3 and 4 of the OpenInfoTnventory tutorial and step 3 of
        // the AddCloth tutorial.
        AdditionalTutor.Instance.checkTutorialCancel(AdditionalTutor.TutorialType.OpenInfoTnventory, 3);
        AdditionalTutor.Instance.checkTutorialCancel(AdditionalTutor.TutorialType.OpenInfoTnventory, 4);
        AdditionalTutor.Instance.checkTutorialCancel(AdditionalTutor.TutorialType.AddCloth, 3);
    }

    private bool isDragItem(Image image)
    {
        bool result = false;

        // Only the tag decides whether an image can be dragged; the Slots array is not consulted.
        if (image.gameObject.tag == "DragItem")
        {
            result = true;
        }

        return result;
    }

    private void selectImage(Image image, Vector3 currentPos)
    {
        if (isDragItem(image))
        {
            selectedImage = image;
            // Keeps the gap between the pointer and the image's position, so OnDrag moves the
            // image without snapping its pivot to the pointer. Clearing the selection for other
            // images makes OnDrag and OnEndDrag do nothing.
            moveOffset = selectedImage.transform.position - currentPos;
            Debug.Log("selectImage");
        }
        else
        {
            selectedImage = null;
        }

    }

    public void SetZones(AddItemInCellType Type)
    {
        foreach (Image image in Slots)
        {
            // Every image in Slots must have a ClothContainer on its parent, or GetComponent
            // returns null and the call throws.
            image.transform.parent.GetComponent<ClothContainer>().SelectZones(Type);
        }
    }

    public void RemoveCloth()
    {
        // Does nothing unless a click has picked a container and that container still holds cloth.
        if (SelectClothContainer && SelectClothContainer.Cloth)
        {
            SelectClothContainer.SetActiveCloseLabel(false);
            // The slot is kept in LocalSlot because ClearCloth below sets Cloth to null;
            // SetCountCloth(true) is the counterpart of the false that AddItem passes.
            ItemSlot LocalSlot = SelectClothContainer.Cloth;
            SelectClothContainer.Cloth.SetCountCloth(true);
            MiniProfile Hero = ProfileItems.Instance.SelectedMember.GetComponent<MiniProfile>();

            bool IsHero = false;
            // Stat IDs above 7 are passed as hero bonuses, e.g. ID 8 sets the flag and ID 7 does
            // not; the false argument is the counterpart of the true that AddItem passes.
            if (LocalSlot.MyItem.ItemStatID > 7) IsHero = true;

            InventoryItems.Instance.SetClothBonuses(LocalSlot.MyItem.ItemStatID, Hero.MyHero, LocalSlot.MyItem.ItemStatValue, IsHero, false, LocalSlot.MyItem);

            int ItemKey = -1;
            // ClothAtUnit is keyed by server item ID; the scan finds this container's server ID
            // among the keys and their items' hero placements.
            foreach (KeyValuePair<int, Item> pair in OnlineBuffer.Instance.ClothAtUnit)
            {
                foreach (KeyValuePair<int, Item.ItemOnHero> itemOnHero in pair.Value.itemsOnHero)
                {
                    // A match needs the container's server ID to be both the map key and a key in
                    // that item's itemsOnHero. Map keys are unique, so at most one entry matches,
                    // and ItemKey stays -1 when none does.
                    if (SelectClothContainer.ServerItemID == itemOnHero.Key && pair.Key == itemOnHero.Key)
                    {
                        ItemKey = pair.Key;
                    }
                }
            }

            // The map entry is dropped and the placement reset to hero 0, slot 0 only when a match
            // was found; the UI below is cleared either way.
            if (ItemKey > -1)
            {
                OnlineBuffer.Instance.ClothAtUnit.Remove(ItemKey);
                LocalSlot.MyItem.itemsOnHero[SelectClothContainer.ServerItemID].heroID = 0;
                LocalSlot.MyItem.itemsOnHero[SelectClothContainer.ServerItemID].heroSlot = 0;
            }

            SelectClothContainer.ClearCloth();
            // A rarity above 3 is passed as the max flag, e.g. RareLevel 4 gives true and
            // RareLevel 3 gives false.
            bool isMax = Hero.MyHero.RareLevel > 3 ? true : false;
            Hero.SetHero(Hero.MyHero, isMax, Enums.ProfileType.Dynamic);
            // Reset here because ClearCloth leaves ServerItemID unchanged.
            SelectClothContainer.ServerItemID = 0;

            if (InfoWindow.Instance.HelpClosePanel.activeSelf) {
                InfoWindow.Instance.Close();
            }
            Inventory.Instance.ClearAllButtons();
            InventoryItems.Instance.UpdateFilters();
            InfoWindow.Instance.Close();
            Inventory.Instance.ClothInfoPanel.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Assumed to be an empty click until a cloth panel is hit; a hit on a drag item sets
            // it back to true.
            EmptyClick = true;

            PointerEventData pointerData = new PointerEventData(EventSystem.current);
            pointerData.position = Input.mousePosition;

            List<RaycastResult> raycastResults = new List<RaycastResult>();
            EventSystem.current.RaycastAll(pointerData, raycastResults);

            // Итерация по всем объектам, по которым был произведен клик. Они отсортированы по отдалению от камеры (и DEPTH для UI)
            foreach (RaycastResult result in raycastResults)
            {
                // Every hit in the list is processed, so a press over several tagged objects runs
                // each matching branch.
                if (result.gameObject.tag == "ClothPanel") {
                    EmptyClick = false;
                    ItemSlot Item = new ItemSlot();
                    // Item is replaced by the selected inventory member's slot when one exists;
                    // the dressing checks below also need Item to test true.
                    if (InventoryItems.Instance.SelectedMember) {
                        Item = InventoryItems.Instance.SelectedMember.GetComponent<ItemSlot>();
                    }
                    SelectClothContainer = result.gameObject.GetComponent<ClothContainer>();
                    // The close label is only shown at the end of an earlier press on a filled
                    // slot, so the put-off request goes out on a later press while the info panel
                    // is open. Cloth is first restored from the item database.
                    if (SelectClothContainer.Cloth != null && Inventory.Instance.ClothInfoPanel.activeSelf && result.gameObject.GetComponent<ClothContainer>().CloseLabel.activeSelf) {
                        SelectClothContainer.Cloth = OnlineBuffer.Instance.itemsDB[SelectClothContainer.MyItem.itemID].ItemCell;
                        ServerController.Instance.ItemPutoff(SelectClothContainer.ServerItemID, SelectClothContainer.gameObject);
                    }
                    if (CanDress) {
                        // An empty slot (icon hidden) asks the server to put the selected item
                        // into this slot, but only when InventoryItems allows adding. A filled
                        // slot opens the item's help window instead and shows its close label.
                        if (!SelectClothContainer.Icon.gameObject.activeSelf) {
                            if (InventoryItems.Instance.CanAdd && Item) {
                                MiniProfile Profile = ProfileItems.Instance.SelectedMember.GetComponent<MiniProfile>();
                                ServerController.Instance.ItemPuton(Item.MyItem.GetFirstServerID(), Profile.HeroID, SelectClothContainer.SlotID, result.gameObject);
                                SetZones(AddItemInCellType.Clear);
                            }
                        }
                        else {
                            Inventory.Instance.ClearAllButtons();
                            ClothContainer Container = result.gameObject.GetComponent<ClothContainer>();
                            InventoryItems.Instance.OpenHelpWindow(true, Container.MyItem, Container.SlotID);
                            Container.SetActiveCloseLabel(true);
                        }
                    }
                    else {
                        // When dressing is blocked, the press only clears the inventory selection
                        // and turns dressing back on for the next press.
                        InventoryItems.Instance.SelectedMember = null;
                        CanDress = true;
                    }
                    InventoryItems.Instance.ClearAllSelects();
                }
                if (result.gameObject.tag == "DragItem")
                {
                    selectImage(result.gameObject.GetComponent<Image>(), Input.mousePosition);
                    // lastClickTime comes from the previous press anywhere on screen. For example,
                    // presses at 10.00 and 10.20 are 0.20 apart, which is under 0.25, so the item
                    // goes into the first empty container.
                    if (Time.time - lastClickTime < catchTime) {
                        Inventory.Instance.ClearAllButtons();
                        ItemSlot Item = new ItemSlot();
                        if (InventoryItems.Instance.SelectedMember) {
                            Item = InventoryItems.Instance.SelectedMember.GetComponent<ItemSlot>();
                        }
                        ClothContainer EmptyContainer = Inventory.Instance.FirstEmptyClothContainer();
                        if (CanDress && EmptyContainer && !EmptyContainer.Icon.gameObject.activeSelf && InventoryItems.Instance.CanAdd && Item)
                        {
                            MiniProfile Profile = ProfileItems.Instance.SelectedMember.GetComponent<MiniProfile>();
                            ServerController.Instance.ItemPuton(Item.MyItem.GetFirstServerID(), Profile.HeroID, EmptyContainer.SlotID, EmptyContainer.gameObject);
                            SetZones(AddItemInCellType.Clear);
                        }
                    }

                    EmptyClick = true;
                }

            }
            // Updated after the hit loop so the double-click check compares against the previous
            // press, not the current one.
            lastClickTime = Time.time;
        }
    }

    public void RemoveClothButton()
    {
        if (SelectClothContainer.Cloth != null && Inventory.Instance.ClothInfoPanel.activeSelf) {
            // Sends the same take-off request as a click on the close label, but does not need the
            // label to be visible; SelectClothContainer must already have been set by a click.
            SelectClothContainer.Cloth = OnlineBuffer.Instance.itemsDB[SelectClothContainer.MyItem.itemID].ItemCell;
            ServerController.Instance.ItemPutoff(SelectClothContainer.ServerItemID, SelectClothContainer.gameObject);
        }
    }

    /// <summary>
    /// Applies a put-on locally. A ServerID already in ClothAtUnit makes the call do nothing.
    /// Otherwise the item is recorded under that ID, shown in the container and placed on the
    /// selected hero at the container's slot. CanAdd is then set to false, so no other add passes
    /// its checks until CanAdd is true again.
    /// </summary>
    public void AddItem(GameObject Container, int ServerID = 0) {
        ItemSlot Slot = InventoryItems.Instance.SelectedMember.GetComponent<ItemSlot>();
        ClothContainer Cloth = Container.GetComponent<ClothContainer>();
        if (!OnlineBuffer.Instance.ClothAtUnit.ContainsKey(ServerID))
        {
            MiniProfile Hero = ProfileItems.Instance.SelectedMember.GetComponent<MiniProfile>();
            OnlineBuffer.Instance.ClothAtUnit.Add(ServerID, Slot.MyItem);
            Cloth.SetCloth(Slot.ico.sprite, ServerID, Slot.MyItem);
            Slot.SetCountCloth(false);
            // Indexed by Cloth.ServerItemID, which SetCloth has just set to ServerID, so
            // itemsOnHero must already contain that key.
            Slot.MyItem.itemsOnHero[Cloth.ServerItemID].heroID = Hero.HeroID;
            Slot.MyItem.itemsOnHero[Cloth.ServerItemID].heroSlot = Cloth.SlotID;
            InventoryItems.Instance.CanAdd = false;

            bool IsHero = false;
            if (Slot.MyItem.ItemStatID > 7) IsHero = true;
            InventoryItems.Instance.SetClothBonuses(Slot.MyItem.ItemStatID, ProfileItems.Instance.SelectedMember.GetComponent<MiniProfile>().MyHero, Slot.MyItem.ItemStatValue, IsHero, true, Slot.MyItem);

            bool isMax = Hero.MyHero.RareLevel > 3 ? true : false;
            Hero.SetHero(Hero.MyHero, isMax, Enums.ProfileType.Dynamic);
            InventoryItems.Instance.UpdateFilters();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (selectedImage != null && UseDragAndDrop)
        {
            Vector2 localPointerPosition;
            // Maps the screen point into the canvas's local space using its camera; TransformPoint
            // then turns it back into world space before the grab offset is added.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                parentCanvasOfImageToMove.transform as RectTransform,
                eventData.position, parentCanvasOfImageToMove.worldCamera,
                out localPointerPosition
            );

            selectedImage.transform.position = parentCanvasOfImageToMove.transform.TransformPoint(localPointerPosition) + moveOffset;

        }
    }

    public static Rect RectTransformToScreenSpace(RectTransform transform)
    {
        // Builds a rect centred on the transform's position, with its size scaled by lossyScale.
        // For example, width 100 at scale 0.5 and x 200 spans 175 to 225. This matches the visible
        // area only for a centred pivot.
        Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
        return new Rect((Vector2)transform.position - (size * 0.5f), size);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (selectedImage != null && UseDragAndDrop)
        {
            foreach (Image image in Slots)
            {
                var slotRect = RectTransformToScreenSpace(image.GetComponent<RectTransform>());
                // Tests the dragged image's position, not the pointer. Because of the break, only
                // the first slot that contains it is handled.
                if (slotRect.Contains(selectedImage.rectTransform.position))
                {
                    // The raycast uses the mouse position to find the cloth panel actually under
                    // the pointer.
                    PointerEventData pointerData = new PointerEventData(EventSystem.current);
                    pointerData.position = Input.mousePosition;

                    List<RaycastResult> raycastResults = new List<RaycastResult>();
                    EventSystem.current.RaycastAll(pointerData, raycastResults);
                    
                    // Итерация по всем объектам, по которым был произведен клик. Они отсортированы по отдалению от камеры (и DEPTH для UI)
                    foreach (RaycastResult result in raycastResults)
                    {
                        //добавление предмета
                        if (result.gameObject.tag == "ClothPanel") {
                            ItemSlot Item = new ItemSlot();
                            if (InventoryItems.Instance.SelectedMember) {
                                Item = InventoryItems.Instance.SelectedMember.GetComponent<ItemSlot>();
                            }
                            ClothContainer Container = result.gameObject.GetComponent<ClothContainer>();
                            if (CanDress && !Container.Icon.gameObject.activeSelf && InventoryItems.Instance.CanAdd && Item) {
                                MiniProfile Profile = ProfileItems.Instance.SelectedMember.GetComponent<MiniProfile>();
                                ServerController.Instance.ItemPuton(Item.MyItem.GetFirstServerID(),Profile.HeroID, Container.SlotID, result.gameObject);
                                SetZones(AddItemInCellType.Clear);
                            }
                        }
                    }
                    break;
                }
            }
            // The scroll panel is shown again after any drop, whether or not it landed on a slot.
            ItemsSrollPanel.gameObject.SetActive(true);
        }
        
    }
}
