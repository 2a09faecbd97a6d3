/*
 * Handles one boss-4 piece with a size value, splitValue. A ball hit detonates it unless it is
 * still within 2.5 s of spawning, and a piece larger than 1 splits into two halves. Pieces whose
 * triggers touch can merge into one larger piece. A piece is removed without scoring if it drifts
 * more than 200 units from the origin on either axis.
 */
using UnityEngine;

[System.Serializable]
public class Boss4Obj : MonoBehaviour {
	public int pointValue = 50;

	public int splitValue = 1;

	public EnemyBase enemyBase;
	public AudioClip sndDetonate;
	public Boss4Core boss4Core;

	public AudioClip sndMerge;
	public float tInvincibleExpire;

	Transform objTrans;

	LevelDirector levelDirector;

	public void OnChildCollisionEnter(Collision collisionInfo)
	{
		Debug.Log("HandleBallCollision");
		HandleBallCollision(collisionInfo.gameObject, collisionInfo.contacts[0].point);
	}

	public void OnChildTriggerEnter(Collider other) 
	{
		HandleBallCollision(other.gameObject, other.transform.position);
	}

	public void OnCollisionEnter(Collision collisionInfo)
	{
		if(collisionInfo.gameObject.tag == "Ball")
			HandleBallCollision(collisionInfo.gameObject, collisionInfo.contacts[0].point);
	}

	private void HandleBallCollision(GameObject ballObject, Vector3 contactPoint)
	{
		var ball = ballObject.GetComponent("Ball") as Ball;
		ball.SetStrength(0); // Ensures that ball will be deleted

		// During the invincible window the ball is still removed, but the piece survives.
		if(Time.time > tInvincibleExpire)
			Detonate();
	}

	public void Start()
	{
		// The same window also blocks Merge.
		tInvincibleExpire = Time.time + 2.5f;

		var levelDirectorObject = GameObject.Find("LevelDirector");
		levelDirector = levelDirectorObject.GetComponent("LevelDirector") as LevelDirector;	
		objTrans = transform;
	}

	public void FixedUpdate()
	{
		// Destroy if out of bounds
		var pos = objTrans.position;
		// Out-of-bounds removal gives no score and does not notify LevelDirector.
		if(pos.x < -200 || pos.x > 200 || pos.y < -200 || pos.y > 200)
			InternalDestroy();
	}

	public void Detonate () 
	{
		var enemyBaseScript = gameObject.GetComponent("EnemyBase") as EnemyBase;
		
		// Position and rotation are captured before InternalDestroy so the halves appear where
		// this piece was.
		var objPosition = transform.position;
		var objRotation = transform.rotation;
		
		ExplosionDirector.Create(ExplosionType.Large, transform.position, enemyBaseScript.vectorColor);

		SFXDirector.PlayWithRandomPitch(sndDetonate, transform.position * 0.02f, 1);
		
		var player = GameObject.Find("Player");
		var playerScript = player.GetComponent("Player") as Player;
		playerScript.AddScore(null, pointValue * playerScript.GetEnemyScoreMultiplier());

		InternalDestroy();

		if(splitValue > 1)
		{
			// Integer halving: size 2 becomes two size-1 pieces, and a merged size 3 also becomes
			// two size-1 pieces.
			splitValue /= 2;
			if(splitValue < 1)
				splitValue = 1;	// Just in case something goofy happened to cause us to lose track of size

			Boss4Core.Spawn(boss4Core, objPosition, objRotation, splitValue);
			Boss4Core.Spawn(boss4Core, objPosition, objRotation, splitValue);
		}

		levelDirector.OnDetonation();
	}
	
	public void Merge(Boss4Obj otherObject)
	{
		// Only this piece's timer is checked; the piece being absorbed may still be invincible.
		if(Time.time > tInvincibleExpire)
		{
			// Sizes add, so merging a 2 and a 1 gives size 3 and scale 9.
			splitValue += otherObject.splitValue;
			otherObject.InternalDestroy();
			var scale = Boss4Core.GetBoss4ObjScale(splitValue);
			transform.localScale = new Vector3(scale, scale, scale);
			
			ExplosionDirector.Create(ExplosionType.Enemy, transform.position, enemyBase.vectorColor);
			SFXDirector.Play(sndMerge, transform.position * 0.02f, 1);
	  }
	}

	public void InternalDestroy () 
	{
		gameObject.tag = "Doomed";
		
		var enemyBaseScript = gameObject.GetComponent("EnemyBase") as EnemyBase;
		enemyBaseScript.DestroyEnemy();
		
		foreach(Transform t in transform)
		{
			var childEnemyBaseScript = t.GetComponent("EnemyBase") as EnemyBase;
			if(null != childEnemyBaseScript)
			{
				childEnemyBaseScript.tag = "Doomed";
				childEnemyBaseScript.DestroyEnemy();
			}
		}
	}
}
