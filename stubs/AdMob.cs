// Stand-in for the AdMob ad service: no ads are fetched. It prints what would be shown, and a
// rewarded video is taken as watched to the end.
using UnityEngine;

public class AdMob : MonoBehaviour {

	public static AdMob Instance;
	public static event System.Action OnRewardedVideoShown;

	void Awake () {
		Instance = this;
	}

	public void ShowInterstitialBanner () {
		Debug.Log ("Interstitial ad shown");
	}

	public void ShowVideoBanner () {
		Debug.Log ("Rewarded video shown");
		if (OnRewardedVideoShown != null)
			OnRewardedVideoShown ();
	}
}
