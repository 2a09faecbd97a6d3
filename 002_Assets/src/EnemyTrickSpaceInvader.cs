/*
 * Moves the invader each fixed step sideways at marchSpeed between x = -50 and 50, reversing and
 * dropping by stepDown at each edge, never below lowestY. Ball collisions and trigger contacts
 * both go to HandleCollision, which plays the sound, scores pointValue, reports a detonation to
 * the level director, then calls DoDestroy. The isDestroyed flag, set in DoDestroy, lets each run
 * its work at most once.
 */
using System;
using UnityEngine;

/**
 * A trick enemy that marches across the top of the playfield like a space
 * invader, stepping down at each edge. A ball hit scores pointValue; it
 * leaves (Ball.DoDestroy) when a ball is lost.
 */
[Serializable]
public class EnemyTrickSpaceInvader : MonoBehaviour
{
	public int pointValue = 500;
	public float marchSpeed = 15.0f;
	public float stepDown = 5.0f;
	public float lowestY = -10.0f;
	public AudioClip sndDetonate;

	private float direction = 1.0f;
	private bool isDestroyed;

	public virtual void FixedUpdate()
	{
		// Zeroing velocity every step keeps physics contacts from pushing the invader off its
		// march path.
		if (null != this.rigidbody){
			this.rigidbody.velocity = Vector3.zero;
		}

		Vector3 pos = this.transform.position;
		pos.x += this.direction * this.marchSpeed * Time.deltaTime;
		// Example: at x = 49.9 with marchSpeed 15 and a 0.02 s step, x reaches 50.2, is clamped to
		// 50, direction flips and y drops by 5.
		if (pos.x > 50 || pos.x < -50){
			pos.x = Mathf.Clamp(pos.x, -50, 50);
			this.direction = -this.direction;
			pos.y = Mathf.Max(this.lowestY, pos.y - this.stepDown);
		}
		this.transform.position = pos;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		if ("Ball" == collision.gameObject.tag){
			this.HandleCollision();
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		if ("Ball" == other.gameObject.tag){
			this.HandleCollision();
		}
	}

	public virtual void HandleCollision()
	{
		if (this.isDestroyed){
			return;
		}

		SFXDirector.PlayWithRandomPitch(this.sndDetonate, this.transform.position * 0.02f, 1);

		Player player = Player.Get();
		if (null != player){
			player.AddScoreAnimated(null, this.pointValue, this.transform.position, new Color(1, 1, 1, 1), 0.4f);
		}

		GameObject levelDirectorObject = GameObject.Find("LevelDirector");
		if (null != levelDirectorObject){
			((LevelDirector)levelDirectorObject.GetComponent("LevelDirector")).OnDetonation();
		}

		this.DoDestroy();
	}

	/**
	 * Removes the invader from play.
	 */
	public virtual void DoDestroy()
	{
		if (this.isDestroyed){
			return;
		}
		// Set before the explosion so a repeated call, or a later HandleCollision, returns early.
		this.isDestroyed = true;

		ExplosionDirector.Create(ExplosionType.CIRCLE, this.transform.position, new Color(1, 1, 1, 1));

		EnemyBase enemyBase = (EnemyBase)this.GetComponent("EnemyBase");
		if (null != enemyBase){
			enemyBase.DestroyEnemy();
		} else {
			GameObject.Destroy(this.gameObject);
		}
	}
}
