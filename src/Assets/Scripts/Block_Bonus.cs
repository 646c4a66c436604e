/*
 * A bonus block that pays out once, when a Player-tagged trigger below it enters while the player
 * is rising. A Coin block plays the coin sound and adds 1 coin and 50 score. Diamond, Mushroom and
 * Baloon blocks spawn their prefab one unit above the block, and any other type, Star included,
 * spawns shieldPrefab. After paying out, the block shows usedSprite.
 */
using UnityEngine;

public class Block_Bonus : MonoBehaviour {

	public Enums.BonusType type;
	public SpriteRenderer blockRenderer;
	public Sprite usedSprite;

	[Header ("BONUS PREFABS")]
	public GameObject shieldPrefab;
	public GameObject diamondPrefab, mushroomPrefab, baloonPrefab;

	protected bool used;

	// Hit by the player from below while rising
	void OnTriggerEnter2D (Collider2D other) {
		if (other.CompareTag ("Player") && other.transform.position.y < transform.position.y
			&& GameManager.Instance.playerController.GetYVelocity () > 0f) {
			Hit ();
		}
	}

	protected virtual void Hit () {
		// The used flag makes every later hit do nothing.
		if (!used) {
			used = true;
			GiveBonus ();
			blockRenderer.sprite = usedSprite;
		}
	}

	protected void GiveBonus () {
		if (type == Enums.BonusType.Coin) {
			GameManager.Instance.MusicManager.PlayCoinSound ();
			GameManager.Instance.gameMenusController.UpdateCoinsText (1, false);
			GameManager.Instance.gameMenusController.UpdateScoreText (50, false);
		} else {
			GameObject prefab = shieldPrefab;
			if (type == Enums.BonusType.Diamond) {
				prefab = diamondPrefab;
			} else if (type == Enums.BonusType.Mushroom) {
				prefab = mushroomPrefab;
			} else if (type == Enums.BonusType.Baloon) {
				prefab = baloonPrefab;
			}
			Instantiate (prefab, transform.position + new Vector3 (0f, 1f), Quaternion.identity);
		}
	}
}
