/*
 * Sets up one level-select button from saved progress and starts that level when the button is
 * pressed. InitButton reads the level's unlock flag and star count from PlayerPrefs and picks a
 * locked or open look. LoadLevel relies on the level number and locked flag that InitButton
 * stores, so InitButton must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour
{
	public GameObject textObject, castleImage, stars;
	public Sprite lockedSprite;
	public Sprite[] starsSprites;
	private Text text;
	private bool locked;
	private int lvl;

	// Use this for initialization
	void Start () {
		
	}
	
	public void InitButton(int lvl, Vector2 position){
		this.lvl = lvl;
		text = textObject.GetComponent<Text>();
		transform.GetComponent<RectTransform>().localPosition = position;
		int unlocked = PlayerPrefs.GetInt (StaticStrings.PrefsUnlockedLevels + lvl),
			openStars = PlayerPrefs.GetInt (StaticStrings.PrefsStars + lvl);

		// Level 1 and the UnlockAllLevels switch always give an open button. Any other level
		// without a stored unlock flag is locked.
		if (unlocked == 0 && lvl > 1 && !StaticStrings.UnlockAllLevels) {
			textObject.SetActive (false);
			GetComponent<Image> ().sprite = lockedSprite;
			this.locked = true;
			stars.SetActive (false);
		} else {
			// Every tenth level (10, 20, …) shows the castle image in place of its number.
			if (lvl % 10 == 0) {
				textObject.SetActive (false);
				castleImage.SetActive (true);
			}
			text.text = ""+lvl;
			this.locked = false;
			if (openStars != 0) {
				// A count of 1 picks starsSprites[0], so stored counts must stay within the array
				// length.
				stars.GetComponent<Image> ().sprite = starsSprites [openStars - 1];
			} else {
				stars.SetActive (false);
			}
		}
	}

	public void LoadLevel(){
		if (!locked) {
			GameObject.Find ("MenuController").GetComponent<AudioSource> ().Stop ();

			GameManager.Instance.loadingGUIMenu.SetActive (true);
			GameManager.Instance.CurrentLevel = lvl;
			SceneManager.LoadScene ("GameScene");

		}
	}
}
