/*
 * Spins a reflector and holds it at the mirror image, through the origin, of one ball it claims.
 * Update claims the first Ball-tagged object whose enemyTrickReflector is unset and marks it, so
 * other reflectors pick different balls. A ball entering its trigger awards pointValue through the
 * scene's Player, then DoDestroy notifies LevelDirector, frees the claim, explodes and destroys
 * through EnemyBase.
 */
using UnityEngine;

public class EnemyTrickReflector : MonoBehaviour {
	public GameObject bigSparkPrefab;
	public int        pointValue;
	public AudioClip  sndDetonate;

	private Ball  ball;

	/// <summary>
	/// Sets the default before Unity applies any serialized value.
	/// </summary>
	public EnemyTrickReflector() {
		pointValue = 500;
	}

	// Update is called once per frame
	void Update () {
		transform.localEulerAngles = new Vector3(Time.timeSinceLevelLoad * 200, Time.timeSinceLevelLoad * 300, Time.timeSinceLevelLoad * 400);
		
		// Retries every frame until a free ball exists.
		if(null == ball) {
			GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
			foreach(GameObject ballObject in balls) {
				Ball candidateBall = (Ball) ballObject.GetComponent("Ball");
				if(null == candidateBall.enemyTrickReflector) {
					// paranoia on two or fewer ball modes
					ball = candidateBall;
					ball.enemyTrickReflector = gameObject;
					break;
				}
			}
		}
	}
	void FixedUpdate() {
		if(null != ball) {
			// Light reflector is always directly opposite current ball
			transform.position = new Vector3 ( -ball.transform.position.x,
											   -ball.transform.position.y,
											   0);
		}
	}

	void OnTriggerEnter(Collider other) {
		if(other.gameObject.tag == "Ball") {
			HandleCollision();
		}
	}

	public virtual void DoDestroy() {
		GameObject gameObject = (GameObject) GameObject.Find ("LevelDirector");
		LevelDirector levelDirector = (LevelDirector) gameObject.GetComponent("LevelDirector");
		levelDirector.OnDetonation();
		
		if(null != ball)
			ball.enemyTrickReflector = null;
		
		ExplosionDirector.Create(ExplosionType.CIRCLE, transform.position, new Color(1,1,1,1));

		EnemyBase enemyBase = (EnemyBase) GetComponent("EnemyBase");
		enemyBase.DestroyEnemy();
	}

	public void HandleCollision() {
		SFXDirector.PlayWithRandomPitch(sndDetonate, transform.position*0.02f, 1);

		float duration = 0.4f; // Flash duration
		
		// For pointValue.
		GameObject gameObject = (GameObject) GameObject.Find ("Player");
		Player player = (Player) gameObject.GetComponent("Player");
		player.AddScoreAnimated(null, pointValue, transform.position, new Color(1,1,1,1), duration);
		
		DoDestroy();
	}
}
