/*
 * Sets up and runs the in-game store screen, whose state is shared through GameManager.Instance.
 * Start fills item titles and coin prices from StaticStrings once, and registers the store's coin
 * label with the manager. OnEnable runs on each activation, so real-money prices and the coin
 * balance are refreshed every time the store is shown. Coin purchases check the balance, apply an
 * effect to the player or scene, show a toast, deduct the price, then save and refresh both coin
 * labels. Real-money and video buttons only pass the request to the IAP and ads controllers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoreGUIController : MonoBehaviour {
	public GameObject background, toastPrefab;
	[Header("Objects")]
	[Space(10)]
	public GameObject Coins;
	public GameObject Strawberry, Lollipop, Shield, ShowHiddenBlocks, RemoveAds, WatchVideoCoins, IAP1, IAP2, IAP3;

	// Use this for initialization
	void Start () {
		// updateCoinsTexts writes to this registered label after each purchase.
		GameManager.Instance.storeCoinsObject = Coins;
		// Reuses the backdrop sprite that LoadingCanvas stored, so the store matches the current
		// level's background.
		background.GetComponent<Image> ().sprite = GameManager.Instance.menusBackSprite;
		Strawberry.transform.Find ("Title").GetComponent<Text> ().text = StaticStrings.StorePriceStrawberryText;
		Lollipop.transform.Find ("Title").GetComponent<Text> ().text = StaticStrings.StorePriceLollipopText;
		Shield.transform.Find ("Title").GetComponent<Text> ().text = StaticStrings.StorePriceShieldText;
		ShowHiddenBlocks.transform.Find ("Title").GetComponent<Text> ().text = StaticStrings.StorePriceShowHiddenText;
		RemoveAds.transform.Find ("Title").GetComponent<Text> ().text = StaticStrings.StorePriceRemoveAdsText;
		// IAP and video titles show a coin amount followed by the coin word, while item titles
		// come straight from StaticStrings.
		WatchVideoCoins.transform.Find ("Title").GetComponent<Text> ().text = StaticStrings.StorePriceCoinsRewardForWatchVideo + " " + StaticStrings.StoreCoinsText;
		IAP1.transform.Find ("Title").GetComponent<Text> ().text = StaticStrings.StoreIAP1Coins + " " + StaticStrings.StoreCoinsText;
		IAP2.transform.Find ("Title").GetComponent<Text> ().text = StaticStrings.StoreIAP2Coins + " " + StaticStrings.StoreCoinsText;
		IAP3.transform.Find ("Title").GetComponent<Text> ().text = StaticStrings.StoreIAP3Coins + " " + StaticStrings.StoreCoinsText;
		// Coin prices use the lowercased coin word.
		Strawberry.transform.Find ("Price").GetComponent<Text> ().text = StaticStrings.StorePriceStrawberry + " " + StaticStrings.StoreCoinsText.ToLower ();
		Lollipop.transform.Find ("Price").GetComponent<Text> ().text = StaticStrings.StorePriceLollipop + " " + StaticStrings.StoreCoinsText.ToLower ();
		Shield.transform.Find ("Price").GetComponent<Text> ().text = StaticStrings.StorePriceShield + " " + StaticStrings.StoreCoinsText.ToLower ();
		ShowHiddenBlocks.transform.Find ("Price").GetComponent<Text> ().text = StaticStrings.StorePriceShowHidden + " " + StaticStrings.StoreCoinsText.ToLower ();
		// The video price string is shown as-is, with no coin word appended.
		WatchVideoCoins.transform.Find ("Price").GetComponent<Text> ().text = StaticStrings.StorePriceWatchVideo;
		// OnEnable also skips filling these items' prices when this flag is off, so hidden items
		// are never queried.
		if (!StaticStrings.ShowIAPItemsInStore) {
			RemoveAds.SetActive (false);
			IAP1.SetActive (false);
			IAP2.SetActive (false);
			IAP3.SetActive (false);
		}
	}

	void OnEnable(){
		// When IAPControl is null, the real-money price labels keep whatever text they already
		// had.
		if (StaticStrings.ShowIAPItemsInStore && GameManager.Instance.IAPControl != null) {
			RemoveAds.transform.Find ("Price").GetComponent<Text> ().text = GameManager.Instance.IAPControl.GetItemPrice (StaticStrings.SKU_IAP_REMOVE_ADS);
			IAP1.transform.Find ("Price").GetComponent<Text> ().text = GameManager.Instance.IAPControl.GetItemPrice (StaticStrings.SKU_IAP_1000_COINS);
			IAP2.transform.Find ("Price").GetComponent<Text> ().text = GameManager.Instance.IAPControl.GetItemPrice (StaticStrings.SKU_IAP_5000_COINS);
			IAP3.transform.Find ("Price").GetComponent<Text> ().text = GameManager.Instance.IAPControl.GetItemPrice (StaticStrings.SKU_IAP_10000_COINS);
		}
		// Uses a space separator; the in-game label set in updateCoinsTexts uses a newline
		// instead.
		Coins.GetComponent<Text> ().text = StaticStrings.coinsText + " " + GameManager.Instance.coins;
	}

	/// <summary>
	/// A balance equal to the price is enough: with 100 coins and a price of 100 the purchase
	/// succeeds and leaves 0. The effect runs before the deduction, so if it throws, no coins are
	/// taken.
	/// </summary>
	public void BuyStrawberry(){
		if (GameManager.Instance.coins >= StaticStrings.StorePriceStrawberry) {
			GameManager.Instance.playerController.IncreaseLifeTo (2);
			GameObject toast = Instantiate (toastPrefab);
			toast.GetComponent<ToastController> ().SetText (StaticStrings.purchaseCompleteText);
			GameManager.Instance.coins -= StaticStrings.StorePriceStrawberry;
			updateCoinsTexts ();
		} else {
			GameObject toast = Instantiate (toastPrefab);
			toast.GetComponent<ToastController> ().SetText (StaticStrings.purchaseFailedText);
		}
	}

	public void BuyLollipop(){
		if (GameManager.Instance.coins >= StaticStrings.StorePriceLollipop) {
			GameManager.Instance.playerController.IncreaseLifeTo (3);
			GameObject toast = Instantiate (toastPrefab);
			toast.GetComponent<ToastController> ().SetText (StaticStrings.purchaseCompleteText);
			GameManager.Instance.coins -= StaticStrings.StorePriceLollipop;
			updateCoinsTexts ();
		} else {
			GameObject toast = Instantiate (toastPrefab);
			toast.GetComponent<ToastController> ().SetText (StaticStrings.purchaseFailedText);
		}
	}

	public void BuyShield(){
		if (GameManager.Instance.coins >= StaticStrings.StorePriceShield) {
			// Like the other coin purchases, the effect is applied immediately to the current
			// player rather than stored for later.
			GameManager.Instance.playerController.StartProtectedByStar (0);
			GameObject toast = Instantiate (toastPrefab);
			toast.GetComponent<ToastController> ().SetText (StaticStrings.purchaseCompleteText);
			GameManager.Instance.coins -= StaticStrings.StorePriceShield;
			updateCoinsTexts ();
		} else {
			GameObject toast = Instantiate (toastPrefab);
			toast.GetComponent<ToastController> ().SetText (StaticStrings.purchaseFailedText);
		}
	}

	public void BuyHiddenBlocks(){
		if (GameManager.Instance.coins >= StaticStrings.StorePriceShowHidden) {
			// The price is charged even if no tagged blocks are found. Each block must have the
			// Edges, NearDetectors and Bonus_Block_Object children, or Find returns null and the
			// method throws before coins are deducted.
			GameObject[] blocks = GameObject.FindGameObjectsWithTag ("Bonus_Block_Hidden");
			for (int i = 0; i < blocks.Length; i++) {
				blocks [i].transform.Find ("Edges").gameObject.SetActive (true);
				blocks [i].transform.Find ("NearDetectors").gameObject.SetActive (true);
				blocks [i].transform.Find ("Bonus_Block_Object").GetComponent<SpriteRenderer> ().enabled = true;
			}
			GameObject toast = Instantiate (toastPrefab);
			toast.GetComponent<ToastController> ().SetText (StaticStrings.purchaseCompleteText);
			GameManager.Instance.coins -= StaticStrings.StorePriceShowHidden;
			updateCoinsTexts ();
		} else {
			GameObject toast = Instantiate (toastPrefab);
			toast.GetComponent<ToastController> ().SetText (StaticStrings.purchaseFailedText);
		}
	}

	/// <summary>
	/// Only starts the store purchase; nothing here credits coins or removes ads.
	/// </summary>
	public void BuyRemoveAds(){
		GameManager.Instance.IAPControl.BuyItem (StaticStrings.SKU_IAP_REMOVE_ADS);
	}

	public void Buy1000Coins(){
		GameManager.Instance.IAPControl.BuyItem (StaticStrings.SKU_IAP_1000_COINS);
	}

	public void Buy5000Coins(){
		GameManager.Instance.IAPControl.BuyItem (StaticStrings.SKU_IAP_5000_COINS);
	}

	public void Buy10000Coins(){
		GameManager.Instance.IAPControl.BuyItem (StaticStrings.SKU_IAP_10000_COINS);
	}

	/// <summary>
	/// Any coin reward for the video is not granted here.
	/// </summary>
	public void ShowVideoAd(){
		GameManager.Instance.adsController.ShowVideoAd ();
	}

	private void updateCoinsTexts(){
		// Saved before the label updates, so the new balance persists even if a label update
		// fails.
		PlayerPrefs.SetInt (StaticStrings.PrefsCoins, GameManager.Instance.coins);
		// If the in-game label is missing, the exception skips the store label too, and the error
		// is only logged.
		try {
			GameManager.Instance.gameCoinsObject.GetComponent<Text> ().text = StaticStrings.coinsText +"\n"+ GameManager.Instance.coins;
			GameManager.Instance.storeCoinsObject.GetComponent<Text> ().text = StaticStrings.coinsText + " " + GameManager.Instance.coins;
		} catch (Exception e) {
			Debug.Log (e.Message);
		}
	}
} 
