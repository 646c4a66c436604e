using UnityEngine;
using UnityEngine.UI;
using X_UniTMX.Internal;
using Xunit;

public class RuleTests : Play {
	[Fact]
	public void ALevelStartsTheRunOverAndKeepsWhatTheMapSet () {
		// These are set before the level so the asserts show that starting it resets them.
		Game.score = 999;
		Game.mapBoundsMin = 50f;
		Level ();
		Assert.Equal (0, Game.score);
		Assert.Equal (0f, Game.mapBoundsMin);
		Assert.Equal (4100, Game.maxScore);
		Do ("touch Coin", "fall", "wait 4");
		// Restart must show a fresh run even after a coin was touched.
		Assert.Contains ("\"COINS 0\" \"SCORE 0\"", Do ("click Restart", "wait 1.2"));
	}

	[Fact]
	public void DestroyableBlocksHaveABonusOnlyWhenTheMapGivesOne () {
		Level ();
		DestroyBlock[] blocks = System.Array.ConvertAll (GameObject.FindGameObjectsWithTag ("DestroyBlock"), g => g.GetComponent<DestroyBlock> ());
		Assert.True (blocks [0].hasBonus);
		Assert.Equal (Enums.BonusType.Coin, blocks [0].type);
		Assert.False (blocks [1].hasBonus);
		Assert.Equal ("stone_bricks", blocks [1].blockRenderer.sprite.name);
	}

	[Fact]
	public void AMapWithoutAHiddenBonusLevelIsBoundedByItsWidth () {
		Host.AddScene ("GameScene", () => {
			Scenes.Game ();
			// This map is 30 tiles wide and holds only a player spawn, so the bounds come from its
			// width and there is no hidden bonus score.
			GameObject.Find ("MapLoader").GetComponent<MapLoader> ().Maps [0] = new TextAsset ("<map width=\"30\" height=\"15\" tilewidth=\"32\" tileheight=\"32\">"
				+ "<objectgroup name=\"player\"><object x=\"64\" y=\"384\"/></objectgroup></map>");
		});
		Level ();
		Assert.Equal (30f, Game.mapBoundsMax);
		Assert.Equal (0, Game.maxScore);
	}

	[Theory]
	[InlineData (-5f, 500, "stars1", 1)]
	[InlineData (1f, 2000, "stars1", 1)]
	[InlineData (3f, 2500, "stars2", 2)]
	public void FlagPointsGrowWithTheHeightAndStarsWithTheScore (float y, int points, string stars, int savedStars) {
		Level ();
		Player.transform.position = new Vector2 (70f, y);
		Do ("touch FinishFlag", "wait 9");
		Assert.Equal (points, Game.score);
		Assert.Equal (stars, GameObject.Find ("LevelFinish").transform.Find ("Stars").GetComponent<Image> ().sprite.name);
		Assert.Equal (savedStars, PlayerPrefs.GetInt (StaticStrings.PrefsStars + 1));
	}

	[Fact]
	public void TheLastLevelKeepsABetterHighscoreAndHasNoNextLevel () {
		PlayerPrefs.SetInt (StaticStrings.PrefsPoints + 80, 5000);
		Level (80);
		// Adding 600 to the 2500 for touching at height 3 gives the 3100 expected below, which is
		// still under the saved 5000.
		Game.gameMenusController.UpdateScoreText (600, false);
		Player.transform.position = new Vector2 (70f, 3f);
		string screen = Do ("touch FinishFlag", "wait 9");
		Assert.Contains ("[stars3] \"SCORE 3100\" \"Highscore: 5000\" <Restart> <Menu>", screen);
		Assert.Equal (0, PlayerPrefs.GetInt (StaticStrings.PrefsStars + 80));
		Assert.Equal (0, PlayerPrefs.GetInt (StaticStrings.PrefsMaxUnlockedLvl));
	}

	[Fact]
	public void AnEnemyWithMoreLivesNeedsMoreStomps () {
		Level ();
		EnemyControllerBase worm = GameObject.FindGameObjectsWithTag ("Enemy") [0].GetComponent<EnemyControllerBase> ();
		worm.lifes = 2;
		// With two lives, the first stomp only takes one and leaves the enemy protected. The
		// second stomp comes 0.5 s later, and only the kill scores 100.
		Do ("fall", "touch Enemy");
		Assert.False (worm.isDead ());
		Assert.True (worm.GetProtected ());
		Do ("wait 0.5", "fall", "touch Physics", "fall", "touch Enemy");
		Assert.True (worm.isDead ());
		Assert.Equal (100, Game.score);
	}

	[Fact]
	public void ATurtleBecomesAShellThatIsKickedStoppedAndWalksAgain () {
		Level ();
		EnemyControllerBase turtle = GameObject.FindGameObjectsWithTag ("Enemy") [1].GetComponent<EnemyControllerBase> ();
		Player.transform.position = new Vector2 (35f, -5f);
		// A stomp turns the turtle into a paused shell. Touching it then kicks it at -12, touching
		// it again stops it, and after about 4 s it walks at -2.
		Do ("fall", "touch Enemy");
		Assert.True (turtle.isPaused ());
		Assert.False (turtle.isDead ());
		Do ("wait 0.5", "fall", "touch Physics", "touch Enemy", "wait 0.1");
		Assert.True (turtle.GetSliding ());
		Assert.Equal (-12f, turtle.GetComponent<Rigidbody2D> ().velocity.x);
		Assert.Equal (1, Player.GetLifesCount ());
		Do ("wait 0.5", "fall", "touch Enemy");
		Assert.True (turtle.isPaused ());
		Do ("wait 4.1");
		Assert.False (turtle.isPaused ());
		Assert.Equal (-2f, turtle.GetComponent<Rigidbody2D> ().velocity.x);
	}

	[Fact]
	public void StarProtectionKillsEnemiesAndEndsWithTheStarMusic () {
		Level ();
		// Hitting this block from below at x 14 releases the star, which carries the Shield tag.
		HitFromBelow ("BonusBlock", 14f);
		Do ("touch Shield", "touch Enemy");
		Assert.Equal (350, Game.score);
		Assert.Equal (1f, GameObject.FindGameObjectsWithTag ("Enemy") [0].transform.rotation.x);
		// After 10.5 s the protection has ended: the main music plays, the colour is normal, and
		// an enemy costs a life again.
		Do ("wait 10.5");
		Assert.Equal ("mainClip", Game.MusicManager.GetAudioClip ().name);
		Assert.Equal (Color.white, Player.spriteObject.GetComponent<SpriteRenderer> ().color);
		Player.transform.position = new Vector2 (35f, -5f);
		Do ("touch Enemy");
		Assert.Equal (0, Player.GetLifesCount ());
	}

	[Fact]
	public void TheStarsEndLetsAPipeAndTheFinishRunOn () {
		Level ();
		HitFromBelow ("BonusBlock", 14f);
		// The star is still running when the pipe is entered, so its end must not stop the trip
		// through the pipe.
		Do ("touch Shield", "wait 8.8", "touch BonusEnter", "press Down", "wait 1.6", "release Down", "leave BonusEnter");
		Assert.Equal (new Vector2 (92f, 5f), (Vector2)Player.transform.position);
		Player.StartProtectedByStar (0);
		Do ("touch Physics", "touch BonusExit", "press Down", "wait 10");
		Assert.Equal ("mainClip", Game.MusicManager.GetAudioClip ().name);
		Level ();
		HitFromBelow ("BonusBlock", 14f);
		// The same holds for a finish flag touched while the star runs.
		Do ("touch Shield", "wait 6", "touch FinishFlag");
		Assert.Contains ("panels: LevelFinish", Do ("wait 9"));
	}

	[Fact]
	public void ABonusBlockGivesItsBonusOnceAndOnlyWhenHitFromBelow () {
		Level ();
		HitFromBelow ("BonusBlock", 10f);
		// A second hit on the same block adds nothing, and neither jumping into it from elsewhere
		// nor landing on it releases a mushroom.
		Assert.Contains ("\"COINS 1\"", HitFromBelow ("BonusBlock", 10f));
		Player.transform.position = new Vector2 (12f, 0f);
		Do ("press Space", "touch BonusBlock", "release Space");
		Player.transform.position = new Vector2 (12f, -3f);
		Do ("fall", "touch BonusBlock");
		Assert.Equal (0, Count ("Mushroom"));
	}

	[Fact]
	public void ACoinBlockGivesTenCoinsAndASmallPlayerOnlyBumpsABrickBlock () {
		Level ();
		// Over eleven hits the coin block pays ten coins. The brick at 28 is then only bumped, so
		// both blocks stay.
		for (int i = 0; i < 11; i++)
			HitFromBelow ("DestroyBlock", 26f);
		Assert.Contains ("\"COINS 10\" \"SCORE 500\"", HitFromBelow ("DestroyBlock", 28f));
		Assert.Equal ("used_block", GameObject.FindGameObjectsWithTag ("DestroyBlock") [0].GetComponent<DestroyBlock> ().blockRenderer.sprite.name);
		Assert.Equal (2, Count ("DestroyBlock"));
	}

	[Fact]
	public void PaidPurchasesGrantCoinsAndRemoveAds () {
		Billing.AnswerPaidForTest (true);
		Level ();
		// Purchases add up: 1000 + 5000 = 6000 coins.
		Assert.Contains ("\"COINS 6000\"", Do ("click Store", "click Buy1000Coins", "click Buy5000Coins"));
		Assert.Equal (6000, PlayerPrefs.GetInt (StaticStrings.PrefsCoins));
		Do ("click BuyRemoveAds", "click CloseStore", "click Pause", "click Menu");
		Assert.Equal (1, PlayerPrefs.GetInt (StaticStrings.PrefsAdsRemoved));
		Assert.Equal (1, AdNetwork.interstitialsShown);
	}
}
