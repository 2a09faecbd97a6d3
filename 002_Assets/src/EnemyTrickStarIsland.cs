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

	private int pointValue;

	private int hitpoints;

	public UnityEngine.GameObject ring1Prefab;

	public UnityEngine.GameObject ring2Prefab;

	public UnityEngine.GameObject ring3Prefab;

	private float ring1Radius;

	private float ring2Radius;

	private float ring3Radius;

	private float ring1Count;

	private float ring2Count;

	private float ring3Count;

	private int ringItemToSpawn;

	public EnemyTrickStarIsland()
	{
		initialDelay = ((float)1);
		delay = ((float)0.69999998807907104);
		pointValue = 100;
		hitpoints = 8;
		ring1Radius = ((float)15);
		ring2Radius = ((float)30);
		ring3Radius = ((float)45);
		ring1Count = ((float)8);
		ring2Count = ((float)12);
		ring3Count = ((float)16);
	}

	public virtual void SpawnNextEnemy()
	{
		int ringsItemCountSum = (int)(ring1Count + ring2Count + ring3Count);

		int level = default(int);
		if (ringItemToSpawn < ringsItemCountSum)
		{
			UnityEngine.GameObject ringPrefabToSpawn = null;
			float angleToSpawn = default(float);
			float distanceFromCenter = default(float);

			if (!(ringItemToSpawn >= ring1Count))
			{
				angleToSpawn = ringItemToSpawn / ring1Count * ((float)6.2831855);
				distanceFromCenter = ring1Radius;
				ringPrefabToSpawn = ring1Prefab;
				level = 1;
			}
			else if (!(ringItemToSpawn >= ring1Count + ring2Count))
			{
				angleToSpawn = (ringItemToSpawn - ring1Count) / ring2Count * ((float)6.2831855);
				distanceFromCenter = ring2Radius;
				ringPrefabToSpawn = ring2Prefab;
				level = 2;
			}
			else
			{
				angleToSpawn = (ringItemToSpawn - ring1Count - ring2Count) / ring3Count * ((float)6.2831855);
				distanceFromCenter = ring3Radius;
				ringPrefabToSpawn = ring3Prefab;
				level = 3;
			}

			UnityEngine.Vector3 position = new UnityEngine.Vector3(transform.position.x + distanceFromCenter * UnityEngine.Mathf.Cos(angleToSpawn), transform.position.y + distanceFromCenter * UnityEngine.Mathf.Sin(angleToSpawn), ((float)0));
			
			UnityEngine.GameObject clone;
			clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(ringPrefabToSpawn, position, UnityEngine.Quaternion.identity);
	
			EnemyTrickIslandEnemy enemyRingObject;
			enemyRingObject = (EnemyTrickIslandEnemy)clone.GetComponent("EnemyTrickIslandEnemy");
	
			clone.name = ringPrefabToSpawn.name;
			clone.transform.localScale = ringPrefabToSpawn.transform.localScale;
	
			enemyRingObject.bossCenter = transform.position;
			enemyRingObject.currentAngle = angleToSpawn;
			enemyRingObject.rad = distanceFromCenter;
			enemyRingObject.level = level;
	
			ringItemToSpawn++;
		}
		else
		{
			CancelInvoke();
		}
	}
	
	private void Detonate(UnityEngine.GameObject ballObject)
	{
		EnemyTrickStarIsland self = this;
		float addScoreDelay = ((float)0.40000000596046448);

		ExplosionDirector.Create(ExplosionType.kLarge, transform.position, new UnityEngine.Color(((float)1), ((float)0.81960785388946533), ((float)0), ((float)1)));

		// update score
		UnityEngine.GameObject player_controller;
		player_controller = UnityEngine.GameObject.Find("Player");

		Player playerScript_1;
		playerScript_1 = (Player)player_controller.GetComponent("Player");

		playerScript_1.AddScoreAnimated(null, pointValue, transform.position, new UnityEngine.Color(((float)1), ((float)0.81960785388946533), ((float)0), ((float)1)), ((float)addScoreDelay));
	
		UnityEngine.GameObject levelFlow;
		levelFlow = UnityEngine.GameObject.Find("LevelDirector");
	
		LevelDirector levelFlow_1;
		levelFlow_1 = (LevelDirector)levelFlow.GetComponent("LevelDirector");
	
		levelFlow_1.OnDetonation();

		self.InternalDestroy();
	}

	private void InternalDestroy()
	{
		UnityEngine.Transform child;
		EnemyBase enemyBase;
		
		IEnumerator transform_enumerator = UnityRuntimeServices.GetEnumerator(this.transform);
		while (transform_enumerator.MoveNext())
		{
			object obj = transform_enumerator.Current;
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
		EnemyTrickStarIsland self = this;
		Ball ballScript;
		ballScript = (Ball)ballObject.GetComponent("Ball");
		ballScript.SetStrength(((float)0));
		self.Detonate(ballObject);
	}

	public virtual void OnChildCollisionEnter(UnityEngine.Collision collisionInfo)
	{
		EnemyTrickStarIsland self = this;
		if (collisionInfo.gameObject.tag == "Ball")
		{
			if ((hitpoints -= 1) <= 0)
			{
				self.HandleBallCollision(collisionInfo.gameObject, collisionInfo.contacts[0].point);
			}
			else
			{
				UnityEngine.GameObject clone;
				clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(sparkPrefab, gameObject.transform.position, UnityEngine.Quaternion.identity);
	
				UnityEngine.ParticleAnimator anim;
				anim = (UnityEngine.ParticleAnimator)clone.GetComponent(typeof(UnityEngine.ParticleAnimator));
	
				UnityEngine.Color[] cs;
				cs = anim.colorAnimation;
	
				UnityEngine.Color dst;
				dst = new UnityEngine.Color(((float)1), ((float)0.81960785388946533), ((float)0), ((float)1));
	
				UnityEngine.Color src;
				src = dst * 3f / ((float)4);
	
				int i;
				for (i = 0; i < 5; i++)
				{
	
					float factor;
					factor = i;
					factor *= ((float)0.20000000298023224);
	
					src.a = dst.a = anim.colorAnimation[i].a;
					
					cs[i] = UnityEngine.Color.Lerp(src, dst, ((float)factor));
				}
				anim.colorAnimation = cs;
	
				UnityEngine.GameObject levelFlow_;
				levelFlow_ = UnityEngine.GameObject.Find("LevelDirector");
		
				LevelDirector levelFlow__1;
				levelFlow__1 = (LevelDirector)levelFlow_.GetComponent("LevelDirector");
		
				levelFlow__1.OnDetonation();
			}
		}
	}
	
	public virtual void FixedUpdate()
	{
		float angle;
		angle = -UnityEngine.Time.timeSinceLevelLoad * ((float)80);

		UnityEngine.Vector3 h;
		h = transform.localEulerAngles;

		h.z = angle;
		transform.localEulerAngles = h;
	}
	
	public virtual void Main()
	{
		InvokeRepeating("SpawnNextEnemy", ((float)0), ((float)0.10000000149011612));
	}
}
