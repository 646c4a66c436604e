/*
 * A lazily created singleton that scripts share instead of scene links. Controllers register
 * themselves in it, and it carries menu state, coins, score, map bounds and checkpoint data. It is
 * a plain object rather than a scene object, so these values outlive scene loads.
 */
using UnityEngine;
using GameUI;

public class GameManager {

	private static GameManager instance;

	public static GameManager Instance {
		get {
			if (instance == null) {
				instance = new GameManager ();
			}
			return instance;
		}
	}

	// MENU
	public bool firstStart = true;
	public bool canSlideWorlds = true;
	public int CurrentLevel = 1;
	public GameObject loadingGUIMenu;
	public Sprite menusBackSprite;

	// CONTROLLERS
	public GameObject player;
	public PlayerController playerController;
	public GameMenusController gameMenusController;
	public MusicManager MusicManager;
	/// <summary>
	/// IAPControl is created together with the manager, and adsController takes the AdsManager
	/// singleton at that moment.
	/// </summary>
	public IAPController IAPControl = new IAPController ();
	public AdsManager adsController = AdsManager.Instance;
	public GameObject GameGUICanvas, gameCoinsObject, storeCoinsObject;

	// SCORE
	public int coins, score, maxScore;

	// MAP
	public float cameraWidth, mapBoundsMin, mapBoundsMax, mapWidth, bonusMapPosition;
	public Enums.BonusLevelType BonusLevelType;
	public Vector2 bonusFallPosition, bonusSpawnPosition, bonusCloudsSpawn;

	// CHECKPOINT
	public bool checkpointReached, checkpointExitedBonus, checkpointIsSwimming;
	public Vector2 checkpointPosition;
	public float checkpointMinMapBounds, checkpointMaxMapBounds, checkpointMovementVelocity;
	public Sprite[] checkpointBackgroundSprites;
	public AudioClip audioClipCheckpoint;
	public int scoreCheckpoint;

	// Called at the start of a level, after the map is loaded: what MapLoader has set stays
	public void Reset () {
		score = 0;
		mapBoundsMin = 0f;
	}
}
