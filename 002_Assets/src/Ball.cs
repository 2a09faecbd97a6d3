using System;
using UnityEngine;

/**
 * This class manages actions and behaviors for pinball instances.
 */
[Serializable]
public class Ball : MonoBehaviour
{
	public bool isNexusActive;
	
	public GameObject enemyTrickReflector;

	public GameObject superTrail;

	public GameObject ball2D;
	public Transform radialGlow;
	
	private int strengthMax;
	private float strengthLimit;
	private float strength;
	
	public bool hasTouchedFlipper;

	public bool canSpeedBoost;

	public bool isEnemyBall;
	public GameObject enemyOwner;

	private float overrideScaleTimeRemaining;
	private float overrideScaleTimeMax;
	
	private LevelDirector levelDirector;
	private Transform thisTransform;

	private int multiplier;
	private int bumperMultiplier;
	private TextMesh hudMultiplierText;
	private float hudMultiplerScaleTimer;
	private Vector3 hudMultiplierPos;
	private Vector3 hudMultiplierRot;

	private float radialGlowUpdateTime;
	private float radialGlowSize;
	
	private float tLifetime;
	private Transform ballLight;
	private float tDefaultLightIntensity;
	private AudioClip sndHitFlipper;
	private AudioClip sndHitWall;
	
	private int consecutiveBumperHits;
	
	private float nexusGravityAttraction;

	/**
	 * Constructor
	 */
	public Ball()
	{
		this.strengthMax = 10;
		
		this.strengthLimit = 1;
		this.overrideScaleTimeMax = 20;
		this.multiplier = 1;
		this.bumperMultiplier = 1;
		this.hudMultiplierPos = new Vector3(0, 0, 0);
		this.hudMultiplierRot = new Vector3(0, 0, 0);
		this.radialGlowSize = 1;
		this.nexusGravityAttraction = 0.5f;
	}
	
	/**
	 * Plays the desired sound, at the position of the ball, and with volume relative to the ball velocity.
	 */
	public virtual void PlayStrikeSound(AudioClip snd)
	{
		float maxSpeed = 225;
		float baseVol = 0.75f;
		float x = Vector3.Magnitude(this.rigidbody.velocity);
		// Lerp clamps, so volume grows with speed up to 225; for example, speed 112.5 gives 0.5 *
		// 0.75 = 0.375.
		float maxVol = Mathf.Lerp(0, 1, x / maxSpeed);
		SFXDirector.Play(snd, this.thisTransform.position * 0.02f, maxVol * baseVol);
	}

	/**
	 * Determines whether the ball is present in the ball cage, or the launcher lane.
	 * Returns TRUE only if the ball is in the lane.
	 */
	public virtual bool IsReadyToLaunch()
	{
		// The launcher lane is the region where x > 59 and y < -44.
		bool ready = this.thisTransform.position.x > 59;
		if (ready){
			ready = this.thisTransform.position.y < -44;
		}
		return ready;
	}

	/**
	 * Returns the current score multiplier for the ball.
	 */
	public virtual int GetMultiplier()
	{
		return this.multiplier;
	}

	/**
	 * Increaes the current score multiplier by the desired value.  Automatically
	 * updates the HUD dynamically if the multiplier is greater than 2.
	 */
	public virtual void IncreaseMultiplier(int addedMultipler, Vector3 pos, Color c)
	{
		this.multiplier += addedMultipler;
		// A multiplier of 1 or 2 shows no floating text.
		if (this.multiplier > 2)
		{
			this.hudMultiplierPos = pos;
			this.hudMultiplierRot = new Vector3(0, 0, 20 - UnityEngine.Random.value * 40);
			this.hudMultiplierText.transform.position = pos;
			this.hudMultiplierText.text = this.multiplier.ToString() + "X";
			this.hudMultiplierText.renderer.material.color = Color.Lerp(c, Color.white, 0.5f);
			this.hudMultiplerScaleTimer = 1;
			
			if (this.multiplier >= 10){
				if (!AchievementDirector.HasAchievement("Combo King")){
					GameObject levelDirectorObj = GameObject.Find("LevelDirector");
					LevelDirector tempLevelDirector = (LevelDirector)levelDirectorObj.GetComponent("LevelDirector");
					// Assumes a LevelDirector object exists. Combo King is never awarded while
					// currentLevel is 10.
					if (tempLevelDirector.currentLevel != 10){
						AchievementDirector.UnlockAchievement("Combo King");
					}
				}
			}
		} else {
			this.hudMultiplierText.text = "";
		}
	}

	/**
	 * Returns the ball's bumper multiplier.  This value is initially one, but is
	 * increased if multiple bumpers are quickly hit in succession.
	 */
	public virtual int GetBumperMultiplier()
	{
		return this.bumperMultiplier;
	}

	/**
	 * Increases the value of GetBumperMutiplier by the desired amount.  The value cannot 
	 * be greater than 10.
	 */
	public virtual void IncreaseBumperMultiplier(int addedMultipler)
	{
		this.bumperMultiplier += addedMultipler;
		if (this.bumperMultiplier > 10){
			this.bumperMultiplier = 10;
		}
	}
	
	/**
	 * Resets the ball's score multipler to one.
	 */
	private void ResetMultipliers()
	{
		this.multiplier = 1;
		this.bumperMultiplier = 1;
	}

	/**
	 *	Reenables speed boosts for the ball.
	 */
	public virtual void ResetSpeedBoost()
	{
		this.canSpeedBoost = true;
	}
	
	/**
	 * Determines the appropriate ball size based on the current length of the ball trail.
	 */
	public virtual float CalculateStandardSize()
	{
		float a = this.strengthLimit - 1.0f;
		float b = this.strengthMax - 1.0f;
		float c = a/b;
		// strengthLimit 1 gives size 5 and strengthMax (10) gives 7; for example, 5.5 gives 6.
		return Mathf.Lerp(5.0f, 7.0f, c);
	}

	/**
	 * Reduces the ball strength limit by the desired amount.  This will not
	 * directly affect the current strength until the next call to SetStrength.
	 */
	public virtual void ReduceStrengthLimit(float value)
	{
		// The limit is tracked in quarter steps, so SetStrengthLimit only runs when a quarter
		// boundary is crossed; 2.26 to 2.24 goes from 9 to 8.
		int oldStrengthMultiple = (int)(this.strengthLimit * 4.0f);

		this.strengthLimit -= value;
		if (this.strengthLimit < 1.0f){
			this.strengthLimit = 1.0f;
		}

		int newStrengthMultiple = (int)(this.strengthLimit * 4.0f);
		if (newStrengthMultiple < oldStrengthMultiple){
			this.SetStrengthLimit(this.strengthLimit);
		}
		
		// This fires on every reduction, including the per-frame decay in Update.
		this.levelDirector.OnBallPowerChanged();
	}

	/**
	 * Sets the strength limit for the ball, which will have a direct impact on the size of
	 * the ball as well as its visual velocity trail.
	 */
	public virtual void SetStrengthLimit(float newStrengthLimit)
	{
		float strengthLimitF = newStrengthLimit - 1.0f;
		float strengthMaxF = this.strengthMax - 1.0f;
		// Effects reach full strength a quarter of the way up; with strengthMax 10, a limit of
		// 3.25 gives (2.25 / 9) * 4 = 1.
		float percentStrengthF = (strengthLimitF / strengthMaxF) * 4.0f;
		if (percentStrengthF > 1.0f){
			percentStrengthF = 1.0f;
		}

		this.strengthLimit = newStrengthLimit;
		if (this.strength > this.strengthLimit) {
			this.strength = this.strengthLimit;
		}
		
		float targetScale = this.CalculateStandardSize();
		
		// During a jumbo override the scale is left alone, and Update restores the standard size
		// when the override ends.
		if (!IsJumboSize()){
			this.thisTransform.localScale = new Vector3(targetScale, targetScale, targetScale);
		}
		
		float sizeMult = ExplosionDirector.AdjustParticleSize(1.0f);
		
		ParticleEmitter halo = (ParticleEmitter)this.thisTransform.Find("FireHalo").GetComponent(typeof(ParticleEmitter));
		halo.minSize = Mathf.Lerp(0, 8, percentStrengthF);
		halo.maxSize = Mathf.Lerp(0, 20, percentStrengthF);
		halo.minEnergy = Mathf.Lerp(0, 0.3f, percentStrengthF);
		halo.maxEnergy = Mathf.Lerp(0, 0.7f, percentStrengthF);
		halo.minEmission = Mathf.Lerp(0, 5, percentStrengthF) * sizeMult;
		halo.maxEmission = Mathf.Lerp(0, 10, percentStrengthF) * sizeMult;
		
		ParticleEmitter trail = (ParticleEmitter)this.thisTransform.Find("FireTrail").GetComponent(typeof(ParticleEmitter));
		trail.minSize = Mathf.Lerp(0, 5, percentStrengthF);
		trail.maxSize = Mathf.Lerp(0, 15, percentStrengthF);
		trail.minEnergy = Mathf.Lerp(0, 0.2f, percentStrengthF);
		trail.maxEnergy = Mathf.Lerp(0, 0.8f, percentStrengthF);
		trail.minEmission = Mathf.Lerp(0, 20, percentStrengthF) * sizeMult;
		trail.maxEmission = Mathf.Lerp(0, 40, percentStrengthF) * sizeMult;
	}

	/**
	 * Increases the value of the ball strength limit by the desired value, 
	 * which visually impacts its size and velocity trail.
	 */
	public virtual void IncreaseStrengthLimit(float value)
	{
		this.strengthLimit += value;
		if (this.strengthLimit > this.strengthMax){
			this.strengthLimit = this.strengthMax;
		}
		this.SetStrengthLimit(this.strengthLimit);
	}

	/**
	 * Set the current ball strength to match its current strength limit.
	 */
	public virtual void ResetStrength()
	{
		this.SetStrength(this.strengthLimit);
	}

	/**
	 * Returns the current ball strength.
	 */
	public virtual float GetStrength()
	{
		// While the nexus is active the ball reports zero strength and zero limit.
		float strengthToTest = this.isNexusActive ? 0.0f : this.strength;
		return strengthToTest;
	}

	/**
	 * Returns the strength limit variable.
	 */
	public virtual float GetStrengthLimitUnbiased()
	{
		return this.strengthLimit;
	}

	/**
	 * Returns the current ball strength limit.
	 */
	public virtual float GetStrengthLimit()
	{
		float strengthLimitToTest = this.isNexusActive ? 0.0f : this.strengthLimit;
		return strengthLimitToTest;
	}

	/**
	 * Returns the max potential ball strength limit.
	 */
	public virtual float GetMaxStrengthLimit()
	{
		return this.strengthMax;
	}

	/**
	 * Sets the current ball strength value.  Also disables ball collisions between enemies
	 * whose hitpoints are exhausted.
	 */
	public virtual void SetStrength(float newStrength)
	{
		this.strength = newStrength;
	
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemyObj in enemies)
		{
			float strengthDiff = 0;
			bool hasHitpoints = false;

			EnemySimple enemySimple = (EnemySimple)enemyObj.GetComponent("EnemySimple");
			if (null != enemySimple){
				strengthDiff = this.strength - enemySimple.GetHitpoints();
				hasHitpoints = true;
			} else {
				EnemyHitpoints enemyHitpoints = (EnemyHitpoints)enemyObj.GetComponent("EnemyHitpoints");
				if (null != enemyHitpoints){
					strengthDiff = this.strength - enemyHitpoints.GetHitpoints();
					hasHitpoints = true;
				}
			}

			if (hasHitpoints){
				Transform triggerTransform = enemyObj.transform.Find("Trigger");
				if (null != triggerTransform){
					EnemyTrigger enemyTrigger = (EnemyTrigger)triggerTransform.GetComponent("EnemyTrigger");
					// Only strength strictly above an enemy's hitpoints lets the ball pass
					// through, with the trigger handling the hit. At equal values the ball
					// collides solidly.
					if (strengthDiff > 0){
						Physics.IgnoreCollision(enemyObj.collider, this.collider);
						enemyTrigger.SetHandleCollisions(this.gameObject, true);
					} else {
						Physics.IgnoreCollision(enemyObj.collider, this.collider, false);
						enemyTrigger.SetHandleCollisions(this.gameObject, false);
					}
				}
			}
		}
	}

	/**
	 * Sets the current override scale value for the ball.
	 */
	public virtual void SetScaleOverride(float newScale)
	{
		this.overrideScaleTimeRemaining = this.overrideScaleTimeMax;
		// The z scale is kept as it is.
		this.transform.localScale = new Vector3(newScale, newScale, this.transform.localScale.z);
	}

	/**
	 * Return TRUE / FALSE depending on whether the ball is currently in its jumbo size.
	 */
	public virtual bool IsJumboSize()
	{
		return this.overrideScaleTimeRemaining > 0 ? true : false;
	}

	/**
	 * Disables collisions with the centipede's individual body segments.
	 */
	private void IgnoreCentipedeCollisionsInternal(bool doIgnore)
	{
		SphereCollider sphereCollider = (SphereCollider)this.gameObject.GetComponent("SphereCollider");
		
		GameObject[] centipedeSegs = GameObject.FindGameObjectsWithTag("EnemyCentipede");
		foreach (GameObject obj in centipedeSegs)
		{
			MeshCollider meshCollider = (MeshCollider)obj.GetComponent("MeshCollider");
			if (null != meshCollider){
				Physics.IgnoreCollision(sphereCollider, meshCollider, doIgnore);
			}
			
			foreach (Transform childObject in obj.transform)
			{
				meshCollider = (MeshCollider)childObject.gameObject.GetComponent("MeshCollider");
				if (null != meshCollider){
					Physics.IgnoreCollision(sphereCollider, meshCollider, doIgnore);
				}
			}
		}
	}

	/**
	 * Disables ball collisions with the centipede's individual body segments for a short time.
	 */
	public virtual void IgnoreCentipedeCollisions()
	{
		this.IgnoreCentipedeCollisionsInternal(true);
		// StopIgnoringCentipedeCollisions calls CancelInvoke, which ends this after its first run
		// 8 s later and also cancels any other pending invokes on the ball.
		this.InvokeRepeating("StopIgnoringCentipedeCollisions", 8, 0);
	}

	/**
	 * Reenables collisions with the centipede's individual body segments.
	 */
	public virtual void StopIgnoringCentipedeCollisions()
	{
		this.CancelInvoke();
		this.IgnoreCentipedeCollisionsInternal(false);
	}

	/**
	 * Destroys the current ball instance.
	 */
	public virtual void DoDestroy()
	{
		if (null != this.enemyTrickReflector){
			EnemyTrickReflector enemyTrickReflector = (EnemyTrickReflector)this.enemyTrickReflector.GetComponent("EnemyTrickReflector");
			enemyTrickReflector.DoDestroy();
		}
		
		GameObject enemyTrickSpaceInvader = GameObject.Find("EnemyTrickSpaceInvader");
		if (null != enemyTrickSpaceInvader){
			EnemyTrickSpaceInvader enemyTrickScript = (EnemyTrickSpaceInvader)enemyTrickSpaceInvader.GetComponent("EnemyTrickSpaceInvader");
			enemyTrickScript.DoDestroy();
		}
		
		// Destroy only takes effect at the end of the frame. Renaming and retagging first keeps
		// the ball out of name or tag searches made in the meantime.
		this.gameObject.tag = "Doomed";
		this.gameObject.name = "DoomedBall";
		GameObject.Destroy(this.gameObject);
	}

	/**
	 * Awake is called before Start, and is used to initialize class properties.
	 */
	public virtual void Awake()
	{
		this.thisTransform = this.transform;

		this.ballLight = this.transform.Find("BallLight");
		
		// Size and emitters are set to the baseline limit of 1 before Start runs.
		this.SetStrengthLimit(1.0f);
		this.ResetStrength();
	}

	/**
	 * Start is called after Awake, after instantiation of the ball object.
	 */
	public virtual void Start()
	{
		// Save reference to the game's main director.
		this.levelDirector = LevelDirector.Get();
		
		// Load sound files.
		this.sndHitFlipper = (AudioClip)Resources.Load("Sounds/ball_hit_flipper");
		this.sndHitWall = (AudioClip)Resources.Load("Sounds/ball_hit_edge");

		if (null != this.ballLight){
			this.tDefaultLightIntensity = this.ballLight.light.intensity;
			// The light starts dark and fades in over the first second in Update.
			this.ballLight.light.intensity = 0;
		}
		
		// Check to see if the nexus portal is active.
		GameObject portal = GameObject.Find("Portal");
		if (null != portal){
			PortalDirector tempPortaldirector = (PortalDirector)Camera.main.GetComponent("PortalDirector");
			if (null != tempPortaldirector && null != tempPortaldirector.GetNexus()){
				this.isNexusActive = tempPortaldirector.GetNexus().active;
			}
		}
		
		Transform hudMultiplier = this.thisTransform.Find("Multiplier");
		this.hudMultiplierText = (TextMesh)hudMultiplier.GetComponent(typeof(TextMesh));
		
		// Centipede segments collide with a new ball from the start.
		this.IgnoreCentipedeCollisionsInternal(false);

		this.OnConfigurationUpdated();
		this.OnAchievementsUpdated();
	}

	/**
	 * Update is called once per frame, and is used for updating object position/state.
	 */
	public virtual void Update()
	{
		this.tLifetime += Time.deltaTime;

		if (this.strengthLimit > 1.0f){
			// The limit decays by 0.18 per second toward 1, so going from 10 to 1 takes 50 s.
			this.ReduceStrengthLimit(Time.deltaTime * 0.18f);
		}

		if (null != this.ballLight){
			// The light and alpha fade in over the first second of life. With a light, the final
			// values are written once; without one, they are written every frame.
			if (this.tLifetime < 1){
				this.ballLight.light.intensity = this.tDefaultLightIntensity * this.tLifetime;
				float t = this.tLifetime;
				Color c = this.renderer.material.color;
				c.a = t;
				this.renderer.material.color = c;
			} else if (this.ballLight.light.intensity < this.tDefaultLightIntensity) {
				this.ballLight.light.intensity = this.tDefaultLightIntensity;
				int t = 1;
				Color c = this.renderer.material.color;
				c.a = t;
				this.renderer.material.color = c;
			}
		} else {
			if (this.tLifetime < 1){
				float t = this.tLifetime;
				Color c = this.renderer.material.color;
				c.a = t;
				this.renderer.material.color = c;
			} else {
				int t = 1;
				Color c = this.renderer.material.color;
				c.a = t;
				this.renderer.material.color = c;
			}
		}
		
		// Every 0.05 s the glow size drifts by up to ±0.1, staying within 1.1 to 1.6.
		if (this.tLifetime > this.radialGlowUpdateTime){
			this.radialGlowSize += UnityEngine.Random.value * 0.2f - 0.1f;
			if (this.radialGlowSize > 1.6f){
				this.radialGlowSize = 1.6f;
			} else if (this.radialGlowSize < 1.1f){
				this.radialGlowSize = 1.1f;
			}
			if (null != this.radialGlow){
				this.radialGlow.localScale = new Vector3(this.radialGlowSize, this.radialGlowSize, this.radialGlowSize);
			}
			this.radialGlowUpdateTime = this.tLifetime + 0.05f;
		}
		
		if (this.hudMultiplerScaleTimer > 0){
			// The text fades over about 1.43 s (1 / 0.7) while growing from 0.2 to 1.2 times the
			// multiplier. Dividing by the ball's scale stops the ball's size from changing it.
			this.hudMultiplerScaleTimer -= Time.deltaTime * 0.7f;
			if (this.hudMultiplerScaleTimer <= 0){
				this.hudMultiplerScaleTimer = 0;
				this.hudMultiplierText.text = "";
			} else {
				float a = this.multiplier;
				float b = (1.2f - this.hudMultiplerScaleTimer) * a;
				this.hudMultiplierText.transform.localScale = new Vector3(b / this.thisTransform.localScale.x,
				                                                          b / this.thisTransform.localScale.y, 1);
				float t = this.hudMultiplerScaleTimer;
				Color c = this.hudMultiplierText.renderer.material.color;
				c.a = t;
				this.hudMultiplierText.renderer.material.color = c;
			}
			// The text stays where the multiplier was earned and is counter-rotated against the
			// ball's spin.
			this.hudMultiplierText.transform.position = this.hudMultiplierPos;
			this.hudMultiplierText.transform.localEulerAngles = this.hudMultiplierRot - this.thisTransform.localEulerAngles;
		}
		
		if (this.overrideScaleTimeRemaining > 0){
			float stdScale = 0;
			this.overrideScaleTimeRemaining -= Time.deltaTime;
			if (this.overrideScaleTimeRemaining <= 0){
				this.overrideScaleTimeRemaining = 0;
				stdScale = this.CalculateStandardSize();
				this.thisTransform.localScale = new Vector3(stdScale, stdScale, this.thisTransform.localScale.z);
			}
		}
	}
	
	/**
	 * FixedUpdate is used for simulating object physics.
	 */
	public virtual void FixedUpdate()
	{
		if (this.isNexusActive && !this.isEnemyBall){
			// Only balls left of the launcher lane are pulled toward (0, 22), with the upward part
			// of the pull cut to 75%.
			if (this.thisTransform.position.x < 59){
				Vector3 target = new Vector3(0, 22, 0);
				Vector3 diff = target - this.thisTransform.position;
				
				if (diff.y > 0){
					diff.y *= 0.75f;
				}
				
				this.rigidbody.AddForce(diff * this.nexusGravityAttraction * Time.deltaTime);
			}
		}
		
		if (this.IsReadyToLaunch()){
			Vector3 tempV3 = this.thisTransform.position;
			// A ball in the launcher lane is held at x = 62.7.
			tempV3.x = 62.7f;
			this.thisTransform.position = tempV3;
		}

		if (this.isEnemyBall)
		{
			this.rigidbody.AddForce(-Physics.gravity * this.rigidbody.mass);
			
			// An enemy ball is never allowed below y = -50.
			if (this.thisTransform.position.y < -50){
				Vector3 tempV3 = this.thisTransform.position;
				tempV3.y = -50;
				this.thisTransform.position = tempV3;
			}
		}
	}
	
	/**
	 * Called when the ball collides with another object.
	 */
	public virtual void OnCollisionEnter(Collision collision)
	{
		if (this.isEnemyBall && collision.gameObject.name == "FrameTop")
		{
			GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
			
			Vector3 forceVect = new Vector3();
			// An enemy ball hitting the top frame is thrown at the first enemy found, with ±3
			// jitter, or downward if there are none.
			if (enemies.Length > 0){
				forceVect = Vector3.Normalize(enemies[0].transform.position - this.thisTransform.position + new Vector3((UnityEngine.Random.value * 6) - 3, (UnityEngine.Random.value * 6) - 3, 0)) * 1500;
			} else {
				forceVect = new Vector3(0.5f - UnityEngine.Random.value, -2, 0) * 800;
			}
			
			this.rigidbody.AddForce(forceVect * this.rigidbody.mass);
			this.ResetMultipliers();
		}
			
		if (collision.gameObject.name == "BallLaunchHead" && this.tLifetime > 1.0f)
		{
			SFXDirector.Play(this.sndHitFlipper, this.thisTransform.position * 0.02f, 0.75f);
		}
			
		// Ricochet needs both balls to have existed for more than 3 s, and the other ball must not
		// be an enemy ball.
		if ("Ball" == collision.gameObject.tag && this.tLifetime > 3){
			Ball collBall = (Ball)collision.gameObject.GetComponent("Ball");
			if (collBall.tLifetime > 3 && !collBall.isEnemyBall){
				AchievementDirector.UnlockAchievement("Ricochet");
			}
		}

		if ("Bumper" == collision.gameObject.tag)
		{
			this.consecutiveBumperHits += 1;
			// From the 4th bumper hit in a row, each bumper hit cuts speed by a quarter. Any other
			// hit resets the count.
			if (this.consecutiveBumperHits >= 4){
				this.rigidbody.velocity = this.rigidbody.velocity * 0.75f;
			}
		}
		else {
			// Every non-bumper hit plays the flipper sound, and walls play the wall sound on top
			// of it.
			this.PlayStrikeSound(this.sndHitFlipper);
			this.consecutiveBumperHits = 0;
			
			if ("Flipper" == collision.gameObject.tag){
				// Only the two main flippers rearm the boost. Any flipper restores strength and
				// clears the multipliers.
				if (collision.gameObject.name == "LeftFlipper" || collision.gameObject.name == "RightFlipper"){
					this.ResetSpeedBoost();
				}
				this.ResetStrength();
				this.ResetMultipliers();
				this.hasTouchedFlipper = true;
			} else if ("Wall" == collision.gameObject.tag) {
				this.PlayStrikeSound(this.sndHitWall);
			}
		}
	}

	/**
	 * Invoked via message when a new level is starting.
	 */
	public virtual void OnNextLevelStarting(LevelMode newLevelMode)
	{
		this.isNexusActive = false;
	}
	
	/**
	 * Invoked via message when the ball enters a speed boost zone.
	 */
	public virtual void OnSpeedBoost(BallBoosterTrigger booster)
	{
		// Boosters with alwaysBoost set skip both the one-boost rule and the upward-motion test.
		if (!booster.alwaysBoost) {
			if (!this.canSpeedBoost){
				return;
			}
			
			// If the ball is moving down, then disallow the boost.
			if (this.rigidbody.velocity.y <= 0){
				return;
			}
		}

		PlayerPrefs.SetInt("BallBoostCount", PlayerPrefs.GetInt("BallBoostCount", 0) + 1);
		// This only matches on the exact hit that reaches 100; later boosts do not repeat it.
		if (100 == PlayerPrefs.GetInt("BallBoostCount", 0)){
			AchievementDirector.UnlockAchievement("Loop Roller");
		}

		Player player = Player.Get();
		if (null != player){
			player.AddScoreAnimated(this, 50, this.thisTransform.position, new Color(0.7f, 1, 1, 1), 0.2f);
		}
		
		Vector3 boostVec = booster.boostImpulse - Vector3.Normalize(booster.transform.right * booster.forwardBoostImpulse);
		this.rigidbody.AddForce(boostVec * PinballPhysics.BallBoosterMultiplier);
		this.SpawnRampTrail(booster.rampTrailPrefab);
		
		if (null != booster.sndEject){
			SFXDirector.Play(booster.sndEject, this.thisTransform.position * 0.02f, 1.0f);
		}
		
		if (null != booster.ballBoosterManager){
			booster.ballBoosterManager.OnLoop();
		}
		
		// Only one boost is allowed until the next main-flipper hit.
		this.canSpeedBoost = false;
	}

	/**
	 * Instantiates a ball-following particle system if it does not already exist.
	 */
	public virtual void SpawnRampTrail(GameObject rampTrailPrefab)
	{
		// A ball carries at most one ramp trail.
		if (null == this.thisTransform.Find("BallRampTrail")){
			GameObject clonedTrail = (GameObject)GameObject.Instantiate(rampTrailPrefab, this.thisTransform.position, Quaternion.identity);
			clonedTrail.transform.parent = this.thisTransform;
			clonedTrail.name = "BallRampTrail";

			ExplosionDirector.PrepareParticles(clonedTrail, rampTrailPrefab);
		}
	}

	/**
	 * Invoked via message when the user adjusts their configuration.
	 */
	public virtual void OnConfigurationUpdated()
	{
	}

	/**
	 * Invoked via message when the player earns a new achievement.
	 */
	public virtual void OnAchievementsUpdated()
	{
		float len = AchievementDirector.GetSuperTrailLength();
		// This needs the achievement itself; AllFeaturesUnlocked alone is not enough to show the
		// trail.
		if (!AchievementDirector.HasAchievement("Loop Roller")){
			len = 0;
		}

		if (len < 0.0001f){
			this.superTrail.active = false;
		} else if (!this.isEnemyBall) {
			this.superTrail.active = true;
			this.superTrail.particleEmitter.minEnergy = len;
			this.superTrail.particleEmitter.maxEnergy = len;
		}
	}

	/**
	 * Converts the ball to an enemy ball, and alters its behavior/collisions accordingly.
	 */
	public virtual void ConvertToEnemyBall(GameObject owner)
	{
		if (null != this.ballLight){
			this.ballLight.light.color = new Color(1, 0, 0, 1);
		}

		if (null != this.ball2D){
			this.ball2D.renderer.material.SetColor("_Emission", new Color(1, 0, 0, 1));
		}

		if (null != this.radialGlow){
			this.radialGlow.renderer.material.SetColor("_Emission", new Color(1, 0, 0, 1));
		}

		this.rigidbody.useGravity = false;
		this.isEnemyBall = true;
		this.gameObject.layer = 23;
		this.gameObject.name = "EnemyBall";
		this.enemyOwner = owner;
	}
}
