/*
 * Fires a bullet along the turret's local right every two seconds, tagging each bullet with
 * turretID. It rotates a quarter turn when DoSpin is called, for example by EnemyTurretChild on a
 * ball hit. Start turns the turret 90 degrees, in a direction chosen by which side of x = 0 it
 * sits on. DoSpin sets a target angle and one second of spinTime, which Update eases toward. Only
 * the first three accepted calls start a spin.
 */
using System;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class EnemyTurret : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject bulletPrefab;

	public float initialFireDelay;

	public int turretID;

	public UnityEngine.AudioClip sndFire;

	public UnityEngine.AudioClip sndSpin;

	private UnityEngine.Vector3 originalAngle;
	
	private UnityEngine.Vector3 oldAngle;
	
	private UnityEngine.Vector3 targetAngle;
	
	private float spinTime;
	
	private int spins;
	
	public EnemyTurret()
	{
	}
	
	public virtual void ShootTimeElapsed()
	{
		SFXDirector.PlayWithRandomPitch(sndFire, this.transform.position * 0.02f, 0.2f);

		UnityEngine.GameObject clone;
		// The spawn point and force both follow transform.right, so spinning changes the firing
		// direction.
		clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(bulletPrefab, gameObject.transform.position + transform.right * 15f, UnityEngine.Quaternion.identity);

		clone.rigidbody.AddForce(transform.right * 4000f);
		
		EnemyTurretBullet bullet;
		bullet = (EnemyTurretBullet)clone.GetComponent("EnemyTurretBullet");

		// The bullet carries turretID so the boss can tell which turret hit it.
		bullet.turretID = turretID;
	}
	
	public virtual void Start()
	{		
		originalAngle = transform.localEulerAngles;

		// Turrets at x > 0 turn +90 degrees on z, and those at x ≤ 0 turn −90 degrees.
		if (!(transform.position.x <= 0))
		{
			targetAngle = transform.localEulerAngles = originalAngle + new UnityEngine.Vector3(0f, 0f, 90f);
		}
		else
		{
			targetAngle = transform.localEulerAngles = originalAngle - new UnityEngine.Vector3(0f, 0f, 90f);
		}
	}

	public virtual void DoSpin()
	{
		// Calls made while a spin is running are ignored. Later idle calls still play the sound
		// and count, but after three spins they no longer rotate.
		if (0 == spinTime)
		{
			SFXDirector.PlayWithRandomPitch(sndSpin, this.transform.position * 0.02f, 1f);

			if ((spins += 1) < 4)
			{
				if (!(transform.position.x <= 0))
				{
					targetAngle = transform.localEulerAngles + new UnityEngine.Vector3(0f, 0f, 90f);
				}
				else
				{
					targetAngle = transform.localEulerAngles - new UnityEngine.Vector3(0f, 0f, 90f);
				}
				
				oldAngle = transform.localEulerAngles;

				spinTime = 1;
			}
		}
	}
	
	public virtual void Update()
	{
		if (!(spinTime <= 0))
		{
			spinTime -= UnityEngine.Time.deltaTime;
			if (!(spinTime >= 0))
			{
				// Overshooting past zero snaps exactly to the target, so no small error builds up
				// across spins.
				spinTime = 0;
				transform.localEulerAngles = targetAngle;
			}
			else
			{
				// The blend factor is sin(π/2 · (1 − spinTime)), which eases out. At spinTime 0.5
				// the factor is about 0.707.
				transform.localEulerAngles = UnityEngine.Vector3.Lerp(oldAngle, targetAngle, UnityEngine.Mathf.Sin(1.5707963705062866f * (1f - spinTime)));
			}
		}
	}
	
	public virtual void Main()
	{
		InvokeRepeating("ShootTimeElapsed", initialFireDelay, 2f);
	}
}
