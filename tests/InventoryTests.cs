/*
 * Drives the inventory screen end to end through TestScene: each test starts a scene, opens the
 * inventory, sends click and point commands to scene object paths, then checks both the server's
 * record of item copies and the visible slots, labels and windows. Copy reads the server's player
 * record and Slot fetches a container's component; every test shares them. An item slot must be
 * pressed before a container is pointed at, because the press selects what the point dresses.
 * Pointing at a filled container first opens the info window, and only a second point takes the
 * item off.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class InventoryTests
{
    /// <summary>
    /// Scene path of the first item slot in level 0; its copies are ids 101 and 102, dressed by the
    /// tests below.
    /// </summary>
    const string Sword = "InventoryItems/SlideObject/ItemLevels0/ItemSlot(Clone)";

    /// <summary>
    /// The server's record of one item copy: "hero" and "slot".
    /// </summary>
    static JsonNode Copy(int id)
    {
        // Flattens the copies arrays of every item in the server player's items and returns the
        // first copy with the given id; First throws when no copy matches, which fails the test.
        return TestScene.Server.Player["items"].AsArray().SelectMany(i => i["copies"].AsArray()).First(c => (int)c["id"] == id);
    }

    static ClothContainer Slot(int id)
    {
        // The id is appended to the path, so Slot(1) reads Inventory/ClothContainer1.
        return Program.Find("Inventory/ClothContainer" + id).GetComponent<ClothContainer>();
    }

    static void OpenInventory()
    {
        TestScene.Start();
        // Two ticks run after start and before the inventory opens, so it is built from the scene
        // state those ticks leave.
        TestScene.Run("tick", "2");
        TestScene.Run("open", "Inventory");
    }

    [Fact]
    public void PressesDressAndUndressTheSelectedHero()
    {
        OpenInventory();
        // Before anything is worn, the selected hero shows power 404, container 2 already shows an
        // icon and level 0 slot 3 holds item id 3.
        Assert.Contains("MiniProfile(Clone)/PowerLabel: 404", TestScene.Show("Inventory/ProfileItems"));
        Assert.True(Slot(2).Icon.gameObject.activeSelf);
        Assert.Equal(3, Inventory.Instance.ItemLevels[0].getSlot(3).MyItem.itemID);

        TestScene.Run("click", Sword, "Press");
        // A free copy exists, so the press marks container 1 with the green select sprite.
        Assert.Same(Inventory.Instance.SelectImages.GreenSelect, Slot(1).SelectImage.sprite);
        // The point dresses copy 101 on hero 1 in slot 1; power goes from 404 to 409 and the
        // sword's count drops to 1.
        TestScene.Run("point", "Inventory/ClothContainer1");
        Assert.Equal(1, (int)Copy(101)["hero"]);
        Assert.Equal(1, (int)Copy(101)["slot"]);
        Assert.True(Slot(1).Icon.gameObject.activeSelf);
        Assert.False(Slot(1).SelectImage.gameObject.activeSelf);
        Assert.Contains("PowerLabel: 409", TestScene.Show("Inventory/ProfileItems"));
        Assert.Contains("CountLabel: 1", TestScene.Show(Sword));

        // The first point on a filled container opens the info window with its close label instead
        // of removing the item; only the next point undresses it.
        TestScene.Run("point", "Inventory/ClothContainer1");
        Assert.Contains("InfoWindow/NameLabel: Iron Sword", TestScene.Show("InfoWindow"));
        Assert.True(Slot(1).CloseLabel.activeSelf);
        TestScene.Run("point", "Inventory/ClothContainer1");
        Assert.Equal(0, (int)Copy(101)["hero"]);
        Assert.False(Slot(1).Icon.gameObject.activeSelf);
        Assert.False(Slot(1).CloseLabel.activeSelf);
        // Undressing also hides the info window, returns power to 404 and raises the count back to
        // 2.
        Assert.False(InfoWindow.Instance.gameObject.activeSelf);
        Assert.Contains("PowerLabel: 404", TestScene.Show("Inventory/ProfileItems"));
        Assert.Contains("CountLabel: 2", TestScene.Show(Sword));
    }

    /// <summary>
    /// A hero trained while the inventory is open is dressed with its training counted.
    /// </summary>
    [Fact]
    public void TrainedHeroKeepsItsTrainingWhenDressed()
    {
        // Scene path of the second mini profile, whose power starts at 318.
        const string Second = "Inventory/ProfileItems/SlideObject/MiniProfile(Clone)#2";
        OpenInventory();
        Assert.Contains("PowerLabel: 318", TestScene.Show(Second));
        TestScene.Run("click", Second, "Press");
        TestScene.Run("open", "TrainingWindow");
        // Training happens while the inventory is open; dressing afterwards must give 328, built
        // on the trained power.
        TestScene.Run("click", "TrainingWindow/TrainingButton2", "Train");
        TestScene.Run("click", Sword, "Press");
        TestScene.Run("point", "Inventory/ClothContainer1");
        Assert.Contains("PowerLabel: 328", TestScene.Show(Second));

        // Closing and reopening rebuilds the profiles, which must still show 328.
        TestScene.Run("close", "Inventory");
        TestScene.Run("open", "Inventory");
        Assert.Contains("PowerLabel: 328", TestScene.Show(Second));
    }

    /// <summary>
    /// A worn item cannot be put on again: the slots show red and a press sends nothing.
    /// </summary>
    [Fact]
    public void AnItemWithNoFreeCopyIsNotSent()
    {
        OpenInventory();
        TestScene.Run("click", "InventoryItems/SlideObject/ItemLevels1/ItemSlot(Clone)", "Press");
        // The level 1 item has no free copy, so the slots are marked red.
        Assert.Same(Inventory.Instance.SelectImages.RedSelect, Slot(1).SelectImage.sprite);

        TestScene.Run("point", "Inventory/ClothContainer1");
        Assert.Equal(0, (int)Copy(101)["hero"]);
        Assert.False(Slot(1).Icon.gameObject.activeSelf);
        // ClothAtUnit still holds a single entry, so the point sent nothing.
        Assert.Single(OnlineBuffer.Instance.ClothAtUnit);
    }

    /// <summary>
    /// A hero stat item goes to the hero's own bonuses; taking it off, or a second AddItem of the
    /// same copy, leaves the hero as it was.
    /// </summary>
    [Fact]
    public void BonusesComeOffAsTheyWentOnAndApplyOnce()
    {
        OpenInventory();
        Hero hero = ProfileItems.Instance.SelectedMember.GetComponent<MiniProfile>().MyHero;
        // Power and base power are read before dressing, for the comparisons after.
        float power = hero.GetPowerHero();
        float basePower = hero.GetBasePower();
        // Selects the item with id 3 directly on InventoryItems, without a press.
        InventoryItems.Instance.Select(InventoryItems.Instance.CardList.First(c => ((ItemSlot)c).MyItem.itemID == 3));

        TestScene.Run("point", "Inventory/ClothContainer5");
        // Dressing container 5 sets effect 13 of the hero's item bonus to 0.05, and power rises by
        // the same 0.05.
        Assert.Equal(0.05f, (float)hero.ItemHeroBonus.GetEffect(13).Value, 4);
        Assert.Equal(power + 0.05f, hero.GetPowerHero(), 3);
        // A second AddItem of copy 104 must not stack: power stays at power + 0.05 and the item's
        // free count is 0.
        UIDRAGGER.Instance.AddItem(Slot(5).gameObject, 104);
        Assert.Equal(power + 0.05f, hero.GetPowerHero(), 3);
        Assert.Equal(0, ((ItemSlot)InventoryItems.Instance.SelectedMember).FreeCount);

        // The first point opens the info window, the second takes the item off.
        TestScene.Run("point", "Inventory/ClothContainer5");
        TestScene.Run("point", "Inventory/ClothContainer5");
        Assert.Equal(0, (float)hero.ItemHeroBonus.GetEffect(13).Value, 4);
        Assert.Equal(power, hero.GetPowerHero(), 3);
        // Base power is compared exactly, so taking the item off must leave it untouched.
        Assert.Equal(basePower, hero.GetBasePower());
        Assert.Equal(0, (int)Copy(104)["hero"]);
    }

    /// <summary>
    /// A double tap puts the item in the first free slot, a drag in the slot it is dropped on;
    /// each copy then comes off alone and can go on again.
    /// </summary>
    [Fact]
    public void DoubleTapAndDragDressAndEachCopyComesOffAlone()
    {
        OpenInventory();
        TestScene.Run("click", Sword, "Press");
        // Two points on the slot's icon act as a double tap and place copy 101 in the first free
        // container, slot 1.
        TestScene.Run("point", Sword + "/ico");
        TestScene.Run("point", Sword + "/ico");
        Assert.Equal(1, (int)Copy(101)["slot"]);

        TestScene.Run("tick", "1");
        TestScene.Run("click", Sword, "Press");
        TestScene.Run("point", Sword + "/ico");
        GameObject slot4 = Program.Find("Inventory/ClothContainer4");
        // The drag is driven by hand: OnDrag at container 4's position, raycast targets set to
        // container 4, then OnEndDrag; Settle lets the resulting work finish before the asserts.
        PointerEventData drop = new PointerEventData(EventSystem.current) { position = slot4.transform.position };
        UIDRAGGER.Instance.OnDrag(drop);
        EngineHost.SetRaycastTargets(slot4);
        UIDRAGGER.Instance.OnEndDrag(drop);
        Program.Settle();
        Assert.Equal(4, (int)Copy(102)["slot"]);
        Assert.True(Slot(4).Icon.gameObject.activeSelf);

        // Pointing at container 1 selects its copy, and RemoveClothButton takes off only 101; copy
        // 102 stays on hero 1 and in ClothAtUnit.
        TestScene.Run("point", "Inventory/ClothContainer1");
        TestScene.Run("click", "UIDRAGGER", "RemoveClothButton");
        Assert.Equal(0, (int)Copy(101)["hero"]);
        Assert.Equal(1, (int)Copy(102)["hero"]);
        Assert.True(OnlineBuffer.Instance.ClothAtUnit.ContainsKey(102));

        // The freed copy can be dressed again, this time into container 3.
        TestScene.Run("click", Sword, "Press");
        TestScene.Run("point", "Inventory/ClothContainer3");
        Assert.Equal(3, (int)Copy(101)["slot"]);
        Assert.True(Slot(3).Icon.gameObject.activeSelf);
    }

    [Fact]
    public void ScrollClampKeepsTheListsInBounds()
    {
        OpenInventory();
        InventoryItems items = InventoryItems.Instance;
        // Setting a normalized position runs the clamp: the item list, pushed to -300 while
        // moving, is held at -129.95 with its velocity zeroed.
        items.SlideObject.transform.localPosition = new Vector3(0, -300);
        items.SlideArea.velocity = new Vector2(0, -50);
        items.SlideArea.verticalNormalizedPosition = 0.5f;
        Assert.Equal(-129.95f, items.SlideObject.transform.localPosition.y, 2);
        Assert.Equal(Vector2.zero, items.SlideArea.velocity);

        ProfileItems heroes = ProfileItems.Instance;
        // The hero list scrolls horizontally and is clamped by world position, ending at x -2.7.
        heroes.SlideObject.transform.position = new Vector3(5, 0);
        heroes.SlideArea.horizontalNormalizedPosition = 0.5f;
        Assert.Equal(-2.7f, heroes.SlideObject.transform.position.x, 2);
    }
}
