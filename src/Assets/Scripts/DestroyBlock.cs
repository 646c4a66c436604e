using UnityEngine;

public class DestroyBlock : Block_Bonus {

	public int spriteType;
	public bool hasBonus;
	public Sprite[] sprites;
	private int coinsLeft = 10;

	void Start () {
		blockRenderer.sprite = sprites [spriteType];
	}

	protected override void Hit () {
		if (!hasBonus) {
			// A small player only bumps it
			if (GameManager.Instance.playerController.GetLifesCount () > 1) {
				Destroy (gameObject);
			}
		} else if (type == Enums.BonusType.Coin && --coinsLeft > 0) {
			GiveBonus ();
		} else {
			base.Hit ();
		}
	}
}
