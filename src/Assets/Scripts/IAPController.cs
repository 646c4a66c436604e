/*
 * Sells in-app items through Billing. BuyItem hands the SKU to Billing.Purchase with
 * PurchaseFinished as the callback. On a paid result, that callback either saves the ads-removed
 * flag or adds the SKU's coin pack. Unpaid results and unknown SKUs change nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IAPController {

	public string GetItemPrice (string sku) {
		return Billing.GetPrice (sku);
	}

	public void BuyItem (string sku) {
		Billing.Purchase (sku, PurchaseFinished);
	}

	private void PurchaseFinished (string sku, bool paid) {
		if (!paid) {
			return;
		}
		if (sku == StaticStrings.SKU_IAP_REMOVE_ADS) {
			PlayerPrefs.SetInt (StaticStrings.PrefsAdsRemoved, 1);
		} else if (sku == StaticStrings.SKU_IAP_1000_COINS) {
			AddCoins (StaticStrings.StoreIAP1Coins);
		} else if (sku == StaticStrings.SKU_IAP_5000_COINS) {
			AddCoins (StaticStrings.StoreIAP2Coins);
		} else if (sku == StaticStrings.SKU_IAP_10000_COINS) {
			AddCoins (StaticStrings.StoreIAP3Coins);
		}
	}

	/// <summary>
	/// Calls the menus controller first, so the total that gets saved and shown is GameManager's
	/// coins as they stand after that call.
	/// </summary>
	public void AddCoins (int coins) {
		GameManager.Instance.gameMenusController.UpdateCoinsText (coins, false);
		PlayerPrefs.SetInt (StaticStrings.PrefsCoins, GameManager.Instance.coins);
		GameManager.Instance.storeCoinsObject.GetComponent<Text> ().text = StaticStrings.coinsText + " " + GameManager.Instance.coins;
	}
}
