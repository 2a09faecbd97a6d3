using System;

// A bullet fired by an EnemyTurret. turretID tells the turret boss which
// turret hit it; the bullet bursts on whatever it hits, or after lifeTime.
[Serializable]
public class EnemyTurretBullet : UnityEngine.MonoBehaviour
{
	public int turretID;

	public float lifeTime = 4.0f;

	public virtual void Start()
	{
		// Removes itself after lifeTime seconds if it hits nothing.
		UnityEngine.Object.Destroy(this.gameObject, lifeTime);
	}

	public virtual void OnCollisionEnter(UnityEngine.Collision collisionInfo)
	{
		// Bursts on any collision. Destroy takes effect at frame end, so the other body's handler
		// still sees turretID.
		ExplosionDirector.Create(ExplosionType.kSmall, this.transform.position, new UnityEngine.Color(1, 1, 0, 1));
		UnityEngine.Object.Destroy(this.gameObject);
	}
}
