// The start: plays the engine's part. It loads MenuScene, runs frames, passes on keys, clicks and contacts read from
// standard input, one command a line, and after each prints one line of what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Names reported in the "panels:" part of Screen. An active, in-view object counts only if its
	/// name is listed here and it has no Button, so the Store panel is listed while the Store
	/// button that opens it is not.
	/// </summary>
	static readonly string[] panels = { "MenuGUI", "LevelSelectGUI", "LoadingGUI", "CookiesGUI", "GameGUI", "LoadingCanvas", "GameOver", "Timeout", "Paused", "LevelFinish", "Store" };

	/// <summary>
	/// Prints the start screen, then for each input line prints the line, " =&gt; " and what
	/// Command returns. Reading stops at end of input.
	/// </summary>
	public static void Main () {
		Start ();
		Console.WriteLine (Screen ());
		string line;
		while ((line = Console.ReadLine ()) != null) {
			// Only blank lines and lines whose very first character is # are skipped, and they
			// print nothing.
			if (line.Trim ().Length > 0 && !line.StartsWith ("#"))
				Console.WriteLine (line + " => " + Command (line));
		}
	}

	public static void Start () {
		Host.Reset ();
		Application.bundleIdentifier = "com.example.platformer";
		Scenes.Register ();
		SceneManager.LoadScene ("MenuScene");
		Host.Frame ();
	}

	public static string Command (string line) {
		// Splits at the first space only: "click Level 3" gives command "click" and argument
		// "Level 3", and a bare "fall" gives an empty argument.
		string[] words = line.Trim ().Split (' ', 2);
		string argument = words.Length > 1 ? words [1] : string.Empty;
		// Click and Contact return either an empty string or an error ending in " | ", so a
		// failure is printed ahead of the screen line.
		string result = string.Empty;
		switch (words [0]) {
		case "press":
			Host.Press (Key (argument));
			break;
		case "release":
			Host.Release (Key (argument));
			break;
		case "click":
			result = Click (argument);
			break;
		case "touch":
		case "leave":
			result = Contact (argument, words [0] == "touch");
			break;
		case "fall":
			// Gravity: the player's vertical speed turns downward.
			if (!GameManager.Instance.player)
				return "no player";
			Rigidbody2D rigid = GameManager.Instance.player.GetComponent<Rigidbody2D> ();
			// Upward speed is dropped and one unit of downward speed is added: a y velocity of 3
			// becomes -1, and -2 becomes -3. The x velocity is kept.
			rigid.velocity = new Vector2 (rigid.velocity.x, Math.Min (rigid.velocity.y, 0f) - 1f);
			break;
		case "wait":
			// Invariant culture makes "0.5" parse with a dot whatever the machine's locale.
			Host.Run (float.Parse (argument, CultureInfo.InvariantCulture));
			break;
		default:
			// An unknown command returns at once, with no frame and no screen line.
			return "unknown command: " + line;
		}
		// Every known command runs one frame before the screen is read, even a click or touch that
		// failed.
		Host.Frame ();
		return result + Screen ();
	}

	static KeyCode Key (string name) {
		// "Space" and "Z" are used as given and any other name gets "Arrow" appended, so "Left"
		// becomes LeftArrow. A name with no matching KeyCode makes Enum.Parse throw.
		return Enum.Parse<KeyCode> (name == "Space" || name == "Z" ? name : name + "Arrow");
	}

	static string Click (string name) {
		IEnumerable<Button> buttons = Host.Objects.Where (g => g.activeInHierarchy).Select (g => g.GetComponent<Button> ()).Where (b => b != null).ToList ();
		// "Level N" takes the Nth active button that carries a LevelButton, counted from 1 in
		// Host.Objects order and without the InView check. An N of 0 or past the count gives null.
		// Any other name needs an exact name match on a button that is in view.
		Button button = name.StartsWith ("Level ")
			? buttons.Where (b => b.GetComponent<LevelButton> ()).ElementAtOrDefault (int.Parse (name.Substring (6)) - 1)
			: buttons.FirstOrDefault (b => b.gameObject.name == name && InView (b.gameObject));
		if (button == null)
			return "no button " + name + " | ";
		button.Click ();
		return string.Empty;
	}

	// The physics engine: the player meets the nearest active object with that tag (the ground holds the player
	// on its top, anything else is met where it stands) and the contact is reported to both.
	static string Contact (string tag, bool touching) {
		GameObject player = GameManager.Instance.player;
		// The nearest object is chosen by Gap from the player's position. With no player, other
		// stays null and the "nothing tagged" text is returned.
		GameObject other = player ? GameObject.FindGameObjectsWithTag (tag).OrderBy (g => Gap (g, player.transform.position)).FirstOrDefault () : null;
		if (other == null)
			return "nothing tagged " + tag + " | ";
		bool ground = tag == "Physics";
		// The ground is met with the player's feet trigger, and everything else with the body
		// trigger.
		Collider2D own = player.transform.Find (ground ? "FeetTrigger" : "BodyTrigger").GetComponent<Collider2D> ();
		if (!touching) {
			Host.Leave (own, other.GetComponent<Collider2D> ());
			return string.Empty;
		}
		Transform p = player.transform;
		if (ground) {
			BoxCollider2D box = other.GetComponent<BoxCollider2D> ();
			// Stands the player on the top face: y = ground y + offset.y + half the ground height
			// + half the player height. A ground at y 2 with offset 0 and height 1, and a player
			// of height 2, gives 2 + 0 + 0.5 + 1 = 3.5.
			p.position = new Vector2 (p.position.x, other.transform.position.y + box.offset.y + box.size.y / 2f + player.GetComponent<BoxCollider2D> ().size.y / 2f);
			Rigidbody2D rigid = player.GetComponent<Rigidbody2D> ();
			// Only a falling speed is zeroed, so a player who is rising keeps going up.
			if (rigid.velocity.y < 0f)
				rigid.velocity = new Vector2 (rigid.velocity.x, 0f);
		} else {
			// A non-ground object pulls the player to its x and keeps the player's y.
			p.position = new Vector2 (other.transform.position.x, p.position.y);
		}
		Host.Touch (own, other.GetComponent<Collider2D> ());
		return string.Empty;
	}

	/// <summary>
	/// Returns the squared distance from the point to the object's box collider, which is zero
	/// inside it, so every object passed here needs a BoxCollider2D. For a box centred at x 5 with
	/// width 2, and a point at x 8 that is inside vertically: dx = 3 - 1 = 2, so the result is 4.
	/// </summary>
	static float Gap (GameObject g, Vector2 p) {
		BoxCollider2D box = g.GetComponent<BoxCollider2D> ();
		float dx = Math.Max (Math.Abs (p.x - g.transform.position.x - box.offset.x) - box.size.x / 2f, 0f);
		float dy = Math.Max (Math.Abs (p.y - g.transform.position.y - box.offset.y) - box.size.y / 2f, 0f);
		return dx * dx + dy * dy;
	}

	// Level buttons show only in the world that the level select has slid to.
	static bool InView (GameObject g) {
		// Walks from the object up to, but not including, the root. Any LevelSelectWorldView on
		// the way hides the object when its x plus its parent's offsetMin.x is more than 1 away
		// from zero. That parent must be a RectTransform for the cast to work.
		for (Transform t = g.transform; t.parent != null; t = t.parent) {
			if (t.GetComponent<LevelSelectWorldView> () && Math.Abs (t.localPosition.x + ((RectTransform)t.parent).offsetMin.x) > 1f)
				return false;
		}
		return true;
	}

	public static string Screen () {
		// The line holds the scene name, the panels, each shown object's text, sprite or button
		// name, then the menu volume or the player's state, joined by " | ".
		List<GameObject> shown = Host.Objects.Where (g => g.activeInHierarchy && InView (g)).ToList ();
		List<string> parts = new List<string> {
			Host.scene,
			"panels: " + string.Join (", ", shown.Where (g => panels.Contains (g.name) && !g.GetComponent<Button> ()).Select (g => g.name)),
			string.Join (" ", shown.Select (Show).Where (s => s != null))
		};
		if (Host.scene == "MenuScene") {
			// The opened URL is added only once one has been set.
			parts.Add ("volume " + AudioListener.volume + (Application.openedURL == null ? string.Empty : ", opened " + Application.openedURL));
		} else if (GameManager.Instance.playerController) {
			PlayerController player = GameManager.Instance.playerController;
			parts.Add ("player: lifes " + player.GetLifesCount () + ", at " + (Vector2)player.transform.position + ", velocity "
				+ player.GetComponent<Rigidbody2D> ().velocity + ", sprite " + player.spriteObject.GetComponent<SpriteRenderer> ().sprite?.name);
			// Finds only the first platform clone by name, and a level with none prints no
			// platform part.
			GameObject platform = GameObject.Find ("PlatformHorizontal(Clone)");
			if (platform)
				parts.Add ("platform at " + (Vector2)platform.transform.position);
		}
		return string.Join (" | ", parts);
	}

	static string Show (GameObject g) {
		Text text = g.GetComponent<Text> ();
		Image image = g.GetComponent<Image> ();
		// Text wins over an image, and an image wins over a bare button. Text must be enabled,
		// non-empty and not fully transparent, and its line breaks become spaces. Returning null
		// leaves the object out of the line.
		if (text && text.enabled && text.text.Length > 0 && text.color.a > 0f)
			return "\"" + text.text.Replace ("\n", " ") + "\"";
		if (image && image.enabled && image.sprite)
			return "[" + image.sprite.name + "]";
		return g.GetComponent<Button> () ? "<" + g.name + ">" : null;
	}
}
