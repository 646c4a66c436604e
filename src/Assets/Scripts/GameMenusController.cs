/*
 * Controls the in-level UI. On Awake it registers itself, the main GUI and the coins text with
 * GameManager. One second after Start it hides the loading canvas and starts the player's timer.
 * It keeps coins and score in GameManager and rewrites their labels, and it shows the game-over,
 * timeout and level-finish panels in steps. The pause, resume, restart, next-level and main-menu
 * buttons work through Time.timeScale and scene reloads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GameUI {
	public class GameMenusController : MonoBehaviour {

		[Header("GUI")]
		[Space(10)]
		public GameObject MainGUI;
		public GameObject LoadingCanvas, GameOverGUI, TimeoutGUI, PauseGUI, LevelFinishGUI;

		[Header("Texts")]
		[Space(10)]
		public GameObject coinsText;
		public GameObject scoreText, timeText, hurryUpText;

		[Header("Level finish")]
		[Space(10)]
		public GameObject finishStars;
		public GameObject finishScoreText, finishHighScoreText, finishButtons, nextLevelButton;
		public Sprite[] starsSprites;

		void Awake () {
			GameManager.Instance.gameMenusController = this;
			GameManager.Instance.GameGUICanvas = MainGUI;
			GameManager.Instance.gameCoinsObject = coinsText;
		}

		void Start () {
			Invoke ("StartLevel", 1f);
		}

		void StartLevel () {
			LoadingCanvas.SetActive (false);
			GameManager.Instance.playerController.startTimer ();
		}

		public void UpdateCoinsText (int value, bool reset) {
			// With reset the value replaces the total, otherwise it is added: 3 coins plus
			// UpdateCoinsText(1, false) gives 4, shown under the coins caption.
			if (reset) {
				GameManager.Instance.coins = value;
			} else {
				GameManager.Instance.coins += value;
			}
			coinsText.GetComponent<Text> ().text = StaticStrings.coinsText + "\n" + GameManager.Instance.coins;
		}

		public void UpdateScoreText (int value, bool reset) {
			if (reset) {
				GameManager.Instance.score = value;
			} else {
				GameManager.Instance.score += value;
			}
			scoreText.GetComponent<Text> ().text = StaticStrings.scoreText + "\n" + GameManager.Instance.score;
		}

		public void UpdateTimeText (int time) {
			timeText.GetComponent<Text> ().text = StaticStrings.timeText + "\n" + time;
		}

		public void ShowHurryUpText () {
			hurryUpText.SetActive (true);
		}

		public void GameOverShow () {
			GameOverGUI.SetActive (true);
		}

		public void TimeoutShow () {
			TimeoutGUI.SetActive (true);
		}

		public void HideMainGUI () {
			MainGUI.SetActive (false);
		}

		public void LevelFinishShow (bool gameComplete) {
			LevelFinishGUI.SetActive (true);
			// The stars reset to the first sprite on each show. Any later UpdateLevelFinishStars
			// index must lie within starsSprites, which is 0 to 2 in the built scene.
			finishStars.GetComponent<Image> ().sprite = starsSprites [0];
			finishHighScoreText.SetActive (false);
			finishButtons.SetActive (false);
			// Next level is offered only when the game is not complete and levels remain: with
			// LevelsCount 3, level 3 hides the button.
			nextLevelButton.SetActive (!gameComplete && GameManager.Instance.CurrentLevel < StaticStrings.LevelsCount);
		}

		public void UpdateLevelFinishStars (int stars) {
			finishStars.GetComponent<Image> ().sprite = starsSprites [stars];
		}

		public void UpdateLevelFinishScoreText (int score) {
			finishScoreText.GetComponent<Text> ().text = StaticStrings.scoreText + " " + score;
		}

		public void ShowLevelFinishHighScoreText () {
			finishHighScoreText.SetActive (true);
		}

		public void UpdateLevelFinishHighScoreText (string text) {
			finishHighScoreText.GetComponent<Text> ().text = text;
		}

		public void EnableLevelFinishButtons () {
			finishButtons.SetActive (true);
		}

		// BUTTONS
		public void RestartLevel () {
			// timeScale is global and Pause sets it to 0, so it is put back before the scene
			// reloads.
			Time.timeScale = 1f;
			SceneManager.LoadScene ("GameScene");
		}

		public void NextLevel () {
			// CurrentLevel is raised before the load so that the new scene reads the next level.
			GameManager.Instance.CurrentLevel++;
			SceneManager.LoadScene ("GameScene");
		}

		public void MainMenu () {
			Time.timeScale = 1f;
			// Leaving for the menu drops the checkpoint. RestartLevel keeps it.
			GameManager.Instance.checkpointReached = false;
			SceneManager.LoadScene ("MenuScene");
		}

		public void Pause () {
			Time.timeScale = 0f;
			GameManager.Instance.playerController.StopTimer ();
			PauseGUI.SetActive (true);
		}

		public void Resume () {
			Time.timeScale = 1f;
			// Paused while loading, the timer is not running yet: StartLevel starts it
			if (!LoadingCanvas.activeSelf) {
				GameManager.Instance.playerController.startTimer ();
			}
			PauseGUI.SetActive (false);
		}
	}
}
