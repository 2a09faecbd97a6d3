/*
 * Keeps the pinball player's state (score, high score, balls left, the five-bit B-O-N-U-S letter
 * mask, the bonus multiplier and the replay gate) and shows it on HUD text meshes. PlayerInit
 * loads this state from a valid saved game or from PlayerPrefs, finds the letter transforms and
 * releases the first ball; Start schedules the rank polling and toggling. Scoring flows through
 * AddScore into AddScoreFlat, which saves the high score, refreshes global rank and HUD text, and
 * fires the extra-ball, atom-bomb and achievement thresholds. Balls are created in ReleaseBall and
 * removed in DestroyBall, which starts the game-over sequence once no balls are left in reserve.
 * Update reads keyboard input, moves the shared light to the balls' centroid and animates the rank
 * and multiplier text.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Player : MonoBehaviour
{
	public GameObject ballPrefab;

	public GameObject ballNoLightPrefab;

	public GameObject replayGraphicObject;

	public ArrowGraphic replayArrowGraphic;

	public GameObject ballRampTrailPrefab;

	public TextMesh ballCountMesh;

	public bool infiniteBalls;

	public LevelDirector levelDirector;

	public CameraDirector cameraDirector;

	public AudioClip sndBonusLetter;

	public AudioClip sndReplay;

	public AudioClip sndNudge;

	public Light globalLight;

	public FlipperPad[] flipperPads;

	public TextMesh hudScoreText;

	public TextMesh hudScoreRankText;

	public TextMesh hudHighScoreText;

	public TextMesh hudEnduranceKillsRankText;

	public BallLaunchInstructions ballLaunchInstructions;

	public bool isTilting;

	public LevelWarpDirector levelWarpDirector;

	public FirstTimeInstructions firstTimeInstructions;

	public EnhancementManager enhancement;

	public GameMenu gameMenu;

	public BonusSpiral bonusSpiral;

	public GameBulletin gameBulletin;

	public TextMesh bonusMultiplierTextMesh;

	public BallManager ballManager;

	public GameObject[] ballsInPlay;

	public int extraBallPointAmount = 15000;

	public int atomBombPointAmount = 10000;

	public BallBoosterManager ballBoosterManager;

	public HazardDirector hazardDirector;

	public Collider ballReleaseGate;

	public Collider ballReleaseGate2;

	public Collider bottomRightCollider;

	private int score;

	private int highScore;

	private float bestBossRunTime;

	private int availableBallCount = 5;

	private bool replayEnabled;

	private int bonusMask;

	private float ballLaunchForce;

	private float defaultGlobalLightRange;

	private int nudgeCount;

	private bool tiltTimerRunning;

	private Vector2 touchStart;

	private float lastHudScoreRankUpdateTime;

	private float lastHudEnduranceKillsRankUpdateTime;

	private RankAppearanceType rankAppearanceType = RankAppearanceType.CurrentRank;

	private bool haveDoneInitialRankUpdate;

	private int defaultSimpleEnemyScore = 10;

	private int enemyScoreMultiplier = 1;

	private int bonusMultiplier = 1;

	private Transform[] bonusLetters;

	/// <summary>
	/// Looks up the scene object named "Player" and returns its Player component, or null when no
	/// such object exists.
	/// </summary>
	public static Player Get()
	{
		GameObject playerObject = GameObject.Find("Player");
		if (null != playerObject)
		{
			return (Player)playerObject.GetComponent("Player");
		}
		return null;
	}

	/// <summary>
	/// Picks the PlayerPrefs key for the current game type, so each mode keeps its own best.
	/// Boss-rush keys hold a time that PlayerInit divides by 100, so they are read as hundredths of
	/// a second.
	/// </summary>
	public static string GetHighScorePrefName()
	{
		string result = null;
		GameType currentGameType = ConfigurationDirector.GetCurrentGameType();
		if (currentGameType == GameType.Endurance)
		{
			result = "EnduranceHighScore";
		}
		else if (currentGameType == GameType.BossRush)
		{
			result = "BossRunBestTime";
		}
		else if (currentGameType == GameType.BossRushHard)
		{
			result = "BossRunBravoBestTime";
		}
		else
		{
			result = "HighScore";
		}
		return result;
	}

	/// <summary>
	/// Only runs when rank display is allowed for this game type. Endurance ranks both the kill
	/// count and the score. Other types rank only the score. A rank that changed stamps the current
	/// time, which AnimateRankText uses to make that line briefly grow.
	/// </summary>
	private void UpdateGlobalRank()
	{
		GameCenterHighScore highScoreTypeFromGameType = GlobalScoreDirector.GetHighScoreTypeFromGameType(levelDirector.GetCurrentGameType());
		if (ConfigurationDirector.CanShowRankInGame(highScoreTypeFromGameType))
		{
			bool killsRankChanged = false;
			bool scoreRankChanged = false;
			if (highScoreTypeFromGameType == GameCenterHighScore.HighScoreEndurance)
			{
				if (GlobalScoreDirector.UpdateGlobalRank(GameCenterHighScore.HighScoreEnduranceKills, levelDirector.GetEnemiesDestroyed()))
				{
					killsRankChanged = true;
				}
				if (GlobalScoreDirector.UpdateGlobalRank(GameCenterHighScore.HighScoreEndurance, score))
				{
					scoreRankChanged = true;
				}
				UpdateRankDisplay(hudEnduranceKillsRankText, GameCenterHighScore.HighScoreEnduranceKills);
			}
			else if (GlobalScoreDirector.UpdateGlobalRank(highScoreTypeFromGameType, score))
			{
				scoreRankChanged = true;
			}
			UpdateRankDisplay(hudScoreRankText, highScoreTypeFromGameType);
			if (killsRankChanged)
			{
				lastHudEnduranceKillsRankUpdateTime = Time.time;
			}
			if (scoreRankChanged)
			{
				lastHudScoreRankUpdateTime = Time.time;
			}
		}
	}

	public virtual bool GetReplayEnabled()
	{
		return replayEnabled;
	}

	public virtual int GetBonusMultiplier()
	{
		return bonusMultiplier;
	}

	/// <summary>
	/// Formats the score with digit grouping through GlobalScoreDirector.Comma.
	/// </summary>
	public virtual string FormatScoreText(int score)
	{
		return GlobalScoreDirector.Comma(score).ToString();
	}

	/// <summary>
	/// Drops the fractional part, then splits into minutes and zero-padded seconds. For example,
	/// 125.7 becomes 125 seconds, which is shown as "2:05".
	/// </summary>
	public virtual string FormatTimeText(float t)
	{
		int totalSeconds = (int)t;
		int minutes = totalSeconds / 60;
		int seconds = totalSeconds % 60;
		return string.Format("{0}:{1:D2}", minutes, seconds);
	}

	/// <summary>
	/// Fills one rank line. Boss runs clear it, and so do kill ranks outside Endurance. Otherwise
	/// the line shows either the current rank or, when unranked (rank 0 or less) or in ToRank mode,
	/// the score needed to rank.
	/// </summary>
	public virtual void UpdateRankDisplay(TextMesh m, GameCenterHighScore type)
	{
		if (levelDirector.InBossRunMode() || (GameType.Endurance != levelDirector.GetCurrentGameType() && type == GameCenterHighScore.HighScoreEnduranceKills))
		{
			m.text = string.Empty;
		}
		else if (ConfigurationDirector.CanShowRankInGame(type))
		{
			int globalRank = GlobalScoreDirector.GetGlobalRank(type);
			// The target text is yellow when the player already has a rank and white when not. A
			// rank of -1 with scores on the board is treated as first place.
			if (globalRank <= 0 || RankAppearanceType.ToRank == rankAppearanceType)
			{
				if (globalRank > 0)
				{
					m.renderer.material.color = new Color(1f, 1f, 0f, 1f);
				}
				else
				{
					m.renderer.material.color = new Color(1f, 1f, 1f, 1f);
				}
				if (type == GameCenterHighScore.HighScoreEnduranceKills)
				{
					if (GlobalScoreDirector.GetScoreCount(type) > 0 && globalRank != -1)
					{
						// The kill target is one more than the next higher kill count on the
						// board.
						m.text = RuntimeServices.op_Addition("To Rank: ", (GlobalScoreDirector.GetNextHighestScoreInt(type) + 1).ToString());
					}
					else if (GlobalScoreDirector.GetScoreCount(type) > 0 && globalRank == -1)
					{
						m.text = "You are #1!";
					}
				}
				else if (levelDirector.InBossRunMode())
				{
					m.text = RuntimeServices.op_Addition("To Rank: ", GlobalScoreDirector.GetLowestRankedTime(type));
				}
				else if (GlobalScoreDirector.GetScoreCount(type) > 0 && globalRank != -1)
				{
					// The score target adds one simple enemy's worth of points. On Hard that is 10
					// × 4 = 40 above the next higher score.
					int enemyScore = defaultSimpleEnemyScore * enemyScoreMultiplier;
					m.text = RuntimeServices.op_Addition("To Rank: ", (GlobalScoreDirector.GetNextHighestScoreInt(type) + enemyScore).ToString());
				}
				else if (GlobalScoreDirector.GetScoreCount(type) > 0 && globalRank == -1)
				{
					m.text = "You are #1!";
				}
			}
			else
			{
				string rankText = RuntimeServices.op_Addition("Rank: ", globalRank.ToString());
				// The text is assigned only when it differs, so an unchanged rank does not reset
				// the mesh text every call.
				if (m.text != rankText)
				{
					m.text = rankText;
				}
			}
		}
		else
		{
			m.text = string.Empty;
		}
	}

	/// <summary>
	/// Called every five seconds from Start. It flips the HUD between the current rank and the
	/// target to reach. When ranks cannot be shown, the mode is forced back to CurrentRank.
	/// </summary>
	public virtual void OnToggleRankAppearance()
	{
		GameCenterHighScore highScoreTypeFromGameType = GlobalScoreDirector.GetHighScoreTypeFromGameType(levelDirector.GetCurrentGameType());
		if (ConfigurationDirector.CanShowRankInGame(highScoreTypeFromGameType))
		{
			if (this.rankAppearanceType == RankAppearanceType.CurrentRank)
			{
				this.rankAppearanceType = RankAppearanceType.ToRank;
			}
			else
			{
				this.rankAppearanceType = RankAppearanceType.CurrentRank;
			}
			UpdateRankDisplay(hudScoreRankText, highScoreTypeFromGameType);
			if (GameCenterHighScore.HighScoreEndurance == highScoreTypeFromGameType)
			{
				UpdateRankDisplay(hudEnduranceKillsRankText, GameCenterHighScore.HighScoreEnduranceKills);
			}
		}
		else
		{
			this.rankAppearanceType = RankAppearanceType.CurrentRank;
		}
	}

	/// <summary>
	/// In boss-run mode the score line shows elapsed play time. It shows "Free Play" instead once a
	/// warp has been recorded in PlayerPrefs since play began.
	/// </summary>
	public virtual void UpdateScoreText()
	{
		if (levelDirector.InBossRunMode())
		{
			if (PlayerPrefs.GetInt("WarpOccurredSincePlay", 0) == 0)
			{
				hudScoreText.text = FormatTimeText(levelDirector.GetTimeSinceBallsWereInPlay());
			}
			else
			{
				hudScoreText.text = "Free Play";
			}
		}
		else
		{
			hudScoreText.text = FormatScoreText(score);
		}
	}

	/// <summary>
	/// Boss runs after a warp hide the best line entirely. Otherwise the best boss-run time or the
	/// best score is shown in white.
	/// </summary>
	public virtual void UpdateHighScoreText()
	{
		if (levelDirector.InBossRunMode() && PlayerPrefs.GetInt("WarpOccurredSincePlay", 0) != 0)
		{
			hudHighScoreText.text = string.Empty;
			return;
		}
		hudHighScoreText.renderer.material.color = new Color(1f, 1f, 1f, 1f);
		if (levelDirector.InBossRunMode())
		{
			hudHighScoreText.text = FormatTimeText(bestBossRunTime);
		}
		else
		{
			hudHighScoreText.text = FormatScoreText(highScore);
		}
	}

	/// <summary>
	/// A multiplier of 1 hides the text. Larger values grow the text by 0.2 per step above 2,
	/// capped at 2. For example, 2x gives scale 1, 4x gives 1.4, and 8x would give 2.2, which is
	/// clamped to 2.
	/// </summary>
	public virtual void UpdateMultiplierText()
	{
		if (1 == bonusMultiplier)
		{
			bonusMultiplierTextMesh.text = string.Empty;
		}
		else
		{
			float scale = 1f + (bonusMultiplier - 2) * 0.2f;
			if (scale > 2f)
			{
				scale = 2f;
			}
			bonusMultiplierTextMesh.transform.localScale = new Vector3(scale, scale, scale);
			bonusMultiplierTextMesh.text = RuntimeServices.op_Addition(bonusMultiplier.ToString(), "x");
		}
	}

	public virtual int GetScore()
	{
		return score;
	}

	/// <summary>
	/// Expects score to already include addedPoints. It is true when the total crossed a multiple
	/// of pointAmount, which must be non-zero. For example, with an interval of 15000, going from
	/// 29000 to 31000 gives 29000/15000 = 1 and 31000/15000 = 2, so it is true. A large addition
	/// that crosses several multiples still reports only true.
	/// </summary>
	public virtual bool BreachedScoreInterval(int addedPoints, int pointAmount)
	{
		if ((score - addedPoints) / pointAmount != score / pointAmount)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// True only for the single addition that takes the score from below pointAmount to at or above
	/// it. For example, adding 1000 to reach 10500 crosses 10000.
	/// </summary>
	public virtual bool BreachedScoreOnce(int addedPoints, int pointAmount)
	{
		if (score - addedPoints < pointAmount && score >= pointAmount)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Adds points without applying the multiplier, and does nothing once the game is over. The
	/// order matters: the score is updated first because BreachedScoreInterval and
	/// BreachedScoreOnce read the already-increased score.
	/// </summary>
	public virtual void AddScoreFlat(int addedPoints)
	{
		if (!IsGameOver())
		{
			score += addedPoints;
			levelDirector.levelContentDirector.PlayerScore = score;
			// Boss runs are ranked by time, so their score never overwrites the saved high score.
			if (score > highScore && !levelDirector.InBossRunMode())
			{
				highScore = score;
				PlayerPrefs.SetInt(GetHighScorePrefName(), highScore);
			}
			UpdateGlobalRank();
			UpdateScoreText();
			UpdateHighScoreText();
			// Every 15000 (extraBallPointAmount) crossed sends OnExtraBall to the enhancement
			// manager, and every 10000 crossed sends OnShowAtomBombSphere.
			if (null != enhancement && BreachedScoreInterval(addedPoints, extraBallPointAmount))
			{
				enhancement.SendMessage("OnExtraBall");
			}
			if (null != enhancement && BreachedScoreInterval(addedPoints, atomBombPointAmount))
			{
				enhancement.SendMessage("OnShowAtomBombSphere");
			}
			if (BreachedScoreOnce(addedPoints, 10000))
			{
				AchievementDirector.UnlockAchievement("10K Points");
			}
			if (BreachedScoreOnce(addedPoints, 50000))
			{
				AchievementDirector.UnlockAchievement("50K Points");
			}
			if (BreachedScoreOnce(addedPoints, 100000))
			{
				AchievementDirector.UnlockAchievement("100K Points");
			}
			if (BreachedScoreOnce(addedPoints, 500000))
			{
				AchievementDirector.UnlockAchievement("500K Points");
			}
		}
	}

	/// <summary>
	/// Returns the points actually awarded so callers can display them. Points earned by an
	/// enemy-owned ball go to that enemy's Boss5Core instead of the player, without the bonus
	/// multiplier. Other points are scaled by it, so 100 at 3x adds and returns 300.
	/// </summary>
	public virtual int AddScore(Ball ballInContact, int addedPoints)
	{
		int result;
		if (null != ballInContact && ballInContact.isEnemyBall)
		{
			Boss5Core boss5Core = (Boss5Core)ballInContact.enemyOwner.GetComponent("Boss5Core");
			result = boss5Core.AddScore(addedPoints);
		}
		else
		{
			addedPoints *= bonusMultiplier;
			AddScoreFlat(addedPoints);
			result = addedPoints;
		}
		return result;
	}

	/// <summary>
	/// Adds the current score to itself through AddScoreFlat. The result counts toward interval and
	/// achievement thresholds, but the bonus multiplier is not applied.
	/// </summary>
	public virtual void DoubleScoreFlat()
	{
		AddScoreFlat(score);
	}

	public virtual int GetEnemyScoreMultiplier()
	{
		return enemyScoreMultiplier;
	}

	/// <summary>
	/// Scores first, so the floating text shows the amount after the multiplier or boss
	/// redirection. It then flashes the object named "Background" with the given intensity.
	/// </summary>
	public virtual void AddScoreAnimated(Ball ballInContact, int pointValue, Vector3 pos, Color c, float backIntensity)
	{
		pointValue = AddScore(ballInContact, pointValue);
		EarnedPointsTextDirector.DisplayEarnedPoints(pos, new Vector3(1.5f, 1.5f, 1f), pointValue, Color.Lerp(c, Color.white, 0.5f), true);
		GameObject backgroundObject = GameObject.Find("Background");
		Background background = (Background)backgroundObject.GetComponent("Background");
		background.Flash(backIntensity);
	}

	/// <summary>
	/// Updates the ball counter only if a mesh is assigned.
	/// </summary>
	public virtual void GiveExtraBall()
	{
		availableBallCount++;
		if (null != ballCountMesh)
		{
			ballCountMesh.text = availableBallCount.ToString();
		}
	}

	/// <summary>
	/// Schedules ReleaseBallDelayedTimer after 1.5 seconds. That callback cancels its own invoke
	/// before releasing, so one ball is released per scheduling.
	/// </summary>
	private void ReleaseBallDelayed()
	{
		InvokeRepeating("ReleaseBallDelayedTimer", 1.5f, 0f);
	}

	public virtual void ReleaseBallDelayedTimer()
	{
		CancelInvoke("ReleaseBallDelayedTimer");
		ReleaseBall();
	}

	/// <summary>
	/// Shows the launch hint only on level 1, with exactly one ball on the table that is still
	/// waiting to be launched.
	/// </summary>
	public virtual void ShowBallLaunchInstructions()
	{
		if (ballManager.BallCount == 1 && levelDirector.currentLevel == 1)
		{
			Ball ball = (Ball)ballManager.BallsInPlay[0].GetComponent("Ball");
			if (ball.IsReadyToLaunch())
			{
				MeshDirector.ShowMeshRecurse(ballLaunchInstructions.transform, true, true);
				ballLaunchInstructions.ResetAppearance();
			}
		}
	}

	/// <summary>
	/// Refuses to spawn, returning null, once the reserve is below zero or while tilting. Otherwise
	/// it spends one reserve ball unless infiniteBalls is set, spawns the lit or unlit prefab at a
	/// fixed position, and returns its Ball component.
	/// </summary>
	public virtual Ball ReleaseBall()
	{
		Ball result;
		if (availableBallCount < 0 || isTilting)
		{
			result = null;
		}
		else
		{
			// Hides any launch hint left from a previous ball and cancels its pending delayed
			// display.
			CancelInvoke("ShowBallLaunchInstructions");
			MeshDirector.ShowMeshRecurse(ballLaunchInstructions.transform, false, false);
			if (!infiniteBalls)
			{
				availableBallCount--;
			}
			ballCountMesh.text = availableBallCount.ToString();
			GameObject ballObject = null;
			if (ConfigurationDirector.GetMultiLightAllowed())
			{
				ballObject = (GameObject)UnityEngine.Object.Instantiate(ballPrefab, new Vector3(62.70164f, -45.26075f, 0f), Quaternion.identity);
				ballObject.transform.localScale = ballPrefab.transform.localScale;
			}
			else
			{
				ballObject = (GameObject)UnityEngine.Object.Instantiate(ballNoLightPrefab, new Vector3(62.70164f, -45.26075f, 0f), Quaternion.identity);
				ballObject.transform.localScale = ballNoLightPrefab.transform.localScale;
			}
			ballObject.name = "Ball";
			// The new ball is set to pass through both release gates and the bottom-right
			// collider, which the playfield's own collision would otherwise block.
			Physics.IgnoreCollision(ballReleaseGate, ballObject.collider, true);
			Physics.IgnoreCollision(ballReleaseGate2, ballObject.collider, true);
			Physics.IgnoreCollision(bottomRightCollider, ballObject.collider, true);
			// The ball array is refreshed before the flippers are notified, so their OnBallRelease
			// handlers see the new ball.
			ballsInPlay = ballManager.UpdateBallArray();
			int i = 0;
			int length = flipperPads.Length;
			while (i < length)
			{
				flipperPads[i].SendMessage("OnBallRelease");
				i++;
			}
			if (levelDirector.currentLevel == 1)
			{
				// On level 1, the first ever release shows the launch hint at once and records
				// that it was seen. Later releases show it after 8 seconds, if the ball is still
				// waiting by then.
				if (PlayerPrefs.GetInt("HasSeenBallLaunchInstructions") == 0)
				{
					PlayerPrefs.SetInt("HasSeenBallLaunchInstructions", 1);
					ShowBallLaunchInstructions();
				}
				else
				{
					InvokeRepeating("ShowBallLaunchInstructions", 8f, 0f);
				}
			}
			else
			{
				ballLaunchInstructions.enabled = false;
			}
			result = (Ball)ballObject.GetComponent("Ball");
		}
		return result;
	}

	/// <summary>
	/// When this is the only ball and the unlimited-balls cheat is off, a reserve ball is refunded
	/// first. This offsets the decrement DestroyBall makes for the last ball, so a stuck ball costs
	/// nothing.
	/// </summary>
	public virtual void ReplayStuckBall(Ball ball)
	{
		if (!CheatDirector.UnlimitedBallsEnabled() && 1 == ballManager.BallCount)
		{
			availableBallCount++;
		}
		SFXDirector.Play(sndNudge, ball.transform.position, 1f);
		ExplosionDirector.Create(ExplosionType.ReplayStuckBallExplosion, ball.transform.position, new Color(1f, 1f, 1f, 1f));
		DestroyBall(ball);
	}

	/// <summary>
	/// Uses up the replay. The ball is moved to the replay graphic (keeping z at 0) and pushed
	/// upward by PinballPhysics.ReplayReleaseStrength, with a random sideways force of 10 to 40 in
	/// either direction.
	/// </summary>
	public virtual void InvokeReplay(Ball ball)
	{
		SFXDirector.Play(sndReplay, transform.position * 0.02f, 1f);
		float sidewaysForce = 10f + UnityEngine.Random.value * 30f;
		if (UnityEngine.Random.value < 0.5f)
		{
			sidewaysForce = -sidewaysForce;
		}
		DisableReplay();
		ball.transform.position = new Vector3(replayGraphicObject.transform.position.x, replayGraphicObject.transform.position.y, 0f);
		ball.rigidbody.AddForce(sidewaysForce, PinballPhysics.ReplayReleaseStrength, 0f);
		ball.SpawnRampTrail(ballRampTrailPrefab);
	}

	/// <summary>
	/// Removes the ball and refreshes the ball array. If no balls remain, it takes one from the
	/// reserve (unless the cheat is on), then either starts game over when the reserve is below
	/// zero or schedules the next release. Losing the last ball also resets the multiplier to 1.
	/// </summary>
	public virtual bool DestroyBall(Ball ball)
	{
		ball.DoDestroy();
		ballsInPlay = ballManager.UpdateBallArray();
		if (ballManager.BallCount == 0)
		{
			if (!CheatDirector.UnlimitedBallsEnabled())
			{
				availableBallCount--;
			}
			if (availableBallCount < 0)
			{
				levelDirector.BeginGameOverSequence();
			}
			else
			{
				ReleaseBallDelayed();
			}
			bonusMultiplier = 1;
			UpdateMultiplierText();
		}
		levelDirector.OnBallDestroyed();
		// Counts every destroyed ball in PlayerPrefs, not only the last one.
		PlayerPrefs.SetInt("BallsLostInLevel", PlayerPrefs.GetInt("BallsLostInLevel", 0) + 1);
		return true;
	}

	public virtual int GetAvailableBallCount()
	{
		return availableBallCount;
	}

	/// <summary>
	/// Cancels any pending timeout first, so a timed replay turned on again becomes untimed. The
	/// arrow and the effect 12 units below it appear only on the change from off to on.
	/// </summary>
	public virtual void EnableReplay()
	{
		CancelInvoke("OnCancelReplay");
		if (!replayEnabled)
		{
			replayArrowGraphic.ShowGraphic(true);
			replayEnabled = true;
			Vector3 position = replayArrowGraphic.transform.position;
			position.y -= 12f;
			ExplosionDirector.Create(ExplosionType.ReplayGateExplosion, position, new Color(0.5f, 0.5f, 1f, 1f));
		}
	}

	/// <summary>
	/// Unlike EnableReplay, this always plays the gate effect, even if replay was already off.
	/// </summary>
	public virtual void DisableReplay()
	{
		CancelInvoke("OnCancelReplay");
		replayArrowGraphic.ShowGraphic(false);
		replayEnabled = false;
		Vector3 position = replayArrowGraphic.transform.position;
		position.y -= 12f;
		ExplosionDirector.Create(ExplosionType.ReplayGateExplosion, position, new Color(0.5f, 0.5f, 1f, 1f));
	}

	/// <summary>
	/// Does nothing when replay is already on, so an existing replay never gains a timeout.
	/// Otherwise replay is enabled, and OnCancelReplay turns it off after timeLimit seconds.
	/// </summary>
	public virtual void EnableTimedReplay(float timeLimit)
	{
		if (!replayEnabled)
		{
			EnableReplay();
			InvokeRepeating("OnCancelReplay", timeLimit, 0f);
		}
	}

	public virtual void OnCancelReplay()
	{
		DisableReplay();
	}

	public virtual bool IsReplayEnabled()
	{
		return replayEnabled;
	}

	public virtual int GetBonusMask()
	{
		return bonusMask;
	}

	/// <summary>
	/// Bits 0 to 4 stand for B, O, N, U and S. A full mask of 31 awards 1000 times the old
	/// multiplier, raises the multiplier by one and clears the letters. For example, at 2x the
	/// award is 2000 and the multiplier becomes 3x. The mask therefore never stays at 31.
	/// </summary>
	public virtual void SetBonusMask(int mask)
	{
		bonusMask = mask;
		if (31 == bonusMask)
		{
			int bonusPoints = 1000;
			int previousMultiplier = bonusMultiplier;
			bonusMultiplier = previousMultiplier + 1;
			int addedPoints = bonusPoints * previousMultiplier;
			AddScoreFlat(addedPoints);
			bonusMask = 0;
			gameBulletin.SetText(RuntimeServices.op_Addition("BONUS\n+", GlobalScoreDirector.Comma(addedPoints)), 2f);
			UpdateMultiplierText();
		}
		// bonusLetters holds the five 3D letters at indices 0 to 4, the slots at 5 to 9 and the 2D
		// letters at 10 to 14. PlayerInit must fill it before this runs. Each letter's three
		// visuals are lit when its bit is set.
		for (int i = 0; i < 5; i++)
		{
			PlayfieldOverlayColorManager letterColorManager = (PlayfieldOverlayColorManager)bonusLetters[i].GetComponent(typeof(PlayfieldOverlayColorManager));
			PlayfieldOverlayColorManager slotColorManager = (PlayfieldOverlayColorManager)bonusLetters[i + 5].GetComponent(typeof(PlayfieldOverlayColorManager));
			PlayfieldOverlayColorManager letter2DColorManager = (PlayfieldOverlayColorManager)bonusLetters[i + 10].GetComponent(typeof(PlayfieldOverlayColorManager));
			if ((bonusMask & (1 << (i & 0x1F))) != 0)
			{
				letterColorManager.SetUseActivatedColor(true);
				letter2DColorManager.SetUseActivatedColor(true);
				slotColorManager.SetUseActivatedColor(true);
				continue;
			}
			letterColorManager.SetUseActivatedColor(false);
			letter2DColorManager.SetUseActivatedColor(false);
			slotColorManager.SetUseActivatedColor(false);
		}
	}

	public virtual void On5xMultiplier()
	{
		if (bonusMultiplier < 5)
		{
			bonusMultiplier = 5;
		}
		UpdateMultiplierText();
	}

	/// <summary>
	/// Maps B, O, N, U and S to bits 1, 2, 4, 8 and 16. A null or any other letter returns false.
	/// </summary>
	public virtual bool HasBonusLetter(string letter)
	{
		bool result = false;
		if (letter != null)
		{
			if (!(letter == "B"))
			{
				if (!(letter == "O"))
				{
					if (!(letter == "N"))
					{
						if (!(letter == "U"))
						{
							if (letter == "S")
							{
								result = (bonusMask & 0x10) != 0;
							}
						}
						else
						{
							result = (bonusMask & 8) != 0;
						}
					}
					else
					{
						result = (bonusMask & 4) != 0;
					}
				}
				else
				{
					result = (bonusMask & 2) != 0;
				}
			}
			else
			{
				result = (bonusMask & 1) != 0;
			}
		}
		return result;
	}

	/// <summary>
	/// Sets the letter's bit through SetBonusMask, which may complete the word. The sound plays
	/// even for null or unknown letters.
	/// </summary>
	public virtual void GiveBonusLetter(string letter)
	{
		if (letter != null)
		{
			if (letter == "B")
			{
				SetBonusMask(bonusMask | 1);
			}
			else if (letter == "O")
			{
				SetBonusMask(bonusMask | 2);
			}
			else if (letter == "N")
			{
				SetBonusMask(bonusMask | 4);
			}
			else if (letter == "U")
			{
				SetBonusMask(bonusMask | 8);
			}
			else if (letter == "S")
			{
				SetBonusMask(bonusMask | 0x10);
			}
		}
		SFXDirector.Play(sndBonusLetter, transform.position * 0.02f, 1f);
	}

	/// <summary>
	/// Rotates the five letter bits by one place. A positive direction moves each letter to the
	/// next bit, with S wrapping to B. For example, 18 (O and S) becomes 36, the overflow sets bit
	/// 0 to give 37, and masking to five bits leaves 5 (B and N).
	/// </summary>
	public virtual void ShiftBonusLetters(int dir)
	{
		if (bonusMask > 0)
		{
			int mask = default(int);
			if (dir > 0)
			{
				mask = bonusMask << 1;
				if ((mask & 0x20) != 0)
				{
					mask |= 1;
				}
				mask &= 0x1F;
			}
			else
			{
				// For the other direction, B is copied into bit 5 before shifting right, so it
				// wraps to S. For example, 5 becomes 37, then 18. Rotation keeps the number of lit
				// letters, so it cannot complete the word.
				if ((bonusMask & 1) != 0)
				{
					bonusMask |= 32;
				}
				mask = bonusMask >> 1;
			}
			SetBonusMask(mask);
		}
		// The slot letters are notified even when the mask is empty.
		for (int i = 5; i < 10; i++)
		{
			BonusLetter bonusLetter = (BonusLetter)bonusLetters[i].GetComponent("BonusLetter");
			bonusLetter.OnBonusLettersShifted();
		}
	}

	/// <summary>
	/// Must run before scoring or letters are used, since it builds bonusLetters and sets the
	/// starting state. A valid saved game supplies score, letters, switches, enhancement level,
	/// loop count and balls. Otherwise PlayerPrefs and configuration supply them.
	/// </summary>
	public virtual void PlayerInit()
	{
		bool isBossStage = null != GameObject.Find("BossStageDirector");
		if (SaveGameDirector.IsSavedGameValid())
		{
			score = SaveGameDirector.GetScore();
		}
		else
		{
			score = 0;
		}
		if (levelDirector.InBossRunMode())
		{
			bestBossRunTime = PlayerPrefs.GetInt(GetHighScorePrefName()) / 100f;
		}
		else
		{
			highScore = PlayerPrefs.GetInt(GetHighScorePrefName());
		}
		UpdateScoreText();
		UpdateHighScoreText();
		UpdateMultiplierText();
		defaultGlobalLightRange = globalLight.range;
		GameObject letterGroup = GameObject.Find("BonusLetters");
		bonusLetters = new Transform[15];
		bonusLetters[0] = letterGroup.transform.Find("B");
		bonusLetters[1] = letterGroup.transform.Find("O");
		bonusLetters[2] = letterGroup.transform.Find("N");
		bonusLetters[3] = letterGroup.transform.Find("U");
		bonusLetters[4] = letterGroup.transform.Find("S");
		letterGroup = GameObject.Find("BonusSlots");
		bonusLetters[5] = letterGroup.transform.Find("B");
		bonusLetters[6] = letterGroup.transform.Find("O");
		bonusLetters[7] = letterGroup.transform.Find("N");
		bonusLetters[8] = letterGroup.transform.Find("U");
		bonusLetters[9] = letterGroup.transform.Find("S");
		letterGroup = GameObject.Find("BonusLetters2D");
		bonusLetters[10] = letterGroup.transform.Find("B");
		bonusLetters[11] = letterGroup.transform.Find("O");
		bonusLetters[12] = letterGroup.transform.Find("N");
		bonusLetters[13] = letterGroup.transform.Find("U");
		bonusLetters[14] = letterGroup.transform.Find("S");
		UpdateScoreText();
		UpdateHighScoreText();
		GlobalScoreDirector.ResetAllGlobalRanks();
		hudScoreRankText.text = string.Empty;
		hudEnduranceKillsRankText.text = string.Empty;
		defaultSimpleEnemyScore = 10;
		// Enemy points scale with difficulty: Medium gives 2, Hard gives 4, and any other value
		// gives 1. UpdateRankDisplay uses this in its score target.
		MenuItemGameDifficulty menuItemGameDifficulty = (MenuItemGameDifficulty)PlayerPrefs.GetInt("Difficulty", 1);
		if (MenuItemGameDifficulty.Medium == menuItemGameDifficulty)
		{
			enemyScoreMultiplier = 2;
		}
		else if (MenuItemGameDifficulty.Hard == menuItemGameDifficulty)
		{
			enemyScoreMultiplier = 4;
		}
		else
		{
			enemyScoreMultiplier = 1;
		}
		// The replay gate is never restored on a boss stage.
		if (!isBossStage)
		{
			if (SaveGameDirector.IsSavedGameValid() && SaveGameDirector.GetReplayEnabled())
			{
				EnableReplay();
			}
			else if (PlayerPrefs.GetInt("HasReplayEnabled", 0) > 0)
			{
				EnableReplay();
			}
		}
		if (SaveGameDirector.IsSavedGameValid())
		{
			SetBonusMask(SaveGameDirector.GetBonusMask());
			hazardDirector.SwitchesMask = SaveGameDirector.GetSwitchMask();
			enhancement.EnhancementLevel = SaveGameDirector.GetEnhancementLevel();
			ballBoosterManager.LoopCount = SaveGameDirector.GetLoopCount();
		}
		else
		{
			SetBonusMask(PlayerPrefs.GetInt("BonusMask", 0));
		}
		// Endurance starts with a reserve of 0, so ReleaseBall can still launch one ball.
		// Otherwise a stored count, or the configured start, is used, plus one in an unset game
		// type when the extra-ball reward applies.
		if (GameType.Endurance == levelDirector.GetCurrentGameType())
		{
			availableBallCount = 0;
		}
		else if (SaveGameDirector.IsSavedGameValid())
		{
			availableBallCount = SaveGameDirector.GetBallsRemaining();
		}
		else
		{
			availableBallCount = PlayerPrefs.GetInt("AvailableBallCount", ConfigurationDirector.GetStartingBallCount());
			if (GameType.None == ConfigurationDirector.GetCurrentGameType() && AchievementDirector.GetStartWithExtraBall())
			{
				availableBallCount++;
			}
		}
		// Boss stages cap the first ball's strength at 0. Other stages use the stored maximum
		// strength.
		float maxStrengthLimit = (!isBossStage) ? PlayerPrefs.GetInt("MaxBallStrength", 0) : 0f;
		Ball ball = ReleaseBall();
		if (null != ball)
		{
			ball.SetStrengthLimit(maxStrengthLimit);
			levelDirector.OnBallPowerChanged();
		}
	}

	/// <summary>
	/// In the editor, scores are downloaded at once. Rank appearance toggles every 5 seconds, and
	/// the initial rank poll runs every 2 seconds until it cancels itself. Boss runs refresh the
	/// timer text every second.
	/// </summary>
	public virtual void Start()
	{
		if (Application.isEditor)
		{
			GlobalScoreDirector.DownloadScores();
		}
		InvokeRepeating("OnToggleRankAppearance", 5f, 5f);
		InvokeRepeating("OnDoInitialRankUpdate", 0f, 2f);
		if (levelDirector.InBossRunMode())
		{
			InvokeRepeating("UpdateScoreText", 0.1f, 1f);
		}
	}

	public virtual void Update()
	{
		if (!isTilting && !ConfigurationDirector.IsMobile())
		{
			HandleUserKeyboardInput();
		}
		// When only one light is allowed, it follows the average ball position, 10 units nearer
		// the camera on z. Its range grows back by 30% of the default range per second, so from
		// 100 it rises 30 per second. With no balls, the range drops to 0.
		if (!ConfigurationDirector.GetMultiLightAllowed())
		{
			Vector3 vector = new Vector3(0f, 0f, 0f);
			int ballCount = ballManager.BallCount;
			if (ballCount > 0)
			{
				if (globalLight.range < defaultGlobalLightRange)
				{
					globalLight.range += Time.deltaTime * defaultGlobalLightRange * 0.3f;
				}
				GameObject[] balls = ballManager.BallsInPlay;
				int i = 0;
				int length = balls.Length;
				while (i < length)
				{
					vector += balls[i].transform.position;
					i++;
				}
				vector /= ballCount;
			}
			else
			{
				globalLight.range = 0f;
			}
			globalLight.transform.position = vector + new Vector3(0f, 0f, -10f);
		}
		AnimateRankText(hudScoreRankText, lastHudScoreRankUpdateTime, 0.8f);
		AnimateRankText(hudEnduranceKillsRankText, lastHudEnduranceKillsRankUpdateTime, 0.6f);
		// The multiplier text cycles between blue and pale blue once per π seconds.
		if (bonusMultiplier > 1 && bonusMultiplierTextMesh.renderer.enabled)
		{
			Color a = new Color(0.3f, 0.43f, 1f);
			Color b = new Color(0.9f, 0.9f, 1f);
			bonusMultiplierTextMesh.renderer.material.color = Color.Lerp(a, b, 0.5f + Mathf.Sin(Time.time * 2f) * 0.5f);
		}
	}

	/// <summary>
	/// Polled until done. It stops at once when ranks are switched off or the score service is
	/// disabled. It starts a download when the service is only initialized, and stops on either
	/// finished download state. Only the DownloadedScores state also computes the rank.
	/// </summary>
	public virtual void OnDoInitialRankUpdate()
	{
		if (!haveDoneInitialRankUpdate)
		{
			if (PlayerPrefs.GetInt("CanShowRankInGame", 1) == 0 || !GlobalScoreDirector.IsEnabled)
			{
				haveDoneInitialRankUpdate = true;
				CancelInvoke("OnDoInitialRankUpdate");
			}
			else if (GameCenterStatus.Initialized == GlobalScoreDirector.DownloadStatus)
			{
				GlobalScoreDirector.DownloadScores();
			}
			else if (GameCenterStatus.Downloaded == GlobalScoreDirector.DownloadStatus)
			{
				haveDoneInitialRankUpdate = true;
				CancelInvoke("OnDoInitialRankUpdate");
			}
			else if (GameCenterStatus.DownloadedScores == GlobalScoreDirector.DownloadStatus)
			{
				haveDoneInitialRankUpdate = true;
				CancelInvoke("OnDoInitialRankUpdate");
				UpdateGlobalRank();
			}
		}
	}

	/// <summary>
	/// Pulses the alpha between 0.5 and 1 around yellow. For 0.4 seconds after a rank change, the
	/// scale starts 0.4 above minScale and shrinks back linearly. For example, with minScale 0.8,
	/// 0.1 seconds after the change gives 1.1. A time of 0 means no change yet.
	/// </summary>
	private void AnimateRankText(TextMesh m, float t, float minScale)
	{
		m.renderer.material.color = new Color(1f, 1f, 0f, 0.75f + 0.25f * Mathf.Sin(Time.time * 3f));
		if (t > 0f && Time.time < t + 0.4f)
		{
			float scale = minScale + 0.4f * (1f - (Time.time - t) / 0.4f);
			m.transform.localScale = new Vector3(scale, scale, 1f);
		}
		else
		{
			m.transform.localScale = new Vector3(minScale, minScale, 1f);
		}
	}

	/// <summary>
	/// Runs only when not tilting and not on mobile. The flipper buttons rotate the bonus letters.
	/// The editor-only keys raise ball strength, destroy the final boss head or all centipede
	/// segments, end the game, add 1000 points or raise the multiplier.
	/// </summary>
	private void HandleUserKeyboardInput()
	{
		if (Input.GetButtonDown("Left Flipper"))
		{
			ShiftBonusLetters(-1);
		}
		if (Input.GetButtonDown("Right Flipper"))
		{
			ShiftBonusLetters(1);
		}
		if (Application.isEditor)
		{
			if (Input.GetKeyDown("."))
			{
				ballsInPlay = ballManager.UpdateBallArray();
				GameObject[] balls = ballManager.BallsInPlay;
				foreach (GameObject ballObject in balls)
				{
					Ball ball = (Ball)ballObject.GetComponent("Ball");
					ball.SetStrengthLimit(ball.GetStrengthLimit() + 0.5f);
					levelDirector.OnBallPowerChanged();
				}
			}
			if (Input.GetKeyDown("b"))
			{
				GameObject[] centipedeSegments = null;
				GameObject enemyObject = GameObject.Find("EnemyFinalBossHead");
				if (null != enemyObject)
				{
					EnemyTrickFinalCentipedeHead enemyTrickFinalCentipedeHead = (EnemyTrickFinalCentipedeHead)enemyObject.GetComponent("EnemyTrickFinalCentipedeHead");
					enemyTrickFinalCentipedeHead.AutoDestruct();
				}
				else
				{
					centipedeSegments = GameObject.FindGameObjectsWithTag("EnemyCentipede");
					if (centipedeSegments != null && centipedeSegments.Length > 0)
					{
						IEnumerator enumerator = centipedeSegments.GetEnumerator();
						while (enumerator.MoveNext())
						{
							object current = enumerator.Current;
							if (!(current is GameObject))
							{
								current = RuntimeServices.Coerce(current, typeof(GameObject));
							}
							enemyObject = (GameObject)current;
							Debug.Log(RuntimeServices.op_Addition("Destroying ", enemyObject.name));
							MainMenu.DestroyEnemyRecurse(enemyObject.transform);
						}
					}
				}
			}
			if (Input.GetKeyDown("x"))
			{
				levelDirector.BeginGameOverSequence();
			}
			if (Input.GetKeyDown("s"))
			{
				AddScoreFlat(1000);
			}
			if (Input.GetKeyDown("m"))
			{
				bonusMultiplier++;
				UpdateMultiplierText();
			}
		}
		if (!ConfigurationDirector.IsMobile() && Input.GetButtonDown("Shake"))
		{
			NudgePlayfield();
		}
	}

	/// <summary>
	/// Changes only the stored count. The HUD counter is not refreshed here.
	/// </summary>
	public virtual void SetAvailableBallCount(int n)
	{
		availableBallCount = n;
	}

	/// <summary>
	/// Pushes each launched ball left of x = 54 sideways by 40 to 120 in a random direction. The
	/// camera shakes only if a ball moved.
	/// </summary>
	public virtual void NudgePlayfield()
	{
		bool nudgedAnyBall = false;
		GameObject[] balls = ballManager.BallsInPlay;
		foreach (GameObject ballObject in balls)
		{
			Ball ball = (Ball)ballObject.GetComponent("Ball");
			if (!ball.IsReadyToLaunch() && !(ballObject.transform.position.x >= 54f))
			{
				float sidewaysForce = 40f + UnityEngine.Random.value * 80f;
				if (UnityEngine.Random.value > 0.5f)
				{
					sidewaysForce = -sidewaysForce;
				}
				ballObject.rigidbody.AddForceAtPosition(new Vector3(sidewaysForce, 0f, 0f), ballObject.transform.position);
				nudgedAnyBall = true;
			}
		}
		if (nudgedAnyBall)
		{
			Debug.Log("Shaking camera!");
			SFXDirector.Play(sndNudge, new Vector3(0f, 0f, 0f), 1f);
			cameraDirector.Shake();
		}
		// Unless unlimited tilt is unlocked, the third nudge before the 5-second timer resets the
		// count causes a tilt. The timer starts at the first nudge in a window. For example,
		// nudges at 0, 2 and 4 seconds tilt, but nudges at 0 and 6 seconds do not, because the
		// count resets at 5.
		if (!AchievementDirector.IsUnlimitedTiltEnabled())
		{
			if (++nudgeCount >= 3)
			{
				Tilt();
			}
			else if (!tiltTimerRunning)
			{
				tiltTimerRunning = true;
				InvokeRepeating("TiltTimer", 5f, 0f);
			}
		}
	}

	/// <summary>
	/// Ends the nudge window. It cancels its own invoke so it acts once per start.
	/// </summary>
	public virtual void TiltTimer()
	{
		CancelInvoke("TiltTimer");
		tiltTimerRunning = false;
		nudgeCount = 0;
	}

	/// <summary>
	/// Setting the reserve to -1 stops ReleaseBall and routes DestroyBall to game over. The loop
	/// always removes the first ball and relies on DestroyBall lowering BallCount to finish.
	/// </summary>
	public virtual void Tilt()
	{
		Debug.Log("Tilt!");
		isTilting = true;
		availableBallCount = -1;
		DisableReplay();
		while (ballManager.BallCount > 0)
		{
			GameObject ballObject = ballManager.BallsInPlay[0];
			ExplosionDirector.Create(ExplosionType.ReplayStuckBallExplosion, ballObject.transform.position, new Color(1f, 1f, 1f, 1f));
			DestroyBall((Ball)ballObject.GetComponent("Ball"));
		}
		levelDirector.BeginGameOverSequence();
	}

	/// <summary>
	/// Enables the first-time instructions only on the first completed launch, recorded in
	/// PlayerPrefs.
	/// </summary>
	public virtual void OnBallLaunchComplete()
	{
		int showTapInstructions = PlayerPrefs.GetInt("ShowTapInstructions");
		if (0 == showTapInstructions)
		{
			PlayerPrefs.SetInt("ShowTapInstructions", 1);
			firstTimeInstructions.enabled = true;
		}
	}

	public virtual bool IsGameOver()
	{
		return levelDirector.isGameOver;
	}
}
