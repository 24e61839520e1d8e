// Stand-in for NGUI's UILabel: a text widget; nothing is drawn, it keeps its text and alpha.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public float alpha = 1f;
}
