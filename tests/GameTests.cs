using System.Linq;
using UnityEngine;
using X_UniTMX.Internal;
using Xunit;

public class GameTests : Play {
	[Fact]
	public void LoadingShowsTheLevelsBackgroundThenHidesAndTheTimerStarts () {
		PlayerPrefs.SetInt (StaticStrings.PrefsUnlockedLevels + 35, 1);
		Menu ();
		Assert.Contains ("[loading2] \"Loading...\"", Do ("click Level 35"));
		string screen = Do ("wait 1.6");
		Assert.DoesNotContain ("LoadingCanvas", screen);
		Assert.Contains ("\"TIME 299\"", screen);
	}

	[Fact]
	public void TheMapIsPlaced () {
		Level ();
		Assert.Equal (2, Count ("Enemy"));
		Assert.Equal (2, Count ("Coin"));
		Assert.Equal (5, Count ("BonusBlock"));
		Assert.Equal (new Vector2 (6f, -4f), (Vector2)GameObject.FindGameObjectsWithTag ("Coin") [0].transform.position);
		Assert.Equal (Enums.BonusType.Mushroom, GameObject.FindGameObjectsWithTag ("BonusBlock") [1].GetComponent<Block_Bonus> ().type);
		Assert.Equal (4100, Game.maxScore);
		Assert.Equal (88f, Game.mapBoundsMax);
		Assert.Equal (120f, Game.mapWidth);
		Assert.Equal (Enums.BonusLevelType.Underground, Game.BonusLevelType);
	}

	[Fact]
	public void ThePlayerStartsWithSavedCoinsAndTheLivesOfTheLevelBefore () {
		PlayerPrefs.SetInt (StaticStrings.PrefsCoins, 7);
		PlayerPrefs.SetString (StaticStrings.PrefsPlayerState, "2;1");
		string screen = Level (2);
		Assert.Contains ("\"COINS 7\" \"SCORE 0\"", screen);
		Assert.Contains ("lifes 2, at (2.00, -5.00)", screen);
	}

	[Fact]
	public void TheTimerHurriesThenRunsOut () {
		Level ();
		Assert.Contains ("\"TIME 99\" \"HURRY UP!\"", Do ("wait 100.6"));
		Assert.Contains ("panels: Timeout", Do ("wait 53"));
		Assert.Equal (0, Player.GetLifesCount ());
	}

	[Fact]
	public void KeysWalkRunJumpSquatAndShoot () {
		PlayerPrefs.SetString (StaticStrings.PrefsPlayerState, "3;0");
		Level ();
		Assert.Contains ("velocity (0.00, 0.00), sprite squat1_0", Do ("press Down"));
		Assert.Contains ("velocity (11.00, 0.00), sprite walk1_1", Do ("release Down", "press Right", "wait 0.1"));
		Assert.False (Player.isFlipped ());
		Assert.Contains ("velocity (-11.00, 0.00)", Do ("release Right", "press Left", "wait 0.1"));
		Assert.True (Player.isFlipped ());
		Assert.Contains ("velocity (-18.00, 0.00)", Do ("press Z"));
		Assert.True (GameObject.Find ("Bullet(Clone)").transform.position.x < Player.transform.position.x);
		Assert.Contains ("velocity (-18.00, 20.00), sprite jump1_0", Do ("press Space"));
	}

	[Fact]
	public void PickupsGiveCoinsScoreGrowthAndProtection () {
		Level ();
		Assert.Contains ("\"COINS 1\" \"SCORE 50\"", Do ("touch Coin"));
		HitFromBelow ("BonusBlock", 16f);
		Assert.Contains ("\"SCORE 400\"", Do ("touch Diamond"));
		HitFromBelow ("BonusBlock", 12f);
		Assert.Contains ("\"SCORE 500\"", Do ("touch Mushroom"));
		Assert.Equal (2, Player.GetLifesCount ());
		Do ("wait 0.5");
		HitFromBelow ("BonusBlock", 14f);
		Assert.Contains ("\"SCORE 750\"", Do ("touch Shield"));
		Assert.Equal ("starClip", Game.MusicManager.GetAudioClip ().name);
		Do ("touch Checkpoint");
		Assert.True (Game.checkpointReached);
		Assert.Equal (40f, Game.checkpointPosition.x);
		Assert.Equal (0, Count ("Checkpoint"));
	}

	[Fact]
	public void BlocksGiveTheirBonusOrBreak () {
		Level ();
		Assert.Contains ("\"COINS 1\" \"SCORE 50\"", HitFromBelow ("BonusBlock", 10f));
		GameObject hidden = GameObject.FindGameObjectsWithTag ("Bonus_Block_Hidden") [0];
		Assert.Contains ("\"COINS 2\" \"SCORE 100\"", HitFromBelow ("Bonus_Block_Hidden", 24f));
		Assert.True (hidden.transform.Find ("Edges").gameObject.activeSelf);
		Assert.True (hidden.transform.Find ("Bonus_Block_Object").GetComponent<SpriteRenderer> ().enabled);
		Player.IncreaseLifeTo (2);
		Do ("wait 0.5");
		HitFromBelow ("DestroyBlock", 28f);
		Assert.Equal (1, Count ("DestroyBlock"));
	}

	[Fact]
	public void AStompKillsAnEnemyAndTouchingOneHurts () {
		Level ();
		Assert.Contains ("\"SCORE 100\"", Do ("fall", "touch Enemy"));
		Assert.Contains ("velocity (0.00, 20.00), sprite jump0_0", Program.Screen ());
		Do ("wait 1");
		Assert.Equal (1, Count ("Enemy"));
		Player.IncreaseLifeTo (2);
		Do ("wait 0.5", "fall", "touch Physics", "touch Enemy");
		Assert.Equal (1, Player.GetLifesCount ());
	}

	[Fact]
	public void TrapsHurtFallingKillsAndRestartKeepsTheCheckpoint () {
		Level ();
		Do ("touch Coin", "touch Checkpoint");
		Player.IncreaseLifeTo (2);
		Do ("wait 0.5", "touch Trap");
		Assert.Equal (1, Player.GetLifesCount ());
		Assert.Contains ("panels: GameOver", Do ("leave Trap", "wait 2", "press Space", "leave Physics", "release Space", "fall", "wait 2"));
		string screen = Do ("click Restart", "wait 1.2");
		Assert.Contains ("\"COINS 1\" \"SCORE 50\"", screen);
		Assert.Contains ("lifes 1, at (40.00, -5.00)", screen);
		Assert.Contains ("panels: MenuGUI, LevelSelectGUI", Do ("fall", "wait 4", "click Menu"));
		Assert.False (Game.checkpointReached);
	}

	[Fact]
	public void ARestartAtACheckpointReachedSwimmingSwimsAgain () {
		Level ();
		Game.BonusLevelType = Enums.BonusLevelType.Water;
		Do ("touch BonusEnter", "press Down", "wait 1.6", "release Down", "leave BonusEnter", "touch Checkpoint", "touch Trap", "wait 4");
		Assert.Contains ("velocity (8.00, 0.00)", Do ("click Restart", "wait 1.2", "press Right", "wait 0.1"));
	}

	[Fact]
	public void PipesLeadIntoTheBonusAreaAndBack () {
		Level ();
		Do ("touch BonusEnter", "press Down", "wait 1.6", "release Down", "leave BonusEnter");
		Assert.Equal (new Vector2 (92f, 5f), (Vector2)Player.transform.position);
		Assert.Equal ("undergroundClip", Game.MusicManager.GetAudioClip ().name);
		Assert.Equal ("underground_sky", Camera.main.GetComponent<GameBackground> ().GetSprites () [0].name);
		Assert.Equal (90f, Game.mapBoundsMin);
		Do ("touch Physics", "touch BonusExit", "press Down", "wait 3.2", "release Down");
		Assert.Equal (new Vector2 (52f, -4.96f), (Vector2)Player.transform.position);
		Assert.Equal ("mainClip", Game.MusicManager.GetAudioClip ().name);
		Assert.Equal ("sky", Camera.main.GetComponent<GameBackground> ().GetSprites () [0].name);
	}

	[Fact]
	public void ABalloonLiftsToTheCloudsAndTheCloudsExitBringsBack () {
		Level ();
		HitFromBelow ("BonusBlock", 18f);
		Do ("touch BonusBaloon", "wait 2.1");
		Assert.Equal (new Vector2 (92f, 5f), (Vector2)Player.transform.position);
		Do ("touch BonusCloudsExit");
		Assert.Equal (new Vector2 (60f, 2f), (Vector2)Player.transform.position);
		Assert.Equal (88f, Game.mapBoundsMax);
	}

	[Fact]
	public void TheFlagFinishesTheLevelAndNextLevelLoadsIt () {
		Level ();
		Assert.Contains ("\"500\"", Do ("touch FinishFlag"));
		string screen = Do ("wait 9");
		Assert.Contains ("panels: LevelFinish | \"LEVEL COMPLETE\" [stars1] \"SCORE 500\" \"New highscore!\" <NextLevel> <Restart> <Menu>", screen);
		Assert.Equal (2, PlayerPrefs.GetInt (StaticStrings.PrefsMaxUnlockedLvl));
		Assert.Equal (1, PlayerPrefs.GetInt (StaticStrings.PrefsUnlockedLevels + 2));
		Assert.Equal ("1;1", PlayerPrefs.GetString (StaticStrings.PrefsPlayerState));
		Do ("click NextLevel", "wait 1.2");
		Assert.Equal (2, Game.CurrentLevel);
		Assert.Equal ("GameScene", Host.scene);
	}

	[Fact]
	public void PauseStopsTheGameAndResumeGoesOn () {
		Level ();
		Assert.Contains ("panels: GameGUI, Paused", Do ("click Pause", "wait 2"));
		Assert.Contains ("\"TIME 300\"", Program.Screen ());
		Assert.Contains ("\"TIME 299\"", Do ("click Resume", "wait 0.6"));
		Menu ();
		Assert.Contains ("\"TIME 298\"", Do ("click Level 1", "click Pause", "click Resume", "wait 2"));
	}

	[Fact]
	public void TheStoreSellsForCoins () {
		PlayerPrefs.SetInt (StaticStrings.PrefsCoins, 1000);
		Level ();
		string screen = Do ("click Store", "click BuyStrawberry", "click CloseStore");
		Assert.Contains ("\"COINS 800\"", screen);
		Assert.Contains ("\"Purchase complete\"", screen);
		Assert.Equal (800, PlayerPrefs.GetInt (StaticStrings.PrefsCoins));
		Do ("click Store", "click BuyLollipop", "click BuyShield", "click BuyHiddenBlocks", "wait 1");
		Assert.Equal (3, Player.GetLifesCount ());
		Assert.Equal ("starClip", Game.MusicManager.GetAudioClip ().name);
		Assert.True (GameObject.FindGameObjectsWithTag ("Bonus_Block_Hidden") [0].transform.Find ("Edges").gameObject.activeSelf);
		Assert.Contains ("\"COINS 0\" \"Strawberry\"", Do ("wait 2"));
		Assert.Contains ("\"Not enough coins\"", Do ("click BuyShield"));
	}

	[Fact]
	public void StorePurchasesGoToTheStoreWhichAnswersUnpaid () {
		Level ();
		Do ("click Store", "click BuyRemoveAds", "click Buy1000Coins", "click Buy5000Coins", "click Buy10000Coins");
		Assert.Equal (0, Game.coins);
		Assert.Equal (0, PlayerPrefs.GetInt (StaticStrings.PrefsAdsRemoved));
	}

	[Fact]
	public void AWatchedVideoAddsTheReward () {
		Level ();
		Assert.Contains ("\"COINS 50\"", Do ("click Store", "click Video"));
		Assert.Equal (50, PlayerPrefs.GetInt (StaticStrings.PrefsCoins));
	}

	[Fact]
	public void AHorizontalPlatformMovesBackAndForthOverItsDistance () {
		Level ();
		Transform platform = GameObject.Find ("PlatformHorizontal(Clone)").transform;
		float[] xs = Enumerable.Range (0, 250).Select (i => { Host.Frame (); return platform.position.x; }).ToArray ();
		Assert.InRange (xs.Min (), 62f, 62.05f);
		Assert.InRange (xs.Max (), 65.95f, 66f);
	}
}
