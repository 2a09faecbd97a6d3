/*
 * Builds a boss that places three concentric rings of enemies around itself, one per call, once
 * Main starts a repeating SpawnNextEnemy invoke, and stops that invoke after all 36 are placed.
 * Each physics step it turns its own transform about z. Ball hits reported through
 * OnChildCollisionEnter use up hitpoints. Each hit that leaves it alive spawns a recoloured spark
 * and notifies the LevelDirector. The last hit zeroes the ball's strength, explodes, adds points
 * through the Player and removes the child enemies and the island itself.
 */
using System;
using System.Collections;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class EnemyTrickStarIsland : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject bulletPrefab;

	public float initialDelay;

	public float delay;

	public UnityEngine.GameObject sparkPrefab;

	/// <summary>
	/// Score handed to the Player when the island detonates.
	/// </summary>
	private int pointValue;

	/// <summary>
	/// Ball hits the island takes before it detonates: with 8, hits one to seven spark and the
	/// eighth detonates.
	/// </summary>
	private int hitpoints;

	public UnityEngine.GameObject ring1Prefab;

	public UnityEngine.GameObject ring2Prefab;

	public UnityEngine.GameObject ring3Prefab;

	/// <summary>
	/// Distances from the island's position at which each ring's enemies are placed.
	/// </summary>
	private float ring1Radius;

	private float ring2Radius;

	private float ring3Radius;

	/// <summary>
	/// Enemies per ring, held as floats so the angle division in SpawnNextEnemy gives a fraction
	/// rather than an integer quotient.
	/// </summary>
	private float ring1Count;

	private float ring2Count;

	private float ring3Count;

	/// <summary>
	/// Running index over all rings together, from 0 up to the ring total; SpawnNextEnemy advances
	/// it once per placed enemy.
	/// </summary>
	private int ringItemToSpawn;

	public EnemyTrickStarIsland()
	{
		initialDelay = 1f;
		delay = 0.69999998807907104f;
		pointValue = 100;
		hitpoints = 8;
		ring1Radius = 15f;
		ring2Radius = 30f;
		ring3Radius = 45f;
		ring1Count = 8f;
		ring2Count = 12f;
		ring3Count = 16f;
	}

	public virtual void SpawnNextEnemy()
	{
		// With 8, 12 and 16 per ring, this total is 36.
		int ringsItemCountSum = (int)(ring1Count + ring2Count + ring3Count);

		int level = default(int);
		if (ringItemToSpawn < ringsItemCountSum)
		{
			UnityEngine.GameObject ringPrefabToSpawn = null;
			float angleToSpawn = default(float);
			float distanceFromCenter = default(float);

			// The running index picks the ring and the slot within it. For example, index 10 is
			// not below 8 but is below 20, so it lands in ring 2 at slot 2, angle 2/12 of 2π ≈
			// 1.047 rad, radius 30.
			if (!(ringItemToSpawn >= ring1Count))
			{
				// Ring 1 example: index 3 gives 3/8 of 2π, about 2.356 rad.
				angleToSpawn = ringItemToSpawn / ring1Count * 6.2831855f;
				distanceFromCenter = ring1Radius;
				ringPrefabToSpawn = ring1Prefab;
				level = 1;
			}
			else if (!(ringItemToSpawn >= ring1Count + ring2Count))
			{
				angleToSpawn = (ringItemToSpawn - ring1Count) / ring2Count * 6.2831855f;
				distanceFromCenter = ring2Radius;
				ringPrefabToSpawn = ring2Prefab;
				level = 2;
			}
			else
			{
				angleToSpawn = (ringItemToSpawn - ring1Count - ring2Count) / ring3Count * 6.2831855f;
				distanceFromCenter = ring3Radius;
				ringPrefabToSpawn = ring3Prefab;
				level = 3;
			}

			// Polar offset from the island's current world position, with z forced to 0. The angle
			// is absolute and does not include the island's own spin.
			UnityEngine.Vector3 position = new UnityEngine.Vector3(transform.position.x + distanceFromCenter * UnityEngine.Mathf.Cos(angleToSpawn), transform.position.y + distanceFromCenter * UnityEngine.Mathf.Sin(angleToSpawn), 0f);
			
			UnityEngine.GameObject clone;
			// Instantiate returns Object, so the cast to GameObject is required; ringPrefabToSpawn
			// is null only if the matching prefab field is unassigned.
			clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(ringPrefabToSpawn, position, UnityEngine.Quaternion.identity);
	
			EnemyTrickIslandEnemy enemyRingObject;
			// The cast assumes every ring prefab carries an EnemyTrickIslandEnemy component. The
			// component is then given its ring data below.
			enemyRingObject = (EnemyTrickIslandEnemy)clone.GetComponent("EnemyTrickIslandEnemy");
	
			// Copies the prefab's name onto the clone, replacing the "(Clone)" suffix Unity adds
			// to instantiated objects.
			clone.name = ringPrefabToSpawn.name;
			clone.transform.localScale = ringPrefabToSpawn.transform.localScale;
	
			// bossCenter is the island position at the moment of spawning.
			enemyRingObject.bossCenter = transform.position;
			enemyRingObject.currentAngle = angleToSpawn;
			enemyRingObject.rad = distanceFromCenter;
			enemyRingObject.level = level;
	
			ringItemToSpawn++;
		}
		else
		{
			// Once all ring enemies exist, this cancels the repeating SpawnNextEnemy call, along
			// with any other invokes pending on this behaviour.
			CancelInvoke();
		}
	}
	
	/// <summary>
	/// Runs the explosion, delayed score and LevelDirector notice before InternalDestroy, because
	/// that call removes this object last.
	/// </summary>
	private void Detonate(UnityEngine.GameObject ballObject)
	{
		float addScoreDelay = 0.40000000596046448f;

		ExplosionDirector.Create(ExplosionType.kLarge, transform.position, new UnityEngine.Color(1f, 0.81960785388946533f, 0f, 1f));

		// update score
		UnityEngine.GameObject playerObject;
		playerObject = UnityEngine.GameObject.Find("Player");

		Player player;
		player = (Player)playerObject.GetComponent("Player");

		// The score is shown at the island's position with a 0.4 second delay, in the same colour
		// as the explosion.
		player.AddScoreAnimated(null, pointValue, transform.position, new UnityEngine.Color(1f, 0.81960785388946533f, 0f, 1f), addScoreDelay);
	
		UnityEngine.GameObject levelDirectorObject;
		levelDirectorObject = UnityEngine.GameObject.Find("LevelDirector");
	
		LevelDirector levelDirector;
		levelDirector = (LevelDirector)levelDirectorObject.GetComponent("LevelDirector");
	
		levelDirector.OnDetonation();

		InternalDestroy();
	}

	/// <summary>
	/// Asks each direct child that has an EnemyBase to destroy itself through DestroyEnemy.
	/// Destroying this GameObject then removes whatever children remain with it.
	/// </summary>
	private void InternalDestroy()
	{
		UnityEngine.Transform child;
		EnemyBase enemyBase;
		
		IEnumerator transform_enumerator = UnityRuntimeServices.GetEnumerator(this.transform);
		while (transform_enumerator.MoveNext())
		{
			object obj = transform_enumerator.Current;
			// Items from the enumerator that are not already Transforms are coerced to Transform
			// before the cast.
			if (!(obj is UnityEngine.Transform))
			{
				obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(UnityEngine.Transform));
			}
			child = (UnityEngine.Transform)obj;
			enemyBase = (EnemyBase)child.GetComponent("EnemyBase");
			UnityScript.Lang.UnityRuntimeServices.Update(transform_enumerator, child);
			if (null != enemyBase)
			{
				enemyBase.DestroyEnemy();
			}
		}
		UnityEngine.Object.Destroy(this.gameObject);
		return;
	}
	
	private void HandleBallCollision(UnityEngine.GameObject ballObject, UnityEngine.Vector3 contactPoint)
	{
		Ball ballScript;
		ballScript = (Ball)ballObject.GetComponent("Ball");
		// The ball's strength is set to zero before the island detonates.
		ballScript.SetStrength(0f);
		Detonate(ballObject);
	}

	public virtual void OnChildCollisionEnter(UnityEngine.Collision collisionInfo)
	{
		if (collisionInfo.gameObject.tag == "Ball")
		{
			// The decrement happens before the comparison, so the counter reflects this hit.
			if ((hitpoints -= 1) <= 0)
			{
				HandleBallCollision(collisionInfo.gameObject, collisionInfo.contacts[0].point);
			}
			else
			{
				UnityEngine.GameObject clone;
				// The spark appears at the island's centre, not at the contact point.
				clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(sparkPrefab, gameObject.transform.position, UnityEngine.Quaternion.identity);
	
				UnityEngine.ParticleAnimator anim;
				anim = (UnityEngine.ParticleAnimator)clone.GetComponent(typeof(UnityEngine.ParticleAnimator));
	
				UnityEngine.Color[] cs;
				cs = anim.colorAnimation;
	
				UnityEngine.Color dst;
				dst = new UnityEngine.Color(1f, 0.81960785388946533f, 0f, 1f);
	
				UnityEngine.Color src;
				// src is three quarters of dst on every channel. Its alpha is overwritten inside
				// the loop.
				src = dst * 3f / 4f;
	
				int i;
				// Five colour keys get factor 0, 0.2, 0.4, 0.6 and 0.8, so even the last key stops
				// 80% of the way from src to dst.
				for (i = 0; i < 5; i++)
				{
	
					float factor;
					factor = i;
					factor *= 0.20000000298023224f;
	
					// Each key keeps its prefab alpha, and only its RGB is replaced.
					src.a = dst.a = anim.colorAnimation[i].a;
					
					cs[i] = UnityEngine.Color.Lerp(src, dst, factor);
				}
				// Assigning the edited array back to the property applies the new colours to the
				// spark.
				anim.colorAnimation = cs;
	
				UnityEngine.GameObject levelDirectorObject;
				levelDirectorObject = UnityEngine.GameObject.Find("LevelDirector");
		
				LevelDirector levelDirector;
				levelDirector = (LevelDirector)levelDirectorObject.GetComponent("LevelDirector");
		
				levelDirector.OnDetonation();
			}
		}
	}
	
	public virtual void FixedUpdate()
	{
		float angle;
		// The angle is derived from time since the level loaded instead of being accumulated. It
		// turns at 80 degrees per second and cannot drift with the step count.
		angle = -UnityEngine.Time.timeSinceLevelLoad * 80f;

		UnityEngine.Vector3 h;
		h = transform.localEulerAngles;

		h.z = angle;
		transform.localEulerAngles = h;
	}
	
	public virtual void Main()
	{
		// Starts placing enemies immediately, one every 0.1 seconds, so all 36 are placed after
		// about 3.5 seconds.
		InvokeRepeating("SpawnNextEnemy", 0f, 0.10000000149011612f);
	}
}
