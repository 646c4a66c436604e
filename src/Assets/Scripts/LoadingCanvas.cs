using UnityEngine;
using UnityEngine.UI;

public class LoadingCanvas : MonoBehaviour {

	public GameObject background, text;
	public Sprite[] backgrounds;

	// Use this for initialization
	void Start () {
		background.GetComponent<Image> ().sprite = backgrounds [(GameManager.Instance.CurrentLevel - 1) / 30];
		text.GetComponent<Text>().text = StaticStrings.loadingText;
		GameManager.Instance.menusBackSprite = background.GetComponent<Image> ().sprite;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
