using UnityEngine;

/// <summary>
/// Attach to a button to allow the user to create a random equippable item.
/// Buttons usually need a collider, script, and UIButtonMessage.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Picks only from the first database. The list index is passed as the item ID.
		var list = InvDatabase.list[0].items;
		if (list.Count == 0) return;

		int scale = 12;
		int id = Random.Range(0, list.Count);
		var db = list[id];

		var gi = new InvGameItem(id, db);
		// Quality is 0 to 11, because the int Random.Range excludes its maximum.
		gi.quality = (InvGameItem.Quality)Random.Range(0, scale);
		gi.itemLevel = NGUITools.RandomRange(db.minItemLevel, db.maxItemLevel);
		equipment.Equip(gi);
	}
}
