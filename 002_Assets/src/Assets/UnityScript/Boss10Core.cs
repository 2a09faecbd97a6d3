/*
 * Runs the tenth boss as a state machine. FixedUpdate places the body from the current mode and
 * the time spent in it, and SetMode runs each mode's entry effects and resets that time. Two
 * repeating timers start attacks only while Idle, and each one that succeeds cancels itself and
 * starts the other, so laser charges and fly-into-player runs alternate. Ball hits reported by
 * child parts cost hitpoints and add decaying wobble offsets to the idle position. At zero
 * hitpoints the whole hierarchy is destroyed.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boss10Core : MonoBehaviour
{
	/// <summary>
	/// Boss10FrontTurret reads this and spawns enemies only while it is Idle.
	/// </summary>
	public Boss10Mode mode;

	public Boss10DodgeDirection dodgeDirection;

	public EnemyHitpoints hitpoints;

	public AudioClip sndExplosion;

	public AudioClip sndDamage;

	public AudioClip sndCoreDamage;

	public AudioClip sndFlyIntoPlayer2;

	public AudioClip sndFlyBottomToTop;

	public Transform laser;

	public ParticleEmitter laserChargeEmitter;

	public ParticleEmitter coreEmitter;

	public AudioClip sndChargeLaser;

	public AudioClip sndSuperLaser;

	public GameObject chaserPrefab;

	/// <summary>
	/// Seconds between fly-into-player rolls. Each roll succeeds when Random.value is below
	/// flyIntoPlayerChance.
	/// </summary>
	public float flyIntoPlayerInterval;

	public float flyIntoPlayerChance;

	public float chargeLaserInterval;

	public float chargeLaserIntervalChance;

	public GameObject multiballPrefab;

	public float multiballInitialDelay;

	public float multiballDelay;

	private LevelDirector levelDirector;

	private BallManager ballManager;

	/// <summary>
	/// Active wobble entries. UpdateCollisionDisplacement decays each one and drops it once it has
	/// faded.
	/// </summary>
	private UnityScript.Lang.Array collisionDisplacements;

	private UnityEngine.Vector3 totalCollisionDisplacement = new UnityEngine.Vector3(0f, 0f, 0f);

	/// <summary>
	/// Centre of the idle ellipse that the boss traces.
	/// </summary>
	private UnityEngine.Vector3 idealCenter = new UnityEngine.Vector3(0f, 5f, 0f);

	/// <summary>
	/// Yaw sway, set only in Idle. Other modes add their rotation on top of the last idle value.
	/// </summary>
	private UnityEngine.Vector3 restingRoll;

	/// <summary>
	/// Recomputed every fixed step, even outside Idle, because most attack modes place the boss as
	/// an offset from it.
	/// </summary>
	private UnityEngine.Vector3 idlePosition;

	/// <summary>
	/// Advances only in Idle, so the idle path freezes while the boss dodges or attacks.
	/// </summary>
	private float idleTime;

	/// <summary>
	/// Seconds since the last SetMode. Each mode's motion and its exit test run on this value.
	/// </summary>
	private float modeTime;

	public void Start()
	{
		levelDirector = LevelDirector.Get();
		ballManager = BallManager.Get();
		collisionDisplacements = new UnityScript.Lang.Array();
		idlePosition = idealCenter;
		// The boss enters by dropping in from above, which is the same descent that ends each
		// fly-into-player loop.
		SetMode(Boss10Mode.FlyFromTopToIdle);
		InvokeRepeating("OnSpawnMultiball", multiballInitialDelay, multiballDelay);
		// Only this attack timer runs at first. From then on the two attack timers swap, so only
		// one is active at a time.
		InvokeRepeating("OnChargeLaser", chargeLaserInterval, chargeLaserInterval);
	}

	public void OnFlyIntoPlayer()
	{
		if (mode == Boss10Mode.Idle && UnityEngine.Random.value < flyIntoPlayerChance)
		{
			CancelInvoke("OnFlyIntoPlayer");
			// Restarting the laser timer makes the next attack a laser, and the full laser
			// interval must pass before it can happen.
			InvokeRepeating("OnChargeLaser", chargeLaserInterval, chargeLaserInterval);
			SetMode(Boss10Mode.FlyIntoPlayer1);
		}
	}

	public void OnChargeLaser()
	{
		if (mode == Boss10Mode.Idle && UnityEngine.Random.value < chargeLaserIntervalChance)
		{
			CancelInvoke("OnChargeLaser");
			InvokeRepeating("OnFlyIntoPlayer", flyIntoPlayerInterval, flyIntoPlayerInterval);
			SetMode(Boss10Mode.ChargeLaser);
		}
	}

	public void OnSpawnMultiball()
	{
		// Spawns only when exactly one ball is in play, no object named Multiball exists and the
		// level is in boss-run mode. The name given below is what lets this Find check see the
		// spawned object.
		if (ballManager.BallsInPlay.Length == 1 && GameObject.Find("Multiball") == null && levelDirector.InBossRunMode())
		{
			GameObject multiball = (GameObject)UnityEngine.Object.Instantiate(multiballPrefab, new UnityEngine.Vector3(0f, 0f, 0f), multiballPrefab.transform.rotation);
			multiball.name = "Multiball";
		}
	}

	/// <summary>
	/// Sums the live wobbles. Each entry adds unitPush × magnitude × sin(t), where the magnitude
	/// falls by 4 and t rises by 4 per second. For example, the laser recoil of 40 lasts about 10 s
	/// and swings through roughly six cycles.
	/// </summary>
	private void UpdateCollisionDisplacement()
	{
		totalCollisionDisplacement = new UnityEngine.Vector3(0f, 0f, 0f);
		for (int i = 0; i < collisionDisplacements.length; i++)
		{
			object item = collisionDisplacements[i];
			if (!(item is CollisionDisplacement))
			{
				item = RuntimeServices.Coerce(item, typeof(CollisionDisplacement));
			}
			CollisionDisplacement displacement = (CollisionDisplacement)item;
			displacement.unitPushMagnitude -= Time.deltaTime * 4f;
			displacement.t += Time.deltaTime * 4f;
			totalCollisionDisplacement += displacement.unitPush * displacement.unitPushMagnitude * Mathf.Sin(displacement.t);
			if (displacement.unitPushMagnitude < 0.01f)
			{
				// Stepping i back keeps the element that shifted into slot i from being skipped.
				collisionDisplacements.RemoveAt(i);
				i--;
			}
			else
			{
				// Stores the updated entry back into the list, so the decay carries over to the
				// next step.
				collisionDisplacements[i] = displacement;
			}
		}
	}

	public void FixedUpdate()
	{
		UpdateCollisionDisplacement();
		// Adds an ellipse 6 units wide and 2 tall around the centre, plus the current wobble.
		idlePosition = idealCenter + totalCollisionDisplacement + new UnityEngine.Vector3(6f * Mathf.Sin(idleTime), 2f * Mathf.Cos(idleTime), 0f);
		if (mode == Boss10Mode.Idle)
		{
			restingRoll = new UnityEngine.Vector3(0f, Mathf.Sin(idleTime * 2f) * 5f, 0f);
			transform.position = idlePosition;
			transform.localEulerAngles = restingRoll;
			idleTime += Time.deltaTime;
		}
		else if (mode == Boss10Mode.DodgeBall)
		{
			// At 1.5× speed the dodge runs until t > π, which takes about 2.1 s. The falloff
			// cos(t/2) goes from 1 to 0, so the sideways swing of up to 50 units and the 45° yaw
			// ease back to the idle pose. Left gives direction +1, which moves the boss toward
			// negative x.
			float t = modeTime * 1.5f;
			float falloff = Mathf.Cos(t * 0.5f);
			float direction = dodgeDirection == Boss10DodgeDirection.Left ? 1f : -1f;
			transform.position = idlePosition + new UnityEngine.Vector3(Mathf.Sin(t) * -50f, 0f, 0f) * falloff * direction;
			transform.localEulerAngles = restingRoll + new UnityEngine.Vector3(0f, Mathf.Sin(t * 2f) * 45f, 0f) * falloff * direction;
			if (t > Mathf.PI)
			{
				SetMode(Boss10Mode.Idle);
			}
		}
		else if (mode == Boss10Mode.FlyIntoPlayer1)
		{
			// The boss rises up to 30 units above its idle spot over π/2 ≈ 1.57 s.
			transform.position = idlePosition + new UnityEngine.Vector3(0f, Mathf.Sin(modeTime) * 30f, 0f);
			if (modeTime > Mathf.PI * 0.5f)
			{
				SetMode(Boss10Mode.FlyIntoPlayer2);
			}
		}
		else if (mode == Boss10Mode.FlyIntoPlayer2)
		{
			transform.localEulerAngles = restingRoll + new UnityEngine.Vector3(Mathf.Sin(modeTime * 2.2f) * 90f, 0f, 0f);
			// Sweeps from 30 above idle toward the fixed point (0, −30, −300) as sin(modeTime)
			// goes from 0 to 1 while the boss pitches. It reaches the point as modeTime passes
			// π/2.
			transform.position = UnityEngine.Vector3.Lerp(idlePosition + new UnityEngine.Vector3(0f, 30f, 0f), new UnityEngine.Vector3(0f, -30f, -300f), Mathf.Sin(modeTime));
			if (modeTime > Mathf.PI * 0.5f)
			{
				SetMode(Boss10Mode.FlyFromBottomToTop);
			}
		}
		else if (mode == Boss10Mode.FlyFromBottomToTop)
		{
			// The boss climbs from y = −130 at 100 units/s and hands over once y passes 220, about
			// 3.5 s later.
			float y = -130f + modeTime * 100f;
			transform.position = new UnityEngine.Vector3(0f, y, 60f);
			if (y > 220f)
			{
				SetMode(Boss10Mode.FlyFromTopToIdle);
			}
		}
		else if (mode == Boss10Mode.FlyFromTopToIdle)
		{
			// The offset cos² × 80 starts at 80 above idle and reaches 0 at π/2, which eases the
			// boss down into place.
			transform.position = idlePosition + new UnityEngine.Vector3(0f, Mathf.Cos(modeTime) * Mathf.Cos(modeTime) * 80f, 0f);
			transform.localEulerAngles = restingRoll;
			if (modeTime > Mathf.PI * 0.5f)
			{
				SetMode(Boss10Mode.Idle);
			}
		}
		else if (mode == Boss10Mode.ChargeLaser)
		{
			// A fast side-to-side shake whose amplitude equals the elapsed time, growing to 2.5
			// units before the laser fires.
			transform.position = idlePosition + new UnityEngine.Vector3(Mathf.Sin(modeTime * 100f) * modeTime, 0f, 0f);
			if (modeTime > 2.5f)
			{
				SetMode(Boss10Mode.FireLaser);
			}
		}
		else if (mode == Boss10Mode.FireLaser)
		{
			transform.position = idlePosition;
			UnityEngine.Vector3 laserScale = laser.localScale;
			// The beam starts at a y scale of 15 and narrows by 25 per second, so it lasts about
			// 0.6 s.
			laserScale.y = laser.localScale.y - Time.deltaTime * 25f;
			laser.localScale = laserScale;
			if (laser.localScale.y <= 0.01f)
			{
				laser.renderer.enabled = false;
				SetMode(Boss10Mode.Idle);
			}
			else
			{
				// Any ball whose x lies within half the beam's y scale of the boss's x is
				// destroyed. BallsInPlay is re-read after each kill, and the loop repeats until a
				// full pass destroys nothing.
				bool ballDestroyed = true;
				while (ballDestroyed)
				{
					ballDestroyed = false;
					GameObject[] balls = ballManager.BallsInPlay;
					for (int i = 0; i < balls.Length; i++)
					{
						float ballX = balls[i].transform.position.x;
						float halfWidth = laser.localScale.y * 0.5f;
						if (ballX > transform.position.x - halfWidth && ballX < transform.position.x + halfWidth)
						{
							levelDirector.DestroyBall((Ball)balls[i].GetComponent("Ball"));
							ballDestroyed = true;
							break;
						}
					}
				}
			}
		}
		// Advances after the mode logic. Because SetMode zeroes it first, the first step of a new
		// mode sees one deltaTime.
		modeTime += Time.deltaTime;
		// Editor-only keys that force an attack without waiting for the timers.
		if (Application.isEditor)
		{
			if (Input.GetKeyDown("i"))
			{
				SetMode(Boss10Mode.FlyIntoPlayer1);
			}
			else if (Input.GetKeyDown("o"))
			{
				SetMode(Boss10Mode.ChargeLaser);
			}
		}
	}

	/// <summary>
	/// Runs the entry effects before storing newMode, so the branches still see the previous mode.
	/// It then restarts modeTime.
	/// </summary>
	private void SetMode(Boss10Mode newMode)
	{
		if (newMode == Boss10Mode.Idle)
		{
			// Idle is the only mode that turns the colliders solid again.
			EnableColliders(transform, true);
		}
		else if (newMode == Boss10Mode.DodgeBall)
		{
			EnableColliders(transform, false);
			// This is only a default. OnBallTriggerEnter overwrites it right after this call.
			dodgeDirection = Boss10DodgeDirection.Left;
		}
		else if (newMode == Boss10Mode.FlyIntoPlayer1)
		{
			EnableColliders(transform, false);
		}
		else if (newMode == Boss10Mode.FlyIntoPlayer2)
		{
			SFXDirector.Play(sndFlyIntoPlayer2, new UnityEngine.Vector3(0f, 0f, 0f), 1.5f);
		}
		else if (newMode == Boss10Mode.FlyFromBottomToTop)
		{
			SFXDirector.Play(sndFlyBottomToTop, new UnityEngine.Vector3(0f, 0f, 0f), 0.5f);
			// The boss shrinks and flips over for the pass from bottom to top. FlyFromTopToIdle
			// later restores the scale, and its per-step restingRoll restores the rotation.
			transform.localScale = new UnityEngine.Vector3(0.3f, 0.3f, 0.3f);
			transform.localEulerAngles = new UnityEngine.Vector3(180f, 0f, 0f);
			EnableColliders(transform, false);
			// Six chasers appear at random in x ∈ [−52, 38) and y ∈ [120, 180).
			for (int i = 0; i < 6; i++)
			{
				UnityEngine.Object.Instantiate(chaserPrefab, new UnityEngine.Vector3(-52f + UnityEngine.Random.value * 90f, 120f + UnityEngine.Random.value * 60f, 0f), Quaternion.identity);
			}
		}
		else if (newMode == Boss10Mode.FlyFromTopToIdle)
		{
			// Restores full scale. The colliders stay triggers until Idle switches them back.
			SFXDirector.Play(sndFlyIntoPlayer2, new UnityEngine.Vector3(0f, 0f, 0f), 1f);
			transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
		}
		else if (newMode == Boss10Mode.ChargeLaser)
		{
			laserChargeEmitter.emit = true;
			SFXDirector.Play(sndChargeLaser, new UnityEngine.Vector3(0f, 0f, 0f), 1f);
		}
		else if (newMode == Boss10Mode.FireLaser)
		{
			laserChargeEmitter.emit = false;
			SFXDirector.Play(sndSuperLaser, new UnityEngine.Vector3(0f, 0f, 0f), 2f);
			// An upward recoil of magnitude 40 is fed into the same wobble list as ball hits.
			CollisionDisplacement recoil = new CollisionDisplacement();
			recoil.unitPush = new UnityEngine.Vector3(0f, 1f, 0f);
			recoil.unitPushMagnitude = 40f;
			recoil.t = 0f;
			collisionDisplacements.Add(recoil);
			laser.renderer.enabled = true;
			UnityEngine.Vector3 laserScale = laser.localScale;
			// The beam becomes visible at a y scale of 15, which FireLaser then shrinks.
			laserScale.y = 15f;
			laser.localScale = laserScale;
		}
		mode = newMode;
		modeTime = 0f;
	}

	/// <summary>
	/// Recursively sets every collider in the hierarchy. Disabling a collider makes it a trigger,
	/// so balls pass through instead of bouncing. LeftTrigger and RightTrigger are skipped, so they
	/// keep their own setting.
	/// </summary>
	private void EnableColliders(Transform t, bool enable)
	{
		if (t.collider != null && t.name != "LeftTrigger" && t.name != "RightTrigger")
		{
			t.collider.isTrigger = !enable;
		}
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(t);
		while (enumerator.MoveNext())
		{
			object child = enumerator.Current;
			object childTransform = child;
			if (!(child is Transform))
			{
				childTransform = RuntimeServices.Coerce(childTransform, typeof(Transform));
			}
			EnableColliders((Transform)childTransform, enable);
			UnityRuntimeServices.Update(enumerator, child);
		}
	}

	public void OnBallTriggerEnter(string name)
	{
		// Dodges only from Idle. The trigger's name picks the side, so LeftTrigger moves the boss
		// Right and any other name moves it Left.
		if (mode == Boss10Mode.Idle)
		{
			SetMode(Boss10Mode.DodgeBall);
			if (name == "LeftTrigger")
			{
				dodgeDirection = Boss10DodgeDirection.Right;
			}
			else
			{
				dodgeDirection = Boss10DodgeDirection.Left;
			}
		}
	}

	public void OnBallCollisionEnter(Collision collisionInfo)
	{
		CollisionDisplacement displacement = new CollisionDisplacement();
		displacement.unitPush = UnityEngine.Vector3.Normalize(collisionInfo.relativeVelocity);
		// Pushes along the ball's relative velocity with 0.04 × its speed. At speed 100 that gives
		// a magnitude of 4, which fades in about 1 s.
		displacement.unitPushMagnitude = UnityEngine.Vector3.Magnitude(collisionInfo.relativeVelocity) * 0.04f;
		displacement.t = 0f;
		ReduceHitpoints(2);
		collisionDisplacements.Add(displacement);
		ExplosionDirector.Create(ExplosionType.Small, collisionInfo.contacts[0].point, new Color(1f, 1f, 0f, 1f));
		SFXDirector.PlayWithRandomPitch(sndDamage, transform.position * 0.02f, 1f);
	}

	public void OnBallHitCore(Collision collisionInfo)
	{
		CollisionDisplacement displacement = new CollisionDisplacement();
		displacement.unitPush = UnityEngine.Vector3.Normalize(collisionInfo.relativeVelocity);
		// A core hit pushes twice as hard, costs 15 hitpoints against 2 for a body hit, and tells
		// every child to flash.
		displacement.unitPushMagnitude = UnityEngine.Vector3.Magnitude(collisionInfo.relativeVelocity) * 0.08f;
		displacement.t = 0f;
		ReduceHitpoints(15);
		collisionDisplacements.Add(displacement);
		ExplosionDirector.Create(ExplosionType.Large, collisionInfo.contacts[0].point, new Color(1f, 1f, 0f, 1f));
		SFXDirector.Play(sndCoreDamage, transform.position * 0.02f, 1f);
		gameObject.BroadcastMessage("OnFlash", null, SendMessageOptions.DontRequireReceiver);
	}

	private void ReduceHitpoints(int value)
	{
		// Add returns the remaining hitpoints. The level director hears of the change either way,
		// and at zero or below the boss explodes 40 units above its position and is torn down.
		if (hitpoints.Add(-value) <= 0)
		{
			UnityEngine.Vector3 explosionPosition = transform.position + new UnityEngine.Vector3(0f, 40f, 0f);
			ExplosionDirector.Create(ExplosionType.Huge, explosionPosition, new Color(1f, 1f, 0f, 1f));
			SFXDirector.Play(sndExplosion, explosionPosition * 0.02f, 1f);
			levelDirector.OnBossHealthChanged();
			DestroyBoss();
		}
		else
		{
			levelDirector.OnBossHealthChanged();
		}
	}

	public void DestroyBoss()
	{
		DestroyRecurse(transform);
	}

	/// <summary>
	/// Destroys children before their parent. Parts that carry an EnemyBase are handed to its
	/// DestroyEnemy, and the rest are destroyed directly.
	/// </summary>
	private void DestroyRecurse(Transform t)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(t);
		while (enumerator.MoveNext())
		{
			object child = enumerator.Current;
			object childTransform = child;
			if (!(child is Transform))
			{
				childTransform = RuntimeServices.Coerce(childTransform, typeof(Transform));
			}
			DestroyRecurse((Transform)childTransform);
			UnityRuntimeServices.Update(enumerator, child);
		}
		EnemyBase enemy = (EnemyBase)t.GetComponent("EnemyBase");
		if (enemy == null)
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
		else
		{
			enemy.DestroyEnemy();
		}
	}
}
