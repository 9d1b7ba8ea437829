/*
 * On click, picks a random item from the first database's item list and equips it with a random
 * quality and level on the assigned equipment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	private void OnClick()
	{
		InvBaseItem invBaseItem;
		if (this.equipment == null)
		{
			return;
		}
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0)
		{
			return;
		}
		int qualityLevels = 12;
		int index = UnityEngine.Random.Range(0, items.Count);
		invBaseItem = items[index];
		// The list index, not an ID stored on the item, is passed as the game item's ID.
		InvGameItem invGameItem = new InvGameItem(index, invBaseItem)
		{
			quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityLevels),
			itemLevel = NGUITools.RandomRange(invBaseItem.minItemLevel, invBaseItem.maxItemLevel)
		};
		this.equipment.Equip(invGameItem);
	}
}
