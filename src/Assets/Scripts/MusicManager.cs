/*
 * Plays the level music on one AudioSource and short effects on another. It registers itself with
 * GameManager in Awake so that other code can reach it. Start resumes the clip saved at a
 * checkpoint if there is one, otherwise the main clip. Star music replaces the current track for
 * the star clip's length, then ends the player's star protection and restores the earlier track.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

	public AudioSource musicSource, soundSource;

	[Header("MUSIC")]
	[Space(10)]
	public AudioClip mainClip;
	public AudioClip cloudsClip, undergroundClip, waterClip, starClip;

	[Header("SOUNDS")]
	[Space(10)]
	public AudioClip baloonClip;
	public AudioClip coinClip, enemyStompClip, enterPipeClip, flagDownClip, gameOverClip, highscoreClip, jumpNormalClip, jumpWaterClip,
		playerDecreaseClip, playerGrowupClip, runningTimeClip, shotClip;

	private AudioClip clipBeforeStar;

	void Awake () {
		GameManager.Instance.MusicManager = this;
	}

	void Start () {
		if (GameManager.Instance.checkpointReached && GameManager.Instance.audioClipCheckpoint != null) {
			PlayMusic (GameManager.Instance.audioClipCheckpoint);
		} else {
			PlayMainClip ();
		}
	}

	private void PlayMusic (AudioClip clip) {
		musicSource.clip = clip;
		musicSource.Play ();
	}

	private void PlaySound (AudioClip clip) {
		soundSource.PlayOneShot (clip);
	}

	public AudioClip GetAudioClip () {
		return musicSource.clip;
	}

	public void MuteMusic (bool mute) {
		musicSource.mute = mute;
	}

	public void PlayMainClip () { PlayMusic (mainClip); }
	public void PlayCloudsMusic () { PlayMusic (cloudsClip); }
	public void PlayUndergroundMusic () { PlayMusic (undergroundClip); }
	public void PlayWaterMusic () { PlayMusic (waterClip); }

	// The star protection lasts as long as its music; past the flag the player is left to the castle's fade
	public void PlayStarMusic () {
		// Picking up a second star keeps the pre-star clip, so the restore goes back to the level
		// music rather than to the star clip itself.
		if (musicSource.clip != starClip) {
			clipBeforeStar = musicSource.clip;
		}
		PlayMusic (starClip);
		// Restarts the timer, so a new star extends protection to a full clip length from now
		// instead of ending at the first star's deadline.
		CancelInvoke ("StopStarMusic");
		Invoke ("StopStarMusic", starClip.length);
	}

	private void StopStarMusic () {
		if (!GameManager.Instance.playerController.isLevelFinished ()) {
			GameManager.Instance.playerController.DisableProtectedByStar ();
		}
		// If another track took over during the star, that track is left playing.
		if (musicSource.clip == starClip) {
			PlayMusic (clipBeforeStar);
		}
	}

	public void PlayBaloonSound () { PlaySound (baloonClip); }
	public void PlayCoinSound () { PlaySound (coinClip); }
	public void PlayEnemyStompSound () { PlaySound (enemyStompClip); }
	public void PlayEnterPipeSound () { PlaySound (enterPipeClip); }
	public void PlayFlagDownSound () { PlaySound (flagDownClip); }
	public void PlayGameOverSound () { PlaySound (gameOverClip); }
	public void PlayHighscoreSound () { PlaySound (highscoreClip); }
	public void PlayJumpNormalSound () { PlaySound (jumpNormalClip); }
	public void PlayJumpWaterSound () { PlaySound (jumpWaterClip); }
	public void PlayPlayerDecreaseSound () { PlaySound (playerDecreaseClip); }
	public void PlayPlayerGrowupSound () { PlaySound (playerGrowupClip); }
	public void PlayRunningTimeSound () { PlaySound (runningTimeClip); }
	public void PlayShotSound () { PlaySound (shotClip); }
}
