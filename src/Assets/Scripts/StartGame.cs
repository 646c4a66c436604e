/*
 * Runs the menu scene. Start resets time scale, applies the stored mute setting and decides
 * whether level select opens, with only the main menu on the session's first start. It also hands
 * the loading GUI to GameManager, shows the cookies dialog once and builds the world pages. The
 * remaining public methods serve menu buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartGame : MonoBehaviour {
	[Header("GUI Prefabs")]
	[Space(10)]
	public GameObject LoadingGUI;
	public GameObject MenuGUI;
	public GameObject LevelSelectGUI;
	public GameObject ButtonsGUI;
	public GameObject DialogGUI;
	public GameObject CookiesGUI;

	[Header("Other Prefabs")]
	[Space(10)]
	public GameObject buttonPrefab;
	public GameObject levelSelectWorldView;
	public GameObject SoundButton;
	public Sprite[] soundSprites;

	void Start() {		
		Time.timeScale = 1f;
		DialogGUI.SetActive (true);


        // A stored value above 0 means muted, and soundSprites[1] is the muted icon.
        if (PlayerPrefs.GetInt(StaticStrings.PrefsPlayerSoundEnabled) > 0)
        {
            SoundButton.GetComponent<Image>().sprite = soundSprites[1];
            AudioListener.volume = 0;
        }

        Application.targetFrameRate = StaticStrings.TargetFrameRate;
		// The flag lives on GameManager, so later returns to this scene open straight on level
		// select and show an ad.
		if (GameManager.Instance.firstStart) {
			GameManager.Instance.firstStart = false;
			MenuGUI.SetActive (true);
			LevelSelectGUI.SetActive (false);
		} else {
			MenuGUI.SetActive (true);
			LevelSelectGUI.SetActive (true);
			AdsManager.Instance.showAd(Enums.AdLocation.GameStart);
		}
		// LevelButton.LoadLevel activates this object, so it must be set before any level button
		// is pressed.
		GameManager.Instance.loadingGUIMenu = LoadingGUI;
		GameManager.Instance.canSlideWorlds = true;

		CookiesGUI.SetActive (false);
		// Setting the pref to 1 keeps the dialog from appearing on later launches.
		if (StaticStrings.showCookiesDialog && PlayerPrefs.GetInt (StaticStrings.PrefsCookiesDialogDisplayed) == 0) {
			CookiesGUI.SetActive (true);
			PlayerPrefs.SetInt (StaticStrings.PrefsCookiesDialogDisplayed, 1);
		}
					
		InitWorldsGUI ();
	}

	void Update () {
		
	}
	
	public void MuteSounds(){
		
		// Toggles the stored value between 0 and 1 together with volume and icon.
		if (PlayerPrefs.GetInt(StaticStrings.PrefsPlayerSoundEnabled) == 0) {
			AudioListener.volume = 0;
			SoundButton.GetComponent<Image> ().sprite = soundSprites [1];
			PlayerPrefs.SetInt (StaticStrings.PrefsPlayerSoundEnabled, 1);
		} else {
			AudioListener.volume = 1;
			SoundButton.GetComponent<Image> ().sprite = soundSprites [0];
			PlayerPrefs.SetInt (StaticStrings.PrefsPlayerSoundEnabled, 0);
		}
	}
	
	public void ShowLevelSelectGUI(){
		LevelSelectGUI.SetActive (true);
		AdsManager.Instance.showAd(Enums.AdLocation.GameStart);
	}

	public void ShowMainMenuGUI(){	
		LevelSelectGUI.SetActive (false);
	}

	public void RateButton(){
		Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
	}

	private void InitWorldsGUI(){
		
		Vector2 rMin = ButtonsGUI.GetComponent<RectTransform> ().offsetMin;
		Vector2 rMax = ButtonsGUI.GetComponent<RectTransform> ().offsetMax;
		int unlockCount = PlayerPrefs.GetInt (StaticStrings.PrefsMaxUnlockedLvl);
		// Page index of the highest unlocked level: 45 gives 44/20 = 2. A missing key gives 0, and
		// (0 - 1)/20 truncates to page 0.
		int worldsCount = (unlockCount - 1) / 20;
		ButtonsGUI.GetComponent<RectTransform> ().offsetMin = new Vector2 (rMin.x - (800f * ButtonsGUI.transform.localScale.x) * worldsCount, rMin.y);
		ButtonsGUI.GetComponent<RectTransform> ().offsetMax = new Vector2 (rMax.x - (800f * ButtonsGUI.transform.localScale.x) * worldsCount, rMax.y);

		// One page per 20 levels, rounded up.
		for (int i = 0; i < Mathf.Ceil(StaticStrings.LevelsCount / 20f); i++){
			GameObject world = Instantiate (levelSelectWorldView);
			world.transform.SetParent (ButtonsGUI.transform,false);
			world.GetComponent<LevelSelectWorldView> ().Init (i);
		}
	}
}
