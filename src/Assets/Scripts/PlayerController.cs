/*
 * Runs a 2D platformer player. Update reads the arrow, Space and Z keys. FixedUpdate applies
 * walking speed, the jump boost, extra fall speed and the camera's left scroll bound. Sprites are
 * swapped from per-color frame sets to show idle, walk, jump, swim, shot, squat and death poses.
 * The public trigger handlers deal with enemy stomps and hits, pickups, traps, checkpoints, bonus
 * pipes, the balloon and the finish flag. Many of these chain iTween tweens whose oncomplete
 * callbacks carry the sequence on by method name. The lifes counter (1 small, 2 big, 3 big and
 * shooting) sets scale, sprite color row and shooting. Shared level state lives in
 * GameManager.Instance, and PlayerPrefs keeps coins, lives and level progress between levels.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using GameUI;

/// <summary>
/// Player controller.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Wraps a Sprite array so each frame field below can be a serializable array of arrays. The
	/// outer index is playerColor and the inner index is the frame number.
	/// </summary>
	[Serializable]
	public class ArraySprite2D
	{
		public Sprite[] array;
	}

	[Header ("ANIMATION FRAMES")]
	public ArraySprite2D[] idleFrames; // 0
	public ArraySprite2D[] jumpFrames; // 1
	public ArraySprite2D[] squatFrames; // 2
	public ArraySprite2D[] shotFrames; // 3
	public ArraySprite2D[] dieFrames; // 4

	/// <summary>
	/// WalkAnimation steps modulo Length - 1, so with 4 sprites it shows indices 1, 2, 0, 1, 2 and
	/// so on. Each walk row therefore needs at least two sprites.
	/// </summary>
	public ArraySprite2D[] walkFrames; // 5
	/// <summary>
	/// SwimAnimation plays each sprite of a row once per pass, holding each one for
	/// animationSpeedSlow.
	/// </summary>
	public ArraySprite2D[] swimFrames; // 6

	[Space(20)]
	[Header ("OTHER")]
	public GameObject BulletPrefab;
	/// <summary>
	/// Start instantiates one copy, and FixedUpdate keeps that copy at x = mapBoundsMin.
	/// </summary>
	public GameObject cameraColliderPrefab;
	/// <summary>
	/// Spawned on every swim jump, 1 unit ahead of the player on the facing side and 1.4 units up.
	/// </summary>
	public GameObject bubble;
	/// <summary>
	/// Child object whose SpriteRenderer is render. Its scale is set separately from the root
	/// transform's scale.
	/// </summary>
	public GameObject spriteObject;

	[Space(20)]
	[Header ("AUDIO CLIPS")]
	public AudioClip DiamondClip;

	private GameObject cameraCollider;
	/// <summary>
	/// The main camera object, which carries the GameBackground component used for bonus and
	/// checkpoint backgrounds.
	/// </summary>
	private GameObject backgroundObject;
	/// <summary>
	/// Looked up by name only when the finish flag is touched, just before LevelFinish lowers it.
	/// </summary>
	private GameObject flagObject;

	[HideInInspector]
	public bool exitedBonus = true;

	// Za svaki level se postavljaju sljedeca 3
	[Space(20)]
	[Header ("PLAYER CONFIGURATION")]
	public float animationSpeedSlow = 0.15f;
	/// <summary>
	/// animationSpeed holds one of these two values as the delay between walk frames. The fast
	/// value is used while Z is held.
	/// </summary>
	public float animationSpeedFast = 0.05f;

	public float moveVelocitySlow = 11f;
	public float moveVelocityFast = 18f;
	/// <summary>
	/// Swim speeds are switched by the feet triggers: slow while touching ground, fast once off it.
	/// </summary>
	public float moveVelocitySwimSlow = 5f;
	public float moveVelocitySwimFast = 8f;

	/// <summary>
	/// Pause between each of the five grow or shrink steps, so 0.06 gives a 0.3 s animation.
	/// </summary>
	public float growAnimationDelay = 0.06f;
	/// <summary>
	/// Upward velocity set on a jump. IncreaseJump sets it again while the jump button is held.
	/// </summary>
	private float jumpDistance = 20f;
	private float jumpDistanceSwim = 17f;
	private float animationSpeed;
	private float moveVelocity;
	/// <summary>
	/// Row index into every frame array: 0 for the normal look, 1 for the shooting look.
	/// </summary>
	private int playerColor;

	// Pozicija za checkpoint se jos provjerava u GameManageru
	private Vector2 checkpointPosition;

	[HideInInspector]
	public bool canShotNow = true; // Cool down poslije pucanja
	/// <summary>
	/// True only in the three-lifes state. DecreaseLife clears it.
	/// </summary>
	private bool canShot;

	private bool isDead = false;

	private Rigidbody2D rigid;
    private SpriteRenderer render;
    private BoxCollider2D coll;

	// Parametri igraca
	private bool canIncreaseJump = false;
	/// <summary>
	/// Frame index used by the walk cycle.
	/// </summary>
	private int currentFrame = 0;
	private float jumpStart = 0f;
	/// <summary>
	/// Number of "Physics" colliders overlapping the feet trigger. Zero means the player is
	/// airborne.
	/// </summary>
	private int feetContact = 0;
	private bool walkActivated = false;
	/// <summary>
	/// True for the whole of GrowAnimation. While set it blocks input, trap damage and the
	/// walking-speed logic.
	/// </summary>
	private bool growingUp = false;
	/// <summary>
	/// Blocks trap damage and side hits. It is set during pipe moves, the level finish, shrinking
	/// and star power.
	/// </summary>
	private bool isProtected = false;
	private bool isProtectedByStar = false;

	/// <summary>
	/// Zero after death.
	/// </summary>
	private int lifes = 1;
	private Vector3 smallScale = new Vector3 (0.9f, 0.55f, 1f);
	private Vector3 bigScale = new Vector3 (0.9f, 0.9f, 1f);
	private Vector3 smallSpriteScale = new Vector3 (0.8f, 1f, 1f);
	private Vector3 bigSpriteScale = new Vector3 (1f, 1f, 1f);
	
	/// <summary>
	/// Remembered so that color changes can redraw the same pose in the other row.
	/// </summary>
	private ArraySprite2D[] currentFrameArray;
	private int currentFrameIndex = 0;

    /// <summary>
    /// These three flags are set in TriggerEnter2D and cleared in TriggerExit2D while the player
    /// overlaps the tagged triggers.
    /// </summary>
    private bool collidesWithTrap = false;
    private bool collidesWithBonusEnter = false;
    private bool collidesWithBonusExit = false;
    /// <summary>
    /// X of the last pipe trigger entered. Squat snaps the player to it before sinking.
    /// </summary>
    private float bonusEnterXPos = 0f;
    /// <summary>
    /// Blocks input during scripted moves: pipe travel, the balloon ride and the level finish.
    /// </summary>
    private bool isEnteringBonus = false;
    private bool levelFinished = false;
    
    private bool isSwimming = false;
    /// <summary>
    /// Direction FixedUpdate uses when it forces walking speed.
    /// </summary>
    private bool walkRight;

    private GameObject ScoreText;
    /// <summary>
    /// Remaining level time. CountDown lowers it by one every 0.5 s.
    /// </summary>
    private int time;

    /// <summary>
    /// Lets SetJumpFrame start a new SwimAnimation only when no pass is in progress.
    /// </summary>
    private bool swimAnimationFinished = true;

	void Start ()
	{
		Camera.main.GetComponent<CameraFollowPlayer> ().followedObject = gameObject;
	    currentFrameArray = idleFrames;
		time = StaticStrings.TimeForLevel;

        backgroundObject = Camera.main.gameObject;
	    GameManager.Instance.player = gameObject;
        GameManager.Instance.playerController = this;
		// Must come before the restore branch below, which may call setRendererSprite.
		render = spriteObject.GetComponent<SpriteRenderer>();
		GameManager.Instance.coins = PlayerPrefs.GetInt (StaticStrings.PrefsCoins);
		GameManager.Instance.gameMenusController.UpdateCoinsText (GameManager.Instance.coins, true);
		transform.localScale = smallScale;
		spriteObject.transform.localScale = smallSpriteScale;

        // Restores the snapshot taken in TriggerEnter2D's Checkpoint branch: position, map bounds,
        // swim state, speed, background and score.
        if (GameManager.Instance.checkpointReached)
        {
			transform.position = GameManager.Instance.checkpointPosition;
            GameManager.Instance.mapBoundsMin = GameManager.Instance.checkpointMinMapBounds;
            GameManager.Instance.mapBoundsMax = GameManager.Instance.checkpointMaxMapBounds;
            isSwimming = GameManager.Instance.checkpointIsSwimming;
            moveVelocity = GameManager.Instance.checkpointMovementVelocity;
            exitedBonus = GameManager.Instance.checkpointExitedBonus;
            backgroundObject.GetComponent<GameBackground>().SetSprites(GameManager.Instance.checkpointBackgroundSprites);
			GameManager.Instance.gameMenusController.UpdateScoreText (GameManager.Instance.scoreCheckpoint, true);
            
        }
        else
        {
            // Fresh start. The saved state string has the form "lifes;level", written by
            // LevelFinished and cleared by Die.
            GameManager.Instance.Reset();
            string playerPrefsPlayerState = PlayerPrefs.GetString(StaticStrings.PrefsPlayerState);
            if (playerPrefsPlayerState.Length > 0)
            {
                string[] splitStates = playerPrefsPlayerState.Split(';');
                // The saved size applies only if this level is at most one past the saved one. For
                // example, "3;4" restores three lifes on levels 1 to 5.
                if (GameManager.Instance.CurrentLevel <= int.Parse(splitStates[1]) + 1)
                {
                    lifes = int.Parse(splitStates[0]);
                    if (lifes == 2)
                    {
                        transform.localScale = bigScale;
                        spriteObject.transform.localScale = bigSpriteScale;
                    }
                    else if (lifes == 3)
                    {
                        transform.localScale = bigScale;
                        spriteObject.transform.localScale = bigSpriteScale;
                        canShot = true;
                        playerColor = 1;
                        setRendererSprite(currentFrameArray, currentFrameIndex);
                    }
                }
            }
			GameManager.Instance.gameMenusController.UpdateScoreText (0, true);
        }

        // Fetched after the restore code, which does not touch either component.
        rigid = GetComponent<Rigidbody2D>();
        coll = GetComponent<BoxCollider2D>();

		// A restored swimming state keeps the checkpoint's speed. Otherwise the player starts at
		// walking speed.
		if (!isSwimming)
			moveVelocity = moveVelocitySlow;
		animationSpeed = animationSpeedSlow;

		// The camera collider starts at the current left map bound.
		cameraCollider = Instantiate(cameraColliderPrefab);
       	cameraCollider.transform.position = new Vector2(GameManager.Instance.mapBoundsMin, cameraCollider.transform.position.y);
	}

	public void startTimer (){
		// Start does not call this, so the timer runs only after an outside call. The first tick
		// comes after 0.5 s, then one tick every 0.5 s.
		InvokeRepeating ("CountDown", .5f, .5f);
	}

	public void StopTimer() {
		CancelInvoke("CountDown");
	}

	void CountDown(){
		
		// At the hurry-up threshold a warning is shown before the decrement. At 0 the timer stops
		// and the player dies with knockback.
		if (time > 0) {
			if (time == StaticStrings.PlayHurryUpSoundWhenTime) {
				GameManager.Instance.gameMenusController.ShowHurryUpText();
				GameManager.Instance.MusicManager.PlayRunningTimeSound();
			}
		 	--time;
		 	GameManager.Instance.gameMenusController.UpdateTimeText(time);
		}else if (time == 0) {
			CancelInvoke("CountDown");
			StartCoroutine (Die (true));
		}
	}

	// Flip the player depending on the GoLeft bool
	public void Flip(bool GoLeft)
	{
		// Going left uses a 180° rotation about Y. isFlipped recognizes only this exact value,
		// with y == 1.
		if (GoLeft)
			transform.rotation = new Quaternion (0f, 1f, 0f, 0f);
		else
			transform.rotation = new Quaternion (0f, 0f, 0f, 0f);
	}

	public bool isFlipped()
	{
		if (transform.rotation.y == 1f)
			return true;
		else
			return false;
	}

	private void setRendererSprite(ArraySprite2D[] array, int index)
	{
		currentFrameArray = array;
		currentFrameIndex = index;
		// Throws if the color row or the frame index is missing from the given array.
		render.sprite = array[playerColor].array[index];
	}

	public void WalkAnimation()
	{
		if ((!isDead && walkActivated && feetContact > 0) || levelFinished)
		{
			// Calls itself again after animationSpeed seconds. Only CancelInvoke("WalkAnimation")
			// or an unmet condition ends the chain. Once levelFinished is set, the chain keeps
			// running even without ground contact.
			currentFrame = (currentFrame + 1) % (walkFrames[0].array.Length - 1);
			setRendererSprite(walkFrames, currentFrame);
			Invoke("WalkAnimation", animationSpeed);
		}
	}

	public bool isWalkActivated()
	{
		return walkActivated;
	}

	public IEnumerator SwimAnimation()
	{
		if (!isDead)
		{
			swimAnimationFinished = false;
			int index = 0;
			// One pass takes Length × animationSpeedSlow seconds. Frames are drawn only while
			// airborne, and a new pass starts only if the player is still airborne at the end.
			while (index < swimFrames[0].array.Length)
			{
				if (feetContact == 0 && !isDead)
					setRendererSprite(swimFrames, index);
				yield return new WaitForSeconds(animationSpeedSlow);
				++index;
			}
			swimAnimationFinished = true;
			if (feetContact == 0 && !isDead)
				StartCoroutine(SwimAnimation());
		}
	}

	public void StartWalk(bool GoLeft)
	{
		if (!isEnteringBonus && !isDead && !growingUp)
		{
			// Restarts only when not walking yet, or when the key opposes the current horizontal
			// velocity. Pressing the same direction again is ignored.
			if (!walkActivated || (rigid.velocity.x < 0f && !GoLeft) || (rigid.velocity.x > 0f && GoLeft))
			{
				
				walkActivated = true;
				
				// Cancelling first stops a second WalkAnimation chain from running beside the old
				// one.
				CancelInvoke("WalkAnimation");
				walkRight = !GoLeft;
				
				if (GoLeft)
					Flip(true);
				else
					Flip(false);
				
				// In the air the walk cycle is not started here. TriggerEnter2DPlayerFeet starts
				// it on landing.
				if (feetContact > 0)
				{
					WalkAnimation();
				}
			}
		}
	}

	public void ChangeVelocity()
	{
		// Keeps the sign of the current x velocity and uses moveVelocity as its size. A player at
		// rest stays at rest.
		if (rigid.velocity.x != 0f)
		{
			rigid.velocity = new Vector2 (Mathf.Sign (rigid.velocity.x) * moveVelocity, rigid.velocity.y);
		}
	}

	// Method for stopping input for player called Walk()
	public void CancelWalk()
	{
		// Ignored once the level is finished, so key releases cannot stop the walk to the castle.
		if(!levelFinished)
		{
			walkActivated = false;
			CancelWalkAnimation();

			if(!isDead)
			{
				rigid.velocity = new Vector2(0f, rigid.velocity.y);
				if(feetContact > 0 && !growingUp && !isEnteringBonus)
				{
                    setRendererSprite(idleFrames, 0);
				}
			}
		}
	}

	private void CancelWalkAnimation()
	{
		CancelInvoke("WalkAnimation");
	}

	private void ResumeWalkAnimation()
	{
		if (walkActivated)
			WalkAnimation ();
		else
			rigid.velocity = new Vector2 (0f, rigid.velocity.y);
	}

	public void Jump()
	{
		if (!isEnteringBonus && !isDead && !growingUp)
		{
			// In water a jump is allowed at any height and simply sets a fixed upward speed. There
			// is no hold boost.
			if (isSwimming)
			{
				GameManager.Instance.MusicManager.PlayJumpWaterSound();
				rigid.velocity = new Vector2 (rigid.velocity.x, jumpDistanceSwim);
				if(isFlipped())
					Instantiate(bubble, new Vector3(transform.position.x - 1f, transform.position.y + 1.4f, 0f), new Quaternion());
				else
					Instantiate(bubble, new Vector3(transform.position.x + 1f, transform.position.y + 1.4f, 0f), new Quaternion());
			}
			else if (feetContact > 0)
			{
				GameManager.Instance.MusicManager.PlayJumpNormalSound();
				// On land the jump needs ground contact. IncreaseJump then repeats every 0.01 s
				// until Space is released and cancelCanIncreaseJump runs.
				canIncreaseJump = true;
				
				CancelWalkAnimation ();
                setRendererSprite(jumpFrames, 0);
				
				jumpStart = transform.position.y;
				rigid.velocity = new Vector2 (rigid.velocity.x, jumpDistance);
				
				InvokeRepeating ("IncreaseJump", .01f, .01f);
			}
		}
	}

	public void JumpEnemy()
	{
		if (!growingUp)
		{
			GameManager.Instance.MusicManager.PlayEnemyStompSound();
			// Bounce after a stomp. Clearing canIncreaseJump keeps the held-button boost from
			// lengthening it.
			canIncreaseJump = false;
	
			CancelWalkAnimation ();
			
			setRendererSprite(jumpFrames, 0);
			
			jumpStart = transform.position.y;
			rigid.velocity = new Vector2 (rigid.velocity.x, jumpDistance);
		}
	}

	public void Shot()
	{
		// Needs Z to have been released since the last shot and the three-lifes state. The bullet
		// spawns 0.71 units to the facing side and 1.4 units up.
		if (canShotNow && !isEnteringBonus && !growingUp && canShot && !isDead)
		{ 
			GameManager.Instance.MusicManager.PlayShotSound();
			canShotNow = false;
            Instantiate(BulletPrefab, new Vector3(transform.position.x + (isFlipped() ? -0.71f : 0.71f), transform.position.y + 1.4f, 0f), new Quaternion());
			if (!isSwimming)
			{
				CancelWalkAnimation ();
				setRendererSprite(shotFrames, 0);
				// The shot pose stays for 0.16 s. Then resumeAfterShot picks the jump frame if
				// airborne, otherwise the walk cycle or idle.
				Invoke ("resumeAfterShot", 0.16f);
			}
		}
	}

	private void resumeAfterShot()
	{
		if (walkActivated)
		{
			if (feetContact == 0)
				SetJumpFrame();
			else
				ResumeWalkAnimation();
		}
		else
		{
			if (feetContact == 0)
				SetJumpFrame();
			else
				SetIdleFrame();
		}
	}

	// Check for bonus area
	public void Squat()
	{
		if (!isEnteringBonus && !isDead && !growingUp)
		{
			// Only works from a full stop. A pipe overlap snaps the player to the pipe's x and
			// disables the collider. The sprite is drawn behind the level and the player sinks 4
			// units over 1.5 s. iTween then calls MoveToBonus or ExitBonus on this object by name.
			if (rigid.velocity.x == 0f && rigid.velocity.y == 0f)
			{
				SetSquatFrame();

                if (collidesWithBonusEnter)
                {
					transform.position = new Vector2(bonusEnterXPos, transform.position.y);
                    isEnteringBonus = true;
                    coll.enabled = false;
                    render.sortingOrder = -1000;
                    isProtected = true;
					iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y - 4f,
					                                      "time", 1.5f,
					                                      "easetype", iTween.EaseType.easeInSine,
					                                      "oncomplete", "MoveToBonus"));
					GameManager.Instance.MusicManager.PlayEnterPipeSound();
                }
		else if (collidesWithBonusExit)
		{
					transform.position = new Vector2(bonusEnterXPos, transform.position.y);
			isEnteringBonus = true;
			coll.enabled = false;
			render.sortingOrder = -1000;
			isProtected = true;
			iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y - 4f,
			                                      "time", 1.5f,
			                                      "easetype", iTween.EaseType.easeInSine,
			                                      "oncomplete", "ExitBonus"));
					GameManager.Instance.MusicManager.PlayEnterPipeSound();
				}
			}
		}
	}

	private void MoveToBonus()
	{
		// A water bonus turns on swimming at fast swim speed before the player is placed.
		if (GameManager.Instance.BonusLevelType == Enums.BonusLevelType.Water)
		{
			isSwimming = true;
			moveVelocity = moveVelocitySwimFast;
			SetJumpFrame();
		}
		exitedBonus = false;
		backgroundObject.GetComponent<GameBackground>().setBonusBackground(GameManager.Instance.BonusLevelType);
		isProtected = false;
		render.sortingOrder = 1;
		// Limits the map to the bonus region, from 2 units past bonusMapPosition to mapWidth.
		GameManager.Instance.mapBoundsMin = GameManager.Instance.bonusMapPosition + 2f;
		GameManager.Instance.mapBoundsMax = GameManager.Instance.mapWidth;
		transform.position = GameManager.Instance.bonusFallPosition;
		// The player is put in the air at bonusFallPosition, so the contact count starts again
		// from zero.
		feetContact = 0;
		rigid.velocity = Vector2.zero;
		isEnteringBonus = false;
		coll.enabled = true;

		if (GameManager.Instance.BonusLevelType == Enums.BonusLevelType.Clouds)
			GameManager.Instance.MusicManager.PlayCloudsMusic();
		else if (GameManager.Instance.BonusLevelType == Enums.BonusLevelType.Underground)
			GameManager.Instance.MusicManager.PlayUndergroundMusic();
		else if (GameManager.Instance.BonusLevelType == Enums.BonusLevelType.Water)
			GameManager.Instance.MusicManager.PlayWaterMusic();
	}

	private void ExitBonusBase(float x, float y)
	{
		// Shared return path from a bonus. The map is limited to 0..bonusMapPosition and walking
		// is stopped. This method does not re-enable the collider, protection or sorting;
		// ExitBonusFinish does that for the pipe route.
		isSwimming = false;
        exitedBonus = true;
		moveVelocity = moveVelocitySlow;
		rigid.velocity = Vector2.zero;
		walkActivated = false;
		transform.position = new Vector2(x, y);
		GameManager.Instance.mapBoundsMin = 0f;
		GameManager.Instance.mapBoundsMax = GameManager.Instance.bonusMapPosition;
		backgroundObject.GetComponent<GameBackground>().resetBackground();
		GameManager.Instance.MusicManager.PlayMainClip();
	}

	private void ExitBonus()
	{
		// Places the player 4 units below the spawn point, then rises to 0.04 above it in 1.5 s,
		// like coming out of a pipe.
		ExitBonusBase(GameManager.Instance.bonusSpawnPosition.x, GameManager.Instance.bonusSpawnPosition.y - 4f);
		iTween.MoveTo(gameObject, iTween.Hash("y", GameManager.Instance.bonusSpawnPosition.y + 0.04f,
		                                      "time", 1.5f,
		                                      "easetype", iTween.EaseType.easeInSine,
		                                      "oncomplete", "ExitBonusFinish"));
		SetIdleFrame();
	}

	private void ExitBonusFinish()
	{
		isProtected = false;
		render.sortingOrder = 1;
		// The player ends standing on the pipe, so one ground contact is assumed.
		feetContact = 1;
		rigid.velocity = Vector2.zero;
		isEnteringBonus = false;
		coll.enabled = true;
	}

	// Method for clouds bonus only. If I use a parameter like: (bool goToBricks, float otherPos), Unity gives me an error for the bottom event on inspector
	// that I cannot use method with more then one parameter....
	private void MoveToClouds()
	{
		isEnteringBonus = false;
		// The balloon ride set the body to kinematic, so it is made dynamic again before the bonus
		// setup.
		rigid.bodyType = RigidbodyType2D.Dynamic;
		MoveToBonus();
	}

	public void RunFast()
	{
		// Ignored while swimming, where the feet triggers choose the speed. A moving player gets
		// the new speed at once, keeping the same direction.
		if (!isSwimming && !growingUp)
		{
			animationSpeed = animationSpeedFast;
			moveVelocity = moveVelocityFast;
			if (rigid.velocity.x != 0f)
			{
				rigid.velocity = new Vector2 (Mathf.Sign (rigid.velocity.x) * moveVelocityFast, rigid.velocity.y);
			}
		}
	}
	
	public void CancelRunFast()
	{
		if (!growingUp)
		{
			animationSpeed = animationSpeedSlow;
			moveVelocity = moveVelocitySlow;
			if (!isDead)
			{
				if (rigid.velocity.x != 0f)
				{
					rigid.velocity = new Vector2 (Mathf.Sign (rigid.velocity.x) * moveVelocitySlow, rigid.velocity.y);
				}
			}
		}
	}

	public void SetIdleFrame()
	{
		if (!isDead)
		{
			setRendererSprite(idleFrames, 0);
		}
	}

	public void SetJumpFrame()
	{
		if (!isDead)
		{
			if (isSwimming)
			{
				if (swimAnimationFinished)
					StartCoroutine(SwimAnimation());
			}
			else
			{
				setRendererSprite (jumpFrames, 0);
			}
		}
	}

	public void SetSquatFrame()
	{
		if (!isDead)
		{
			setRendererSprite (squatFrames, 0);
		}
	}

	public float GetXVelocity()
	{
		return rigid.velocity.x;
	}
	
	public float GetYVelocity()
	{
		return rigid.velocity.y;
	}

	public float rendererHeight()
    {
        // sprite.bounds is in the sprite's local units, so the scale of spriteObject and the root
        // is not applied.
        return render.sprite.bounds.size.y / 2;
	}
	
	// Method for prividing GameManageru a way to Cancel Invoked Methods if the player died
	public void CancelMoveInvoke()
	{
		CancelInvoke ("WalkAnimation");
	}


	// ========================================================================================================================
	// ===================================================== Jump =============================================================
		public void IncreaseFeetContact()
		{
			feetContact++;
			
	}

	public void DecreaseFeetContact()
	{
		// The count never goes below zero. Reaching zero means the player has left the ground.
		if (feetContact > 0)
			feetContact--;
		
		if (feetContact == 0)
		{
			CancelMoveInvoke();
			SetJumpFrame();

			// When running off a ledge at full speed without rising, the player gets a small 3.8
			// upward push. The exact comparison works because moveVelocity is copied from
			// moveVelocityFast.
			if (moveVelocity == moveVelocityFast)
			{
				if (rigid.velocity.y <= 0f)
				{
					rigid.velocity = new Vector2 (rigid.velocity.x, 3.8f);
				}
			}
		}
	}

	public void IncreaseJump()
	{
		if (canIncreaseJump && !isSwimming)
		{
			// Holds the jump speed while the player is less than 5.1 units above the take-off
			// point and still rising faster than 3. A jump from y = 2 can be boosted up to y ≈
			// 7.1. FixedUpdate clears canIncreaseJump once falling starts.
			if (transform.position.y - jumpStart < 5.1f)
			{
				if (rigid.velocity.y > 3f)
				{
					rigid.velocity = new Vector2 (rigid.velocity.x, jumpDistance);
				}
			}
		}
	}
	// ====================================================== Jump ===========================================================
	// ========================================================================================================================
	
	
	// ========================================================================================================================
	// ==================================================== Lifes ============================================================
	private void IncreaseLife()
	{
		// Capped at 3. Another mushroom at 3 still replays the shooting-color animation.
		if (lifes <= 2)
			lifes++;
		
		if (lifes == 2)
		{
			StartCoroutine(GrowAnimation(true, false));
		}
		else if (lifes == 3)
		{
			canShot = true;
			StartCoroutine(GrowAnimation(true, true));
		}
	}

	public void IncreaseLifeTo(int life) {
		// Sets the count directly. Values other than 2 and 3 change no visuals and leave canShot
		// as it was.
		lifes = life;
		if (lifes == 2) {
			StartCoroutine (GrowAnimation (true, false));
		} else if (lifes == 3) {
			canShot = true;
			StartCoroutine (GrowAnimation (true, true));
		}
	}

	public void DecreaseLife()
	{
		// Any hit while big drops straight to one life, so 3 becomes 1, and the sprite returns to
		// color row 0. A hit at one life kills.
		if (lifes > 1)
		{
			GameManager.Instance.MusicManager.PlayPlayerDecreaseSound();
			lifes = 1;
			StartCoroutine(GrowAnimation(false, false));
			canShot = false;
			ChangeFrames (true);
		}
		else
		{
			StartCoroutine(Die (true));
		}
	}
	// ==================================================== Lifes ============================================================
	// ========================================================================================================================


	// ========================================================================================================================
	// ==================================================== Die ===============================================================
	private IEnumerator Die(bool addForce)
	{
		GameManager.Instance.MusicManager.PlayGameOverSound();
		GameManager.Instance.MusicManager.MuteMusic(true);
		// Clearing the saved state means the next level starts small.
		PlayerPrefs.SetString(StaticStrings.PrefsPlayerState, string.Empty);
		CancelInvoke ("CountDown");
		lifes = 0;
		Camera.main.GetComponent<CameraFollowPlayer>().followedObject = null;
		GameManager.Instance.GameGUICanvas.SetActive (false);
		isDead = true;
		walkActivated = false;
		setRendererSprite(dieFrames, 0);

		// Freezes the body in the death pose before any knockback.
		rigid.bodyType = RigidbodyType2D.Kinematic;
		rigid.velocity = Vector2.zero;
		
		if (addForce)
		{
			yield return new WaitForSeconds (0.8f);
			// With knockback, the collider becomes a trigger after 0.8 s so the body falls through
			// the level. The impulse is 30 toward the back and 40 up. For example, facing right
			// (dir 1) gives (-30, 40).
			coll.isTrigger = true;
			
			int dir = isFlipped () ? -1 : 1;
			rigid.bodyType = RigidbodyType2D.Dynamic;
			rigid.AddForce (new Vector2 (-30f * dir, 40f), ForceMode2D.Impulse);
			
			yield return new WaitForSeconds(2f);
			
			// A timer that ran out shows the timeout screen. Any other death shows game over.
			if(time <= 0)
				GameManager.Instance.gameMenusController.TimeoutShow();
			else
				GameManager.Instance.gameMenusController.GameOverShow ();
		}
		else
		{
			// A fall out of the level gets no knockback, only a 1.5 s wait.
			yield return new WaitForSeconds(1.5f);

			if(time <= 0)
				GameManager.Instance.gameMenusController.TimeoutShow();
			else
				GameManager.Instance.gameMenusController.GameOverShow ();
		}
	}

	public bool GetDead()
	{
		return isDead;
	}
	// ==================================================== Die ===============================================================
	// ========================================================================================================================


	// ========================================================================================================================
	// ==================================================== Other ===============================================================
	private IEnumerator GrowAnimation(bool growUp, bool shotState)
	{
		CancelWalkAnimation ();
		growingUp = true;
		isProtected = true;

		// Shrinking starts the blink sequence, which clears isProtected later. Growing clears it
		// at the end of this coroutine.
		if (!growUp)
		{
			ChangeFrames (true);
			StartProtectedAnimation (0);
		}
		else
		{
			GameManager.Instance.MusicManager.PlayPlayerGrowupSound();
		}

		// The body is frozen while the animation runs, and its velocity is restored afterwards.
		Vector2 velocity = rigid.velocity;
		rigid.bodyType = RigidbodyType2D.Kinematic;
		rigid.velocity = Vector2.zero;

		// The shooting form is always big, so a small player given three lifes is enlarged before
		// the color flashes.
		if (shotState)
		{
			spriteObject.transform.localScale = bigSpriteScale;
			transform.localScale = bigScale;
		}
		
		int index = 0;
		// Even steps (0, 2, 4) show the target state and odd steps show the previous one. Because
		// the last step is even, growing ends big or in color 1, and shrinking ends small.
		while (index < 5) // 5 = broj stanja (normalno, raste, velik, skupia se, normalno)
		{
			if (index % 2 == 0)
			{
				if (growUp)
				{
					if (shotState)
					{
						playerColor = 1;
						setRendererSprite(currentFrameArray, currentFrameIndex);
					}
					else
					{
						spriteObject.transform.localScale = bigSpriteScale;
						transform.localScale = bigScale;
					}
				}
				else
				{
					spriteObject.transform.localScale = smallSpriteScale;
					transform.localScale = smallScale;
				}
			}
			else if (index % 2 == 1)
			{
				if (growUp)
				{
					if (shotState)
					{
						playerColor = 0;
						setRendererSprite(currentFrameArray, currentFrameIndex);
					}
					else
					{
						spriteObject.transform.localScale = smallSpriteScale;
						transform.localScale = smallScale;
					}
				}
				else
				{
					spriteObject.transform.localScale = bigSpriteScale;
					transform.localScale = bigScale;
				}
			}

			yield return new WaitForSeconds (growAnimationDelay);
			++index;
		}

		rigid.bodyType = RigidbodyType2D.Dynamic;
		rigid.velocity = velocity;
		
		if (growUp) 
		{
			isProtected = false;
		}
		
		// Poses that would be stale after the animation, and standing still on the ground, are
		// reset to idle.
		if (currentFrameArray == squatFrames || currentFrameArray == shotFrames || currentFrameArray == dieFrames || 
		    (feetContact > 0 && walkActivated == false))
		{
			setRendererSprite(idleFrames, 0);
		}
		growingUp = false;
		
		ResumeWalkAnimation ();
	}

	// Using recursion
	public void StartProtectedAnimation(int i)
	{
		// Called again through iTween oncomplete with i + 1. Each step takes 0.1 s: even steps
		// fade to alpha 0.4 and odd steps back to 1. An even ProtectLoops ends with alpha at 1.
		if (i == StaticStrings.ProtectLoops) {
			isProtected = false;
			return;
		}

		float time = 0.1f;
	
		if (i % 2 == 0)
		{
			iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.4f,
			                                      "time", time,
			                                      "oncomplete", "StartProtectedAnimation",
			                                      "oncompleteparams", ++i));
		}
		else
		{
			iTween.FadeTo(gameObject, iTween.Hash("alpha", 1f,
			                                      "time", time,
			                                      "oncomplete", "StartProtectedAnimation",
			                                      "oncompleteparams", ++i));
		}
	}

	public void StartProtectedByStar(int i)
	{
		// Step 0 turns star protection on. Later steps go on only while isProtectedByStar is still
		// set. The color swaps between magenta and white every 0.15 s until the flag is cleared.
		if (i == 0)
		{
			isProtected = true;
			isProtectedByStar = true;
			GameManager.Instance.MusicManager.PlayStarMusic();
		}
		else
		{
			if (!isProtectedByStar)
			{
				DisableProtectedByStar();
				return;
			}
		}

		float time = 0.15f;
		
		if (i % 2 == 0)
		{
			iTween.ColorTo(gameObject, iTween.Hash("color", Color.magenta,
			                                      							"time", time,
			                                      							"oncomplete", "StartProtectedByStar",
			                                      							"oncompleteparams", ++i));
		}
		else
		{
			iTween.ColorTo(gameObject, iTween.Hash("color", Color.white,
			                                      							"time", time,
			                                      							"oncomplete", "StartProtectedByStar",
			                                      							"oncompleteparams", ++i));
		}
	}

	public void DisableProtectedByStar()
	{
		// Stops the color loop, forces white with a zero-time tween, and also sets the renderer
		// color directly.
		iTween.Stop (gameObject, "color");
		isProtected = false;
		isProtectedByStar = false;
		iTween.ColorTo(gameObject, iTween.Hash("color", Color.white, "time", 0f));
		render.color = Color.white;
	}

	private void ChangeFrames(bool normalState) 
	{
		if (normalState)
			playerColor = 0;
		else
			playerColor = 1;
		
		setRendererSprite(currentFrameArray, currentFrameIndex);
	}

	public void setCanShot(bool canShot) {
		this.canShot = canShot;
	}

	public bool isFalling()
	{
		if (rigid.velocity.y < 0f)
			return true;
		
		return false;
	}

	public int GetLifesCount()
	{
		return lifes;
	}

    public bool isOverOtherObject (GameObject other)
    {
        BoxCollider2D thisColl = GetComponent<BoxCollider2D>();
        BoxCollider2D thatColl = other.GetComponent<BoxCollider2D>();
        
        if (thisColl != null && thatColl != null)
        {
            // Compares the distance between centers with the sum of the collider half-widths
            // (unscaled size.x). For example, two colliders 1 unit wide count as over each other
            // when their centers are less than 1 unit apart. Stomp checks use this.
            if (Vector2.Distance (transform.position, other.transform.position) < ((thisColl.size.x / 2f) + (thatColl.size.x / 2f)))
                return true;
        }
        
        return false;
    }
	// ==================================================== Other ===============================================================
	// ========================================================================================================================
	
	// ========================================================================================================================
	// =================================================== Level finish =======================================================
	public bool isLevelFinished()
	{
		return levelFinished;
	}

	private void LevelFinish(float x)
	{
		// The timer stops, and isEnteringBonus blocks input for the rest of the sequence.
		CancelInvoke ("CountDown");
		GameManager.Instance.gameMenusController.HideMainGUI();
		levelFinished = true;
		walkActivated = false;
		isEnteringBonus = true;
		isProtected = true;
		
		SetJumpFrame ();
		
		rigid.bodyType = RigidbodyType2D.Kinematic;
		rigid.velocity = Vector2.zero;
		
		animationSpeed = animationSpeedSlow;
		
		float yPosition = transform.position.y;
		
		// The grab height on the pole is limited to 3.25. Small players are placed 0.75 left of
		// the pole and big ones 1 unit left.
		if (yPosition > 3.25f) // Flag max position
			yPosition = 3.25f;
		
		if (lifes == 1)
			transform.position = new Vector2 (x - 0.75f, yPosition);
		else
			transform.position = new Vector2 (x - 1f, yPosition);

		coll.enabled = false;
		
		float time = 1.0170001f;
		
		// Slides to y = -6.92 in about 1.017 s, then iTween calls MoveToCastle with the pole's x.
		// The flag drops 8.75 units over 2 s at the same time.
		iTween.MoveTo (gameObject, iTween.Hash("y", -6.92f,
		                                       "time", time,
		                                       "easetype", iTween.EaseType.easeInSine,
		                                       "oncomplete", "MoveToCastle",
		                                       "oncompleteparams", x));
		
		iTween.MoveTo (flagObject, iTween.Hash("y", flagObject.transform.position.y - 8.75f,
		                                       "time", 2f,
		                                       "easetype", iTween.EaseType.easeInSine));
	}
	
	private void MoveToCastle(float x)
	{	
		// levelFinished keeps this walk cycle running without ground contact. The player walks to
		// 14.6 right of the pole in 2 s.
		WalkAnimation ();
		
		iTween.MoveTo (gameObject, iTween.Hash("x", x + 14.6f,
		                                       "time", 2f,
		                                       "easetype", iTween.EaseType.easeInSine,
		                                       "oncomplete", "FinishCastle"));
	}
	
	private void FinishCastle()
	{
		CancelWalkAnimation ();
		SetIdleFrame ();
		// Fades the player out over 1 s, then calls LevelFinished(false).
		iTween.FadeTo (gameObject, iTween.Hash("alpha", 0f,
		                                       "time", 1f,
		                                       "easetype", iTween.EaseType.easeInSine,
		                                       "oncomplete", "LevelFinished",
		                                       "oncompleteparams", false));

	}

	public void LevelFinished(bool gameComplete = false)
	{
		GameManager.Instance.checkpointReached = false;
		GameManager.Instance.gameMenusController.LevelFinishShow (gameComplete);
		int highScore = PlayerPrefs.GetInt (StaticStrings.PrefsPoints + GameManager.Instance.CurrentLevel);
		int currentStars = 1;
		bool newHighScore = false;

		// Stars depend on the share of maxScore: 60% gives 2 and 75% gives 3. With maxScore 10000,
		// a score of 6500 gives 2 stars and 8000 gives 3.
		if (GameManager.Instance.score >= GameManager.Instance.maxScore * 6f / 10f) {
			currentStars = 2;
				if (GameManager.Instance.score >= GameManager.Instance.maxScore * 7.5f / 10f) {
					currentStars = 3;
				}
		}

		// Points and stars are saved only when the score beats the stored high score.
		if (GameManager.Instance.score > highScore) {
			newHighScore = true;
			PlayerPrefs.SetInt(StaticStrings.PrefsPoints + GameManager.Instance.CurrentLevel, GameManager.Instance.score);
			PlayerPrefs.SetInt(StaticStrings.PrefsStars + GameManager.Instance.CurrentLevel, currentStars);
		}
		// The highest unlocked level only goes up, and never past LevelsCount.
		if (GameManager.Instance.CurrentLevel + 1 > PlayerPrefs.GetInt(StaticStrings.PrefsMaxUnlockedLvl)
			&& GameManager.Instance.CurrentLevel + 1 <= StaticStrings.LevelsCount)
			PlayerPrefs.SetInt (StaticStrings.PrefsMaxUnlockedLvl, GameManager.Instance.CurrentLevel + 1);

		PlayerPrefs.SetInt (StaticStrings.PrefsUnlockedLevels + ( GameManager.Instance.CurrentLevel + 1), 1);
		PlayerPrefs.SetInt (StaticStrings.PrefsCoins, GameManager.Instance.coins);
		// Stored as "lifes;level", which Start reads back on the next fresh level.
		PlayerPrefs.SetString (StaticStrings.PrefsPlayerState, lifes + ";" + (GameManager.Instance.CurrentLevel));
		StartCoroutine (CountDownCoins (newHighScore, highScore));
	}

	private IEnumerator CountDownCoins(bool newHighScore, int highScore)
	{
		// Counts up in steps of score/40 every 0.05 s of real time. A score of 8010 adds 200 per
		// tick, and the last tick sets the exact score. The star display updates at the same 60%
		// and 75% thresholds.
		int increase = GameManager.Instance.score / 40;
		int counter = 0;
		
		while (true)
		{
			yield return StartCoroutine(WaitForRealSeconds(0.05f));
			counter += increase;

			if (counter >= GameManager.Instance.maxScore * 6f / 10f)
			{
				GameManager.Instance.gameMenusController.UpdateLevelFinishStars(1);
				
				if (counter >= GameManager.Instance.maxScore * 7.5f / 10f)
				{
					GameManager.Instance.gameMenusController.UpdateLevelFinishStars(2);
				}
			}

			if (counter >= GameManager.Instance.score)
			{
				counter = GameManager.Instance.score;
				GameManager.Instance.gameMenusController.ShowLevelFinishHighScoreText();

				if (newHighScore)
				{
					GameManager.Instance.gameMenusController.UpdateLevelFinishHighScoreText(StaticStrings.newHighscoreText);
					GameManager.Instance.MusicManager.PlayHighscoreSound();
				}
				else
				{
					GameManager.Instance.gameMenusController.UpdateLevelFinishHighScoreText(StaticStrings.highscoreText + " " + highScore);
				}

				GameManager.Instance.gameMenusController.UpdateLevelFinishScoreText(counter);
				GameManager.Instance.gameMenusController.EnableLevelFinishButtons();
				yield break;
			}

			GameManager.Instance.gameMenusController.UpdateLevelFinishScoreText(counter);
		}
	}

	private IEnumerator WaitForRealSeconds(float seconds)
	{
		// Uses realtimeSinceStartup, so the wait still passes when Time.timeScale is 0.
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < seconds)
		{
			yield return null;
		}
	}
	// ==================================================== Level finish =======================================================
	// ========================================================================================================================

	public void cancelCanIncreaseJump() {
		CancelInvoke("IncreaseJump");
		this.canIncreaseJump = false;
	}

	private void Update()
	{
		// Input is ignored while the game is paused with timeScale 0.
		if (Time.timeScale == 0) { return; }

		if (!isDead)
		{
			KeyboardKeys();
		}
	}
	
	private void KeyboardKeys()
	{
		// Check for KeyUp because otherwise it would not work sometimes with swipe and movement together...
		if (Input.GetKeyUp(KeyCode.LeftArrow))
		{
			// Releases are handled before presses. A release and a press in the same frame
			// therefore end in the pressed state.
			CancelWalk();
		}
		if (Input.GetKeyUp(KeyCode.RightArrow))
		{
			CancelWalk();
		} 
		if (Input.GetKeyUp(KeyCode.DownArrow))
		{
			CancelWalk();
		}
		if (Input.GetKeyUp(KeyCode.Z))
		{
			CancelRunFast();
			canShotNow = true;
		}
		if (Input.GetKeyUp(KeyCode.Space))
		{
			cancelCanIncreaseJump();
		}
		
		
		if (!growingUp)
		{
            if (Input.GetKeyDown (KeyCode.LeftArrow))
			{
				StartWalk(true);
			}
			if (Input.GetKeyDown (KeyCode.RightArrow))
			{
				StartWalk(false);
			}
			if (Input.GetKeyDown (KeyCode.DownArrow))
			{
				Squat();
			}
			if (Input.GetKeyDown (KeyCode.Space))
			{
				Jump();
			}
			if (Input.GetKeyDown (KeyCode.Z))
			{
				// Z both fires and starts running. Releasing Z stops running and allows the next
				// shot.
				Shot();
				RunFast();
			}
		}
	}

	private void FixedUpdate()
	{
			if (!isDead)
			{
				// Da se ne poremeti pozicija camere u bonusima
				if (transform.position.x > GameManager.Instance.cameraWidth / 2f)
				{
					// The left map bound only moves forward. It follows the player's x minus half
					// the camera width, until the player is within half a camera of the right
					// bound. With cameraWidth 20 and the player at x 30, the bound becomes 20.
					if (GameManager.Instance.mapBoundsMin < transform.position.x - GameManager.Instance.cameraWidth / 2f)
					{
						if (transform.position.x < GameManager.Instance.mapBoundsMax - GameManager.Instance.cameraWidth / 2f)
			          	{
			          		GameManager.Instance.mapBoundsMin = transform.position.x - GameManager.Instance.cameraWidth / 2f;

			          		cameraCollider.transform.position = new Vector2(GameManager.Instance.mapBoundsMin, cameraCollider.transform.position.y);
			          	}
					}
				}

				if (!isEnteringBonus)
				{
					// Falling below y = -14 kills without knockback. Scripted pipe moves are
					// exempt.
					if (transform.position.y <= -14f)
					{
						StartCoroutine(Die (false));
					}
				}

				if (!growingUp)
				{
					// Applied every physics step while on a trap. DecreaseLife's GrowAnimation
					// sets growingUp and isProtected, which stops the repeats. A hit at one life
					// starts Die, which sets isDead.
					if (collidesWithTrap && !isProtected) // Dodat protected u slucaju ako je doskocio na trap, AUTOMATSKI KILLA
					{
						DecreaseLife();
					}
				
					if (walkActivated)
					{
						// A walking player whose horizontal speed has dropped below 1 (for example
						// after a stop) is pushed back to full speed in the facing direction.
						if (Mathf.FloorToInt(Mathf.Abs(rigid.velocity.x)) == 0)
						{
							if (isFlipped())
							{
								rigid.velocity = new Vector2 (-moveVelocity, rigid.velocity.y);
							}
							else
							{
								rigid.velocity = new Vector2 (moveVelocity, rigid.velocity.y);
							}
						}
					}
				}
			}

		if (rigid.velocity.y < 0f)
		{
			// While falling: the held-jump boost ends, drag drops to 0, and 1.5 is taken from
			// vertical speed each step. Swimmers are exempt from the extra fall speed unless dead.
			// When not falling, drag is 3.
			canIncreaseJump = false;
			
			if (rigid.bodyType == RigidbodyType2D.Dynamic)
				rigid.drag = 0f;

			if (!isSwimming || GetDead())
				rigid.velocity = new Vector2(rigid.velocity.x, rigid.velocity.y - 1.5f);
			
			// An airborne player not already on the jump frame is switched to it. Swimmers are
			// left to SwimAnimation.
			if (feetContact == 0 && render.sprite != jumpFrames[playerColor].array[0])
			{
				if (isSwimming)
				{
					// Ne radi nistasta, zbog swim animacije
				}
				else
				{
					CancelWalkAnimation();
					SetJumpFrame();
				}
			}
		}
		else if (!growingUp && !levelFinished)
		{
			rigid.drag = 3f;
		}

		
		// Every physics step while walking on a dynamic body, horizontal speed is forced to
		// moveVelocity in the walkRight direction.
		if (!GetDead() && walkActivated && rigid.bodyType == RigidbodyType2D.Dynamic)
		{
			float velocity = moveVelocity;
			if (!walkRight)
			{
				velocity = -moveVelocity;
			}
			rigid.velocity = new Vector2 (velocity, rigid.velocity.y);
		}
	}

	public void TriggerEnter2D(Collider2D other)
	{
		if (!isDead)
		{
			if (other.CompareTag("Enemy"))
			{
				if (!isProtectedByStar)
				{
					EnemyControllerBase enemyController = other.GetComponent<EnemyControllerBase>();

					if (enemyController.isDead() == false && !enemyController.GetProtected())
					{
						// A stomp needs the player to be falling and horizontally over the enemy.
						if (isFalling() && isOverOtherObject(other.gameObject))
						{
							bool jumpDecrease = false;

							if (enemyController.canSlide)
							{
								// For enemies that can slide: a paused one is kicked away from the
								// player's side, and a sliding one is stopped with a resume
								// scheduled. In both cases the player bounces. Any other enemy
								// goes through the normal stomp check below.
								if (enemyController.isPaused())
								{
									if (transform.position.x >= other.transform.position.x)
									{
										enemyController.Slide(true);
									}
									else
									{
										enemyController.Slide(false);
									}

									JumpEnemy();
								}
								else if (enemyController.GetSliding())
								{
									enemyController.StopMovement();
									enemyController.ResumeMovementInvoke();

									JumpEnemy();
								}
								else
								{
									jumpDecrease = true;
								}
							}
							else
							{
								jumpDecrease = true;
							}
							
							if (jumpDecrease && !enemyController.GetProtected())
							{
								// Stompable enemies take damage and the player bounces. Otherwise
								// the player is hurt, and some enemies are hurt too.
								if (enemyController.isKillable && enemyController.isKillableByStomp)
								{
									JumpEnemy();
                                	enemyController.DecreaseLife();
								}
								else
								{
									if (enemyController.decreaseLifeWhenCollidedWithPlayer)
									{
										enemyController.DecreaseLife();
									}
									
									DecreaseLife();
								}
							}
						}
						else if (enemyController.canSlide && enemyController.isPaused())
						{
							GameManager.Instance.MusicManager.PlayEnemyStompSound();
							if (transform.position.x >= other.transform.position.x)
							{
								enemyController.Slide(true);
							}
							else
							{
								enemyController.Slide(false);
							}
						}
						else
						{
							// A side hit without protection hurts the player. Enemies marked to
							// lose life on contact are disabled or damaged as well.
							if (!isProtected)
							{
								if (enemyController.decreaseLifeWhenCollidedWithPlayer)
								{
									if (enemyController.DestroyImmediatelyAfterDie)
									{
										enemyController.DisableEnemy();
									}
									else
									{
										enemyController.DecreaseLife ();
									}
								}
								DecreaseLife ();
							}
						}
					}
				}
				else
				{
					EnemyControllerBase enemyController = other.GetComponent<EnemyControllerBase>();
					
					// With star power any live enemy can be damaged. Enemies killable by star die:
					// bosses lose one life and the others flip.
					if (enemyController.isDead() == false)
					{
						if (enemyController.decreaseLifeWhenCollidedWithPlayer)
						{
							if (enemyController.DestroyImmediatelyAfterDie)
							{
								enemyController.DisableEnemy();
							}
							else
							{
								enemyController.DecreaseLife();
							}
						}
						
						if (enemyController.isKillableWhenPlayerProtectedByStar)
						{
							if (enemyController.isBoss)
							{
								enemyController.DecreaseLife();
							}
							else
							{
								enemyController.DieFlipVertical();
							}
						}
					}
				}
			}
			else if (other.CompareTag("Diamond"))
			{
				// Diamond gives 350 points, mushroom 100 plus a life, shield 250 plus star
				// protection, and coin one coin plus 50 points. Each pickup object is destroyed.
				GameManager.Instance.gameMenusController.UpdateScoreText(350, false);
				AudioSource.PlayClipAtPoint(DiamondClip, Camera.main.transform.position);
				Destroy (other.gameObject);
			}
			else if (other.CompareTag("Mushroom"))
			{
				GameManager.Instance.gameMenusController.UpdateScoreText(100, false);
				Destroy(other.gameObject);
				IncreaseLife();
			}
			else if (other.CompareTag("Shield"))
			{
				GameManager.Instance.gameMenusController.UpdateScoreText(250, false);
				Destroy(other.gameObject);
				StartProtectedByStar(0);
			}
			else if (other.CompareTag("Coin"))
			{
				GameManager.Instance.MusicManager.PlayCoinSound();
				GameManager.Instance.gameMenusController.UpdateCoinsText(1, false);
				GameManager.Instance.gameMenusController.UpdateScoreText(50, false);
				Destroy(other.gameObject);
			}
            else if (other.CompareTag("Trap"))
            {
                collidesWithTrap = true;
            }
			else if (other.CompareTag("Checkpoint"))
			{
				// Snapshots the state that Start restores when checkpointReached is set. Coins are
				// written to PlayerPrefs at once.
				GameManager.Instance.checkpointPosition = other.transform.position;
				GameManager.Instance.checkpointReached = true;
				GameManager.Instance.checkpointMaxMapBounds = GameManager.Instance.mapBoundsMax;
				GameManager.Instance.checkpointMinMapBounds = GameManager.Instance.mapBoundsMin;
				GameManager.Instance.checkpointExitedBonus = exitedBonus;
				GameManager.Instance.checkpointIsSwimming = isSwimming;
				GameManager.Instance.checkpointMovementVelocity = moveVelocity;
				GameManager.Instance.checkpointBackgroundSprites = backgroundObject.GetComponent<GameBackground>().GetSprites();
				GameManager.Instance.scoreCheckpoint = GameManager.Instance.score;

				if (GameManager.Instance.MusicManager.GetAudioClip() != null)
				{
					GameManager.Instance.audioClipCheckpoint = GameManager.Instance.MusicManager.GetAudioClip();
				}
				
				Destroy(other.gameObject);
				PlayerPrefs.SetInt(StaticStrings.PrefsCoins, GameManager.Instance.coins);
			}
            else if (other.CompareTag("BonusEnter"))
            {
                // Squat uses these pipe flags and positions. TriggerExit2D clears the flags.
                collidesWithBonusEnter = true;
                bonusEnterXPos = other.transform.position.x;
            }
            else if (other.CompareTag("BonusExit"))
            {
                collidesWithBonusExit = true;
                bonusEnterXPos = other.transform.position.x;
            }
			else if (other.CompareTag("BonusCloudsExit"))
			{
				// Returns from the clouds bonus straight to the spawn point, with no pipe
				// animation.
				ExitBonusBase (GameManager.Instance.bonusCloudsSpawn.x, GameManager.Instance.bonusCloudsSpawn.y);
			}
			else if (other.CompareTag("BonusBaloon"))
			{
				Flip(false);
				SetJumpFrame();
				
				rigid.velocity = Vector2.zero;
				walkActivated = false;
				
				isEnteringBonus = true;
				rigid.bodyType = RigidbodyType2D.Kinematic;
				
				// Hangs the player under the balloon, with the offset set by size. Both rise
				// together to y = 14 over 2 s; the balloon's target keeps its gap above the
				// player. MoveToClouds runs afterwards.
				if (lifes == 1)
					transform.position = new Vector2(other.transform.position.x - 0.9f, other.transform.position.y - 2.48f);
				else
					transform.position = new Vector2(other.transform.position.x - 1.16f, other.transform.position.y - 2.8f);
				
				GameManager.Instance.MusicManager.PlayBaloonSound();
				iTween.MoveTo(gameObject, iTween.Hash("y", 14,
													  "time", 2f,
													  "easetype", iTween.EaseType.easeInSine,
													  "oncomplete", "MoveToClouds"));
				iTween.MoveTo(other.gameObject, iTween.Hash("y", 14f + (other.transform.position.y - transform.position.y),
				                                            "time", 2f,
				                                            "easetype", iTween.EaseType.easeInSine));
			}
			else if (other.CompareTag("FinishFlag"))
			{
				if (!levelFinished)
				{
					GameManager.Instance.MusicManager.MuteMusic(true);
					GameManager.Instance.MusicManager.PlayFlagDownSound();
					// The formula reduces to player y - flag y + 7. A player 2 units above the
					// flag's origin scores 9, which is over 8.5 and earns 2500 points.
					float flagPositionScore = transform.position.y - ((other.transform.position.y - 7) + 10f) + 10f;
					int min500Point = 500;
					if (flagPositionScore > 8.5f)
					{ 
						GameManager.Instance.score += 2500;
						min500Point = 2500;
					}
					else if (flagPositionScore > 7f)
					{ 
						GameManager.Instance.score += 2000;
						min500Point = 2000;
					}
					else if (flagPositionScore > 5.5f)
					{
						GameManager.Instance.score += 1500;
						min500Point = 1500;
					}
					else if (flagPositionScore > 4f)
					{
						GameManager.Instance.score += 1000;
						min500Point = 1000;
					}
					else
					{
						GameManager.Instance.score += 500;
						min500Point = 500;
					}
					// The floating score text is found by name. It rises 4 units over 1 s, and
					// after a 1 s delay it fades from alpha 1 to 0 over 0.3 s through
					// UpdateScoreTextAlpha.
					ScoreText = GameObject.Find("FinishScoreText");
					ScoreText.GetComponent<Text>().text = "" + min500Point;
					ScoreText.transform.position = new Vector2(ScoreText.transform.position.x, transform.position.y + 3f);
					iTween.MoveTo(ScoreText, iTween.Hash("y", ScoreText.transform.position.y + 4f,
					                                    "time", 1f,
					                                    "easetype", iTween.EaseType.easeInSine));
					

					iTween.ValueTo(gameObject, iTween.Hash("from", 1f,
					                                       "to", 0f,
					                                       "time", 0.3f,
					                                       "easetype", iTween.EaseType.easeInSine,
					                                       "delay", 1f,
					                                       "onupdate","UpdateScoreTextAlpha"));

					flagObject = GameObject.Find("WavingFlag");

					LevelFinish(other.transform.position.x);
				}
			}
		}
	}

	private void UpdateScoreTextAlpha(float val)
	{
		// Keeps the text white and changes only the alpha.
		ScoreText.GetComponent<Text>().color =  new Color(1f, 1f, 1f, val);
	}

	public void TriggerExit2D(Collider2D other)
	{
        // Only these three flags are cleared on exit. Pickups and other tags are handled only on
        // enter.
        if (other.CompareTag("Trap"))
        {
            collidesWithTrap = false;
        }
        else if (other.CompareTag("BonusEnter"))
        {
            collidesWithBonusEnter = false;
        }
        else if (other.CompareTag("BonusExit"))
        {
            collidesWithBonusExit = false;
        }
	}
	
	// Trigger 2 kolidera player-a
	public void TriggerEnter2DPlayerFeet(Collider2D other)
	{
		if (other.CompareTag ("Physics") && !levelFinished && !isDead)
		{
			IncreaseFeetContact ();
			// Landing, meaning the count went from 0 to 1, resumes the walk cycle or stops the
			// player in the idle pose.
			if (feetContact == 1)
			{  
				if (walkActivated)
				{
					WalkAnimation ();
				}
				else
				{
					rigid.velocity = new Vector2 (0f, rigid.velocity.y);
					SetIdleFrame ();
				}
			}
			
			// A swimmer touching ground slows to swim-slow speed, keeping the current direction.
			if (isSwimming)
			{
				moveVelocity = moveVelocitySwimSlow;
				ChangeVelocity();
			}
		}
	}

	public void TriggerStay2DPlayerFeet(Collider2D other)
	{
		if (other.CompareTag ("Physics") && !GetDead() && !isEnteringBonus && !isDead)
		{
			// Counts a contact again if the count is zero while still overlapping ground, as after
			// MoveToBonus resets it.
			if (feetContact == 0)
			{
            	IncreaseFeetContact();
			}
		}
	}

	public void TriggerExit2DPlayerFeet(Collider2D other)
	{
		if (other.CompareTag ("Physics") && !GetDead() && !isEnteringBonus && !isDead)
		{
            DecreaseFeetContact();

			// A swimmer leaving the ground speeds up to swim-fast speed.
			if (isSwimming)
			{
				moveVelocity = moveVelocitySwimFast;
				ChangeVelocity();
			}
		}
	}
	// ===================================================== Trigger 2 kolidera player-a ====================================================
}
