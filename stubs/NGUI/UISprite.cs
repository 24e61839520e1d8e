// Stand-in for NGUI's UISprite: a sprite widget; nothing is drawn, it keeps its fill amount.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public float fillAmount = 1f;
}
