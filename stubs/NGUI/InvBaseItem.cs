// Stand-in for NGUI's inventory example InvBaseItem: an item kind kept in a database.
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield }

	public int id16;
	public string name;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public GameObject attachment;
	public Slot slot = Slot.None;
}
