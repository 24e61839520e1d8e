// Stand-in for NGUI's UITweener: the tweens' base; while enabled its factor moves over duration.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float factor = 0f;
	public bool forward = true;

	public void PlayForward () { Play(true); }
	public void PlayReverse () { Play(false); }

	public void Play (bool playForward)
	{
		forward = playForward;
		enabled = true;
	}

	// Goes back to the start of the current direction.
	public void ResetToBeginning ()
	{
		factor = forward ? 0f : 1f;
		OnUpdate(factor);
	}

	void Update ()
	{
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		OnUpdate(factor);
		// A finished tween turns itself off until it is played again.
		if (factor == (forward ? 1f : 0f)) enabled = false;
	}

	protected abstract void OnUpdate (float f);
}
