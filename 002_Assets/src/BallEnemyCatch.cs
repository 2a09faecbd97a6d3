using System;
using UnityEngine;

/**
 * This class manages collision behaviors between the player base and enemy balls.
 */
[Serializable]
public class BallEnemyCatch : MonoBehaviour
{
	public LevelDirector levelDirector;
	public _PhysicsTest physicsTest;
	public Player player;

	/**
	 * Invoked when any object overlaps with the front bumper.
	 */
	public virtual void OnTriggerEnter(Collider other)
	{
		if ("Ball" == other.gameObject.tag){
			// When a physics test is assigned it takes priority: the ball is destroyed here and
			// the test releases one, bypassing replay and the level director.
			if (null != this.physicsTest){
				GameObject.Destroy(other.gameObject);
				this.physicsTest.ReleaseBall();
			} else if (this.player.GetReplayEnabled()){
				this.player.InvokeReplay((Ball)other.gameObject.GetComponent("Ball"));		
			} else {
				this.levelDirector.DestroyBall((Ball)other.gameObject.GetComponent("Ball"));		
			}
		} else if ("Enemy" == other.gameObject.tag){
			EnemyBase enemy = (EnemyBase)other.gameObject.GetComponent("EnemyBase");
			enemy.DestroyEnemy();
		}
	}
}
