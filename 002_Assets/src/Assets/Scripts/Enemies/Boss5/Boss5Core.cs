/*
 * Runs a score race against an enemy ball that Start launches. The player wins on gaining
 * maxPoints × bonus multiplier over their score at start. The boss wins when its own score, fed
 * through AddScore, reaches maxPoints. UpdateScores checks both every 0.5 s, while Update fades
 * the two text labels in over about one second.
 */
using UnityEngine;

[System.Serializable]
public class Boss5Core : MonoBehaviour {
	public GameObject ballPrefab;

	public TextMesh titleText;
	public TextMesh statsText;

	public AudioClip sndBallDestroy;

	public GameObject ballExplosionPrefab;

	public int maxPoints = 1000;
	public EnemyHitpoints hitpoints;

	private float alphaFade;	// 0 = invisible, 1.0 = visible

	private float playerStartingScore;
	private float score;
	private GameObject spawnedBall;
	
	private Player player;
	private LevelDirector levelDirector;

public void Start() 
{
	levelDirector = LevelDirector.Get();
	player = Player.Get();
	
	playerStartingScore = player.GetScore();

	// Launch a ball
	spawnedBall = (GameObject)Instantiate(ballPrefab, transform.position, Quaternion.identity);
	var ballScript = spawnedBall.GetComponent("Ball") as Ball;
	ballScript.ConvertToEnemyBall(gameObject);

	// With maxPoints 1000 and a bonus multiplier of 2, the title reads "Race to 2000".
	titleText.text = "Race to " + maxPoints * player.GetBonusMultiplier();
	titleText.renderer.material.color = new Color(1.0f, 0.3f, 0.3f, 0.0f);
	statsText.renderer.material.color = new Color(1.0f, 0.3f, 0.3f, 0.0f);
	
	InvokeRepeating("UpdateScores", 0.5f, 0.5f);
}

public void Update()
{
	// Alpha rises by deltaTime each frame and is clamped to 1, after which this block stops
	// running.
	if(alphaFade < 1.0f)
	{
		alphaFade += Time.deltaTime;
		if(alphaFade > 1.0f)
			alphaFade = 1.0f;

		var titleColor = titleText.renderer.material.color;
		titleColor.a = alphaFade;
		titleText.renderer.material.color = titleColor;

		var statsColor = statsText.renderer.material.color;
		statsColor.a = alphaFade;
		statsText.renderer.material.color = statsColor;
	}
	
	// Editor-only keys: "/" gives the player maxPoints, and "\" gives the boss maxPoints.
	if(Application.isEditor)
	{
		if(Input.GetKeyDown("/"))
			player.AddScoreFlat(maxPoints);
		else if(Input.GetKeyDown("\\"))
			score += maxPoints;
	}
}

public int AddScore(int addedPoints)
{
	score += addedPoints;
	return addedPoints;
}

public void UpdateScores()
{
	// Only points gained since Start count toward the player's target.
	if(player.GetScore() - playerStartingScore >= maxPoints * player.GetBonusMultiplier())
	{
		// Player Wins!
		SFXDirector.Play(sndBallDestroy, spawnedBall.transform.position * 0.02f, 1);
		Instantiate(ballExplosionPrefab, spawnedBall.transform.position, Quaternion.identity);
		// Stops the polling so the win is handled only once.
		CancelInvoke();
		Destroy(spawnedBall);
		spawnedBall = null;
		
		hitpoints.SetHitpoints(0);
		levelDirector.OnBossHealthChanged();
	
		DestroyBoss();
	}
	else if(score >= maxPoints)
	{
		if(levelDirector.InBossRunMode())
		{
			foreach(GameObject ball in player.ballsInPlay)
				levelDirector.DestroyBall(ball.GetComponent("Ball") as Ball);
			
			titleText.text = "Boss Wins!";
			statsText.text = "";
			CancelInvoke();
			player.SetAvailableBallCount(0);
			
			levelDirector.BeginGameOverSequence();				
		}
		else
			levelDirector.OnBossHealthChanged();
	}
	else
		statsText.text = "You: " + (player.GetScore() - playerStartingScore) + "  Boss: " + score.ToString();
}

private void DestroyBoss()
{
	if(null != spawnedBall)
		Destroy(spawnedBall);
	
	Destroy(gameObject);
}
}
