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
		clone = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(bulletPrefab, gameObject.transform.position + transform.right * ((float)15), UnityEngine.Quaternion.identity);

		clone.rigidbody.AddForce(transform.right * ((float)4000));
		
		EnemyTurretBullet script_1;
		script_1 = (EnemyTurretBullet)clone.GetComponent("EnemyTurretBullet");

		script_1.turretID = turretID;
	}
	
	public virtual void Start()
	{		
		originalAngle = transform.localEulerAngles;

		if (!((float)transform.position.x <= 0))
		{
			targetAngle = transform.localEulerAngles = originalAngle + new UnityEngine.Vector3(((float)0), ((float)0), ((float)90));
		}
		else
		{
			targetAngle = transform.localEulerAngles = originalAngle - new UnityEngine.Vector3(((float)0), ((float)0), ((float)90));
		}
	}

	public virtual void DoSpin()
	{
		if (0 == spinTime)
		{
			SFXDirector.PlayWithRandomPitch(sndSpin, this.transform.position * 0.02f, ((float)1));

			if ((spins += 1) < 4)
			{
				if (!((float)transform.position.x <= 0))
				{
					targetAngle = transform.localEulerAngles + new UnityEngine.Vector3(((float)0), ((float)0), ((float)90));
				}
				else
				{
					targetAngle = transform.localEulerAngles - new UnityEngine.Vector3(((float)0), ((float)0), ((float)90));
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
				spinTime = 0;
				transform.localEulerAngles = targetAngle;
			}
			else
			{
				transform.localEulerAngles = UnityEngine.Vector3.Lerp(oldAngle, targetAngle, UnityEngine.Mathf.Sin(((float)1.5707963705062866) * (((float)1) - spinTime)));
			}
		}
	}
	
	public virtual void Main()
	{
		InvokeRepeating("ShootTimeElapsed", initialFireDelay, ((float)2));
	}
}
