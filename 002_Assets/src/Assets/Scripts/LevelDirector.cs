using UnityEngine;
using System;

[Serializable]
public class LevelDirector : MonoBehaviour
{
    public int currentLevel = 1;
    public GameObject[] levelContents;
    public GameObject[] litelevelContents;
    public GameObject[] bossRunLevelContents;
    public GameObject activeLevelContent;

    public bool canAdvanceLevels = true;

    public ProgressBar powerProgressBar;
    public ProgressBar loopProgressBar;
    public ProgressBar levelProgressBar;

    public Transform hudTransform;

    public Transform leftFlipper;
    public Transform rightFlipper;

    public TextMesh levelText;

    public AudioClip sndWarpExit;

    public AudioClip sndGameOver;

    // Sort of points to the active level contents script
    [HideInInspector]
    public LevelContentDirector levelContentDirector;

    [NonSerialized]
    BossStageDirector bossStageDirector;

    // The script in the Configuration game object
    public ConfigurationDirector configurationDirector;

    public Player player;

    public EnhancementManager enhancement;

    public BallBoosterManager ballBoosterManager;

    public DynamicPlayfieldObjects dynamicPlayfieldObjects;

    public HazardDirector hazardDirector;

    public MiniBossChallengeDirector miniBossChallengeDirector;

    // Controls whether to instantiate the level content in Start()
    public bool instantiateLevelContent = true;

    public GameBulletin gameBulletin;

    public GameObject topFrame;

    public HUD hud;

    public AudioClip sndBallDestroy;

    public ParticleEmitter ballExplosion;

    public ArrowGraphic[] loopArrows;

    // The multiplier mesh for the right-hand menu item
    public Renderer bonusMultiplierRenderer;

    public BallManager ballManager;

    public PhysicMaterial bouncyMaterial;

    public PhysicMaterial icyMaterial;

    UnityScript.Lang.Array detonationNotificationSinkArray =
        new UnityScript.Lang.Array();

    GameType gameType;

    MusicDirector musicDirector;

    public bool isGameOver = false;

    public float timeGameEnded = -1;

    float timeFirstBallLaunched = -1;

    // Every fifth level is a planetary boss level
    public const int PLANETARY_BOSS_INTERVAL = 5;

    [NonSerialized]
    static UnityEngine.Object levelDirectorInstance = null;

    int lastScreenWidth;

    int lastScreenHeight;

    public static LevelDirector Get()
    {
        // Find the level director in the scene
        if (null == levelDirectorInstance)
        {
            GameObject go = GameObject.Find("LevelDirector");
            if (null == go) return null;
            levelDirectorInstance = go.GetComponent("LevelDirector");
        }

        // The cache is typed as UnityEngine.Object, so its null check also treats a destroyed
        // director as missing and triggers a fresh lookup. Returns null while no object named
        // "LevelDirector" exists; that miss is not cached.
        return (LevelDirector)(levelDirectorInstance);
    }

    public virtual int GetEnemiesDestroyed()
    {
        return levelContentDirector.EnemiesDestroyed;
    }

    public virtual GameType GetCurrentGameType()
    {
        return gameType;
    }

    public virtual bool InBossRunMode()
    {
        GameType gt = GetCurrentGameType();
        return (gt == GameType.BossRun || gt == GameType.BossRunWithBoost);
    }

    public virtual bool IsPortalActive()
    {
        return null != GameObject.Find("Portal");
    }

    /// <summary>
    /// The mini boss director is checked first; enhancement is consulted only if it reports no
    /// challenge.
    /// </summary>
    public virtual bool IsFightingAnyMiniBoss()
    {
        bool inChallenge = miniBossChallengeDirector.InBossChallenge;
        if (!inChallenge)
        {
            inChallenge = enhancement.InBossChallenge;
        }

        return inChallenge;
    }

    /// <summary>
    /// Applies to the given transform and every descendant.
    /// </summary>
    public static void EnableRecurse(Transform t, bool value)
    {
        // We are going to do something about clones here
        Bumper bumper = (Bumper)t.GetComponent("Bumper");
        // Bumper clones are destroyed both when enabling and when disabling.
        if (null != bumper) bumper.DestroyAllClones();

        t.gameObject.active = value;
        foreach (Transform child in t)
        {
            EnableRecurse(child, value);
        }
    }

    public static void ResetLevelPlayerPrefs()
    {
        // Some things need to be cleared on a full restart
        PlayerPrefs.SetInt("HasExtraBallPending", 0);
        PlayerPrefs.SetInt("HasReplayEnabled", 0);
        // The ball count returns to the configured starting count.
        PlayerPrefs.SetInt("AvailableBallCount",
            ConfigurationDirector.GetStartingBallCount());
        PlayerPrefs.SetInt("BonusMask", 0);
        PlayerPrefs.SetInt("MaxBallStrength", 0);

        PlayerPrefs.SetInt("WarpOccurredSincePlay", 0);
    }

    // This removes one singleton instance at a time to avoid
    // null references
    static void DestroyObject(string s)
    {
        // GameObject.Find returns a single match, so duplicates need repeated calls.
        GameObject destroyMe = GameObject.Find(s);
        if (null != destroyMe) Destroy(destroyMe);
    }

    static void DestroyObjectWithTag(string s)
    {
        GameObject[] gos = GameObject.FindGameObjectsWithTag(s);

        foreach (GameObject go in gos)
        {
            Destroy(go);
        }
    }

    public virtual void OnDetonation()
    {
        // Kills during any mini boss fight do not count toward the level's kill total.
        if (!IsFightingAnyMiniBoss())
            levelContentDirector.EnemiesDestroyed =
                levelContentDirector.EnemiesDestroyed + 1;

        // Null entries are skipped but stay in the array.
        for (int i = 0; i < detonationNotificationSinkArray.length; ++i)
        {
            GameObject go = (GameObject)detonationNotificationSinkArray[i];
            if (null != go)
            {
                go.SendMessage("OnDetonation");
            }
        }

        // Endurance keeps its kill record as the high score is kept
        if (GameType.Endurance == gameType && levelContentDirector.EnemiesDestroyed >
            PlayerPrefs.GetInt("EnduranceKillRecord", 0))
            PlayerPrefs.SetInt("EnduranceKillRecord", levelContentDirector.EnemiesDestroyed);
    }

    public virtual void OnBallDestroyed()
    {
        miniBossChallengeDirector.OnBallDestroyed();
        enhancement.OnBallDestroyed();
        UpdatePowerProgressBar();
    }

    public virtual void OnBallPowerChanged()
    {
        UpdatePowerProgressBar();
    }

    public virtual void OnHazardSwitchHit(bool allSwitchesDown)
    {
        // Switches are reset only once all are down. The mini boss fight is re-ensured only on a
        // challenge level with no portal open.
        if (allSwitchesDown)            
        {
            hazardDirector.SendMessage("OnResetSwitches");
            if (miniBossChallengeDirector.InMiniBossChallengeLevel && !IsPortalActive())
                // Resets the mini boss fight
                miniBossChallengeDirector.EnsureBossChallenge();
        }
    }

    public virtual void OnLoopProgressMax()
    {
        if (null != enhancement)
            enhancement.ShowAdvancingEnhancementSphere = true;
    }

    public virtual void OnEnhancementAdvanced()
    {
        ballBoosterManager.LoopCount = 0;
    }

    public virtual void OnNexusClosed()
    {
        // Kills are set to half the target with integer division, e.g. 15 kills to advance gives
        // 7, replacing any higher count. Points mode instead doubles the target, e.g. 1000 becomes
        // 2000.
        if (LevelMode.KillEmUp == levelContentDirector.levelMode)
            // Give the player credit for defeating enemies in the portal
            levelContentDirector.EnemiesDestroyed =
                levelContentDirector.killsToAdvance / 2;
        else if (LevelMode.Points == levelContentDirector.levelMode)
            // Double our level difficulty so that progress continues
            levelContentDirector.pointsToAdvance =
                levelContentDirector.pointsToAdvance * 2;
    }

    public virtual void OnBossHealthChanged()
    {
        if (null != bossStageDirector)
        {
            // The boss health is truncated to an int for the progress display.
            levelContentDirector.BossHealth =
                (int)(bossStageDirector.GetBossHealth());
            bossStageDirector.CheckForVictory(true);
        }
        else
        {
            miniBossChallengeDirector.OnBossHealthChanged();
            enhancement.OnBossHealthChanged();
        }
    }

    // Called when the level is being exited
    public virtual void OnNextLevelStarting()
    {
        // When advancing is disabled this returns before anything else, so the saved game is kept
        // and the level does not change.
        if (!canAdvanceLevels) return;

        // Delete what's currently saved
        SaveGameDirector.DeleteSavedGame();

        if (LevelMode.Bonus == levelContentDirector.levelMode ||
            LevelMode.Boss == levelContentDirector.levelMode)
            // Clear any remaining enemies before leaving
            DestroyAllEnemies();

        // Compared before the increment, so this branch runs when leaving the final level.
        if (ConfigurationDirector.GetFinalLevel() == currentLevel)
        {
            // They are done with the game
            DestroyAllEnemiesPermanently();

            if (InBossRunMode())
            {
                // We are winning the Boss Run
                // Record HighScore if it is the best so far
                string scoreName = Player.GetHighScorePrefName();
                // The cast truncates, e.g. 83.456 seconds becomes 8345 hundredths.
                int timeInHundredths =
                    (int)(GetTimeSinceBallsWereInPlay() * 100);
                if (0 == PlayerPrefs.GetInt("WarpOccurredSincePlay", 0))
                {
                    // A stored 0 means no record yet. Lower times are better, and a run with any
                    // warp since play is never recorded.
                    if (0 == PlayerPrefs.GetInt(scoreName, 0) ||
                        timeInHundredths < PlayerPrefs.GetInt(scoreName, 0))
                        // Record the score
                        PlayerPrefs.SetInt(scoreName, timeInHundredths);
                }

                Application.LoadLevel("WinBossRun");
            }
            else
            {
                // Regular game. Show different messages for different modes
                if (MenuItemGameDifficulty.Easy ==
                    ConfigurationDirector.GetCurrentDifficulty())
                    // Easy Mode win
                    Application.LoadLevel("WinGameEasyMode");
                else if (FeatureVersionType.Lite == FeatureDirector.Version)
                    // This is the lite version, they win the Lite game here
                    Application.LoadLevel("WinGameLite");
                else
                    // Full game winner
                    Application.LoadLevel("WinGame");
            }
        }
        else
        {
            // Advance level
            ++currentLevel;
            // Compared after the increment, so this runs on entering the final level.
            if (ConfigurationDirector.GetFinalLevel() == currentLevel)
            {
                // Make sure all enemies are destroyed
                foreach (GameObject go in
                    GameObject.FindGameObjectsWithTag("Enemy"))
                {
                    MainMenu.DestroyEnemyRecurse(go.transform);
                }
            }

            // Sound effect so they don't think their game crashed
            SFXDirector.Play(sndWarpExit,
                transform.position * 0.02f, 0.8f);

            // Kill off previous singletons so that there is no conflict
            DestroyObject("EnemySpawnDirector");
            // Each call removes only the first object found with that name.
            DestroyObject("BonusPowerUpDirector");
            DestroyObject("BossStageDirector");
            DestroyObject("BlackHoleSpawnDirector");
            DestroyObject("AsteroidSpawnDirector");

            // Clean up the level now
            GameObject oldLevelContent = activeLevelContent;
            // Destroy takes effect only at the end of the frame. Renaming keeps
            // GameObject.Find("LevelContent") from returning the old content once the new copy
            // takes that name.
            oldLevelContent.name = "LevelContentDeprecated";
            GameObject oldBackground = GameObject.Find("Background");
            Background background =
                (Background)(oldBackground.GetComponent("Background"));
            background.RestoreDefaultColorImmediate();
            // Renamed so the later Find("Background") lookups in PrepareBossRelated do not return
            // this object.
            oldBackground.name = "BackgroundDeprecated";
            Destroy(oldLevelContent);

            // New content must be loaded before CacheDirectors. CacheDirectors must run before
            // AnnounceLevel, the notifications and PrepareBossRelated, because they all read
            // levelContentDirector or bossStageDirector.
            LoadActiveLevelContent();
            CacheDirectors();
            AnnounceLevel();

            // Enemies have a portal attractor component which is supposed to
            // be independent of the level. Due to this background
            // switching they are actually dependent. We will strip away the
            // attractors, but we want to keep enemies in play, so we will
            // make sure their target is null
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                // Attractees are removed while the enemies themselves stay in play.
                EnemyPortalAttractee att = (EnemyPortalAttractee)
                    go.GetComponent("EnemyPortalAttractee");
                if (null != att) Destroy(att);
            }
            // Attractors are removed by tag, all instances at once.
            DestroyObjectWithTag("PortalEnemyAttractor");

            // Send notifications to content-aware directors
            enhancement.OnNextLevelStarting(levelContentDirector.levelMode);
            miniBossChallengeDirector.OnNextLevelStarting(
                levelContentDirector.levelMode);
            dynamicPlayfieldObjects.OnNextLevelStarting(
                levelContentDirector.levelMode, activeLevelContent.transform);

            PrepareBossRelated();

            // Both flags are read here and at the auto-save check before they are cleared below.
            // Moving the reset earlier would always unlock this achievement and always save.
            if (currentLevel > 1 &&
                0 == PlayerPrefs.GetInt("BallsLostInLevel", 0) &&
                0 == PlayerPrefs.GetInt("WarpedToThisLevel", 0))
            {
                AchievementDirector.UnlockAchievement("Perfectionist");                
            }

            // Boss Run modes grant an extra ball on each level advance unless the game is already
            // over.
            if ((GameType.BossRun == GetCurrentGameType() ||
                GameType.BossRunWithBoost == GetCurrentGameType()) &&
                !isGameOver)
            {
                // They get another ball from the enhancement sphere
                enhancement.SendMessage("OnExtraBall");
            }

            if (currentLevel > 1 &&
                GetCurrentGameType() == GameType.Normal)
            {
                // Auto-save if not in boss/endurance mode
                Debug.Log("Checking for auto-save");
                // A level reached by warping is not auto-saved.
                if (0 == PlayerPrefs.GetInt("WarpedToThisLevel", 0))
                {
                    Debug.Log("Auto-saving");
                    SaveGameDirector.SaveGame();
                }
            }

            // Per-level flags start fresh for the level just loaded.
            PlayerPrefs.SetInt("BallsLostInLevel", 0);
            PlayerPrefs.SetInt("WarpedToThisLevel", 0);

            // Start auto-replay after level is loaded
            player.SendMessage("EnableTimedReplay", 10f);
        }
    }

    public virtual void OnGameOver()
    {
        // Cancels the repeating invoke that started this call, so the game-over sequence runs
        // once.
        CancelInvoke();

        gameBulletin.countdownSpeed = 0.15f;
        gameBulletin.fadeIn = true;
        if (player.isTilting)
        {
            gameBulletin.SetText("TILT!", 4.0f);
            // EndGame cancels every pending invoke on entry, which stops this one after its first
            // call.
            InvokeRepeating("EndGame", 7, 0);
        }
        else
        {
            gameBulletin.SetText("GAME\nOVER", 4.0f);
            gameBulletin.gameOver = true;

            // Tell the HUD a game over occurred so that it will update itself
            hud.OnGameOver();

            // Every child of the bulletin must carry a GameBulletin component. Each child is
            // lifted 30 units and marked as game over.
            foreach (Transform t in gameBulletin.gameObject.transform)
            {
                t.position = new Vector3(t.position.x,
                    t.position.y + 30, t.position.z);

                GameBulletin bulletin = (GameBulletin)
                    t.GetComponent("GameBulletin");
                bulletin.gameOver = true;
            }
        }

        // Play music of disappointment and despair (or relief, for a TILT)
        musicDirector.Play(sndGameOver, false);

        // Forget whatever was last saved since they are starting completely
        // new progress
        SaveGameDirector.DeleteSavedGame();
    }

    public virtual void AddDetonationNotificationSink(GameObject o)
    {
        detonationNotificationSinkArray.Add(o);
    }

    void CacheDirectors()
    {
        levelContentDirector = (LevelContentDirector)
            (activeLevelContent.GetComponent("LevelContentDirector"));
        // Captures the score at level start.
        levelContentDirector.PlayerInitialScore = player.GetScore();

        // We look for physics for bosses. if we don't find them, we need
        // to make sure whatever we are using is reset to normal physics
        Transform xform = activeLevelContent.transform.Find("BossStageDirector");
        if (null != xform)
        {
            bossStageDirector =
                (BossStageDirector)(xform.GetComponent("BossStageDirector"));

            // Alpha 2 times 0.5 gives a fully opaque colour while the RGB parts are halved, e.g.
            // red 0.8 becomes 0.4.
            Color newBackColor = new Color(
                bossStageDirector.backColorRed,
                bossStageDirector.backColorGreen,
                bossStageDirector.backColorBlue,
                2) * 0.5f;

            levelContentDirector.MinProgressColor = newBackColor;
            levelContentDirector.MaxProgressColor = newBackColor;
        }
        else
        {
            bossStageDirector = null;

            // No boss here, so use the regular progress bar colors
            levelContentDirector.MinProgressColor = new Color(0.2f,0.3f,0.5f);
            levelContentDirector.MaxProgressColor = new Color(0.5f, 0.5f, 0.5f);
        }

        // Fetched once and reused for later levels.
        if (null == musicDirector) musicDirector = MusicDirector.Get();
    }

    void AnnounceLevel()
    {
        if (GameType.Endurance == GetCurrentGameType())
        {
            // Special bulletin
            gameBulletin.SetText("Endurance\nMode", 2.0f);
        }
        else if (LevelMode.Bonus == levelContentDirector.levelMode)
        {
            gameBulletin.SetText("Bonus Stage", 2.0f);
        }
        else if (InBossRunMode())
        {
            gameBulletin.SetText("Boss " + currentLevel, 2.0f);
        }
        else
        {
            // Prep bulletin
            gameBulletin.SetText("Level " + currentLevel, 2.0f);
        }
    }

    // Manages the power progress bar on lower right
    void UpdatePowerProgressBar()
    {
        // Fixed limit of 10; the bar's range never depends on the balls themselves.
        float maxStrength = 0;
        float maxStrengthLimit = 10;
        // Every ball in play must carry a Ball component.
        foreach (GameObject o in ballManager.BallsInPlay)
        {
            Ball ball = (Ball)o.GetComponent("Ball");
            if (ball.GetStrengthLimitUnbiased() > maxStrength)
                maxStrength = ball.GetStrengthLimitUnbiased();
        }

        powerProgressBar.Minimum = 0;
        powerProgressBar.Maximum = maxStrengthLimit - 1;
        // Bar range is 0 to 9 and each value is shifted down by one, so a strongest limit of 4
        // shows 3 of 9. With no balls in play maxStrength stays 0 and Value is -1.
        powerProgressBar.Value = maxStrength - 1;
    }

    void InitializeGame()
    {
        if (instantiateLevelContent)
        {
            // NextLevel defaults to 1 when nothing is stored.
            if (GameType.Endurance == gameType)
                currentLevel = 0;
            else
                currentLevel = PlayerPrefs.GetInt("NextLevel", 1);
            LoadActiveLevelContent();
        }
        else
        {
            currentLevel = 0;
            levelText.text = "0";
            Debug.Log("Special test mode has started.");

            // Since we don't instantiate a new copy of the level content in
            // the level director, we will find one that was manually placed
            // in the scene
            activeLevelContent = GameObject.Find("LevelContent");
            // CacheDirectors below dereferences this, so the scene must contain an object named
            // "LevelContent".
            if (null == activeLevelContent)
                Debug.Log("Warning: Missing active level content!");
        }

        // Must run before the announcement and notifications, which read the director it caches.
        CacheDirectors();
        AnnounceLevel();

        // Start up any other world components
        player.PlayerInit();
        enhancement.OnNextLevelStarting(levelContentDirector.levelMode);
        miniBossChallengeDirector.OnNextLevelStarting(
            levelContentDirector.levelMode);
        dynamicPlayfieldObjects.OnNextLevelStarting(
            levelContentDirector.levelMode, activeLevelContent.transform);
        foreach (GameObject ball in ballManager.BallsInPlay)
        {
            ball.SendMessage("OnNextLevelStarting",
                levelContentDirector.levelMode, SendMessageOptions.DontRequireReceiver);
        }

        PrepareBossRelated();
        configurationDirector.OnConfigurationUpdated();
        Time.timeScale = ConfigurationDirector.GetGameSpeed();
    }

    void LoadActiveLevelContent()
    {
        // Endurance loads one fixed resource and never indexes by level, so level 0 is valid
        // there. Every other mode indexes currentLevel - 1, so level 1 uses element 0 and the
        // level must lie within 1 to the array length.
        if (GameType.Endurance == gameType)
            activeLevelContent = (GameObject)Instantiate(
                Resources.Load("LevelContent/EnduranceContent"),
                new Vector3(0, 0, 0), Quaternion.identity);
        else if (InBossRunMode())
            activeLevelContent = (GameObject)Instantiate(
                bossRunLevelContents[currentLevel-1],
                new Vector3(0, 0, 0), Quaternion.identity);
        else if (FeatureVersionType.Lite == FeatureDirector.Version)
            activeLevelContent = (GameObject)Instantiate(
                litelevelContents[currentLevel-1],
                new Vector3(0, 0, 0), Quaternion.identity);
        else
            activeLevelContent = (GameObject)Instantiate(
                levelContents[currentLevel-1],
                new Vector3(0, 0, 0), Quaternion.identity);

        levelText.text = currentLevel.ToString();

        // Just trying to clean up some things during runtime
        // Helps to clear up confusion when there are two sets of
        // directors (one active) during a level advance.
        activeLevelContent.name = "LevelContent";
    }

    void PrepareBossRelated()
    {
        // Prep a few things
        bool isBossLevel = (LevelMode.Boss == levelContentDirector.levelMode ||
            LevelMode.PostBossMiniBossRun ==
            levelContentDirector.levelMode);
        AudioClip newSong;

        // "Boss" levels are any level that requires clearing the level
        // to win. This could include bonus rounds and such
        GameObject backgroundObject = null;
        // Boss and PostBossMiniBossRun both count as boss levels. Any non-Normal game type gets
        // the boss-run song. The song is restarted only when it differs from the one already
        // playing.
        if (isBossLevel)
        {
            newSong = (GameType.Normal != gameType) ?
                musicDirector.bossRunSong : musicDirector.bossFightSong;
            if (musicDirector.GetCurrentSong() != newSong)
                musicDirector.Play(newSong, true);
        }
        else if (GameType.Endurance == GetCurrentGameType())
        {
            musicDirector.Play(musicDirector.enduranceSong, true);
        }
        else if (musicDirector.GetCurrentSong() != musicDirector.gamePlaySong)
        {
            musicDirector.PlayGamePlaySong();
        }

        // Apply the requested background color
        if (isBossLevel)
        {
            // Boss fight = Cool boss coloration!
            backgroundObject = GameObject.Find("Background");
            Background background = (Background)
                (backgroundObject.GetComponent("Background"));
            // On boss levels bossStageDirector is dereferenced, so that content must have a
            // BossStageDirector child.
            Color bColor = new Color(
                bossStageDirector.backColorRed,
                bossStageDirector.backColorGreen,
                bossStageDirector.backColorBlue);
            background.SetTargetColor(bColor);
            background.SetActiveColor(bColor);
        }
        else if (levelContentDirector.usePlayfieldOverrideColor)
        {
            // Not a boss fight; apply the level's override coloration
            backgroundObject = GameObject.Find("Background");
            Background background = (Background)
                (backgroundObject.GetComponent("Background"));
            background.SetTargetColor(levelContentDirector.playfieldOverrideColor);
            background.SetActiveColor(levelContentDirector.playfieldOverrideColor);
        }

        // Colorize the playfield object
        if (isBossLevel)
        {
            // Boss levels use the bouncy material on the top frame; every other level restores the
            // icy one.
            topFrame.collider.material = bouncyMaterial;
            GameObject bossPlayfield = GameObject.Find("Playfield2D");

            if (InBossRunMode())
                bossPlayfield.renderer.material = (Material)Resources.Load(
                    "Textures/Playfield Render/Materials/frontbosswhite");
            else
                bossPlayfield.renderer.material = (Material)Resources.Load(
                    "Textures/Playfield Render/Materials/frontboss");
                
            // Hide the bonus multiplier graphic
            bonusMultiplierRenderer.enabled = false;

            // Set the boss progress bar
            levelContentDirector.BossHealth =
                (int)(bossStageDirector.GetMaxBossHealth());
            levelContentDirector.MaxBossHealth =
                (int)(bossStageDirector.GetMaxBossHealth());
        }
        else
        {
            topFrame.collider.material = icyMaterial;
            GameObject nextPlayfield = GameObject.Find("Playfield2D");

            // Make sure we reset the material back to what is expected
            nextPlayfield.renderer.material = (Material)Resources.Load(
                    "Textures/Playfield Render/Materials/front");

            // Reset the points multiplier ornaments
            bonusMultiplierRenderer.enabled = true;
        }

        // Reset the kills progress bar if not in boss mode. If in boss mode,
        // this is being effectively ignored.
        if (SaveGameDirector.IsSavedGameValid() && !isBossLevel)
        {
            // Kills come back from the save only on non-boss levels. They are capped one short of
            // the target, e.g. a target of 20 with 25 saved gives 19.
            levelContentDirector.EnemiesDestroyed =
                SaveGameDirector.GetEnemiesDestroyed();

            // Enough enemies may have been destroyed to trigger a bogus warp
            // Lets fix that here
            if (levelContentDirector.EnemiesDestroyed >=
                levelContentDirector.killsToAdvance)
                levelContentDirector.EnemiesDestroyed =
                    levelContentDirector.killsToAdvance - 1;
        }
        else
        {
            levelContentDirector.EnemiesDestroyed = 0;
        }
    }

    public virtual void Awake()
    {
        AdDirector.HideAds();
        ExplosionDirector.Get(); // Instantiates the singleton
        SFXDirector.Get();
        SpawnWarpDirector.Get();
        EarnedPointsTextDirector.Get(); // Instantiate the singleton
        // Set in Awake so it is ready when Start runs InitializeGame.
        gameType = ConfigurationDirector.GetCurrentGameType();

        SkinDirector.CorrectFontSizes();
    }

    public virtual void Start()
    {
        InitializeGame();

        powerProgressBar.MinColor = new Color(1, 1, 0, 1);
        powerProgressBar.MaxColor = new Color(1, 1, 1, 1);
        UpdatePowerProgressBar();

        SFXDirector.Play(sndWarpExit, (transform.position * 0.02f), 0.8f);

        if (GameType.Endurance == gameType)
        {
            // In endurance mode, lots of stuff is hidden
            MeshDirector.ShowMeshRecurse(hudTransform.Find("LColon"),
                false, false);
            MeshDirector.ShowMeshRecurse(hudTransform.Find("LevelNumber"),
                false, false);
            MeshDirector.ShowMeshRecurse(
                hudTransform.Find("BallsRemaining").Find("BallCount"),
                false, false);
            MeshDirector.ShowMeshRecurse(
                hudTransform.Find("BallsRemaining").Find("BallCountIcon"),
                false, false);
            // Hiding the parent hides the whole bar, including its frame.
            MeshDirector.ShowMeshRecurse(powerProgressBar.transform.parent, false, false);
            MeshDirector.ShowMeshRecurse(loopProgressBar.transform.parent, false, false);
            MeshDirector.ShowMeshRecurse(levelProgressBar.transform.parent, false, false);

            // Clear out the enhancement code
            Destroy(enhancement.gameObject);
        }

        // Boss Run modes hide only the loop bar.
        if (GameType.BossRun == gameType
            || GameType.BossRunWithBoost == gameType)
        {
            MeshDirector.ShowMeshRecurse(loopProgressBar.transform.parent, false, false);
        }

        if (!ConfigurationDirector.GetFlipperMeshAllowed())
        {
            // The 2D flippers should show instead of the 3D ones
            MeshDirector.ShowMeshRecurse(
                leftFlipper.Find("flipper"), false, true);
            MeshDirector.ShowMeshRecurse(
                rightFlipper.Find("flipper"), false, true);
            MeshDirector.ShowMeshRecurse(
                leftFlipper.Find("flipper2D"), true, true);
            MeshDirector.ShowMeshRecurse(
                rightFlipper.Find("flipper2D"), true, true);
        }
    }

    public virtual void Update()
    {
        // The stored sizes start at 0, so the camera is also set on the first Update.
        if (Screen.width != lastScreenWidth || Screen.height != lastScreenHeight)
        {
            lastScreenWidth = Screen.width;
            lastScreenHeight = Screen.height;
            Vector.SetCamera();
        }
    }

    // Used for the level advance code
    public virtual void DestroyAllEnemies()
    {
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            MainMenu.DestroyEnemyRecurse(go.transform);
        }
    }

    public virtual void DestroyAllEnemiesPermanently()
    {
        // Show all loop arrow graphics
        foreach (ArrowGraphic ag in loopArrows)
        {
            ag.gameObject.active = true;
            ag.ShowGraphic(true);
        }

        // Kill off monsters permanently
        foreach (EnemyBase enemy in FindObjectsOfType(
            typeof(EnemyBase)))
        {
            enemy.DestroyEnemy();
        }

        // Remove the vector camera
        Destroy(GameObject.Find("VectorCam"));
    }

    public virtual void DestroyBall(Ball ball)
    {
        Vector3 position = ball.transform.position;

        if (player.DestroyBall(ball))
        {
            // Play "ball destroyed" sound
            SFXDirector.Play(sndBallDestroy,
                ball.transform.position * 0.02f, 1.0f);

            // Play ball destruction animation
            ballExplosion.transform.position = position;
            ballExplosion.Emit();            
        }
    }

    public virtual void BeginGameOverSequence()
    {
        // Allow a bit of the previous song to play unless tilting
        float fadeTime = player.isTilting ? 1.0f : 2.0f;
        musicDirector.FadeOutMusic(fadeTime);
        // The game-over screen is delayed by the fade time: 1 second for a tilt, 2 seconds
        // otherwise.
        InvokeRepeating("OnGameOver", fadeTime, 0);

        // Freezes the elapsed play time returned by GetTimeSinceBallsWereInPlay.
        timeGameEnded = Time.time;

        isGameOver = true;
    }

    public virtual void EndGame()
    {
        CancelInvoke();
        DestroyAllEnemiesPermanently();

        PlayerPrefs.SetInt("MainMenuSubmitScores", 1);

        AdDirector.LoadLevel("Main", 6);
    }

    public virtual void FullRestartGame()
    {
        // Make sure any lingering monsters are destroyed
        DestroyAllEnemiesPermanently();
        ResetLevelPlayerPrefs();
        // Boss Run with boost starts at level 6; all other modes start at level 1.
        if (GameType.BossRunWithBoost == gameType)
            PlayerPrefs.SetInt("NextLevel", 6);
        else
            PlayerPrefs.SetInt("NextLevel", 1);
        AdDirector.LoadLevel("Game", 6);
    }

    public virtual void OnBallLaunchComplete()
    {
        // Only the first launch of the game is recorded.
        if (timeFirstBallLaunched < 0)
            timeFirstBallLaunched = Time.time;
    }

    public virtual float GetTimeSinceBallsWereInPlay()
    {
        // -1 marks an unset time. Before the first launch the elapsed time is 0.
        if (timeGameEnded > -1)
        {
            return timeGameEnded - timeFirstBallLaunched;
        }
        else
        {
            return timeFirstBallLaunched > -1 ?
                Time.time - timeFirstBallLaunched : 0;
        }
    }
}
