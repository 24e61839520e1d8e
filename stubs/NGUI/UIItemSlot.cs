// Stand-in for NGUI's inventory example UIItemSlot: a slot that swaps its item with the cursor's.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	// The item carried on the cursor, shared by all slots.
	public static InvGameItem mDraggedItem;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace (InvGameItem item);

	void OnClick ()
	{
		mDraggedItem = Replace(mDraggedItem);
	}
}
