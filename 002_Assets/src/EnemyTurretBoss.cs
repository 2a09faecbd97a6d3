/*
 * Makes a boss core that dies only after it has been hit by a bullet from turret 0 and one from
 * turret 1. Its hit points are computed from those two flags. It tumbles continuously, and at one
 * remaining hit point it jitters and pulses between red and yellow. On death it explodes every
 * child of its parent, tears them down depth-first and destroys the parent. Ball hits only produce
 * a ricochet sound and a small explosion.
 */
using System;
using System.Collections;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class EnemyTurretBoss : UnityEngine.MonoBehaviour
{
	public UnityEngine.AudioClip sndDetonate;

	public UnityEngine.AudioClip sndRicochet;

	/// <summary>
	/// A flag is set once per turret ID, so repeated hits from the same turret do not lower hit
	/// points any further.
	/// </summary>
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
		// The rotation comes from time since level load, 50 degrees per second on all three axes.
		transform.localEulerAngles = new UnityEngine.Vector3(UnityEngine.Time.timeSinceLevelLoad * 50, UnityEngine.Time.timeSinceLevelLoad * 50, UnityEngine.Time.timeSinceLevelLoad * 50);
		
		if (1 == GetHitPoints())
		{

			shakeTime += UnityEngine.Time.deltaTime;
			// About every 0.03 seconds it jumps to a random offset within ±1 of originalPos in x
			// and y. Because the offset is taken from the position saved in Start, the jitter
			// never accumulates.
			if (!(shakeTime <= 0.029999999329447746f))
			{
				shakeTime = 0;
				transform.position = originalPos + new UnityEngine.Vector3(-1f + UnityEngine.Random.value * 2f, -1f + UnityEngine.Random.value * 2f, 0f);
			}

			// The green channel is 0.5 − 0.5·cos(t), so it moves from 0 at t = 0 (red) to 1 at t =
			// π (yellow). Since t advances 3 per second, one cycle lasts about 2.1 seconds.
			enemyBase.ChangeColor(new UnityEngine.Color(1f, 0.5f - 0.5f * UnityEngine.Mathf.Cos(timeSinceLowHp), 0f));
		
			timeSinceLowHp += UnityEngine.Time.deltaTime * 3f;
		}
	}
	
	public virtual void OnCollisionEnter(UnityEngine.Collision collisionInfo)
	{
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
				
				SFXDirector.Play(sndDetonate, this.transform.position * 0.02f, 1f);
	
				UnityEngine.Transform child;
				
				// The loop walks the parent's children, which include this core, with a large
				// explosion at each.
				IEnumerator transform_enumerator = UnityRuntimeServices.GetEnumerator(this.transform.parent);
				while (transform_enumerator.MoveNext())
				{
					object obj = transform_enumerator.Current;
					if (!(obj is UnityEngine.Transform))
					{
						obj = Boo.Lang.Runtime.RuntimeServices.Coerce(obj, typeof(UnityEngine.Transform));
					}
					child = (UnityEngine.Transform)obj;
					DoExplosion(ExplosionType.kLarge, child.position);
					UnityScript.Lang.UnityRuntimeServices.Update(transform_enumerator, child);
					DestroyRecurse(child);
					UnityScript.Lang.UnityRuntimeServices.Update(transform_enumerator, child);
				}
				UnityEngine.Object.Destroy(this.transform.parent.gameObject);
			}
			
			// The LevelDirector is notified on every turret-bullet hit, including hits that set no
			// new flag and the fatal one.
			UnityEngine.GameObject levelDirectorObject;
			levelDirectorObject = UnityEngine.GameObject.Find("LevelDirector");

			LevelDirector levelDirector;
			levelDirector = (LevelDirector)levelDirectorObject.GetComponent("LevelDirector");

			levelDirector.OnDetonation();
			levelDirector.OnBossHealthChanged();
		}
		else if (collisionInfo.gameObject.tag == "Ball")
		{
			SFXDirector.PlayWithRandomPitch(sndRicochet, this.transform.position * 0.02f, 1f);
			DoExplosion(ExplosionType.kSmall, collisionInfo.contacts[0].point);
		}
	}
	
	/// <summary>
	/// Walks the hierarchy depth-first so descendants go first. Each node uses
	/// EnemyBase.DestroyEnemy when present; otherwise its GameObject is destroyed directly.
	/// </summary>
	private void DestroyRecurse(UnityEngine.Transform t)
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(t);
		while (enumerator.MoveNext())
		{

			object obj = enumerator.Current;
			object child = obj;
			if (!(obj is UnityEngine.Transform))
			{
				child = Boo.Lang.Runtime.RuntimeServices.Coerce(child, typeof(UnityEngine.Transform));
			}
			DestroyRecurse((UnityEngine.Transform)child);
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, obj);
		}
		EnemyBase baseScript = (EnemyBase)t.GetComponent("EnemyBase");
		if (null != baseScript)
		{
			baseScript.DestroyEnemy();
		}
		else
		{
			UnityEngine.Object.Destroy(t.gameObject);
		}
	}
	
	/// <summary>
	/// Returns 2 with no turret hits, 1 after either turret has hit, and 0 after both have hit.
	/// </summary>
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
		ExplosionDirector.Create(type, pos, new UnityEngine.Color(0.75f, 0f, 0f, 1f));
	}
	
	public virtual void Main()
	{
	}
}
