/*
 * Boss with a countdown that destroys the first ball after startTimeRemaining seconds of flight
 * and shows the time left as seconds and tenths. The timer runs only while that ball is launched.
 * It restarts when no ball is in play or after the ball is destroyed, and each detonation adds
 * 0.75 s. Each detonation also costs a hitpoint; at zero the boss is destroyed and every
 * Enemy-tagged object gets a spark and is removed.
 */
using UnityEngine;

public class boss7core : MonoBehaviour
{
	public TextMesh titleText;
	public TextMesh dotText;
	public TextMesh secText;
	public TextMesh msText;
	public float startTimeRemaining = 15;
	
	public EnemyHitpoints enemyHitpoints;

	public AudioClip sndTick;
	
	private float timeRemaining;
	
	private LevelDirector levelDirector;

	public virtual void Start ()
	{
		timeRemaining = startTimeRemaining;

		levelDirector = LevelDirector.Get();
		levelDirector.AddDetonationNotificationSink( gameObject );
	}	
	
	public virtual void Update ()
	{
		if (levelDirector.player.ballsInPlay.Length > 0 && levelDirector.player.ballsInPlay[0] != null) {
			Ball ball = (Ball) levelDirector.player.ballsInPlay[0].GetComponent("Ball");
			if (!ball.IsReadyToLaunch()) {
				timeRemaining -= Time.deltaTime;
				if (timeRemaining <= 0) {
					levelDirector.DestroyBall(ball);
					timeRemaining = startTimeRemaining;
					return;
				}
			}
		} else {
			timeRemaining = startTimeRemaining;
		}
		
		int tenths = (int)(timeRemaining * 10);
		int seconds = (int)(timeRemaining);
		float partSecond = timeRemaining - seconds;
		Vector3 scale = new Vector3(0,0,0);
		string secondsText = (tenths/10).ToString();
		
		if (secondsText != secText.text) {
			secText.text = (tenths/10).ToString();
			// Ticks sound as the display drops to 3, 2, 1 and 0; the drop to 4 happens at 49
			// tenths, so it stays silent.
			if (tenths <= 40) {
				SFXDirector.PlayWithPitch(sndTick, new Vector3(0,0,0), 0.9f, 0.5f);
			}
		}
		msText.text = (tenths % 10).ToString();
		// Pulse for a fractional part p above 0.5: scale is 2 + 0.5·sin(2π(1−p)), so p 0.75 gives
		// 2.5 and p near 0.5 or 1 gives 2.
		if (partSecond > 0.5f) {
			partSecond = Mathf.Sin((1.0f - partSecond) * Mathf.PI * 2.0f) * 0.5f;
			scale = new Vector3(2 + partSecond, 2 + partSecond, 2 + partSecond);
		} else {
			scale = new Vector3(2, 2, 2);
		}
		secText.transform.localScale = scale;
		dotText.transform.localScale = scale;
		msText.transform.localScale = scale;
	}
	
	public virtual void OnDetonation() {
		timeRemaining += 0.75f;
		
		enemyHitpoints.Add(-1);
		levelDirector.OnBossHealthChanged();
		if (enemyHitpoints.GetHitpoints() <= 0) {
			Destroy(gameObject);
			GameObject [] gameObjects = GameObject.FindGameObjectsWithTag("Enemy");
			
			for (int i = 0; i < gameObjects.Length; i++) {
				ExplosionDirector.Create(ExplosionType.ET_Bigspark, gameObjects[i].transform.position, new Color(0.4f,0.35f,1,1) );
				MainMenu.DestroyEnemyRecurse( gameObjects[i].transform );
			}
		}
	}
}
