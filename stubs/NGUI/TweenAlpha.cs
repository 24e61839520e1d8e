// Stand-in for NGUI's TweenAlpha: fades the alpha of the UILabel on the same object.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 0f;
	public float to = 1f;

	protected override void OnUpdate (float f)
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.alpha = from + (to - from) * f;
	}
}
