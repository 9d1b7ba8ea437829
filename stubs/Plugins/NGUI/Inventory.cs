// Stands in for the UI plug-in's inventory example: item databases in the scene, base/game items,
// equipment slots, and the item-slot widget base (a tap picks up the slot's item or drops the held one).
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, _LastDoNotUse }

	public int id;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	private int mBaseItemID;
	private InvBaseItem mBaseItem;

	public InvGameItem(int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	public int baseItemID { get { return mBaseItemID; } }

	public InvBaseItem baseItem
	{
		get { if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID); return mBaseItem; }
	}
}

public class InvDatabase : MonoBehaviour
{
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	// Every database in the scene.
	public static InvDatabase[] list
	{
		get
		{
			Object[] arrFound = FindObjectsOfType(typeof(InvDatabase));
			InvDatabase[] arrDb = new InvDatabase[arrFound.Length];
			for (int i = 0; i < arrFound.Length; ++i) arrDb[i] = (InvDatabase)arrFound[i];
			return arrDb;
		}
	}

	// id32: database ID in the upper 16 bits, item ID in the lower 16 bits.
	public static InvBaseItem FindByID(int id32)
	{
		int nDbID = id32 >> 16;
		int nItemID = id32 & 0xFFFF;
		foreach (InvDatabase db in list)
		{
			if (db.databaseID != nDbID) continue;
			foreach (InvBaseItem item in db.items)
			{
				if (item.id == nItemID) return item;
			}
		}
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	private InvGameItem[] mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse - 1];

	// True when the item went into its slot.
	public bool Equip(InvGameItem item)
	{
		if (item == null) return false;
		InvBaseItem bi = item.baseItem;
		if (bi == null)
		{
			Debug.LogWarning("Can't resolve the item ID of " + item.baseItemID);
			return false;
		}
		return Replace(bi.slot, item) != item;
	}

	// Puts the item (or nothing) into the slot and returns what was there; an item of another slot is returned unchanged.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem bi = item != null ? item.baseItem : null;
		if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse || (bi != null && bi.slot != slot)) return item;
		InvGameItem prev = mItems[(int)slot - 1];
		mItems[(int)slot - 1] = item;
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse) return null;
		return mItems[(int)slot - 1];
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	// The item picked up by a tap and not yet dropped.
	private static InvGameItem mDraggedItem;

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		if (mDraggedItem != null)
		{
			InvGameItem prev = Replace(mDraggedItem);
			if (prev != mDraggedItem) mDraggedItem = prev;
		}
		else if (observedItem != null)
		{
			mDraggedItem = Replace(null);
		}
	}
}
