/*
 * An enemy whose horizontal speed is set every physics step: slideSpeed while sliding, speed while
 * walking, and zero when dead or paused. It turns round on EnemyObstacle triggers. A hit through
 * DecreaseLife first stops an enemy that can slide, which moves again after resumeMovementDelay;
 * otherwise the hit takes a life and the enemy dies at zero. After a hit or a slide it is
 * protected for 0.3 seconds. Die adds score and removes the enemy a second later.
 */
using UnityEngine;

public class EnemyControllerBase : MonoBehaviour {

	[Header ("ENEMY CONFIGURATION")]
	public float adjustYPos;
	public int lifes = 1;
	public int score = 100;
	public float speed = 2f;
	public float slideSpeed = 12f;
	public float resumeMovementDelay = 4f;

	public bool canSlide;
	public bool isKillable = true;
	public bool isKillableByStomp = true;
	public bool decreaseLifeWhenCollidedWithPlayer;
	public bool DestroyImmediatelyAfterDie;
	public bool isKillableWhenPlayerProtectedByStar = true;
	public bool isBoss;

	private Rigidbody2D rigid;
	private bool dead, paused, sliding, moveLeft = true;
	private float protectedUntil;

	void Start () {
		rigid = GetComponent<Rigidbody2D> ();
	}

	void FixedUpdate () {
		float velocity = 0f;
		if (!dead && !paused) {
			velocity = sliding ? slideSpeed : speed;
		}
		// moveLeft makes the speed negative, and vertical speed is left to the physics.
		rigid.velocity = new Vector2 (moveLeft ? -velocity : velocity, rigid.velocity.y);
	}

	void OnTriggerEnter2D (Collider2D other) {
		// A sliding enemy passes through obstacles instead of turning.
		if (other.CompareTag ("EnemyObstacle") && !sliding) {
			moveLeft = !moveLeft;
		}
	}

	public bool isDead () {
		return dead;
	}

	// A moment after losing a life the enemy can't be hurt again
	public bool GetProtected () {
		return Time.time < protectedUntil;
	}

	public bool isPaused () {
		return paused;
	}

	public bool GetSliding () {
		return sliding;
	}

	public void Slide (bool toLeft) {
		// Any pending resume is cancelled, because the slide replaces the pause.
		CancelInvoke ("ResumeMovement");
		paused = false;
		sliding = true;
		moveLeft = toLeft;
		protectedUntil = Time.time + 0.3f;
	}

	public void StopMovement () {
		paused = true;
		sliding = false;
	}

	public void ResumeMovementInvoke () {
		Invoke ("ResumeMovement", resumeMovementDelay);
	}

	private void ResumeMovement () {
		paused = false;
	}

	public void DecreaseLife () {
		protectedUntil = Time.time + 0.3f;
		// A walking enemy that can slide is only stopped by the hit. A hit while it is stopped or
		// sliding, or on any other enemy, costs a life: lifes 1 becomes 0 and Die runs.
		if (canSlide && !paused && !sliding) {
			StopMovement ();
			ResumeMovementInvoke ();
		} else if (--lifes <= 0) {
			Die ();
		}
	}

	public void DisableEnemy () {
		dead = true;
		Destroy (gameObject);
	}

	public void DieFlipVertical () {
		// Quaternion (1, 0, 0, 0) is a half turn about x, which turns the enemy upside down.
		transform.rotation = new Quaternion (1f, 0f, 0f, 0f);
		Die ();
	}

	private void Die () {
		dead = true;
		GameManager.Instance.gameMenusController.UpdateScoreText (score, false);
		Invoke ("Remove", 1f);
	}

	private void Remove () {
		Destroy (gameObject);
	}
}
