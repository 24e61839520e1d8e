// Stand-in for NGUI's inventory example InvGameItem: one item made from an InvBaseItem.
[System.Serializable]
public class InvGameItem
{
	public enum Quality { Broken, Poor, Worn, Plain, Sturdy, Fine, Superior, Rare, Enchanted, Epic, Legendary, Mythic }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem (int id, InvBaseItem bi)
	{
		this.id = id;
		baseItem = bi;
	}
}
