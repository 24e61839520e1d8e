/*
 * Tests the inventory components on their own: item databases, equipping by ID or at random,
 * attachment points, and drag-and-drop slots. Item builds a base item with an ID, slot, level
 * range and optional attachment. Database puts items into a new InvDatabase component. Rolled
 * checks a generated item's quality and level. Button presses are imitated by sending the OnClick
 * message directly.
 */
using UnityEngine;
using Xunit;
using Slot = InvBaseItem.Slot;

public class InventoryTests : SceneTest
{
    const string Click = "OnClick";

    static T New<T>() where T : Component { return Add<T>(new GameObject(typeof(T).Name)); }

    static InvBaseItem Item(int id, Slot slot, int min = 1, int max = 50, GameObject attachment = null)
    {
        return new InvBaseItem { id16 = id, slot = slot, minItemLevel = min, maxItemLevel = max, attachment = attachment };
    }

    static InvDatabase Database(params InvBaseItem[] items)
    {
        InvDatabase db = New<InvDatabase>();
        db.items.AddRange(items);
        return db;
    }

    /// <summary>
    /// The quality, cast to int, must lie in 0 to 11, and the level must fall within the base
    /// item's min and max.
    /// </summary>
    static void Rolled(InvGameItem gi, int min, int max)
    {
        Assert.InRange((int)gi.quality, 0, 11);
        Assert.InRange(gi.itemLevel, min, max);
    }

    [Fact]
    public void EquipItemsEquipsTheListedItemsThenRemovesItself()
    {
        InvBaseItem sword = Item(5, Slot.Weapon, 3, 4), shield = Item(9, Slot.Shield, 2, 2);
        // Two separate databases, so EquipItems must find IDs in both; ID 42 is in neither, so it
        // is logged and skipped.
        Database(sword);
        Database(shield);
        GameObject hero = new GameObject("Hero");
        Add<EquipItems>(hero).itemIDs = new[] { 5, 42, 9 };
        Engine.Frame();
        InvEquipment e = hero.GetComponent<InvEquipment>();
        InvGameItem a = e.GetItem(Slot.Weapon), b = e.GetItem(Slot.Shield);
        Assert.True(a.baseItem == sword && b.baseItem == shield && b.id == 9);
        Rolled(a, 3, 4);
        Rolled(b, 2, 2);
        Assert.True(Logged("Can't resolve the item ID of 42"));
        Assert.Null(hero.GetComponent<EquipItems>());
    }

    [Fact]
    public void EquipRandomItemEquipsARandomItemOnClick()
    {
        InvDatabase db = Database(Item(1, Slot.Weapon, 7, 9), Item(2, Slot.Shield, 7, 9));
        InvEquipment e = New<InvEquipment>();
        EquipRandomItem button = New<EquipRandomItem>();
        // The first click comes before equipment is set and must neither equip nor log; the final
        // empty-log check covers this and the click on the emptied database.
        button.SendMessage(Click);
        button.equipment = e;
        button.SendMessage(Click);
        InvGameItem gi = e.GetItem(Slot.Weapon) ?? e.GetItem(Slot.Shield);
        Assert.Same(db.items[gi.id], gi.baseItem);
        Rolled(gi, 7, 9);
        db.items.Clear();
        button.SendMessage(Click);
        Assert.Empty(Engine.Log);
    }

    [Fact]
    public void AttachKeepsOneInstanceOfThePrefabOnThePoint()
    {
        GameObject sword = Engine.Prefab("Sword"), axe = Engine.Prefab("Axe");
        // The sword is scaled to 3 so the check below shows that the attached copy gets a scale of
        // one.
        sword.transform.localScale = new Vector3(3, 3, 3);
        InvEquipment e = New<InvEquipment>();
        Transform hand = new GameObject("Hand").transform, arm = new GameObject("Arm").transform;
        hand.parent = arm.parent = e.transform;
        hand.position = new Vector3(1, 2, 3);
        InvAttachmentPoint point = Add<InvAttachmentPoint>(hand.gameObject);
        point.slot = Slot.Weapon;
        Add<InvAttachmentPoint>(arm.gameObject).slot = Slot.Shield;
        GameObject child = point.Attach(sword);
        Assert.True(child.transform.parent == hand && child.transform.localPosition == Vector3.zero && child.transform.localScale == Vector3.one);
        // Attaching the same prefab again returns the existing child. Attaching another prefab
        // replaces it and null removes it, so after a frame nothing remains under the hand.
        Assert.Same(child, point.Attach(sword));
        GameObject other = point.Attach(axe);
        point.Attach(null);
        Engine.Frame();
        Assert.True(child == null && other == null && hand.childCount == 0);
        // Equipping a weapon item puts its attachment prefab on the Weapon point only, leaving the
        // Shield point on the arm empty.
        e.Equip(new InvGameItem(1, Item(1, Slot.Weapon, attachment: axe)));
        Engine.Frame();
        Assert.True(hand.GetChild(0).name == "Axe(Clone)" && hand.childCount == 1 && arm.childCount == 0);
    }

    [Fact]
    public void SlotsKeepNothingWithoutTheirStoreAndAnEquipmentSlotTakesOnlyItsKind()
    {
        InvGameItem sword = new InvGameItem(1, Item(1, Slot.Weapon)), shield = new InvGameItem(2, Item(2, Slot.Shield));
        InvEquipment e = New<InvEquipment>();
        UIEquipmentSlot es = New<UIEquipmentSlot>();
        es.slot = Slot.Weapon;
        UIStorageSlot ss = New<UIStorageSlot>();
        ss.slot = 2;
        // mDraggedItem is a static field shared by all slots; clicks on slots that lack their
        // equipment or storage must leave it as it is.
        UIItemSlot.mDraggedItem = sword;
        es.SendMessage(Click);
        ss.SendMessage(Click);
        Assert.Same(sword, UIItemSlot.mDraggedItem);
        es.equipment = e;
        ss.storage = New<UIItemStorage>();
        es.SendMessage(Click);
        Assert.True(e.GetItem(Slot.Weapon) == sword && UIItemSlot.mDraggedItem == null);
        UIItemSlot.mDraggedItem = shield;
        // A shield offered to the weapon slot is refused, so the sword stays equipped and the
        // shield stays dragged; the storage slot then takes it at index 2.
        es.SendMessage(Click);
        Assert.True(e.GetItem(Slot.Weapon) == sword && UIItemSlot.mDraggedItem == shield);
        ss.SendMessage(Click);
        Assert.True(ss.storage.GetItem(2) == shield && UIItemSlot.mDraggedItem == null);
    }
}
