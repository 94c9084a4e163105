/*
 * Displays one equipment slot of a hero: SetCloth fills it with an item's icon, filled background
 * and server ID, ClearCloth returns it to the empty background, and SelectZones sets a highlight
 * frame. The last instance to wake is kept in the static Instance. Start copies the highlight
 * sprites from Inventory, so Inventory.Instance must exist before the slot is filled or
 * highlighted.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClothContainer : MonoBehaviour
{

    public Image Icon;

    [HideInInspector]
    public SelectCellImages SelectImages;
    [HideInInspector]
    public TypeCell MyCellType;
    [HideInInspector]
    public AddItemInCellType MyZonesType;
    public Item MyItem;
    public ItemSlot Cloth;
    public int ServerItemID;
    public Image SelectImage;
    public int SlotID;

    public GameObject CloseLabel;

    private Image MyImage;

    public static ClothContainer Instance;

    void Awake()
    {
        Instance = this;
        MyImage = this.gameObject.GetComponent<Image>();
    }

    // Use this for initialization
    void Start()
    {
        SelectImages = Inventory.Instance.SelectImages;       
    }

    public void SetCloth(Sprite Icon, int ClothServerID = 0,Item MyItem =null)
    {
        this.Icon.gameObject.SetActive(true);
        this.Icon.sprite = Icon;
        MyImage.sprite = Inventory.Instance.ClothBacks.FillContainer;
        this.Cloth = MyItem.ItemCell;
        ServerItemID = ClothServerID;
        this.MyItem = MyItem;
    }

    public void SetActiveCloseLabel(bool Active)
    {
        CloseLabel.SetActive(Active);
    }

    public void ClearCloth()
    {
        Icon.gameObject.SetActive(false);
        Icon.sprite = null;
        MyImage.sprite = Inventory.Instance.ClothBacks.EmptyContainer;
        Cloth = null;
    }
    
    public void SelectZones(AddItemInCellType Type)
    {
        // The enum's default (zero) value shows the green frame, One shows the red frame, and any
        // other value hides the frame; the type is stored in every case.
        if (Type.Equals(default(AddItemInCellType))) {
            SelectImage.gameObject.SetActive(true);
            SelectImage.sprite = SelectImages.GreenSelect;
        }
        else if (Type.Equals(AddItemInCellType.One)) {
            SelectImage.gameObject.SetActive(true);
            SelectImage.sprite = SelectImages.RedSelect;
        }
        else {
            SelectImage.gameObject.SetActive(false);
        }
        MyZonesType = Type;
    }


}
