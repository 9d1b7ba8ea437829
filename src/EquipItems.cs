/*
 * Equips a fixed list of items once at startup, adding an InvEquipment component if the object
 * lacks one. Each ID is resolved through InvDatabase and gets a random quality and level; unknown
 * IDs are logged and skipped.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	private void Start()
	{
		if (this.itemIDs != null && this.itemIDs.Length > 0)
		{
			InvEquipment equipment = base.GetComponent<InvEquipment>();
			if (equipment == null)
			{
				equipment = base.gameObject.AddComponent<InvEquipment>();
			}
			// Random.Range with int bounds excludes the maximum, so quality values run from 0 to
			// 11.
			int qualityLevels = 12;
			int i = 0;
			int count = this.itemIDs.Length;
			while (i < count)
			{
				int itemID = this.itemIDs[i];
				InvBaseItem invBaseItem = InvDatabase.FindByID(itemID);
				if (invBaseItem == null)
				{
					Debug.LogWarning(string.Concat("Can't resolve the item ID of ", itemID));
				}
				else
				{
					InvGameItem invGameItem = new InvGameItem(itemID, invBaseItem)
					{
						quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, qualityLevels),
						itemLevel = NGUITools.RandomRange(invBaseItem.minItemLevel, invBaseItem.maxItemLevel)
					};
					equipment.Equip(invGameItem);
				}
				i++;
			}
		}
		// Removes only this component, not the GameObject, so the equipping runs once.
		UnityEngine.Object.Destroy(this);
	}
}
