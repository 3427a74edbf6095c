/*
 * Drives a walker that patrols left and right on a Rigidbody2D and reverses at walls, at ledges or
 * when stuck. Update flips the sprite, scales the walk animation and runs MovementLogic, a
 * three-state machine that sets the motor flags from sensor fields. FixedUpdate refreshes those
 * sensors with raycasts and pushes the body along the floor while a motor is on. Enabling adds the
 * walker to ObjectRegistry lists, which turrets and enemies read. Start parks it in a near-endless
 * wait, so BeginLevel must be called to start walking.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class WalkyDude : MonoBehaviour
{
	public float speed = 5;
	public float maxSpeed = 10;

	public WalkyDudeConfig config;
	public Rigidbody2D body;

	[HideInInspector]
	public float radius = 5;
	public bool isEnemy;
	public bool checkEdgeDropoffs = true;
	public bool killsEnemies;
	public float animationWalkScaler = 1;

	public ForceMode2D forceMode;

	/// <summary>
	/// Set by MovementLogic in Update and read by FixedUpdate to apply force.
	/// </summary>
	public bool leftMotor, rightMotor;

	Vector2 floorNormal;

	public bool isOnGround;
	public bool leftBumpSensor;
	public bool rightBumpSensor;
	public bool leftEdgeSensor;
	/// <summary>
	/// Consecutive physics steps in which that side's edge probe found no floor; reset to 0 on a
	/// hit.
	/// </summary>
	public int leftEdgeSensorCount;
	public bool rightEdgeSensor;
	public int rightEdgeSensorCount;


	/// <summary>
	/// Floor height under the edge probe relative to the walker's origin, kept from the last hit; a
	/// positive value means the floor ahead is higher.
	/// </summary>
	public float leftEdgeRelativeY;
	public float rightEdgeRelativeY;

	public bool canJump;
	public bool initiallyRight = true;

	public SkeletonAnimation brent;

	public Transform xform;

	/// <summary>
	/// Up to 10 recent grounded positions, cleared on every state change so each move starts a
	/// fresh sample.
	/// </summary>
	List<Vector2> lastPositionQueue = new List<Vector2>();

	public bool isStuck;

	float waitTimer;
	Action OnWaitDone;

	public State state;
	public enum State
	{
		MoveLeft,
		MoveRight,
		Wait,
	}

	void Awake()
	{
		// Enemies add this radius to their kill radius when testing overlap.
		radius = config.radius;
	}

	void Start()
	{
		xform = transform;

		if (body == null)
		{
			// Get the rigidbody attached to the player (our player's feet).
			body = GetComponent<Rigidbody2D>();
		}

		// A 1e8-second wait with no callback keeps the walker idle, with sensing and forces
		// skipped, until BeginLevel switches it to a move state.
		Wait(1e8f, null);
		if (initiallyRight)
		{
			brent.transform.localScale = new Vector3(1, 1, 1);
		}
		else
		{
			brent.transform.localScale = new Vector3(-1, 1, 1);
		}
	}

	public void BeginLevel()
	{
		if (initiallyRight)
		{
			MoveRight();
		}
		else
		{
			MoveLeft();
		}
	}

	void OnEnable()
	{
		if (isEnemy)
		{
			ObjectRegistry.enemies.Add(this);
		}
		else
		{
			ObjectRegistry.critters.Add(this);
		}

		ObjectRegistry.dudes.Add(this);
	}

	void OnDisable()
	{
		if (isEnemy)
		{
			ObjectRegistry.enemies.Remove(this);
		}
		else
		{
			ObjectRegistry.critters.Remove(this);
		}

		ObjectRegistry.dudes.Remove(this);
	}

	public void MoveLeft()
	{
		// Clearing the timer lets FixedUpdate sense again. Motors start off and MovementLogic
		// turns them on in the next Update.
		waitTimer = 0;
		leftMotor = false;
		rightMotor = false;
		SetAnim(false);
		state = State.MoveLeft;
		lastPositionQueue.Clear();
	}


	public void MoveRight()
	{
		waitTimer = 0;
		leftMotor = false;
		rightMotor = false;
		SetAnim(false);
		state = State.MoveRight;
		lastPositionQueue.Clear();
	}

	public void Jump(float xScaler)
	{
		Debug.Log("JUMP " + xScaler);
		body.AddForce(new Vector2(xScaler * config.jumpForce.x, config.jumpForce.y), config.jumpForceMode);
	}

	void StuckResponse(Action action)
	{
		// Stands for one second, then the callback switches direction.
		Wait(1, action);
	}

	void Wait(float howLong, Action action)
	{
		state = State.Wait;
		// While waitTimer is positive, FixedUpdate returns before sensing or applying force.
		waitTimer = howLong;
		OnWaitDone = action;
		lastPositionQueue.Clear();
		SetAnim(true);
	}

	public void SetAnim(bool stand)
	{
		if (stand)
		{
			brent.PlayAnimation("idle", true);
			brent.timeScale = 1.5f;
		}
		else
		{
			brent.PlayAnimation("walk", true);
		}
	}

	public void MovementLogic()
	{
		switch (state)
		{
			case State.MoveLeft:
				// The motor runs only on the ground; in the air the walker just falls.
				leftMotor = isOnGround;
				rightMotor = false;

				if (isStuck)
				{
					StuckResponse(MoveRight);
					return;
				}

				if (!isOnGround)
				{
					return;
				}

				// A step up above the threshold triggers a jump toward it; otherwise a wall, or
				// enough consecutive steps with no floor ahead, reverses direction. Example: with
				// a frame threshold of 3, the third miss in a row under the left probe turns the
				// walker right.
				if (canJump && leftEdgeRelativeY > config.edgeJumpThreshold)
				{
					Jump(-1);
				}
				else if (leftBumpSensor || leftEdgeSensorCount >= config.edgeSensorFrameThreshold)
				{
					MoveRight();
				}
				break;

			case State.MoveRight:
				leftMotor = false;
				rightMotor = isOnGround;

				if (isStuck)
				{
					StuckResponse(MoveLeft);
					return;
				}

				if (!isOnGround)
				{
					return;
				}

				if (canJump && rightEdgeRelativeY > config.edgeJumpThreshold)
				{
					Jump(1);
				}
				else if (rightBumpSensor || rightEdgeSensorCount >= config.edgeSensorFrameThreshold)
				{
					MoveLeft();
				}
				break;


			case State.Wait:
				waitTimer -= Time.deltaTime;
				// At zero the callback runs once and is cleared, so it cannot fire again.
				if (waitTimer <= 0)
				{
					waitTimer = 0;
					if (OnWaitDone != null)
					{
						OnWaitDone();
						OnWaitDone = null;
					}
				}
				break;
		}
	}

	void FixedUpdate()
	{
		if (isEnemy)
		{
			RunEnemyCollisions();
		}


		// During a wait, sensors and edge counts keep their last values.
		if (waitTimer > 0)
		{
			return;
		}

		// StuckDetection runs before CheckGround, so it sees the previous step's ground result.
		StuckDetection();

		CheckGround();
		leftBumpSensor = CheckWalls(-1);
		rightBumpSensor = CheckWalls(1);

		if (checkEdgeDropoffs)
		{
			leftEdgeSensor = CheckEdgeSensor(-1);
			rightEdgeSensor = CheckEdgeSensor(1);

			leftEdgeSensorCount = (leftEdgeSensor) ? 0 : leftEdgeSensorCount + 1;
			rightEdgeSensorCount = (rightEdgeSensor) ? 0 : rightEdgeSensorCount + 1;
		}
		if (rightMotor)
		{
			if (body.velocity.x < maxSpeed)
			{
				var tempForce = new Vector2(speed, 0);
				// Force follows the floor tangent, speed times (ny, -nx). Example: flat ground
				// with normal (0,1) gives (speed, 0); a slope rising right with normal (-0.71,
				// 0.71) gives (0.71, 0.71) times speed, pushing up the slope.
				if (isOnGround)
				{
					tempForce.x *= floorNormal.y;
					tempForce.y = speed * -floorNormal.x;
				}
				body.AddForce(tempForce, forceMode);
			}
		}

		if (leftMotor)
		{
			if (body.velocity.x > -maxSpeed)
			{
				var tempForce = new Vector2(-speed, 0);
				if (isOnGround)
				{
					tempForce.x *= floorNormal.y;
					tempForce.y = speed * floorNormal.x;
				}
				body.AddForce(tempForce, forceMode);
			}
		}


		// Zeroing velocity when grounded with no motor stops sliding down slopes while standing or
		// turning.
		if (leftMotor == false && rightMotor == false && isOnGround)
		{
			body.velocity = Vector2.zero;
		}

	}

	void Update()
	{
		// Velocities up to 0.01 are ignored so tiny residual motion does not flip the facing.
		if (Mathf.Abs(body.velocity.x) > 0.01f)
		{
			if (body.velocity.x < 0)
			{
				brent.transform.localScale = new Vector3(-1, 1, 1);
			}
			else
			{
				brent.transform.localScale = new Vector3(1, 1, 1);
			}
		}


		if (brent.AnimationName == "walk")
		{
			// Playback speed follows body speed, so a stalled walker's walk animation freezes.
			brent.timeScale = body.velocity.magnitude * animationWalkScaler;
		}

		MovementLogic();
	}

	void CheckGround()
	{
		RaycastHit2D hit;
		bool validHit = CheckRay(transform.position, Vector2.down, config.groundDistance, out hit);
		if (validHit)
		{
			floorNormal = hit.normal;
			isOnGround = true;
		}
		else
		{
			isOnGround = false;
		}
	}



	/// <summary>
	/// Casts numWallChecks horizontal rays stacked at wallCheckYOffset plus i times
	/// wallCheckYInterval, starting 0.1 to that side. Any hit counts as a wall, and the
	/// short-circuit skips the rays after the first hit.
	/// </summary>
	bool CheckWalls(float xScaler)
	{
		var start = transform.position;
		start.x += (xScaler * 0.1f);

		var b = false;
		for (var i = 0; i < config.numWallChecks; i++)
		{
			b = b || CheckRay(start.AddY(config.wallCheckYInterval * i + config.wallCheckYOffset), new Vector2(xScaler, 0), config.wallDistance);
		}

		return b;
	}

	/// <summary>
	/// Casts down from a point shifted sideways and vertically by the config, and on a hit records
	/// that side's floor height.
	/// </summary>
	bool CheckEdgeSensor(float xScaler)
	{
		RaycastHit2D hit;
		var b = CheckRay(transform.position.AddX(config.edgeCheckOffset * xScaler).AddY(config.edgeCheckYOffset), Vector2.down, config.edgeDistance, out hit);
		if (b)
		{
			Debug.DrawLine(hit.point, hit.point + hit.normal * 1, Color.yellow);
			var relativeY = hit.point.y - transform.position.y;
			if (xScaler < 0)
			{
				leftEdgeRelativeY = relativeY;
			}
			else
			{
				rightEdgeRelativeY = relativeY;
			}
		}

		return b;
	}

	bool CheckRay(Vector3 start, Vector3 dir, float length, out RaycastHit2D hit)
	{
		// https://docs.unity3d.com/ScriptReference/Physics.Raycast.html
		// NOTE! https://docs.unity3d.com/ScriptReference/Rigidbody2D-useFullKinematicContacts.html
		// 		You can use the useFullKinematicContacts property to change the behaviour to use Collider2D.OnCollision to obtain a full set of contacts if required.

		hit = Physics2D.Raycast(start, dir, length, config.layerMask.value);
		if (hit.collider != null)
		{
			Debug.DrawLine(start, new Vector3(hit.point.x, hit.point.y, start.z), Color.green);
			return true;
		}

		Debug.DrawLine(start, start + new Vector3(dir.x * length, dir.y * length, start.z), Color.red);

		return false;
	}

	bool CheckRay(Vector3 start, Vector3 dir, float length)
	{
		RaycastHit2D h;
		return CheckRay(start, dir, length, out h);
	}

	void StuckDetection()
	{
		// Airborne steps add no samples.
		if (!isOnGround)
		{ return; }

		lastPositionQueue.Add(transform.position);
		if (lastPositionQueue.Count > 10)
		{
			lastPositionQueue.RemoveAt(0);
		}

		var sum = new Vector2();
		for (var i = 1; i < lastPositionQueue.Count; i++)
		{
			sum += lastPositionQueue[i] - lastPositionQueue[i - 1];
		}
		// The deltas telescope to the last position minus the first, divided by the count.
		// Example: moving 0.05 across 10 samples gives 0.005, which squares to 0.000025. isStuck
		// is set only with a full 10-sample window while a motor is on.
		sum /= lastPositionQueue.Count;

		var isTryingToMove = leftMotor || rightMotor;
		if (isTryingToMove && lastPositionQueue.Count > 9 && sum.sqrMagnitude < config.stuckThreshold)
		{
			isStuck = true;
			Debug.Log("stuck " + sum.sqrMagnitude, this);
		}
		else
		{
			isStuck = false;
		}
	}

	public void ReachExit(CritterExitArea exitArea)
	{
		// Disabling stops Update and FixedUpdate and, through OnDisable, removes the walker from
		// the registries.
		enabled = false;
		AudioLibrary.sfx(AudioLibrary.list.critterGoHome, 1);

		if (GameController.instance != null)
		{
			GameController.instance.CritterWentHome(this, exitArea);
		}

		StartCoroutine(_GoHomeAnimation(exitArea));
	}

	IEnumerator _GoHomeAnimation(CritterExitArea exitArea)
	{
		SetAnim(true);
		GetComponent<Collider2D>().enabled = false;
		body.gravityScale = 0;
		body.isKinematic = true;
		transform.TweenPosition(transform.position.AddY(.4f), .5f, GoEaseType.ExpoOut);
		Go.to(brent, .5f, new GoTweenConfig().floatProp("Alpha", 0).setEaseType(GoEaseType.Linear));

		yield return new WaitForSeconds(.5f);
		Destroy(gameObject);
	}

	/// <summary>
	/// xScaler multiplies horizontal velocity for the death bounce; enemies pass -1 to critters
	/// they kill.
	/// </summary>
	public void Die(float xScaler = 1)
	{
		enabled = false;

		if (!isEnemy && GameController.instance != null)
		{
			GameController.instance.CritterDied(this);
		}

		StartCoroutine(_DieAnimation(xScaler));
	}

	IEnumerator _DieAnimation(float bounceXscaler)
	{
		SetAnim(true);
		var f = gameObject.AddComponent<Flasher>();
		f.SetData(config.deathColor, brent, config.deathFlashInterval, config.deathFlashHold);
		body.constraints = RigidbodyConstraints2D.None;
		// Torque is a base spin plus a random extra, with a random sign.
		body.AddTorque((config.deathNumBaseSpins + config.deathNumRandomSpins * UnityEngine.Random.value) * (UnityEngine.Random.value < 0.5f ? 1f : -1f));
		GetComponent<Collider2D>().enabled = false;
		body.velocity = new Vector2(body.velocity.x * bounceXscaler, config.deathVelocity);
		body.gravityScale = config.deathGravityScale;
		xform.SetLocalZ(config.deathPosZ);

		yield return new WaitForSeconds(.001f);
		AudioLibrary.sfx(AudioLibrary.list.critterDie, 1);

		yield return new WaitForSeconds(3);
		Destroy(gameObject); 
	}

	/// <summary>
	/// Each enabled critter within enemyKillRadius plus its own radius either kills this enemy,
	/// which ends the loop, or is killed itself.
	/// </summary>
	void RunEnemyCollisions()
	{
		for (var i = 0; i < ObjectRegistry.critters.Count; i++)
		{
			var critter = ObjectRegistry.critters[i];
			if (!critter.enabled)
			{
				continue;
			}

			if (Vector2.Distance(critter.transform.position, transform.position) < config.enemyKillRadius + critter.radius)
			{
				if (critter.killsEnemies)
				{
					Die();
					return;
				}
				else
				{
					critter.Die(-1);
				}
			}
		}
	}

}
