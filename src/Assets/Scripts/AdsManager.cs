/*
 * A lazily created singleton that shows an interstitial at a named location unless the ads-removed
 * preference is nonzero. It also starts a rewarded video whose completion callback adds the coin
 * reward only when the video was watched.
 */
using UnityEngine;

public class AdsManager {

	private static AdsManager instance;

	public static AdsManager Instance {
		get {
			if (instance == null) {
				instance = new AdsManager ();
			}
			return instance;
		}
	}

	public void showAd (Enums.AdLocation location) {
		if (PlayerPrefs.GetInt (StaticStrings.PrefsAdsRemoved) == 0) {
			AdNetwork.ShowInterstitial (location.ToString ());
		}
	}

	public void ShowVideoAd () {
		AdNetwork.ShowRewardedVideo (VideoFinished);
	}

	private void VideoFinished (bool watched) {
		if (watched) {
			GameManager.Instance.IAPControl.AddCoins (StaticStrings.StorePriceCoinsRewardForWatchVideo);
		}
	}
}
