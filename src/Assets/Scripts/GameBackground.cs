/*
 * Keeps the level's background renderers and records their sprites at Awake. It swaps in the
 * underground, clouds or water set for a bonus level, and restores the recorded set afterwards.
 */
using UnityEngine;

public class GameBackground : MonoBehaviour {

	public SpriteRenderer[] backgrounds;
	public Sprite[] undergroundSprites, cloudsSprites, waterSprites;
	private Sprite[] levelSprites;

	void Awake () {
		levelSprites = GetSprites ();
	}

	public void SetSprites (Sprite[] sprites) {
		// Copies by index, so the given array needs at least backgrounds.Length entries. Extra
		// entries are ignored.
		for (int i = 0; i < backgrounds.Length; i++) {
			backgrounds [i].sprite = sprites [i];
		}
	}

	public Sprite[] GetSprites () {
		Sprite[] sprites = new Sprite[backgrounds.Length];
		for (int i = 0; i < backgrounds.Length; i++) {
			sprites [i] = backgrounds [i].sprite;
		}
		return sprites;
	}

	public void setBonusBackground (Enums.BonusLevelType type) {
		if (type == Enums.BonusLevelType.Underground) {
			SetSprites (undergroundSprites);
		} else if (type == Enums.BonusLevelType.Clouds) {
			SetSprites (cloudsSprites);
		} else {
			// Any type other than Underground and Clouds gets the water set.
			SetSprites (waterSprites);
		}
	}

	public void resetBackground () {
		SetSprites (levelSprites);
	}
}
