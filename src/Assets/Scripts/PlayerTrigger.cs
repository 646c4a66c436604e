using UnityEngine;

// On the player's body and feet trigger colliders: hands their contacts on to the PlayerController
public class PlayerTrigger : MonoBehaviour {

	public PlayerController player;
	public bool isFeet;

	void OnTriggerEnter2D (Collider2D other) {
		if (isFeet) {
			player.TriggerEnter2DPlayerFeet (other);
		} else {
			player.TriggerEnter2D (other);
		}
	}

	void OnTriggerStay2D (Collider2D other) {
		if (isFeet) {
			player.TriggerStay2DPlayerFeet (other);
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		if (isFeet) {
			player.TriggerExit2DPlayerFeet (other);
		} else {
			player.TriggerExit2D (other);
		}
	}
}
