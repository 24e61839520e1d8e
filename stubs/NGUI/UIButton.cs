// Stand-in for NGUI's UIButton: keeps whether the button can be pressed.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
