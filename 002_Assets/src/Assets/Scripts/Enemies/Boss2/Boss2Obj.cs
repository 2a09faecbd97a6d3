/*
 * Drives one boss-2 enemy through a timed flight script, then parks it in a grid slot. From there
 * it periodically swoops in a loop and fires bullets. Start turns gridPlacement (0–19, with 10–19
 * mirroring 0–9) into a rest point, and UpdatePath steps through travelScript on one-shot timers.
 * Update moves the object according to travelMode. A mirrored object copies its partner instead of
 * flying its own script. When the script ends, followingScript is cleared and BeginCircleTimer
 * starts the swoop and shooting timers. A ball hit detonates the enemy, scores points and tells
 * LevelDirector.
 */
using UnityEngine;

[System.Serializable]
public class Boss2Obj : MonoBehaviour {
	
	public float vel;
	public float angularVelDelta;
	public Boss2TravelMode travelMode;
	public Boss2Travel[] travelScript;
	public Boss2Obj mirrorObject;
	public int gridPlacement;
	public int pointValue = 50;

	public AudioClip sndDetonate;
	public bool canCircle = true;

	public GameObject bulletPrefab;
	public float shootingDelay = 0.7f;
	public AudioClip sndFire;

	public AudioClip sndSwoop;

	float gridTop = 50;
	float gridLeft = -50;
	float gridHorzExtent = 4;
	float gridInterval;
	
	Vector3 gridRestPos;
	int nextPathIndex;
	bool followingScript = true;
	
	Vector3 lastPosition;
	Vector3 lastRotation;
	float lastTravelTime;
	
	Transform xform;
	
public Boss2Obj () 
{
	// 50 / 4 gives 12.5 world units per grid cell.
	gridInterval = Mathf.Abs(gridLeft) / gridHorzExtent;
}

/// <summary>
/// Offsets the rest point along the direction from (0, gridTop) to the slot, by up to 4 in x and 3
/// in y, cycling with cos(Time.time).
/// </summary>
Vector3 GetRestingPosition()
{
	// Make an X/Y sine curve in the final resting positions

	var restDir = Vector3.Normalize(new Vector3(gridRestPos.x, gridRestPos.y - gridTop, 0));
	
	return new Vector3(
		gridRestPos.x + restDir.x * Mathf.Cos(Time.time) * 4,
		gridRestPos.y - restDir.y * Mathf.Cos(Time.time) * 3,
		0
	);
}

public void Start () 
{
	// Placements 10–19 reuse the layout of 19 − p and are flipped in x below. Placements 0 and 1
	// go in the top row (gridY 3) at columns 2 and 3. Placements 2–9 fill rows 1–2, four per row:
	// 5 → row 1, column 3.
	var placement = gridPlacement >= 10 ? 19 - gridPlacement : gridPlacement;
	var gridY = placement >= 2
		? 1 + Mathf.Floor((placement - 2) / 4.0f)
		: 3;

	var gridX = placement >= 2
		? (placement - 2) % 4
		: 2 + placement;
		
	// Columns 0–7 mirror as 7 − x: placement 14 maps to 5 (column 3) and then column 4.
	if(gridPlacement >= 10)
		gridX = 7 - gridX;
	
	// Column 3 centres at −50 + 37.5 + 6.25 = −6.25 and column 4 at 6.25, so twins sit
	// symmetrically about x = 0.
	gridRestPos = new Vector3(
		gridLeft  + gridX * gridInterval + 0.5f * gridInterval,
		gridTop + gridY * gridInterval,
		0
	);
	
	xform = gameObject.transform;
	InvokeRepeating("UpdatePath", 0, 0);
}

void UpdatePath()
{
	CancelInvoke("UpdatePath");
	
	if(nextPathIndex < travelScript.Length)
	{
		// The mode checked here still belongs to the segment that just ended. A snapshot is taken
		// unless that segment was GoingToTarget, so consecutive GoingToTarget segments keep the
		// earlier start point.
		if(Boss2TravelMode.GoingToTarget != travelMode)
		{
			// Save some values to use while traveling towards our target position
			lastPosition = xform.position;
			lastRotation = xform.localEulerAngles;
			lastTravelTime = Time.time;
		}

		var i = nextPathIndex;
		angularVelDelta = travelScript[i].angularVelDelta;
		travelMode = travelScript[i].travelMode;

		nextPathIndex++;
		// nextPathIndex is now one past the active segment, which Update relies on when it reads
		// travelScript[nextPathIndex - 1].
		InvokeRepeating("UpdatePath", travelScript[i].t, 0);
	}
	else
	{
		// We're at our resting place. Set a timer to attack the player.
		travelMode = Boss2TravelMode.Idle;
		
		BeginCircleTimer();
		
		followingScript = false;
	}
}

/// <summary>
/// A swoop is scheduled 3–11 s out. Shooting starts within 0–3 s and repeats every shootingDelay.
/// The old shoot timer is cancelled first because this runs again after every swoop.
/// </summary>
void BeginCircleTimer()
{
	if(canCircle)
		InvokeRepeating("CircleToBottom", 3 + Random.value*8, 0);

	if(null != bulletPrefab)
	{
		CancelInvoke("ShootTimeElapsed");
		InvokeRepeating("ShootTimeElapsed", Random.value * 3, shootingDelay);
	}
}

public void CircleToBottom()
{
	CancelInvoke("CircleToBottom");

	lastTravelTime = Time.time;
	lastRotation = xform.localEulerAngles;
	
	travelMode = Boss2TravelMode.Falling;
	SFXDirector.PlayWithRandomPitch(sndSwoop, xform.position * 0.02f, 0.8f); 
}

public void ShootTimeElapsed()
{
	// Fires on about 30% of ticks, from 8 units below the object along its local up axis.
	if(0.7f < Random.value)
	{
		var bullet = (GameObject)Instantiate(bulletPrefab, xform.position - xform.up * 8, Quaternion.identity);
		bullet.rigidbody.AddForce(-xform.up * 10000);
		bullet.renderer.material.color = new Color(
			0.15f + 0.50f * Random.value,
			0.15f + 0.50f * Random.value,
			0.15f + 0.50f * Random.value
		);
		SFXDirector.PlayWithRandomPitch(sndFire, xform.position * 0.02f, 0.3f);
	}
}

public void Update () 
{
	if(followingScript)
	{
		// Mirrored twins take the partner's x negated and its Euler angles negated, ignoring their
		// own travel data.
		if(null != mirrorObject)
		{
			var mirrorXform = mirrorObject.transform;
			xform.position = new Vector3(-mirrorXform.position.x, mirrorXform.position.y, mirrorXform.position.z);
			xform.localEulerAngles = -mirrorXform.localEulerAngles;
		}				
		else
		{
			if(Boss2TravelMode.GoingToTarget == travelMode)
			{
				// Vector3.Lerp clamps, so once the segment's t has passed the object keeps
				// tracking the bobbing rest point.
				var normalizedTime = (Time.time - lastTravelTime) / travelScript[nextPathIndex - 1].t;
				xform.position = Vector3.Lerp(lastPosition, GetRestingPosition(), normalizedTime);
				xform.localEulerAngles = Vector3.Lerp(lastRotation, new Vector3(0,0,0), normalizedTime);
			}
			else
			{
				// In non-target modes the object flies along its local right axis at vel and turns
				// by angularVelDelta degrees per second.
				xform.position = xform.position + transform.right * vel * Time.deltaTime;
				xform.Rotate(new Vector3(0,0, angularVelDelta * Time.deltaTime));
			}
		}
	}
	else if(Boss2TravelMode.Falling == travelMode)
	{
		//
		// Circle down, like the Boss2OneUp
		//
		
		var circleWidth = 50;
		
		// The loop is an ellipse 25 wide and 50 tall, centred 50 below the rest point. Starting θ
		// at π/2 makes it begin and end at the rest point.
		var circleCenter = GetRestingPosition() + new Vector3(0, -circleWidth, 0);
		
		var circleDuration = 4.0f;
		var circleTheta = (Time.time - lastTravelTime) / circleDuration * Mathf.PI * 2;
		
		// After 4 s the object snaps back, restores its pre-swoop rotation and re-arms the timers.
		if(Time.time - lastTravelTime > circleDuration)
		{
			xform.position = GetRestingPosition();
			travelMode = Boss2TravelMode.Idle;
			xform.localEulerAngles = lastRotation;
			BeginCircleTimer();
		}
		else
		{
			// Spins one full turn over the 4-second loop.
			xform.localEulerAngles = lastRotation + new Vector3(0,0, (Time.time - lastTravelTime) / circleDuration * 360);
		
			circleTheta += Mathf.PI/2;	// push 90 degrees around circle to make it arc past top

			var circleX = circleCenter.x + circleWidth * Mathf.Cos(circleTheta) * 0.5f;
			var position = xform.position;
			position.x = circleX;
			xform.position = position;

			var circleY = circleCenter.y + circleWidth * Mathf.Sin(circleTheta);
			position = xform.position;
			position.y = circleY;
			xform.position = position;
		}
	}
	else
		xform.position = GetRestingPosition();
}

public void OnCollisionEnter(Collision collisionInfo)
{
	if("Ball" == collisionInfo.gameObject.tag)
		HandleBallCollision(collisionInfo.gameObject, collisionInfo.contacts[0].point);
}

public void OnChildCollisionEnter(Collision collisionInfo)
{
	// Unlike OnCollisionEnter, the child callbacks do not check for the "Ball" tag before treating
	// the other object as a ball.
	HandleBallCollision(collisionInfo.gameObject, collisionInfo.contacts[0].point);
}

public void OnChildTriggerEnter(Collider other) 
{
	HandleBallCollision(other.gameObject, other.transform.position);
}

private void HandleBallCollision(GameObject ballObject, Vector3 contactPoint)
{
	var ball = ballObject.GetComponent("Ball") as Ball;
	ball.SetStrength(0); // Ensures that ball will be deleted
		
	Detonate();
}


public void Detonate () 
{
	var enemyBaseScript = gameObject.GetComponent("EnemyBase") as EnemyBase;
	
	// Needs an EnemyBase on this object for the explosion colour.
	ExplosionDirector.Create(ExplosionType.Enemy, xform.position, enemyBaseScript.vectorColor);
	SFXDirector.PlayWithRandomPitch(sndDetonate, xform.position * 0.02f, 1);
	
	var player = GameObject.Find("Player");
	var playerScript = player.GetComponent("Player") as Player;
	playerScript.AddScore(null, pointValue * playerScript.GetEnemyScoreMultiplier());

	var levelDirector = GameObject.Find("LevelDirector");
	var levelDirectorScript = levelDirector.GetComponent("LevelDirector") as LevelDirector;
	
	// The object is retagged "Doomed" before LevelDirector is notified, so a search for
	// "Enemy"-tagged objects no longer finds it.
	InternalDestroy();
	levelDirectorScript.OnDetonation();
}

private void InternalDestroy()
{
	gameObject.tag = "Doomed";
	
	var enemyBaseScript = gameObject.GetComponent("EnemyBase") as EnemyBase;
	enemyBaseScript.DestroyEnemy();
		
	// Only direct children are retagged and destroyed; deeper descendants are not visited.
	foreach(Transform t in transform)
	{
		var childEnemyBaseScript = t.GetComponent("EnemyBase") as EnemyBase;
		if(null != childEnemyBaseScript)
		{
			childEnemyBaseScript.tag = "Doomed";
			childEnemyBaseScript.DestroyEnemy();
		}
	}
}
}
