using UnityEngine;

/// <summary>
/// Example script showing how a piece of equipment can be dragged into a UI slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;

	protected override InvGameItem observedItem
	{
		get { return (storage != null) ? storage.GetItem(slot) : null; }
	}

	/// <summary>
	/// Without storage, the item is returned as is, so the slot keeps nothing.
	/// </summary>
	protected override InvGameItem Replace (InvGameItem item)
	{
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
