/*
 * Awards a rotating sequence of nine playfield rewards when a ball enters this object's trigger
 * while the enhancement sphere exists, and runs a boss challenge as the ninth reward. Other
 * scripts set ShowAdvancingEnhancementSphere or ShowAtomBombSphere, and those setters create or
 * destroy the particle sphere and set powerText. OnTriggerEnter then reads powerText and
 * enhancementLevel to pick the reward, advances the level and refreshes the icon lights. The boss
 * challenge switches off playfield objects and records them in disabledPlayfieldObjects, and
 * EnsureNotBossChallenge switches exactly that list back on when the boss's health changes or the
 * last ball is lost. Most effects reach other objects through SendMessage, so the receiving method
 * names must match.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnhancementManager : MonoBehaviour {
    /// <summary>
    /// Looks up the scene object named "Enhancement" and returns its EnhancementManager, or null
    /// when no object has that name.
    /// </summary>
    public static EnhancementManager Get()
    {
        GameObject go = GameObject.Find("Enhancement");
        if (null == go)
        {
            return null;
        }
        return go.GetComponent<EnhancementManager>();
    }
    
    public GameObject particleEmitterPrefab;
    public AudioClip sndEnhancement;
    public BallManager ballManager;
    public TextMesh powerText;
    public GameObject playerObject;
    public GameBulletin gameBulletin;
    public ParticleRingEffect particleRingEffect;
    public AudioClip sndAtomBomb;
    public Transform[] enhancementIcons;
    public Vector3 bossSpawnLocation;
    public GameObject challengeBossPrefab;
    public GameObject challengeBossSpawnDirector;
    public DynamicPlayfieldObjects dynamicPlayfieldObjects;
    public ProgressBar levelProgress;
    public TextMesh bonusMultiplierTextMesh;
    public PhysicMaterial bouncyMaterial;
    public PhysicMaterial icyMaterial;
    public MeshCollider frameTop;
    public Component levelDirector;

    /// <summary>
    /// Particle object created by UpdateEnhancementSphereAppearance; OnTriggerEnter awards nothing
    /// while it is null.
    /// </summary>
    private GameObject enhancementSphere;
    private GameObject challengeBoss;
    private EnemyHitpoints challengeBossHitpoints;
    /// <summary>
    /// Every object the boss challenge switched off is kept here, so EnsureNotBossChallenge can
    /// switch the same ones back on and then empty the list.
    /// </summary>
    private List<GameObject> disabledPlayfieldObjects;
    private LevelMode levelMode;
    /// <summary>
    /// Index 0 to 8 of the next reward to award; it also indexes enhancementIcons and picks the
    /// powerText label.
    /// </summary>
    private int enhancementLevel;
    private bool inBossChallenge;
    /// <summary>
    /// Multiplier text saved on entering the boss challenge and written back on leaving it.
    /// </summary>
    private string oldBonusMultiplierText;
    private bool showAdvancingEnhancementSphere;
    private bool showAtomBombSphere;
    
    /// <summary>
    /// Setting this rebuilds the sphere and label at once, so the change shows without waiting for
    /// another call.
    /// </summary>
    public bool ShowAdvancingEnhancementSphere
    {
        get 
        { 
            return showAdvancingEnhancementSphere; 
        }
        set 
        { 
            showAdvancingEnhancementSphere = value;
            UpdateEnhancementSphereAppearance();
        }
    }
    
    public bool ShowAtomBombSphere
    {
        get 
        { 
            return showAtomBombSphere; 
        }
        set 
        { 
            showAtomBombSphere = value;
            UpdateEnhancementSphereAppearance();
        }
    }

    /// <summary>
    /// True only in Battle and ClassicPinball modes; in any other mode the sphere is removed and
    /// the icon lights are hidden.
    /// </summary>
    public bool InEnhancementLevel
    {
        get
        {
            return (levelMode == LevelMode.Battle || (levelMode == LevelMode.ClassicPinball));
        }
    }
    
    /// <summary>
    /// Writing the level through this property refreshes the icon lights; OnTriggerEnter changes
    /// the field directly and calls UpdateEnhancementLights itself.
    /// </summary>
    public int EnhancementLevel
    {
        get { return enhancementLevel;}
        set 
        { 
            enhancementLevel = value;
            UpdateEnhancementLights();
        }
    }

    public bool InBossChallenge
    {
        get
        {
            return inBossChallenge;
        }
    }
    
    /// <summary>
    /// The mode is stored before the two refresh calls because both read InEnhancementLevel.
    /// </summary>
    public void OnNextLevelStarting(LevelMode newLevelMode)
    {
        levelMode = newLevelMode;
        UpdateEnhancementSphereAppearance();
        UpdateEnhancementLights();
    }

    /// <summary>
    /// Fields are set directly here, so neither setter's refresh runs during Awake.
    /// </summary>
    void Awake()
    {
        disabledPlayfieldObjects = new List<GameObject>();
        powerText.text = string.Empty;
        inBossChallenge = false;
        showAdvancingEnhancementSphere = false;
        enhancementLevel = 0;
    }
    
    void Update()
    {
        // Pulses the current level's icon child: the lerp factor 0.7 + 0.3 * sin(2t) swings
        // between 0.4 and 1.0, so its alpha breathes between 0.4 and 1 about every 3.14 seconds
        // while the parent icon stays solid black.
        if (InEnhancementLevel && ShowAdvancingEnhancementSphere)
        {
            Transform enhancementIcon = enhancementIcons[enhancementLevel].GetChild(0);
            enhancementIcons[enhancementLevel].GetComponent<Renderer>().material.color = Color.black;
            enhancementIcon.GetComponent<Renderer>().enabled = true;
            enhancementIcon.GetComponent<Renderer>().material.color = Color.Lerp(new Color(0.0f,0.0f,0.0f,0.0f), Color.black, 0.7f + 0.3f * Mathf.Sin(Time.time * 2.0f));
        }

        // Keyboard shortcuts run only in the editor: comma triggers multiball from the first ball,
        // r gives a replay, a fires an atom bomb and c toggles the boss challenge.
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(",")) 
            {
                // Multiball needs an existing ball to spawn from, so the key does nothing when no
                // ball is in play.
                if (ballManager.BallCount > 0)
                {
                    OnMultiball(ballManager.BallsInPlay[0]);
                }
            }
            if (Input.GetKeyDown("r"))
            {
                OnReplay();
            }
            if (Input.GetKeyDown("a"))
            {
                OnAtomBomb();
            }
            if (Input.GetKeyDown("c"))
            {
                if (inBossChallenge)
                {
                    EnsureNotBossChallenge();
                }
                else
                {
                    EnsureBossChallenge();
                }
            }
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        // A ball counts only while the sphere exists, so entering the trigger with nothing shown
        // gives no reward, sparks or sound.
        if (null != enhancementSphere && other.gameObject.tag == "Ball")
        {
            // The label set by UpdateEnhancementSphereAppearance decides the branch: only the
            // exact text "Atom Bomb" fires the bomb, and that branch leaves enhancementLevel
            // unchanged.
            if ("Atom Bomb" == powerText.text)
            {
                OnAtomBomb();
                ShowAtomBombSphere = false;
            }
            else
            {
                Debug.Log("Awarding enhancement " + enhancementLevel);
                // Each case awards the reward for the current level and unlocks the matching
                // achievement.
                switch(enhancementLevel)
                {
                case 0: // Multiball
                    OnMultiball(other.gameObject);
                    AchievementDirector.UnlockAchievement("Multiball");
                    break;
                case 1: // Replay
                    OnReplay();
                    AchievementDirector.UnlockAchievement("Replay");
                    break;
                case 2: // Furyball
                    OnFuryball(other.gameObject);
                    AchievementDirector.UnlockAchievement("Furyball");
                    break;
                case 3: // Jackpot
                    OnJackpot();
                    AchievementDirector.UnlockAchievement("Jackpot");
                    break;
                case 4: // Jumboball
                    OnJumboball(other.gameObject);
                    AchievementDirector.UnlockAchievement("Jumbo Ball");
                    break;
                case 5: // 5x Multiplier
                    On5xMultiplier();
                    AchievementDirector.UnlockAchievement("5x Multiplier");
                    break;
                case 6: // Jumbo Fury
                    OnMegafury(other.gameObject);
                    AchievementDirector.UnlockAchievement("Jumbo Fury");
                    break;
                case 7: // 2x Jackpot
                    On2xJackpot();
                    AchievementDirector.UnlockAchievement("2x Jackpot");
                    break;
                case 8: // Boss Challenge
                    // The boss challenge starts only while the level progress bar is below its
                    // maximum; otherwise the level still advances with no reward.
                    if (levelProgress.Value < levelProgress.Maximum)
                    {
                        EnsureBossChallenge();
                        AchievementDirector.UnlockAchievement("Mystery");
                    }
                    break;
                default:
                    break;
                }
                playerObject.SendMessage("EnableTimedReplay", 10f);
                // Advances to the next reward and wraps after the last one: level 8 becomes 9,
                // which is above 8, so it resets to 0.
                if ((++enhancementLevel) > 8)
                {
                    enhancementLevel = 0;
                }
                // Unless the atom bomb flag is also set, clearing this destroys the sphere, so the
                // same ball cannot collect a second reward until the sphere is shown again.
                ShowAdvancingEnhancementSphere = false;
                
                levelDirector.SendMessage("OnEnhancementAdvanced");
                
                UpdateEnhancementLights();
            }
            
            ExplosionDirector.Create(ExplosionType.Sparks, this.gameObject.transform.position, new Color(0.5f, 0.5f, 1.0f, 1.0f));
            if (null != sndEnhancement) 
            {
                SFXDirector.Play(sndEnhancement, Vector3.zero, 1.0f);
            }
        }    
    }

    void OnReplay()
    {
        playerObject.SendMessage("EnableReplay");
        gameBulletin.SetText("REPLAY", 2.0f);
    }
    
    void OnShowAtomBombSphere()
    {
        ShowAtomBombSphere = true;
        
    }
    
    /// <summary>
    /// Emits the ring effect and sends OnAtomBombed to every object tagged Enemy; enemies without
    /// that method are skipped rather than raising an error.
    /// </summary>
    void OnAtomBomb()
    {
        particleRingEffect.EmitRing();
        SFXDirector.Play(sndAtomBomb, particleRingEffect.transform.position * 0.02f, 1.0f);
            
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach(GameObject enemy in enemies)
        {
            enemy.SendMessage("OnAtomBombed", null, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Spawns up to ballCount balls around pos without letting the total exceed curBallLimit;
    /// curBallsInPlay is a local copy, so counting here does not change the caller's value.
    /// </summary>
    void AddMultiballs(Vector3 pos, int ballCount, int curBallLimit, int curBallsInPlay)
    {
        GameObject ballPrefab;

        // On slower machines, only allow one light per ball.
        if (ConfigurationDirector.GetMultiLightAllowed())
        {
            ballPrefab = (GameObject)Resources.Load("Prefabs/Ball");
        }
        else
        {
            ballPrefab = (GameObject)Resources.Load("Prefabs/BallNoLight");
        }
        
        // Offsets alternate sides and widen: 8, -8, 16, -16, 24 along x from pos.
        float xpos = 8.0f;
        // With one ball in play, a count of 2 and a limit of 3, two balls are added; with two
        // balls in play, only one is added.
        for (int i = 0; i < ballCount && curBallsInPlay < curBallLimit; curBallsInPlay++, i++)
        {
            GameObject ball = (GameObject)Instantiate(ballPrefab, pos + new Vector3(xpos, 0.0f, 0.0f), Quaternion.identity);
            ball.name = "Ball";
            ball.transform.localScale = ballPrefab.transform.localScale;
            // Random x push between -60 and 60 and a small upward y push between 0 and 10.
            Vector3 force = new Vector3(60.0f - Random.value * 120.0f, Random.value * 10.0f, 0.0f);
            // Flips the x push so each ball moves away from pos on the side where it spawned.
            if ((force.x < 0.0f && xpos > 0.0f) || (force.x > 0.0f && xpos < 0.0f))
            {
                force.x = -force.x;
            }
            ball.GetComponent<Rigidbody>().AddForce(force);
            if (xpos > 0.0f)
            {
                xpos = -xpos;
            }
            else
            {
                xpos = -xpos + 8.0f;
            }
        }

        // Called once after all spawns, before the reward methods below read BallsInPlay.
        ballManager.UpdateBallArray();
    }
    
    /// <summary>
    /// Adds 2 balls up to 3 in play, or 4 balls up to 5 when super multiball is enabled; the
    /// Furyball, Jumboball and Megafury rewards follow the same pattern.
    /// </summary>
    void OnMultiball(GameObject ballObject)
    {
        string text = "MULTIBALL";
        int ballLimit = 3;
        int ballCount = 2;        
        int curBallsInPlay = ballManager.BallCount;
        
        if (AchievementDirector.IsSuperMultiballEnabled())
        {
            ballCount = 4;
            ballLimit = 5;
            text = "SUPER\nMULTIBALL";
        }
        
        AddMultiballs(ballObject.transform.position, ballCount, ballLimit, curBallsInPlay);
        gameBulletin.SetText(text, 2.0f);
    }
    
    void OnFuryball(GameObject ballObject)
    {
        string text = "FURYBALL";
        int ballLimit = 3;
        int ballCount = 2;        
        int curBallsInPlay = ballManager.BallCount;
        
        if (AchievementDirector.IsSuperMultiballEnabled())
        {
            ballCount = 4;
            ballLimit = 5;
            text = "SUPER\nFURYBALL";
        }        
        
        AddMultiballs(ballObject.transform.position, ballCount, ballLimit, curBallsInPlay);
        // Read after AddMultiballs has called UpdateBallArray; every ball in the array gets the
        // strength raise.
        GameObject[] balls = ballManager.BallsInPlay;
        foreach (GameObject ball in balls)
        {
            ball.SendMessage("IncreaseStrengthLimit", 5.0f);
        }

        gameBulletin.SetText(text, 2.0f);
    }
    
    void OnExtraBall()
    {
        playerObject.SendMessage("GiveExtraBall");
        gameBulletin.SetText("EXTRA BALL", 1.5f);
    }

    void OnJackpot()
    {
        playerObject.SendMessage("AddScoreFlat", 20000);
        gameBulletin.SetText("JACKPOT\n+20,000", 1.5f);
    }

    void OnJumboball(GameObject ballObject)
    {
        string text = "JUMBOBALL";
        int ballLimit = 3;
        int ballCount = 2;        
        int curBallsInPlay = ballManager.BallCount;
        
        if (AchievementDirector.IsSuperMultiballEnabled())
        {
            ballCount = 4;
            ballLimit = 5;
            text = "SUPER\nJUMBOBALL";
        }          
        
        AddMultiballs(ballObject.transform.position, ballCount, ballLimit, curBallsInPlay);
        
        GameObject[] balls = ballManager.BallsInPlay;
        foreach (GameObject ball in balls)
        {
            // Each ball in the array gets a scale override of 7.
            ball.SendMessage("SetScaleOverride", 7f);
        }
        gameBulletin.SetText(text, 2.0f);
    }

    void On5xMultiplier()
    {
        playerObject.SendMessage("On5xMultiplier");
        gameBulletin.SetText("5x Multiplier", 2.0f);
    }

    void OnMegafury(GameObject ballObject)
    {
        string text = "MEGAFURY";
        int ballLimit = 3;
        int ballCount = 2;        
        int curBallsInPlay = ballManager.BallCount;
        
        if (AchievementDirector.IsSuperMultiballEnabled())
        {
            ballCount = 4;
            ballLimit = 5;
            text = "SUPER\nMEGAFURY";
        }           
        
        AddMultiballs(ballObject.transform.position, ballCount, ballLimit, curBallsInPlay);
        GameObject[] balls = ballManager.BallsInPlay;
        foreach (GameObject ball in balls)
        {
            // Combines the Jumboball scale override with the Furyball strength raise on every
            // ball.
            ball.SendMessage("SetScaleOverride", 7f);
            ball.SendMessage("IncreaseStrengthLimit", 5.0f);
        }
        gameBulletin.SetText(text, 2.0f);
    }

    void On2xJackpot()
    {
        playerObject.SendMessage("AddScoreFlat", 50000);
        gameBulletin.SetText("2x JACKPOT\n+50,000", 1.5f);
    }
    
    /// <summary>
    /// Enters the boss challenge once; the flag check makes repeat calls do nothing until
    /// EnsureNotBossChallenge clears it.
    /// </summary>
    void EnsureBossChallenge()
    {
        if (!inBossChallenge)
        {
            LevelContentDirector levelContentDirector = LevelContentDirector.Get();
            inBossChallenge = true;
            frameTop.material = bouncyMaterial;
            // Normal spawning stops and current enemies are removed before the boss is created.
            GameUtils.EnableEnemySpawnDirector(false);
            levelDirector.SendMessage("DestroyAllEnemies");
            gameBulletin.SetText("Ultimate\nChallenge", 2.0f);
            
            // Create the boss.
            challengeBoss = (GameObject)Instantiate(challengeBossPrefab, bossSpawnLocation, Quaternion.identity);
            // The hitpoints component is kept so EnsureNotBossChallenge can tell whether the boss
            // was killed.
            challengeBossHitpoints = challengeBoss.GetComponent<EnemyHitpoints>();
            challengeBoss.name = "ChallengeBoss";
            
            // Disable the multiplier
            oldBonusMultiplierText = bonusMultiplierTextMesh.text;
            bonusMultiplierTextMesh.text = string.Empty;
            
            // Disable all the dynamic playfield objects instrumented by Dynamic Playfield Objects script.
            foreach (GameObject gameObject in dynamicPlayfieldObjects.DynamicObjects)
            {
                // Only objects that are active now are recorded, and this object is skipped so its
                // trigger keeps working; objects that were already off stay off after the
                // challenge.
                if (gameObject.active && gameObject != this.gameObject)
                {
                    disabledPlayfieldObjects.Add(gameObject);
                    GameUtils.EnablePlayfieldObjectRecurse(gameObject.transform, false);
                }
            }

            // Disable the ball booster content.
            Transform t = levelContentDirector.transform;
            // Children named ContentBallBoosters under the level content director are switched off
            // and recorded too.
            foreach(Transform child in t)
            {
                if (child.name == "ContentBallBoosters")
                {
                    disabledPlayfieldObjects.Add(child.gameObject);
                    GameUtils.EnablePlayfieldObjectRecurse(child, false);
                }
            }
            
            // Disable all children except the boss spawn director.
            t = transform;
            // Every child of this object except the spawn director is switched off and recorded,
            // including the sphere when it exists, since it is parented here.
            foreach(Transform child in t)
            {
                if (child.gameObject != challengeBossSpawnDirector)
                {
                    disabledPlayfieldObjects.Add(child.gameObject);
                    GameUtils.EnablePlayfieldObjectRecurse(child, false);
                }
            }
            
            // Set the playfield color and disable level advance
            GameUtils.SetPlayfieldColor(new Color(1.0f, 0.0f, 0.0f, 1.0f));
            // Level advance is blocked for the whole challenge and allowed again by
            // EnsureNotBossChallenge.
            levelContentDirector.CanAdvanceLevel = false;
            
            // Turn on the spawn director
            challengeBossSpawnDirector.active = true;
        }
    }
    
    /// <summary>
    /// Leaves the boss challenge and undoes the changes made by EnsureBossChallenge; does nothing
    /// when no challenge is running.
    /// </summary>
    void EnsureNotBossChallenge()
    {
        if (inBossChallenge)
        {
            LevelContentDirector levelContentDirector = LevelContentDirector.Get();
            inBossChallenge = false;
            
            // Deactivate spawning director
            challengeBossSpawnDirector.active = false;
            
            // Restore the multiplier
            bonusMultiplierTextMesh.text = oldBonusMultiplierText;
            
            // Restore playfield color to normal.
            if (levelContentDirector.usePlayfieldOverrideColor)
            {
                // Uses the level's override color when it sets one, and the default playfield
                // color otherwise.
                GameUtils.SetPlayfieldColor(levelContentDirector.playfieldOverrideColor);
            }
            else
            {
                GameUtils.RestorePlayfieldColor();
            }
            levelContentDirector.CanAdvanceLevel = true;
            
            // Enable all the dynamic playfield objects instrumented by Dynamic Playfield Objects script.
            foreach (GameObject gameObject in disabledPlayfieldObjects)
            {
                // Entries may have been destroyed during the challenge, so missing ones are
                // skipped.
                if (null != gameObject && null != gameObject.transform)
                {
                    GameUtils.EnablePlayfieldObjectRecurse(gameObject.transform, true);
                }
            }
            // Emptied so the next challenge starts with a fresh record.
            disabledPlayfieldObjects.Clear();
            
            // Turn on the spawn director
            GameUtils.EnableEnemySpawnDirector(true);
            
            // Boss was killed.
            if (challengeBossHitpoints.GetHitpoints() <= 0)
            {
                // Reward for a killed boss: the score doubles and a 10 second timed replay is
                // enabled; this check runs before the hitpoints reference is cleared below.
                GameObject.Find("Player").SendMessage("DoubleScoreFlat");
                gameBulletin.SetText("Double\nScore!", 2.2f);
                playerObject.SendMessage("EnableTimedReplay", 10f);
            }
            
            // Finally, destroy the boss if it was not already destroyed.
            if (null != challengeBoss)
            {
                // Enemies left from the challenge are removed before DestroyBoss is sent to the
                // boss.
                levelDirector.SendMessage("DestroyAllEnemies");
                ExplosionDirector.Create(ExplosionType.BigSparks, bossSpawnLocation, new Color(0.5f, 0.5f, 1.0f, 1.0f));
                challengeBoss.SendMessage("DestroyBoss");
                // Both references are cleared so a later OnBossHealthChanged finds no boss and
                // does nothing.
                challengeBoss = null;
                challengeBossHitpoints = null;
            }
            
            // Make the frame more icy.
            frameTop.material = icyMaterial;
        }
    }
    
    /// <summary>
    /// Ends the challenge on any health change while a boss exists; once the references are
    /// cleared, later calls are ignored.
    /// </summary>
    public void OnBossHealthChanged()
    {
        Debug.Log("OnBossHealthChanged");
        // If the boss was previously shot, restore state.
        if (null != challengeBossHitpoints)
        {
            EnsureNotBossChallenge();
        }
    }

    /// <summary>
    /// Losing the last ball ends a running challenge.
    /// </summary>
    public void OnBallDestroyed()
    {
        if (ballManager.BallCount == 0)
        {
            EnsureNotBossChallenge();
        }
    }
    
    /// <summary>
    /// Removes the sphere when this is not an enhancement level or neither flag is set; otherwise
    /// it creates the sphere once, 5 units below this object and parented to it, and sets the
    /// label.
    /// </summary>
    void UpdateEnhancementSphereAppearance()
    {
        if (!InEnhancementLevel || (!ShowAdvancingEnhancementSphere && !ShowAtomBombSphere))
        {
            if (null != enhancementSphere)
            {
                Destroy(enhancementSphere);
                enhancementSphere = null;
                powerText.text = string.Empty;
            }
        }
        else if (InEnhancementLevel && (ShowAdvancingEnhancementSphere ||  ShowAtomBombSphere))
        {
            if (null == enhancementSphere)
            {
                enhancementSphere = (GameObject)Instantiate(particleEmitterPrefab, transform.position + new Vector3(0, -5.0f, 0), Quaternion.identity);
                enhancementSphere.name = "EnhancementParticles";
                enhancementSphere.transform.parent = transform;
            }

            // The advancing reward takes priority, and the "Atom Bomb" label shows only when that
            // flag alone is set; OnTriggerEnter compares against this exact text.
            if (ShowAdvancingEnhancementSphere)
            {
                switch (enhancementLevel)
                {
                case 0:
                    powerText.text = "Multiball";
                    break;
                case 1:
                    powerText.text = "Replay";
                    break;
                case 2:
                    powerText.text = "Furyball";
                    break;
                case 3:
                    powerText.text = "Jackpot";
                    break;
                case 4:
                    powerText.text = "Jumboball";
                    break;
                case 5:
                    powerText.text = "5x Multiplier";
                    break;
                case 6:
                    powerText.text = "Megaball";
                    break;
                case 7:
                    powerText.text = "2x Jackpot";
                    break;
                case 8:
                    powerText.text = "?";
                    break;
                default:
                    break;
                }
            }
            else
            {
                powerText.text = "Atom Bomb";
            }
        }
    }
    
    // Manipulate what enhancement lights are on / off.
    void UpdateEnhancementLights()
    {
        if (!InEnhancementLevel)
        {
            // Outside enhancement levels, the whole icon group under the first icon's parent is
            // hidden.
            MeshDirector.ShowMeshRecurse(enhancementIcons[0].transform.parent, false, false);
        }
        else
        {
            // Show enhancement lights as half-transparent, and enhancement icons as off.
            for (int i = 0; i < enhancementIcons.Length; i++)
            {
                // Icons below the current level show as collected, solid black with their child
                // shown, and the rest are 52% opaque with their child hidden; at level 3, icons 0
                // to 2 are lit and icons 3 onward are dimmed, while Update pulses icon 3's child
                // as long as the sphere is shown.
                enhancementIcons[i].GetComponent<Renderer>().enabled = true;
                if (i < enhancementLevel)
                {
                    enhancementIcons[i].GetComponent<Renderer>().material.color = Color.black;
                    enhancementIcons[i].GetChild(0).GetComponent<Renderer>().enabled = true;
                    enhancementIcons[i].GetChild(0).GetComponent<Renderer>().material.color = Color.black;
                }
                else
                {
                    enhancementIcons[i].GetComponent<Renderer>().material.color = new Color(0,0,0,0.52f);
                    enhancementIcons[i].GetChild(0).GetComponent<Renderer>().enabled = false;
                }
            }
        }
    }
}
