/*
 * For each ID in itemIDs that resolves in InvDatabase, builds an item with random quality and
 * level, then equips it on the InvEquipment, adding one if needed. It then destroys this component
 * so it runs only once.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var e = GetComponent<InvEquipment>();
			if (e == null) e = gameObject.AddComponent<InvEquipment>();
			int scale = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				var itemID = itemIDs[i];
				var db = InvDatabase.FindByID(itemID);

				if (db != null)
				{
					var gi = new InvGameItem(itemID, db);
					// The integer overload of Random.Range excludes its upper bound, so quality
					// falls from 0 to 11.
					gi.quality = (InvGameItem.Quality)Random.Range(0, scale);
					gi.itemLevel = NGUITools.RandomRange(db.minItemLevel, db.maxItemLevel);
					e.Equip(gi);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		Destroy(this);
	}
}
