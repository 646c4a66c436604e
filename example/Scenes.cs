// The engine's part: MenuScene and GameScene built in code as their scene and prefab files would be,
// with placeholder sprites and clips. No game rule lives here.
using System;
using System.IO;
using System.Linq;
using GameUI;
using UnityEngine;
using UnityEngine.UI;
using X_UniTMX.Internal;

// A UI button: a click calls the method that the scene wires to it.
public class Button : MonoBehaviour {
	/// <summary>
	/// Click hands target, method and argument to Host.Call. Wire fills them, and argument stays
	/// null unless Btn is given one, as the OK and Store buttons are, with a bool for SetActive.
	/// </summary>
	public UnityEngine.Object target;
	public string method;
	public object argument;

	public void Click () {
		Host.Call (target, method, argument);
	}
}

public static class Scenes {
	/// <summary>
	/// These names must match the strings passed to SceneManager.LoadScene, such as "GameScene" and
	/// "MenuScene" in GameMenusController.
	/// </summary>
	public static void Register () {
		Host.AddScene ("MenuScene", Menu);
		Host.AddScene ("GameScene", Game);
	}

	/// <summary>
	/// StartGame gets the menu panels directly. The level button and the world view are built as
	/// root objects and handed over only as what Host.Prefab returns for them.
	/// </summary>
	public static void Menu () {
		Camera ();
		GameObject canvas = Ui ("Canvas", null);
		StartGame start = Obj ("MenuController", null, typeof (AudioSource), typeof (StartGame)).GetComponent<StartGame> ();
		AudioSource music = start.GetComponent<AudioSource> ();
		music.clip = new AudioClip ("menu_music", 60f);
		music.Play ();
		start.MenuGUI = Ui ("MenuGUI", canvas);
		Btn ("Play", start.MenuGUI, start, "ShowLevelSelectGUI");
		Btn ("Rate", start.MenuGUI, start, "RateButton");
		start.SoundButton = Pic ("Sound", start.MenuGUI, "sound_on");
		Wire (start.SoundButton, start, "MuteSounds");
		// The first sprite, sound_on, is the same one the Sound button starts with.
		start.soundSprites = Sprites ("sound_on", "sound_off");
		start.LevelSelectGUI = Ui ("LevelSelectGUI", canvas);
		Btn ("Back", start.LevelSelectGUI, start, "ShowMainMenuGUI");
		start.ButtonsGUI = Ui ("ButtonsGUI", start.LevelSelectGUI);
		start.LoadingGUI = Ui ("LoadingGUI", canvas);
		Label ("Text", start.LoadingGUI, StaticStrings.loadingText);
		// LoadingGUI starts hidden. CookiesGUI sits inside DialogGUI, which also starts hidden, so
		// CookiesGUI shows only once DialogGUI is active.
		start.LoadingGUI.SetActive (false);
		start.DialogGUI = Ui ("DialogGUI", canvas);
		start.DialogGUI.SetActive (false);
		start.CookiesGUI = Ui ("CookiesGUI", start.DialogGUI);
		Label ("Text", start.CookiesGUI, "This game uses cookies.");
		// OK calls SetActive on CookiesGUI itself with false, which closes only that panel and
		// leaves DialogGUI as it is.
		Btn ("OK", start.CookiesGUI, start.CookiesGUI, "SetActive", false);
		Pic ("MenuEffect", canvas, "menu_effect", typeof (Animator), typeof (MenuEffect));

		GameObject button = Pic ("LevelButton", null, "level_button", typeof (LevelButton));
		LevelButton levelButton = button.GetComponent<LevelButton> ();
		Wire (button, levelButton, "LoadLevel");
		// The label starts empty, so Program.Show skips it until a level number is written into
		// it.
		levelButton.textObject = Label ("Text", button, "");
		levelButton.castleImage = Pic ("Castle", button, "castle");
		// The castle image is hidden, and the stars start on the one-star sprite.
		levelButton.castleImage.SetActive (false);
		levelButton.stars = Pic ("Stars", button, "stars1");
		levelButton.lockedSprite = new Sprite ("locked");
		levelButton.starsSprites = Sprites ("stars1", "stars2", "stars3");
		start.buttonPrefab = Host.Prefab (button);

		GameObject world = Ui ("WorldView", null, typeof (LevelSelectWorldView));
		LevelSelectWorldView view = world.GetComponent<LevelSelectWorldView> ();
		view.buttonPrefab = start.buttonPrefab;
		// The background has no sprite yet, so Show leaves it out until one is set from
		// backgroundSprites.
		view.BackgroundObject = Pic ("Background", world, null);
		view.backgroundSprites = Sprites ("world1", "world2", "world3", "world4");
		view.prevButton = Btn ("Prev", world, view, "PrevWorld");
		view.nextButton = Btn ("Next", world, view, "NextWorld");
		start.levelSelectWorldView = Host.Prefab (world);
	}

	public static void Game () {
		GameObject cam = Camera ();
		cam.AddComponent<CameraFollowPlayer> ();
		GameBackground background = cam.AddComponent<GameBackground> ();
		// Renderer order is sky, then hills. SetSprites copies by index, so each bonus array below
		// lists its sky sprite first and holds at least two sprites.
		background.backgrounds = new[] { "sky", "hills" }.Select (n => Obj (n, cam, typeof (SpriteRenderer)).GetComponent<SpriteRenderer> ()).ToArray ();
		background.backgrounds [0].sprite = new Sprite ("sky");
		background.backgrounds [1].sprite = new Sprite ("hills");
		background.undergroundSprites = Sprites ("underground_sky", "underground_hills");
		background.cloudsSprites = Sprites ("clouds_sky", "clouds_hills");
		background.waterSprites = Sprites ("water_sky", "water_hills");

		MusicManager music = Obj ("MusicManager", null, typeof (MusicManager)).GetComponent<MusicManager> ();
		music.musicSource = Obj ("Music", music.gameObject, typeof (AudioSource)).GetComponent<AudioSource> ();
		music.soundSource = Obj ("Sound", music.gameObject, typeof (AudioSource)).GetComponent<AudioSource> ();
		// Reflection gives every public AudioClip field of MusicManager a 10-second clip named
		// after that field, so a new clip field is filled with no change here.
		foreach (var field in typeof (MusicManager).GetFields ().Where (f => f.FieldType == typeof (AudioClip)))
			field.SetValue (music, new AudioClip (field.Name, 10f));

		// The controller sits on the canvas, and its Awake registers it and MainGUI with
		// GameManager.
		GameObject canvas = Ui ("Canvas", null, typeof (GameMenusController));
		GameMenusController menus = canvas.GetComponent<GameMenusController> ();
		menus.MainGUI = Ui ("GameGUI", canvas);
		menus.coinsText = Label ("Coins", menus.MainGUI, StaticStrings.coinsText);
		menus.scoreText = Label ("Score", menus.MainGUI, StaticStrings.scoreText);
		menus.timeText = Label ("Time", menus.MainGUI, StaticStrings.timeText + "\n" + StaticStrings.TimeForLevel);
		menus.hurryUpText = Label ("HurryUp", menus.MainGUI, "HURRY UP!");
		// Stays hidden until ShowHurryUpText is called.
		menus.hurryUpText.SetActive (false);
		Btn ("Pause", menus.MainGUI, menus, "Pause");
		// Each Panel is created inactive, with a title label.
		menus.GameOverGUI = Panel ("GameOver", canvas, "GAME OVER");
		menus.TimeoutGUI = Panel ("Timeout", canvas, "TIME IS UP");
		menus.PauseGUI = Panel ("Paused", canvas, "PAUSED");
		Btn ("Resume", menus.PauseGUI, menus, "Resume");
		menus.LevelFinishGUI = Panel ("LevelFinish", canvas, "LEVEL COMPLETE");
		menus.finishStars = Pic ("Stars", menus.LevelFinishGUI, "stars1");
		menus.starsSprites = Sprites ("stars1", "stars2", "stars3");
		menus.finishScoreText = Label ("Score", menus.LevelFinishGUI, "");
		menus.finishHighScoreText = Label ("Highscore", menus.LevelFinishGUI, "");
		menus.finishButtons = Ui ("Buttons", menus.LevelFinishGUI);
		menus.nextLevelButton = Btn ("NextLevel", menus.finishButtons, menus, "NextLevel");
		// Each of these four gets its own Restart and Menu objects with the same names.
		// Program.Click presses the first active one in view, so when several panels are open, the
		// first in Host.Objects order wins.
		foreach (GameObject panel in new[] { menus.GameOverGUI, menus.TimeoutGUI, menus.PauseGUI, menus.finishButtons }) {
			Btn ("Restart", panel, menus, "RestartLevel");
			Btn ("Menu", panel, menus, "MainMenu");
		}
		// Shown while the level starts. GameMenusController.StartLevel hides it one second after
		// Start.
		LoadingCanvas loading = Ui ("LoadingCanvas", canvas, typeof (LoadingCanvas)).GetComponent<LoadingCanvas> ();
		loading.background = Pic ("Background", loading.gameObject, null);
		loading.text = Label ("Text", loading.gameObject, "");
		loading.backgrounds = Sprites ("loading1", "loading2", "loading3");
		menus.LoadingCanvas = loading.gameObject;
		Label ("FinishScoreText", canvas, "");
		Store (canvas, menus.MainGUI);

		MapLoader loader = Obj ("MapLoader", null, typeof (MapLoader)).GetComponent<MapLoader> ();
		// One embedded Level1.xml text is read, and every level slot gets a TextAsset of it,
		// LevelsCount slots in all.
		string map = new StreamReader (typeof (Scenes).Assembly.GetManifestResourceStream ("Level1.xml")).ReadToEnd ();
		loader.Maps = Enumerable.Range (0, StaticStrings.LevelsCount).Select (i => new TextAsset (map)).ToArray ();
		loader.defaultMaterial = new Material ();
		loader.playerPrefab = Player ();
		// Tagged "Physics", which is the tag Program.Contact treats as ground and stands the
		// player on.
		loader.physicsPrefab = Prefab ("Physics", "Physics", null, typeof (PhysicsColliderObject));
		PhysicsColliderObject physics = loader.physicsPrefab.GetComponent<PhysicsColliderObject> ();
		physics.leftObstacle = Obj ("LeftObstacle", loader.physicsPrefab, typeof (BoxCollider2D));
		physics.rightObstacle = Obj ("RightObstacle", loader.physicsPrefab, typeof (BoxCollider2D));
		// Both obstacle children carry the tag on which EnemyControllerBase turns round.
		physics.leftObstacle.tag = physics.rightObstacle.tag = "EnemyObstacle";
		loader.enemyObstaclePrefab = Prefab ("EnemyObstacle", "EnemyObstacle", null);
		// The worm fills mushroomPrefab and cannot slide. The turtle can slide, so its first hit
		// stops it instead of costing a life.
		loader.mushroomPrefab = Enemy ("Worm", false);
		loader.turtlePrefab = Enemy ("Turtle", true);
		loader.coinPrefab = Prefab ("Coin", "Coin", "coin");
		loader.bonusBlockPrefab = Block<Block_Bonus> ("BonusBlock", "BonusBlock");
		loader.hiddenBlockPrefab = Block<Block_Bonus_Hidden> ("HiddenBlock", "Bonus_Block_Hidden");
		loader.destroyBlockPrefab = Block<DestroyBlock> ("DestroyBlock", "DestroyBlock");
		// The destroy block's own sprites are set after Block has built it.
		loader.destroyBlockPrefab.GetComponent<DestroyBlock> ().sprites = Sprites ("bricks", "stone_bricks");
		loader.trapPrefab = Prefab ("Trap", "Trap", null);
		loader.checkpointPrefab = Prefab ("Checkpoint", "Checkpoint", "checkpoint");
		loader.bonusEnterPrefab = Prefab ("BonusEnter", "BonusEnter", "pipe");
		loader.bonusExitPrefab = Prefab ("BonusExit", "BonusExit", "pipe");
		loader.bonusCloudsExitPrefab = Prefab ("BonusCloudsExit", "BonusCloudsExit", null);
		loader.levelFinishPrefab = Prefab ("LevelFinish", "FinishFlag", "flag_pole");
		// The waving flag sits 9 units above the pole.
		Obj ("WavingFlag", loader.levelFinishPrefab, typeof (SpriteRenderer)).transform.localPosition = new Vector2 (0f, 9f);
		// Also tagged "Physics". The 3 × 0.5 box with offset (1.5, -0.25) spans x to x + 3 and y -
		// 0.5 to y, so its top is at the object's y and Contact stands the player at y + 1.
		loader.horizontalPlatofrmPrefab = Prefab ("PlatformHorizontal", "Physics", "platform", typeof (MovingPlatformHorizontal));
		BoxCollider2D platform = loader.horizontalPlatofrmPrefab.GetComponent<BoxCollider2D> ();
		platform.size = new Vector2 (3f, 0.5f);
		platform.offset = new Vector2 (1.5f, -0.25f);
	}

	static void Store (GameObject canvas, GameObject mainGUI) {
		StoreGUIController store = Ui ("Store", canvas, typeof (StoreGUIController)).GetComponent<StoreGUIController> ();
		// The Store button in the game GUI opens the store with SetActive(true), and CloseStore
		// inside the store closes it.
		Btn ("Store", mainGUI, store.gameObject, "SetActive", true);
		Btn ("CloseStore", store.gameObject, store.gameObject, "SetActive", false);
		store.background = Pic ("Background", store.gameObject, null);
		store.Coins = Label ("Coins", store.gameObject, "");
		// Each row gives the object name (which is also the StoreGUIController field it is stored
		// in), the button name, and the StoreGUIController method the button calls.
		string[][] items = {
			new[] { "Strawberry", "BuyStrawberry", "BuyStrawberry" }, new[] { "Lollipop", "BuyLollipop", "BuyLollipop" },
			new[] { "Shield", "BuyShield", "BuyShield" }, new[] { "ShowHiddenBlocks", "BuyHiddenBlocks", "BuyHiddenBlocks" },
			new[] { "RemoveAds", "BuyRemoveAds", "BuyRemoveAds" }, new[] { "WatchVideoCoins", "Video", "ShowVideoAd" },
			new[] { "IAP1", "Buy1000Coins", "Buy1000Coins" }, new[] { "IAP2", "Buy5000Coins", "Buy5000Coins" }, new[] { "IAP3", "Buy10000Coins", "Buy10000Coins" }
		};
		foreach (string[] item in items) {
			GameObject g = Ui (item [0], store.gameObject);
			Label ("Title", g, "");
			Label ("Price", g, "");
			Btn (item [1], g, store, item [2]);
			// GetField finds only a public field with exactly that name. Any other name gives
			// null, and SetValue then throws.
			typeof (StoreGUIController).GetField (item [0]).SetValue (store, g);
		}
		// The toast is a root object with a Text and a ToastController, turned into a prefab.
		store.toastPrefab = Host.Prefab (Ui ("Toast", null, typeof (Text), typeof (ToastController)));
		// The store stays hidden until its button opens it.
		store.gameObject.SetActive (false);
	}

	static GameObject Player () {
		GameObject player = Prefab ("Player", "Player", null, typeof (Rigidbody2D), typeof (PlayerController));
		// A height of 2 gives the half height of 1 that Program.Contact adds when grounding the
		// player.
		player.GetComponent<BoxCollider2D> ().size = new Vector2 (1f, 2f);
		PlayerController controller = player.GetComponent<PlayerController> ();
		controller.spriteObject = Obj ("Sprite", player, typeof (SpriteRenderer));
		// Each kind fills the PlayerController field named kind + "Frames" with two ArraySprite2D,
		// for colour 0 and colour 1. Walk has 4 frames, swim has 3, and the rest have 1, with
		// names like "walk1_3".
		foreach (string kind in new[] { "idle", "jump", "squat", "shot", "die", "walk", "swim" }) {
			int frames = kind == "walk" ? 4 : kind == "swim" ? 3 : 1;
			typeof (PlayerController).GetField (kind + "Frames").SetValue (controller, Enumerable.Range (0, 2).Select (color => new PlayerController.ArraySprite2D {
				array = Enumerable.Range (0, frames).Select (i => new Sprite (kind + color + "_" + i)).ToArray ()
			}).ToArray ());
		}
		foreach (bool feet in new[] { false, true }) {
			// Both triggers are tagged "Player", which blocks check with CompareTag.
			// Program.Contact finds them by these names, and isFeet tells them apart.
			GameObject trigger = Obj (feet ? "FeetTrigger" : "BodyTrigger", player, typeof (BoxCollider2D), typeof (PlayerTrigger));
			trigger.tag = "Player";
			trigger.GetComponent<BoxCollider2D> ().isTrigger = true;
			trigger.GetComponent<PlayerTrigger> ().player = controller;
			trigger.GetComponent<PlayerTrigger> ().isFeet = feet;
		}
		controller.BulletPrefab = Prefab ("Bullet", "Bullet", "bullet");
		controller.bubble = Prefab ("Bubble", "Untagged", "bubble");
		controller.cameraColliderPrefab = Prefab ("CameraCollider", "Untagged", null);
		controller.DiamondClip = new AudioClip ("diamond", 1f);
		return player;
	}

	static GameObject Enemy (string name, bool canSlide) {
		// Tagged "Enemy", with the lower-case name as the sprite, such as "worm".
		GameObject enemy = Prefab (name, "Enemy", name.ToLower (), typeof (Rigidbody2D), typeof (EnemyControllerBase));
		enemy.GetComponent<EnemyControllerBase> ().canSlide = canSlide;
		return enemy;
	}

	static GameObject Block<T> (string name, string tag) where T : Block_Bonus, new() {
		GameObject block = Prefab (name, tag, null, typeof (T));
		// The block's collider is a trigger, so hits arrive in Block_Bonus.OnTriggerEnter2D.
		block.GetComponent<BoxCollider2D> ().isTrigger = true;
		T bonus = block.GetComponent<T> ();
		bonus.blockRenderer = Obj ("Bonus_Block_Object", block, typeof (SpriteRenderer)).GetComponent<SpriteRenderer> ();
		bonus.blockRenderer.sprite = new Sprite ("bonus_block");
		bonus.usedSprite = new Sprite ("used_block");
		// Each call builds its own bonus prefabs, so every block type holds separate copies.
		bonus.shieldPrefab = Prefab ("Shield", "Shield", "shield");
		bonus.diamondPrefab = Prefab ("Diamond", "Diamond", "diamond");
		bonus.mushroomPrefab = Prefab ("Mushroom", "Mushroom", "mushroom");
		bonus.baloonPrefab = Prefab ("Baloon", "BonusBaloon", "baloon");
		// A hidden block starts with Edges and NearDetectors inactive and its renderer off.
		// Block_Bonus_Hidden.Hit finds the children by these names to turn them back on.
		if (typeof (T) == typeof (Block_Bonus_Hidden)) {
			Obj ("Edges", block).SetActive (false);
			Obj ("NearDetectors", block).SetActive (false);
			bonus.blockRenderer.enabled = false;
		}
		return block;
	}

	// A prefab object with a collider and, where it has art, a placeholder sprite.
	static GameObject Prefab (string name, string tag, string sprite, params Type[] types) {
		// A BoxCollider2D is always added, and a sprite renderer only when a sprite name is given.
		// The caller gets Host.Prefab's result, not g.
		GameObject g = Obj (name, null, types.Append (typeof (BoxCollider2D)).ToArray ());
		g.tag = tag;
		if (sprite != null)
			g.AddComponent<SpriteRenderer> ().sprite = new Sprite (sprite);
		return Host.Prefab (g);
	}

	static GameObject Camera () {
		GameObject cam = Obj ("Main Camera", null, typeof (Camera));
		cam.tag = "MainCamera";
		// A size of 7 sets the view width, which CameraFollowPlayer computes as 2 × 7 × aspect.
		cam.GetComponent<Camera> ().orthographicSize = 7f;
		cam.transform.position = new Vector3 (0f, 0f, -10f);
		return cam;
	}

	static GameObject Obj (string name, GameObject parent, params Type[] types) {
		GameObject g = new GameObject (name, types);
		if (parent != null)
			g.transform.SetParent (parent.transform, false);
		return g;
	}

	static GameObject Ui (string name, GameObject parent, params Type[] types) {
		// Appends RectTransform, so every UI object gets one.
		return Obj (name, parent, types.Append (typeof (RectTransform)).ToArray ());
	}

	static GameObject Label (string name, GameObject parent, string text) {
		GameObject g = Ui (name, parent, typeof (Text));
		g.GetComponent<Text> ().text = text;
		return g;
	}

	static GameObject Pic (string name, GameObject parent, string sprite, params Type[] types) {
		// Image comes first in the component list. A null sprite name leaves the Image empty,
		// which Show skips.
		GameObject g = Ui (name, parent, types.Prepend (typeof (Image)).ToArray ());
		g.GetComponent<Image> ().sprite = sprite == null ? null : new Sprite (sprite);
		return g;
	}

	static GameObject Panel (string name, GameObject parent, string title) {
		GameObject g = Ui (name, parent);
		Label ("Title", g, title);
		g.SetActive (false);
		return g;
	}

	static GameObject Btn (string name, GameObject parent, UnityEngine.Object target, string method, object argument = null) {
		return Wire (Ui (name, parent), target, method, argument);
	}

	/// <summary>
	/// Adds the Button to an existing object. It is used directly for objects that already have an
	/// Image, such as Sound and LevelButton.
	/// </summary>
	static GameObject Wire (GameObject g, UnityEngine.Object target, string method, object argument = null) {
		Button button = g.AddComponent<Button> ();
		button.target = target;
		button.method = method;
		button.argument = argument;
		return g;
	}

	static Sprite[] Sprites (params string[] names) {
		// Makes one new Sprite per name, in the given order.
		return names.Select (n => new Sprite (n)).ToArray ();
	}
}
