/// <summary>
/// Holds, in one place, the game's tuning constants, PlayerPrefs keys, in-app SKUs with their coin
/// amounts, store prices and UI texts.
/// </summary>
public class StaticStrings {

	// GAME SETTINGS
	public const int LevelsCount = 80;
	public const int TimeForLevel = 300;
	public const int PlayHurryUpSoundWhenTime = 100;
	public const int ProtectLoops = 10;
	public const int TargetFrameRate = 60;
	public const bool UnlockAllLevels = false;
	public const bool showCookiesDialog = true;
	public const bool ShowIAPItemsInStore = true;

	// PLAYER PREFS KEYS
	public const string PrefsCoins = "Coins";
	public const string PrefsCookiesDialogDisplayed = "CookiesDialogDisplayed";
	public const string PrefsMaxUnlockedLvl = "MaxUnlockedLevel";
	public const string PrefsPlayerSoundEnabled = "PlayerSoundEnabled";
	public const string PrefsPlayerState = "PlayerState";
	public const string PrefsPoints = "Points";
	public const string PrefsStars = "Stars";
	public const string PrefsUnlockedLevels = "UnlockedLevel";
	public const string PrefsAdsRemoved = "AdsRemoved";

	// IN APP PURCHASES
	public const string SKU_IAP_REMOVE_ADS = "remove_ads";
	public const string SKU_IAP_1000_COINS = "coins_1000";
	public const string SKU_IAP_5000_COINS = "coins_5000";
	public const string SKU_IAP_10000_COINS = "coins_10000";
	/// <summary>
	/// These amounts pair with the SKUs in order: coins_1000 gives StoreIAP1Coins (1000),
	/// coins_5000 gives 5000, and coins_10000 gives 10000.
	/// </summary>
	public const int StoreIAP1Coins = 1000;
	public const int StoreIAP2Coins = 5000;
	public const int StoreIAP3Coins = 10000;

	// STORE
	public const int StorePriceStrawberry = 200;
	public const int StorePriceLollipop = 400;
	public const int StorePriceShield = 300;
	public const int StorePriceShowHidden = 100;
	public const int StorePriceCoinsRewardForWatchVideo = 50;
	public const string StorePriceWatchVideo = "Watch video";
	public const string StorePriceStrawberryText = "Strawberry";
	public const string StorePriceLollipopText = "Lollipop";
	public const string StorePriceShieldText = "Shield";
	public const string StorePriceShowHiddenText = "Show hidden blocks";
	public const string StorePriceRemoveAdsText = "Remove ads";
	public const string StoreCoinsText = "Coins";

	// TEXTS
	public const string coinsText = "COINS";
	public const string scoreText = "SCORE";
	public const string timeText = "TIME";
	public const string loadingText = "Loading...";
	public const string highscoreText = "Highscore:";
	public const string newHighscoreText = "New highscore!";
	public const string purchaseCompleteText = "Purchase complete";
	public const string purchaseFailedText = "Not enough coins";
}
