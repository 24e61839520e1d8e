// Stand-in for the interstitial ad service: no ad network; an ad shown counts and closes at once.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public bool adLoaded = false;
	public int adsShown = 0;

	public void LoadInterstitialAd ()
	{
		adLoaded = true;
	}

	// Calls back as a closed ad would.
	public void ShowAd (System.Action onClosed)
	{
		adsShown++;
		adLoaded = false;
		if (onClosed != null) onClosed();
	}
}
