using UnityEngine;

public class PhysicsColliderObject : MonoBehaviour {

	public GameObject leftObstacle, rightObstacle;

	// Walking enemies turn back at both ends of the collider's top
	public void setEnemyObstaclesPositions () {
		BoxCollider2D coll = GetComponent<BoxCollider2D> ();
		float top = coll.offset.y + coll.size.y / 2f;
		leftObstacle.transform.localPosition = new Vector2 (coll.offset.x - coll.size.x / 2f, top);
		rightObstacle.transform.localPosition = new Vector2 (coll.offset.x + coll.size.x / 2f, top);
	}
}
