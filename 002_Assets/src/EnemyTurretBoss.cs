using System;
using System.Collections;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class EnemyTurretBoss : UnityEngine.MonoBehaviour
{
	public UnityEngine.AudioClip sndDetonate;

	public UnityEngine.AudioClip sndRicochet;

	private bool hitByTurret0;
	private bool hitByTurret1;
	
	private UnityEngine.Vector3 originalPos;
	
	private EnemyBase enemyBase;
	
	private float shakeTime;
	
	private float timeSinceLowHp;
	
	public EnemyTurretBoss()
	{
	}
	
	public virtual void Start()
	{
		originalPos = transform.position;
		
		enemyBase = (EnemyBase)GetComponent("EnemyBase");
	}
	
	public virtual void Update()
	{
		transform.localEulerAngles = new UnityEngine.Vector3(UnityEngine.Time.timeSinceLevelLoad * 50, UnityEngine.Time.timeSinceLevelLoad * 50, UnityEngine.Time.timeSinceLevelLoad * 50);
		
		if (1 == GetHitPoints())
		{

			shakeTime += UnityEngine.Time.deltaTime;
			if (!(shakeTime <= ((float)0.029999999329447746)))
			{
				shakeTime = 0;
				transform.position = originalPos + new UnityEngine.Vector3(-((float)1) + UnityEngine.Random.value * ((float)2), -((float)1) + UnityEngine.Random.value * ((float)2), ((float)0));
			}

			enemyBase.ChangeColor(new UnityEngine.Color(((float)1), ((float)0.5) - ((float)0.5) * UnityEngine.Mathf.Cos(timeSinceLowHp), ((float)0)));
		
			timeSinceLowHp += UnityEngine.Time.deltaTime * ((float)3);
		}
	}
	
	public virtual void OnCollisionEnter(UnityEngine.Collision collisionInfo)
	{
		EnemyTurretBoss self = this;
		EnemyTurretBullet turretBomb;
		turretBomb = (EnemyTurretBullet)collisionInfo.gameObject.GetComponent("EnemyTurretBullet");

		if (null != turretBomb)
		{
			// turret hit

			if (turretBomb.turretID == 0)
			{
				hitByTurret0 = true;
			}
			else if (1 == turretBomb.turretID)
			{
				hitByTurret1 = true;
			}

			if (hitByTurret0 && hitByTurret1)
			{
				// death
				
				SFXDirector.Play(sndDetonate, this.transform.position * 0.02f, ((float)1));
	
				UnityEngine.Transform child;
				
				IEnumerator transform_enumerator = UnityRuntimeServices.GetEnumerator(this.transform.parent);
				while (transform_enumerator.MoveNext())
				{
					object obj = transform_enumerator.Current;
					if (!(obj is UnityEngine.Transform))
					{
						obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(UnityEngine.Transform));
					}
					child = (UnityEngine.Transform)obj;
					self.DoExplosion(ExplosionType.kLarge, child.position);
					UnityScript.Lang.UnityRuntimeServices.Update(transform_enumerator, child);
					self.DestroyRecurse(child);
					UnityScript.Lang.UnityRuntimeServices.Update(transform_enumerator, child);
				}
				UnityEngine.Object.Destroy(this.transform.parent.gameObject);
			}
			
			UnityEngine.GameObject levelFlow;
			levelFlow = UnityEngine.GameObject.Find("LevelDirector");

			LevelDirector levelFlow_1;
			levelFlow_1 = (LevelDirector)levelFlow.GetComponent("LevelDirector");

			levelFlow_1.OnDetonation();
			levelFlow_1.OnBossHealthChanged();
		}
		else if (collisionInfo.gameObject.tag == "Ball")
		{
			SFXDirector.PlayWithRandomPitch(sndRicochet, this.transform.position * 0.02f, ((float)1));
			self.DoExplosion(ExplosionType.kSmall, collisionInfo.contacts[0].point);
		}
	}
	
	private void DestroyRecurse(UnityEngine.Transform t)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(t);
		while (enumerator.MoveNext())
		{

			object obj = enumerator.Current;
			EnemyTurretBoss self = this;
			object child = obj;
			if (!(obj is UnityEngine.Transform))
			{
				child = Boo.Lang.Runtime.RuntimeServices.Coerce(child, typeof(UnityEngine.Transform));
			}
			self.DestroyRecurse((UnityEngine.Transform)child);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, obj);
		}
		EnemyBase enemyBase_1 = (EnemyBase)t.GetComponent("EnemyBase");
		if (null != enemyBase_1)
		{
			enemyBase_1.DestroyEnemy();
		}
		else
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
	}
	
	public virtual int GetHitPoints()
	{
		int count = 0;
		if (!hitByTurret0)
			count++;
		if (!hitByTurret1)
			count++;

		return count;
	}
	
	private void DoExplosion(ExplosionType type, UnityEngine.Vector3 pos)
	{
		ExplosionDirector.Create(type, pos, new UnityEngine.Color(((float)0.75), ((float)0), ((float)0), ((float)1)));
	}
	
	public virtual void Main()
	{
	}
}
