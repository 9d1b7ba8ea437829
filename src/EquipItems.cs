using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	private void Start()
	{
		if (this.itemIDs != null && (int)this.itemIDs.Length > 0)
		{
			InvEquipment component = base.GetComponent<InvEquipment>();
			if (component == null)
			{
				component = base.gameObject.AddComponent<InvEquipment>();
			}
			int length = 12;
			int length1 = 0;
			int length2 = (int)this.itemIDs.Length;
			while (length1 < length2)
			{
				int num = this.itemIDs[length1];
				InvBaseItem invBaseItem = InvDatabase.FindByID(num);
				if (invBaseItem == null)
				{
					Debug.LogWarning(string.Concat("Can't resolve the item ID of ", num));
				}
				else
				{
					InvGameItem invGameItem = new InvGameItem(num, invBaseItem)
					{
						quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, length),
						itemLevel = NGUITools.RandomRange(invBaseItem.minItemLevel, invBaseItem.maxItemLevel)
					};
					component.Equip(invGameItem);
				}
				length1++;
			}
		}
		UnityEngine.Object.Destroy(this);
	}
}
