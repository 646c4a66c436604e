// Plain stand-in of the ad network: an interstitial is counted and logged, a rewarded video is reported watched to the end.
using System;
using UnityEngine;

public static class AdNetwork {
	public static int interstitialsShown;

	public static void ShowInterstitial (string placement) {
		interstitialsShown++;
		Debug.Log ("Ad network: interstitial at " + placement);
	}

	public static void ShowRewardedVideo (Action<bool> onFinished) {
		Debug.Log ("Ad network: rewarded video watched");
		onFinished (true);
	}
}
