using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play {
	[Fact]
	public void FirstStartShowsTheMenuAloneAndTheCookiesOnce () {
		Assert.Contains ("panels: MenuGUI, CookiesGUI |", Program.Screen ());
		Assert.Equal (0, AdNetwork.interstitialsShown);
		Do ("click Sound");
		Level ();
		string screen = Do ("click Pause", "click Menu");
		Assert.Contains ("panels: MenuGUI, LevelSelectGUI |", screen);
		Assert.Contains ("[sound_off]", screen);
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal (2, AdNetwork.interstitialsShown);
	}

	[Fact]
	public void SoundTurnsOffAndOnAndIsRemembered () {
		Assert.Contains ("[sound_off] \"This", Do ("click Sound"));
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal (1, PlayerPrefs.GetInt (StaticStrings.PrefsPlayerSoundEnabled));
		Assert.Contains ("[sound_on]", Do ("click Sound"));
		Assert.Equal (1f, AudioListener.volume);
		Assert.Equal (0, PlayerPrefs.GetInt (StaticStrings.PrefsPlayerSoundEnabled));
	}

	[Fact]
	public void LevelSelectOpensWithAnAdAndCloses () {
		Assert.Contains ("LevelSelectGUI", Do ("click Play"));
		Assert.Equal (1, AdNetwork.interstitialsShown);
		Assert.DoesNotContain ("LevelSelectGUI", Do ("click Back"));
	}

	[Fact]
	public void RateOpensTheStorePage () {
		Assert.Contains ("opened market://details?id=com.example.platformer", Do ("click Rate"));
	}

	[Fact]
	public void LevelButtonsShowLocksStarsAndCastles () {
		PlayerPrefs.SetInt (StaticStrings.PrefsUnlockedLevels + 2, 1);
		PlayerPrefs.SetInt (StaticStrings.PrefsStars + 1, 3);
		PlayerPrefs.SetInt (StaticStrings.PrefsUnlockedLevels + 10, 1);
		string screen = Menu ();
		Assert.Contains ("[level_button] \"1\" [stars3] [level_button] \"2\" [locked] [locked]", screen);
		Assert.Contains ("[locked] [level_button] [castle] [locked]", screen);
		Assert.Equal (StaticStrings.LevelsCount, CountOf<LevelButton> ());
		Assert.Equal (4, CountOf<LevelSelectWorldView> ());
	}

	[Theory]
	[InlineData (21, "\"21\"")]
	[InlineData (20, "[castle]")]
	[InlineData (80, "[castle]")]
	public void TheViewStartsAtTheWorldOfTheHighestUnlockedLevel (int unlocked, string shown) {
		PlayerPrefs.SetInt (StaticStrings.PrefsMaxUnlockedLvl, unlocked);
		PlayerPrefs.SetInt (StaticStrings.PrefsUnlockedLevels + unlocked, 1);
		Assert.Contains (shown, Menu ());
	}

	[Fact]
	public void WorldsSlideOneAtATime () {
		Do ("click Play");
		Assert.Contains ("no button Prev", Do ("click Prev"));
		Do ("click Next", "click Next", "wait 1");
		Assert.Contains ("[world2]", Program.Screen ());
		Do ("click Next", "wait 1", "click Next", "wait 1");
		Assert.Contains ("[world4]", Program.Screen ());
		Assert.Contains ("no button Next", Do ("click Next"));
		Assert.Contains ("[world3]", Do ("click Prev", "wait 1"));
		Do ("click Next", "click Level 1");
		Menu ();
		Assert.Contains ("[world2]", Do ("click Next", "wait 1"));
	}

	[Fact]
	public void AnOpenLevelStartsAndALockedOneDoesNot () {
		AudioSource music = GameObject.Find ("MenuController").GetComponent<AudioSource> ();
		Assert.StartsWith ("MenuScene", Do ("click Play", "click Level 2"));
		Assert.True (music.isPlaying);
		GameObject loading = GameObject.Find ("Canvas").transform.Find ("LoadingGUI").gameObject;
		Assert.StartsWith ("GameScene", Do ("click Level 1"));
		Assert.False (music.isPlaying);
		Assert.True (loading.activeSelf);
		Assert.Equal (1, Game.CurrentLevel);
	}

	[Fact]
	public void MenuEffectsStartAfterARandomDelayAtARandomSpeed () {
		Assert.DoesNotContain ("[menu_effect]", Program.Screen ());
		Assert.Contains ("[menu_effect]", Do ("wait 1"));
		Animator animator = GameObject.Find ("MenuEffect").GetComponent<Animator> ();
		Assert.InRange (animator.speed, 0.1f, 0.3f);
		Assert.Equal ("Menu_Effect", animator.state);
	}
}
