/*
 * Builds one page ("world") of up to 20 level buttons in 4 rows of 5, placed 800 units apart
 * horizontally. It also slides the parent container between pages with iTween. The shared
 * GameManager.canSlideWorlds flag blocks a new slide until iTween calls enableCanSlideWorlds by
 * name at the end. ApplySlide is likewise called by name on each tween update.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectWorldView : MonoBehaviour {
	public GameObject buttonPrefab, BackgroundObject, prevButton, nextButton;
	public Sprite[] backgroundSprites;

	public void Init(int index){
		int backIndex = index;
		// Worlds beyond the number of background sprites reuse the last sprite.
		if (index >= backgroundSprites.Length) {
			backIndex = backgroundSprites.Length - 1;
		}


		BackgroundObject.GetComponent<Image> ().sprite = backgroundSprites [backIndex];

		transform.localPosition = new Vector2 (800 * index, 0);
		InitButtons (index);
		if (index == 0) {
			prevButton.SetActive (false);
		}

		// For example, 45 levels give Ceil(2.25) = 3 pages, so page 2 hides its next button.
		if (Mathf.Ceil (StaticStrings.LevelsCount / 20f) - 1 == index) {
			nextButton.SetActive (false);
		}

	}

	private void InitButtons(int index){
		float buttonSize = 85f;
		int row = 0;
		int initialCount = index*4;
		// Page 1 covers i = 4..7, and current = i*5 + j + 1 then runs from 21 to 40.
		for (int i = initialCount; i < index*4+4; i++) {
			for (int j = 0; j < 5; j++) {
				int current = (i * 5) + j + 1;
				if (current > StaticStrings.LevelsCount) {
					// Returning ends the whole page at the last level, not just the current row.
					return;
				}
				GameObject button = Instantiate (buttonPrefab);
				button.transform.SetParent (transform,false);
				// Columns sit at x = -170, -85, 0, 85, 170 and rows at y = 127.5, 42.5, -42.5,
				// -127.5.
				button.GetComponent<LevelButton> ().InitButton (current, new Vector2(-(buttonSize*2f)+(j*buttonSize), (buttonSize/2f)+buttonSize-(row*buttonSize)));
			}
			row++;
		}
	}

	public void NextWorld(){
		if (GameManager.Instance.canSlideWorlds) {
			GameManager.Instance.canSlideWorlds = false;
			Vector2 rMin = transform.parent.GetComponent<RectTransform> ().offsetMin;
			
			// Moves left by one 800-unit page, scaled by the parent's scale so the step matches
			// on-screen size.
			iTween.ValueTo (gameObject, iTween.Hash (
				"time", .4f,
				"from", rMin.x,
				"to", rMin.x - (800f * transform.parent.localScale.x),
				"easetype", iTween.EaseType.easeOutQuad,
				"onupdate", "ApplySlide",
				"oncomplete", "enableCanSlideWorlds"
			));
		}
	}

	public void PrevWorld(){
		if (GameManager.Instance.canSlideWorlds) {
			GameManager.Instance.canSlideWorlds = false;
			Vector2 rMin = transform.parent.GetComponent<RectTransform> ().offsetMin;

			iTween.ValueTo (gameObject, iTween.Hash (
				"time", .4f,
				"from", rMin.x,
				"to", rMin.x + (800f * transform.parent.localScale.x),
				"easetype", iTween.EaseType.easeOutQuad,
				"onupdate", "ApplySlide",
				"oncomplete", "enableCanSlideWorlds"
			));
		}
	}

	private void ApplySlide(float position){
		Vector2 rMin = transform.parent.GetComponent<RectTransform> ().offsetMin;
		Vector2 rMax = transform.parent.GetComponent<RectTransform> ().offsetMax;
		// Both the left and right offsets are set to the tweened x value.
		transform.parent.GetComponent<RectTransform> ().offsetMin = new Vector2 (position, rMin.y);
		transform.parent.GetComponent<RectTransform> ().offsetMax = new Vector2 (position, rMax.y);
	}

	private void enableCanSlideWorlds(){
		GameManager.Instance.canSlideWorlds = true;		
	}

}
