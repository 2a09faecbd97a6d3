using UnityEngine;
using System;

// Sits on the root of each level-content prefab. It holds the level's goal
// (kills or points), tracks the progress toward it on the level progress bar
// and opens the portal to the next level once the goal is reached. Boss
// levels open the portal from their BossStageDirector instead.
[Serializable]
public class LevelContentDirector : MonoBehaviour
{
    public LevelMode levelMode = LevelMode.KillEmUp;

    public int killsToAdvance = 20;

    public int pointsToAdvance = 20000;

    public bool usePlayfieldOverrideColor = false;

    public Color playfieldOverrideColor = Color.white;

    int playerInitialScore;

    bool canAdvanceLevel = true;

    LevelDirector levelDirector;

    public int EnemiesDestroyed { get; set; }

    public int PlayerScore { get; set; }

    public int BossHealth { get; set; }

    public int MaxBossHealth { get; set; }

    public Color MinProgressColor { get; set; }

    public Color MaxProgressColor { get; set; }

    public int PlayerInitialScore
    {
        get { return playerInitialScore; }
        set
        {
            // Points made on this level are counted from here
            playerInitialScore = value;
            PlayerScore = value;
        }
    }

    // False while a challenge is being fought; the portal waits for it
    public bool CanAdvanceLevel
    {
        get { return canAdvanceLevel; }
        set { canAdvanceLevel = value; }
    }

    public static LevelContentDirector Get()
    {
        // The level director names the active level content "LevelContent"
        GameObject go = GameObject.Find("LevelContent");
        if (null == go) return null;
        return (LevelContentDirector)(go.GetComponent("LevelContentDirector"));
    }

    bool IsBossLevel()
    {
        return LevelMode.Boss == levelMode ||
            LevelMode.PostBossMiniBossRun == levelMode;
    }

    bool IsKillLevel()
    {
        // Other level kinds use whichever goal the level content sets
        return LevelMode.KillEmUp == levelMode ||
            (LevelMode.Points != levelMode && killsToAdvance > 0);
    }

    public virtual void BeginOpenPortal()
    {
        Camera cam = Camera.main;
        if (null == cam) return;

        PortalDirector portalDirector =
            (PortalDirector)(cam.GetComponent("PortalDirector"));
        if (null == portalDirector)
            portalDirector =
                (PortalDirector)(cam.gameObject.AddComponent("PortalDirector"));
        portalDirector.OpenPortal(!IsBossLevel());
    }

    public virtual void Start()
    {
        // This level's spawn director has its kill goal adjusted to the
        // difficulty (the old level's may not be destroyed yet)
        Transform spawnObject = transform.Find("EnemySpawnDirector");
        if (null != spawnObject)
        {
            EnemySpawnDirector spawnDirector = (EnemySpawnDirector)
                (spawnObject.GetComponent("EnemySpawnDirector"));
            if (null != spawnDirector && spawnDirector.enemyKillsToAdvance > 0)
                killsToAdvance = spawnDirector.enemyKillsToAdvance;
        }

        // A restored game sets the score after the level was cached
        Player player = Player.Get();
        if (null != player) PlayerInitialScore = player.GetScore();
    }

    public virtual void Update()
    {
        if (null == levelDirector)
        {
            GameObject go = GameObject.Find("LevelDirector");
            if (null == go) return;
            levelDirector = (LevelDirector)(go.GetComponent("LevelDirector"));
        }
        // A level content being replaced leaves the bar to the new one
        if (levelDirector.levelContentDirector != this) return;

        bool portalActive = levelDirector.IsPortalActive();
        float goal;
        float progress;
        if (IsBossLevel())
        {
            goal = MaxBossHealth;
            progress = BossHealth;
        }
        else if (IsKillLevel())
        {
            goal = killsToAdvance;
            progress = EnemiesDestroyed;
        }
        else
        {
            goal = pointsToAdvance;
            progress = PlayerScore - PlayerInitialScore;
        }

        ProgressBar bar = levelDirector.levelProgressBar;
        if (null != bar)
        {
            bar.MinColor = MinProgressColor;
            bar.MaxColor = MaxProgressColor;
            bar.Minimum = 0;
            bar.Maximum = goal;
            bar.Value = (portalActive && !IsBossLevel()) ?
                goal : Mathf.Clamp(progress, 0, goal);
        }

        if (!IsBossLevel() && !portalActive && canAdvanceLevel && goal > 0 &&
            progress >= goal && !levelDirector.isGameOver &&
            GameType.Endurance != levelDirector.GetCurrentGameType())
        {
            BeginOpenPortal();
        }
    }
}
