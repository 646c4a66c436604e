/*
 * Slides the object back and forth between its starting x and distance units to the right, at
 * speed units per second, keeping its y.
 */
using UnityEngine;

public class MovingPlatformHorizontal : MonoBehaviour {

	public int distance;
	public float speed = 2f;
	private float startX, moved;

	void Start () {
		startX = transform.position.x;
	}

	void Update () {
		moved += speed * Time.deltaTime;
		transform.position = new Vector2 (startX + Mathf.PingPong (moved, distance), transform.position.y);
	}
}
