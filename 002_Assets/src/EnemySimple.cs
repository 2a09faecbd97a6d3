/*
 * Turns hits on a ball-destroyable enemy into shield loss, then hitpoint loss, then detonation;
 * hits arrive from its own collision or from an EnemyTrigger child. Detonation may spawn
 * half-scale copies, scores through the ball's multiplier and Player, flashes the background and
 * ends through LevelDirector and EnemyBase. Start builds any shield and routes each ball to the
 * collider or the trigger; Update and FixedUpdate animate, cull and clamp.
 */
using UnityEngine;

public class EnemySimple : MonoBehaviour {
	/// <summary>
	/// Copies spawned on detonation, each inheriting half of this value; splitting needs more than
	/// 1, so 4 gives four copies of 2, each giving two non-splitting copies of 1.
	/// </summary>
	public float splitFactor = 0.0f;
	public bool  horizontalConstrain = true;
	public int   pointValue = 5;
	/// <summary>
	/// Hits drain this before hitpoints; Start builds a shield object only when it is positive.
	/// </summary>
	public float shieldPoints = 0;

	public Player playerScript;
	public bool isBoss = false;
	public bool showPointValueOnDetonation = true;
	public BallManager ballManager;

	private AudioClip sndDetonate;
	private AudioClip sndRicochet;
	private AudioClip sndShield;

	private Vector3 originalShieldScale;
	/// <summary>
	/// Runs from 1 to 0 after the shield breaks and serves as both the collapsing shield's scale
	/// fraction and its alpha.
	/// </summary>
	private float shieldCollapseTimer = 0;

	private GameObject shield;
	private EnemyBase enemyBase;
	private float splitHitpoints = 1.0f;
	private float hitpoints = 1.0f;
	private float tElapsed;
	private Transform objTransform;

	/// <summary>
	/// The shield is instantiated without a parent, so it is destroyed separately; without an
	/// EnemyBase the game object itself is destroyed.
	/// </summary>
	public void DestroyEnemy() {
		if(null != shield)
			Destroy(shield);

		if(null != enemyBase) {
			enemyBase.DestroyEnemy();
		} else {
			Destroy(gameObject);
		}
	}
	public void SetHitpoints(float hp) {
		hitpoints = hp;
	}
	public void SetSplitHitpoints(float hp) {
		splitHitpoints = hp;
	}
	public float GetHitpoints() {
		return hitpoints;
	}
	/// <summary>
	/// Each shielded hit costs strength + 0.5: 2 shield points and strength 1 leave 0.5, and the
	/// next such hit breaks the shield and starts its collapse.
	/// </summary>
	public void HandleBallCollision(GameObject ballObject, Vector3 contactPoint) {
		Ball ball = (Ball) ballObject.GetComponent ("Ball");
		float strength = ball.GetStrength();
		if(shieldPoints > 0) {
			if(strength + 0.5f >= shieldPoints) {
				shieldPoints = 0;
				shieldCollapseTimer = 1.0f;
				originalShieldScale = shield.transform.localScale;
			} else {
				shieldPoints -= strength + 0.5f;
			}
			Spark(contactPoint);
			SFXDirector.PlayWithRandomPitch(sndShield, transform.position * 0.02f, 1);
		} else {
			float dmg = 1 + strength;
			// The ball loses strength equal to the hitpoints before the hit, floored at zero:
			// strength 3 against 1 hitpoint leaves 2.
			float reducedStrength = strength - hitpoints;
			if(reducedStrength < 0)
				reducedStrength = 0;
			ball.SetStrength(reducedStrength);
			// Damage is 1 + strength, so with 2 hitpoints a strength-0 ball leaves 1, and a second
			// such hit detonates.
			if(dmg >= hitpoints) {
				Detonate(ballObject);
			} else {
				hitpoints -= dmg;
				if(isBoss) BigSpark(contactPoint);
				else Spark(contactPoint);
				SFXDirector.PlayWithRandomPitch(sndRicochet, transform.position * 0.02f, 1);
				if(isBoss) {
					GameObject gameObject;

					// Broadcast to BossCore
					gameObject = (GameObject) GameObject.Find ("LevelDirector");
					LevelDirector levelDirector = (LevelDirector) gameObject.GetComponent("LevelDirector");
					levelDirector.OnBossHealthChanged();
				}
			}
		}
	}
	/// <summary>
	/// The loop runs while i &lt; splitFactor, so 2.5 gives three copies, each within 5 units on x
	/// and y, inheriting color, split hitpoints and half the split factor.
	/// </summary>
	void PerformSplit() {
		for( int i = 0; i < splitFactor; ++i) {
			GameObject newPeer =(GameObject) Instantiate(Resources.Load("Prefabs/Enemy/" + enemyBase.sourcePrefabName), transform.position + new Vector3(Random.value*10 - 5, Random.value*10 - 5, 0), Quaternion.identity);

			newPeer.transform.localScale = new Vector3(0.5f*transform.localScale.x,
													   0.5f*transform.localScale.y,
													   0.5f*transform.localScale.z);
			EnemyBase peerEnemyBase = (EnemyBase)newPeer.GetComponent("EnemyBase");
			peerEnemyBase.vectorColor = enemyBase.vectorColor;

			EnemySimple newPeerScript = (EnemySimple)newPeer.AddComponent("EnemySimple");
			newPeerScript.hitpoints = splitHitpoints;
			newPeerScript.splitHitpoints = splitHitpoints;
			newPeerScript.splitFactor = splitFactor / 2;
			newPeerScript.horizontalConstrain = horizontalConstrain;
			newPeerScript.playerScript = playerScript;
			newPeerScript.ballManager = ballManager;

			// Copies take this enemy's layer unless the prefab is Asteroid, which keeps the
			// prefab's own layer.
			if("Asteroid" != enemyBase.sourcePrefabName)
				newPeer.layer = gameObject.layer;

			if(null != newPeer.rigidbody) {
				// Apply force
				Vector3 forceOnPeer = new Vector3(1100 + Random.value*4000, 500 + Random.value*1500, 0);
				// Pushes away from this enemy's quadrant: at x 10, y -3, copies go toward negative
				// x and positive y.
				if(transform.position.x > 0)
					forceOnPeer.x = -forceOnPeer.x;
				if(transform.position.y > 0)
					forceOnPeer.y = -forceOnPeer.y;
				newPeer.rigidbody.AddForceAtPosition(forceOnPeer, newPeer.transform.position);

				// Apply torque
				newPeer.rigidbody.AddRelativeTorque(new Vector3(100 + Random.value*1500, 100 + Random.value*1500, 100 + Random.value*1500));
			}
		}
	}
	/// <summary>
	/// Only non-boss enemies at exactly 1 hitpoint are removed, for a flat 100 times the player's
	/// enemy multiplier, without Detonate's ball multiplier, split or flash.
	/// </summary>
	public void OnAtomBombed() {
		if( 1 == GetHitpoints() && false == isBoss) {
			ExplosionDirector.Create(ExplosionType.CIRCLE, transform.position, enemyBase.vectorColor);
			if(null != playerScript)
				playerScript.AddScore(null, 100*playerScript.GetEnemyScoreMultiplier());
			FinalizeDetonation();
		}
	}
	/// <summary>
	/// Enemies with splitFactor above 1 split and get a bigger explosion and a 0.4 background flash
	/// instead of 0.2, before FinalizeDetonation removes this enemy.
	/// </summary>
	void Detonate(GameObject ballObject) {
		LevelDirector levelDirector = LevelDirector.Get();

		ExplosionType explosionType;
		float flashIntensity;

		if(splitFactor > 1) {
			explosionType = ExplosionType.BIGGER_CIRCLE;
			flashIntensity = 0.4f;
		} else {
			explosionType = ExplosionType.CIRCLE;
			flashIntensity = 0.2f;
		}

		if(splitFactor > 1)
			PerformSplit();

		SFXDirector.PlayWithRandomPitch(sndDetonate, transform.position * 0.02f, 1);
		ExplosionDirector.Create(explosionType, transform.position, enemyBase.vectorColor);

		// Skipped in boss run mode except on level 5. The ball multiplier rises first, so it
		// counts this kill: multiplier 3 and pointValue 5 give 15, times 10 in bonus levels, then
		// times the player's enemy multiplier; AddScore's return value is what gets displayed.
		if(false == ConfigurationDirector.InBossRunMode() || 5 == levelDirector.currentLevel) {
			Ball ball = (Ball) ballObject.GetComponent ("Ball");
			ball.IncreaseMultiplier(1, transform.position, enemyBase.vectorColor);
			
			int mult = ball.GetMultiplier();
			int adjustedPointValue;
			if(mult < 2)
				adjustedPointValue = pointValue;
			else
				adjustedPointValue = pointValue * mult;

			if(LevelMode.BONUS == levelDirector.levelContentDirector.levelMode)
				adjustedPointValue *= 10;

			if(null == playerScript)
				playerScript = Player.Get();

			adjustedPointValue = playerScript.AddScore(ball, adjustedPointValue*playerScript.GetEnemyScoreMultiplier());

			EarnedPointsTextDirector.DisplayEarnedPoints(this.gameObject.transform.position, new Vector3(1.5f, 1.5f, 1), adjustedPointValue, Color.Lerp(enemyBase.vectorColor, Color.white, 0.5f), true);
		}

		GameObject gameObject = (GameObject) GameObject.Find ("Background");
		Background backgroundScript = (Background) gameObject.GetComponent ("Background");
		backgroundScript.Flash(flashIntensity);
		FinalizeDetonation(levelDirector);
	}
	/// <summary>
	/// Shared end of Detonate and OnAtomBombed; LevelDirector is found by name when none is passed.
	/// Clears the portal attractor's link to this enemy, removes the shield, sends OnBossDestroying
	/// to this object and its children for bosses, then destroys through EnemyBase.
	/// </summary>
	void FinalizeDetonation(LevelDirector levelDirector = null) {
		if(null == levelDirector) {
			GameObject levelDirectorGameObject = (GameObject) GameObject.Find ("LevelDirector");			
			levelDirector = (LevelDirector) levelDirectorGameObject.GetComponent ("LevelDirector");
		}
		levelDirector.OnDetonation();
		
		EnemyPortalAttractee pa = (EnemyPortalAttractee) GetComponent("EnemyPortalAttractee");
		if(null != pa && null != pa.portalEnemyAttractor) {
			PortalEnemyAttractor attractorComponent;
			attractorComponent = (PortalEnemyAttractor) pa.portalEnemyAttractor.GetComponent("PortalEnemyAttractor");
			attractorComponent.attractedEnemy = null;
		}
		
		if(null != shield)
			Destroy(shield);

		if(isBoss) gameObject.BroadcastMessage("OnBossDestroying", 0, SendMessageOptions.DontRequireReceiver);

		enemyBase.DestroyEnemy();
	}
	void Spark(Vector3 contactPoint) {
		ExplosionDirector.Create(ExplosionType.HEXAGON, contactPoint, enemyBase.vectorColor);
	}
	void BigSpark(Vector3 contactPoint) {
		ExplosionDirector.Create(ExplosionType.CIRCLE, contactPoint, enemyBase.vectorColor);
	}



	void Start () {
		enemyBase = (EnemyBase)GetComponent("EnemyBase");
		sndDetonate = (AudioClip) Resources.Load("Sounds/simple_enemy_destroy");
		sndRicochet = (AudioClip) Resources.Load("Sounds/simple_enemy_ricochet");
		sndShield = (AudioClip) Resources.Load("Sounds/simple_enemy_shield");
		objTransform = transform;
		// The shield takes the enemy's RGB but keeps the prefab's alpha, is scaled per axis by
		// this enemy's scale times shieldScaleOffset, and stays hidden until FixedUpdate moves it
		// onto the enemy.
		if(shieldPoints > 0) {
			GameObject shieldRef = (GameObject) Resources.Load("Prefabs/Shield");
			shield = (GameObject) Instantiate(shieldRef, transform.position, shieldRef.transform.rotation);
			shield.name = "Shield";
			if(null == enemyBase)
				enemyBase = (EnemyBase)GetComponent("EnemyBase");
			shield.renderer.material.color = new Color(enemyBase.vectorColor.r, 
												shield.renderer.material.color.g, 
												shield.renderer.material.color.b,
												shield.renderer.material.color.a);
			shield.renderer.material.color = new Color(shield.renderer.material.color.r, 
												enemyBase.vectorColor.g, 
												shield.renderer.material.color.b,
												shield.renderer.material.color.a);
			shield.renderer.material.color = new Color(shield.renderer.material.color.r, 
												shield.renderer.material.color.g, 
												enemyBase.vectorColor.b,
												shield.renderer.material.color.a);
			shield.renderer.enabled = false;
			shield.transform.localScale = new Vector3(transform.localScale.x*enemyBase.shieldScaleOffset.x, shield.transform.localScale.y, shield.transform.localScale.z);
			shield.transform.localScale = new Vector3(shield.transform.localScale.x, transform.localScale.y*enemyBase.shieldScaleOffset.y, shield.transform.localScale.z);
			shield.transform.localScale = new Vector3(shield.transform.localScale.x, shield.transform.localScale.y, transform.localScale.z*enemyBase.shieldScaleOffset.z);
		}


		// Trigger collider is a 3D area in which collisions will be detected as a fail-safe,
		// because the Ball's collider is restricted to a maximum distance below which it will
		// ignore collisions, and since this simple enemy is pulsing around that maximum distance,
		// it almost makes it impossible to hit reliably.
		Transform child = transform.Find("Trigger");
		if(null != child) {
			EnemyTrigger etScript = (EnemyTrigger) child.GetComponent("EnemyTrigger");
			if(null != playerScript) {
				// Decided once, per ball in play: if strength exceeds hitpoints by more than 1,
				// this enemy's own collider ignores the ball and the Trigger child reports it;
				// otherwise collision is restored and the trigger drops it. Strength 3 against 1
				// hitpoint gives diff 2, so the trigger handles it.
				for(int i = 0, c = playerScript.ballsInPlay.Length; i < c; ++i) {
					if(null != playerScript.ballsInPlay[i]) {
						Ball ball = (Ball)playerScript.ballsInPlay[i].GetComponent("Ball");
						if(null != ball) {
							float diff = ball.GetStrength() - GetHitpoints();
							if(diff > 1) {
								// The +1 ensures that the left/right-moving balls don't collide with the enemy's base collider
								Physics.IgnoreCollision(transform.collider, playerScript.ballsInPlay[i].collider);
								etScript.SetHandleCollisions(playerScript.ballsInPlay[i], true);
							} else {
								Physics.IgnoreCollision(transform.collider, playerScript.ballsInPlay[i].collider, false);
								etScript.SetHandleCollisions(playerScript.ballsInPlay[i], false);
							}
						}
					}
				}
			}
		}
	}
	void OnCollisionEnter(Collision collisionInfo) {
		if(collisionInfo.gameObject.tag == "Ball") {
			HandleBallCollision(collisionInfo.gameObject, collisionInfo.contacts[0].point);
		}
	}
	/// <summary>
	/// After a shield break, shrinks the shield toward zero scale and fades its alpha over one
	/// second, destroying it once the timer goes below zero.
	/// </summary>
	void Update() {
		if(null != shield && shieldCollapseTimer > 0) {
			shieldCollapseTimer -= Time.deltaTime;
			if(shieldCollapseTimer < 0) {
				shieldCollapseTimer = 0;
				Destroy(shield);
			} else {
				shield.transform.localScale = Vector3.Lerp(new Vector3(0,0,0), originalShieldScale, shieldCollapseTimer);
				shield.renderer.material.color = new Color(shield.renderer.material.color.r,
														 shield.renderer.material.color.g,
														 shield.renderer.material.color.b,
														 shieldCollapseTimer);
			}
		}

		tElapsed += Time.deltaTime;
	}
	/// <summary>
	/// Enemies beyond 200 units on x or y are destroyed, and with horizontalConstrain x is clamped
	/// to -65..65. The shield follows the collider's bounds center, spins at a different rate per
	/// axis and becomes visible.
	/// </summary>
	void FixedUpdate () {
		// Destroy this enemy if it is far away.
		Vector3 currentWorldPos = objTransform.position;
		if(currentWorldPos.x < -200 || currentWorldPos.x > 200 || currentWorldPos.y < -200 || currentWorldPos.y > 200) {
			enemyBase.DestroyEnemy();
		}

		if(horizontalConstrain) {
			if(transform.position.x < -65) {
				transform.position = new Vector3(-65, transform.position.y, transform.position.z);
			}
			if(transform.position.x > 65) {
				transform.position	= new Vector3(65, transform.position.y, transform.position.z);
			}
		}

		if(null != shield) {
			shield.transform.position = collider.bounds.center;
			shield.transform.localEulerAngles = new Vector3(tElapsed*158.3f, tElapsed*211.4f, tElapsed*274.2f);
			shield.renderer.enabled = true;
		}
	}

}
