// Stand-in for NGUI's UITweener: the tweens' base; while enabled its factor moves over duration of real time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float factor = 0f;
	public bool forward = true;

	public void PlayForward () { Play(true); }
	public void PlayReverse () { Play(false); }

	float mLastRealtime;

	public void Play (bool playForward)
	{
		forward = playForward;
		enabled = true;
		mLastRealtime = Time.realtimeSinceStartup;
	}

	// Goes back to the start of the current direction.
	public void ResetToBeginning ()
	{
		factor = forward ? 0f : 1f;
		OnUpdate(factor);
	}

	void Update ()
	{
		// Real time, so tweens play while the game is paused.
		float step = duration > 0f ? (Time.realtimeSinceStartup - mLastRealtime) / duration : 1f;
		mLastRealtime = Time.realtimeSinceStartup;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		OnUpdate(factor);
		// A finished tween turns itself off until it is played again.
		if (factor == (forward ? 1f : 0f)) enabled = false;
	}

	protected abstract void OnUpdate (float f);
}
