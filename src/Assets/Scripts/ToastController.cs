/*
 * Shows a text on its object and destroys the object two seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastController : MonoBehaviour {

	void Start () {
		Invoke ("Hide", 2f);
	}

	public void SetText (string text) {
		GetComponent<Text> ().text = text;
	}

	private void Hide () {
		Destroy (gameObject);
	}
}
