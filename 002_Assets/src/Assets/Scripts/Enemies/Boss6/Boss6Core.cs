/*
 * Runs the boss-6 fight, where only ball triggers on child parts do damage. Each hit costs 1 + the
 * ball's strength in hitpoints and lowers the ball's strength limit. The hit that reaches zero
 * destroys every EnemyBase under this object, deepest first, with large explosions. Solid
 * collisions only show a ricochet effect and a zero-point label.
 */
using UnityEngine;

[System.Serializable]
public class Boss6Core : MonoBehaviour {
	public EnemyHitpoints enemyHitpoints;
	public GameObject smallSparkPrefab;

	public AudioClip sndDamage;
	public AudioClip sndDetonate;
	public AudioClip sndRicochet;

	private LevelDirector levelDirector;
	private Background bgScript;

public void Start() 
{
	var bgObject = GameObject.Find("Background");
	bgScript = bgObject.GetComponent("Background") as Background;

	var levelDirectorObject = GameObject.Find("LevelDirector");
	levelDirector = levelDirectorObject.GetComponent("LevelDirector") as LevelDirector;

	// Notifies LevelDirector at start so it can read the initial hitpoints.
	levelDirector.OnBossHealthChanged();
}

public void OnChildCollisionEnter(Collision collisionInfo)
{
	ExplosionDirector.Create(ExplosionType.Enemy, collisionInfo.contacts[0].point, new Color(1,1,1,1));
	SFXDirector.PlayWithRandomPitch(sndRicochet, transform.position * 0.02f, 1);
	EarnedPointsTextDirector.DisplayEarnedPoints(collisionInfo.contacts[0].point, new Vector3(2,2,2), 0, new Color(1,1,1,1), false);
}

public void OnChildTriggerEnter(Collider other) 
{
	HandleBallCollision(other.gameObject, other.transform.position);
}

private void HandleBallCollision(GameObject ballObject, Vector3 contactPoint)
{
	var ball = ballObject.GetComponent("Ball") as Ball;
	var ballStrength = ball.GetStrength();
	// Example: ball strength 1.7 gives damage 2.7. That destroys the boss if 2 or fewer hitpoints
	// remain; otherwise only 2 is subtracted, because the cast truncates.
	var damage = 1.0f + ballStrength;
	
	ball.ReduceStrengthLimit(0.5f);
		
	if(damage >= enemyHitpoints.GetHitpoints())
	{
		// Destroy
		enemyHitpoints.SetHitpoints(0);

		SFXDirector.PlayWithRandomPitch(sndDetonate, transform.position * 0.02f, 1);
		bgScript.Flash(2.0f);

		// Only this object's children are walked, and DestroyEnemyRecurse covers their
		// descendants.
		foreach(Transform t in transform)
			DestroyEnemyRecurse(t);

		Destroy(gameObject);
	}
	else
	{
		// Damage
		enemyHitpoints.Add((int)-damage);

		SFXDirector.PlayWithRandomPitch(sndDamage, transform.position * 0.02f, 1);
		bgScript.Flash(1.0f);

		ExplosionDirector.Create(ExplosionType.Enemy, contactPoint, new Color(1,1,1,1));
		EarnedPointsTextDirector.DisplayEarnedPoints(contactPoint, new Vector3(2,2,2), (int)damage, new Color(1,1,1,1), false);
	}

	levelDirector.OnBossHealthChanged();
}

private void DestroyEnemyRecurse(Transform t)
{
	// Children are handled before their parent, so deeper parts explode first.
	foreach(Transform childTransform in t)
		DestroyEnemyRecurse(childTransform);
	
	var childEnemy = t.GetComponent("EnemyBase") as EnemyBase;
	if(null != childEnemy)
	{
		ExplosionDirector.Create(ExplosionType.Large, t.position, childEnemy.vectorColor);
		childEnemy.DestroyEnemy();
	}
}
}
