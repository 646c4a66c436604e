/*
 * Stores the view width in GameManager on Start (2 × orthographicSize × aspect). Each frame it
 * moves the camera to followedObject's x, clamped so the view stays between mapBoundsMin and
 * mapBoundsMax, and keeps y and z.
 */
using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour {

	public GameObject followedObject;

	void Start () {
		Camera cam = GetComponent<Camera> ();
		GameManager.Instance.cameraWidth = 2f * cam.orthographicSize * cam.aspect;
	}

	void Update () {
		if (followedObject) {
			float halfWidth = GameManager.Instance.cameraWidth / 2f;
			float x = Mathf.Clamp (followedObject.transform.position.x, GameManager.Instance.mapBoundsMin + halfWidth, GameManager.Instance.mapBoundsMax - halfWidth);
			transform.position = new Vector3 (x, transform.position.y, transform.position.z);
		}
	}
}
