/*
 * Boss brick that Awake snaps onto a grid of 22 by 8 unit cells, starting at (-44, 20) in local
 * space; Migrate moves it one cell per call. Each frame it eases its scale toward zero, or back to
 * 22 by 8, following the core's shrinkBricks flag, and top rows ease fastest. A ball hit drains
 * the ball's strength. The brick then either chips with a spark and ricochet sound, or detonates
 * and notifies the level director.
 */
using UnityEngine;

public class Boss8Obj : MonoBehaviour {
	private int gridX = 0;
	private int gridY = 0;
	
	private int hitpoints = 1;
	private EnemyBase enemyBase;
	private AudioClip sndRicochet;
	private Vector3 desiredPosition;
	private Boss8Core boss8Core;
	
	private int gridHeight = 4;

	public virtual void Awake() {
		gridX = (int)transform.localPosition.x;
		// Integer division truncates: local x 22 gives column 3 and snaps back to x 22, and y 36
		// gives row 2 and snaps back to y 36.
		gridX = gridX / 22 + 2;
		gridY = (int)transform.localPosition.y;
		gridY = (gridY - 20) / 8;
		transform.localPosition = desiredPosition = new Vector3(-44 + gridX * 22, 20 + gridY * 8, 0);

		enemyBase = (EnemyBase)gameObject.GetComponent("EnemyBase");
		sndRicochet = (AudioClip)Resources.Load("Sounds/simple_enemy_ricochet");
		
		// The core must sit on the grandparent, which matches Boss8Core.OnMigrateBricks walking
		// its children and then their children.
		boss8Core = (Boss8Core)transform.parent.parent.GetComponent("Boss8Core");
	}
	
	public virtual void Update(){		
		// Row 3 gives 8 frames, so the scale shrinks by 7/8 each frame; row 0 gives 14 and eases
		// more slowly.
		float frameCount = 8 + (3 - gridY) * 2;
		if (boss8Core.shrinkBricks == true) {
			if (transform.localScale.x > 0.0001f) {
				float x = transform.localScale.x * (frameCount - 1) / frameCount;
				Vector3 scale = transform.localScale;
				scale.x = x;
				transform.localScale = scale;

				float y = transform.localScale.y * (frameCount - 1) / frameCount;
				scale = transform.localScale;
				scale.y = y;
				transform.localScale = scale;
			}
		} else if (boss8Core.shrinkBricks == false) {
			if (transform.localScale.x < 21.9f) {
				float x = (transform.localScale.x * (frameCount - 1) + 22) / frameCount;
				Vector3 scale = transform.localScale;
				scale.x = x;
				transform.localScale = scale;

				float y = (transform.localScale.y * (frameCount - 1) + 8) / frameCount;
				scale = transform.localScale;
				scale.y = y;
				transform.localScale = scale;
			}
		}
	}
	
	public virtual void Migrate(){
		gridX += 1;
		// Past column 4 the brick wraps to column 0 of the row below, and below row 0 it wraps to
		// row 3.
		if (gridX == 5) {
			gridX = 0;
			gridY -= 1;
			if (gridY < 0) {
				gridY = gridHeight - 1;
			}
		}
		transform.localPosition = desiredPosition = new Vector3(-44 + gridX * 22, 20 + gridY * 8, 0);
	}
	
	public virtual void OnCollisionEnter(Collision collisionInfo) {
		if(collisionInfo.gameObject.tag == "Ball") {
			HandleBallCollision( collisionInfo.gameObject, collisionInfo.contacts[0].point );
		}
	}
	
	private void HandleBallCollision(GameObject ballObject, Vector3 contactPoint) {
		Ball ball = (Ball)ballObject.GetComponent("Ball");
		float strength = ball.GetStrength();
		float decrement = 1.0f + strength;
		float remainder = strength - hitpoints;
		if (remainder < 0) remainder = 0;
		ball.SetStrength(remainder);

		// Example: 1 hitpoint and strength 0 give decrement 1, which is not below 1, so the brick
		// detonates. A brick shrunk below scale 1 only ever chips.
		if (decrement < hitpoints || transform.localScale.x < 1.0f ) {
			hitpoints = (int)(hitpoints - decrement);
			BigSpark(contactPoint);
			SFXDirector.PlayWithRandomPitch(sndRicochet, transform.position * 0.02f, 1);
			return;
		} else {
			Detonate();
		}
	}
	
	private void BigSpark(Vector3 contactPoint) {
		ExplosionDirector.Create(ExplosionType.ET_Bigspark, contactPoint, enemyBase.vectorColor);
	}
	
	private void Detonate() {
		AudioClip sndDestroy = (AudioClip)Resources.Load("Sounds/simple_enemy_destroy");
		float fDetonationVolumeScale = 0.4f;

		ExplosionDirector.Create(ExplosionType.ET_Detonation, transform.position, enemyBase.vectorColor);
		SFXDirector.PlayWithRandomPitch(sndDestroy, transform.position * 0.02f, 1);
		enemyBase.DestroyEnemy();
		LevelDirector.Get().OnDetonation();
	}
}
