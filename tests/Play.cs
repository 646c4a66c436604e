using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts the program anew, as the example does, and drives it with the example's commands.
public abstract class Play {
	protected Play () {
		// Clear the static instance fields so each test builds new managers instead of reusing the
		// last test's. This shared state is also why parallel runs are turned off.
		foreach (System.Type t in new[] { typeof (GameManager), typeof (AdsManager) })
			t.GetField ("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
		// The ad counter and the billing answer are static too, so they must not carry over from
		// one test to the next.
		AdNetwork.interstitialsShown = 0;
		Billing.AnswerPaidForTest (false);
		Program.Start ();
	}

	protected static GameManager Game {
		get { return GameManager.Instance; }
	}

	protected static PlayerController Player {
		get { return Game.playerController; }
	}

	/// <summary>
	/// Returns the screen after the last command, or null when no command is given.
	/// </summary>
	protected static string Do (params string[] commands) {
		string screen = null;
		foreach (string command in commands)
			screen = Program.Command (command);
		return screen;
	}

	// Opens the menu again, as after a level, with what PlayerPrefs now holds.
	protected static string Menu () {
		UnityEngine.SceneManagement.SceneManager.LoadScene ("MenuScene");
		return Do ("wait 0");
	}

	// Starts a level and stands the player on the ground.
	protected static string Level (int level = 1) {
		// The level must be unlocked in PlayerPrefs before the menu loads, or its button cannot be
		// clicked.
		PlayerPrefs.SetInt (StaticStrings.PrefsUnlockedLevels + level, 1);
		Menu ();
		return Do ("click Level " + level, "wait 1.2", "touch Physics");
	}

	// Jumps at x and hits the nearest object with the tag from below, then lands.
	protected static string HitFromBelow (string tag, float x) {
		Player.transform.position = new Vector2 (x, -5f);
		Do ("press Space", "wait 0.1", "touch " + tag, "release Space", "fall");
		return Do ("touch Physics");
	}

	protected static int CountOf<T> () where T : Component {
		return Host.Objects.Count (g => g.GetComponent<T> () != null);
	}

	protected static int Count (string tag) {
		return GameObject.FindGameObjectsWithTag (tag).Length;
	}
}
