/*
 * Runs a spinning boss island that builds three rings of orbiting enemies and dies after ten ball
 * hits. Main calls SpawnNextEnemy every 0.05 s, and each call places one enemy in the next ring
 * slot with its centre, angle, radius and ring number. After the last slot, the repeat cancels
 * itself. Ball hits arrive through the children's OnChildCollisionEnter, and each costs a hitpoint
 * and spins the island faster. The last hit zeroes the ball's strength, scores, notifies the level
 * director and destroys the island with its child enemies.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemyTrickIsland : MonoBehaviour
{
    /// <summary>
    /// Defaults give 6, 10 and 12 enemies on rings of radius 15, 30 and 45, 28 in all.
    /// </summary>
    public EnemyTrickIsland() : base()
    {
        this.initialDelay = 1.0F;
        this.delay = 0.7F;
        this.pointValue = 100;
        this.hitpoints = 10;
        this.ring1Radius = 15.0F;
        this.ring2Radius = 30.0F;
        this.ring3Radius = 45.0F;
        this.ring1Count = 6;
        this.ring2Count = 10;
        this.ring3Count = 12;
    }
    
    public virtual void  SpawnNextEnemy()
    {
        // The counts are floats, so the angle divisions below give fractions rather than integers.
        float totalRings = ring1Count + ring2Count + ring3Count;
        int currentRing = default(int);
        if (this.ringItemToSpawn < totalRings)
        {
            GameObject currentEnemyPrefab = null;
            float angleToSpawn = default(float);
            float ringRadius = default(float);
            if (this.ringItemToSpawn < this.ring1Count)
            {
                // Slot index over ring size spaces the enemies evenly. Slot 8 falls in ring 2 at
                // (8 - 6) / 10 × 2π ≈ 1.26 radians, or 72 degrees.
                angleToSpawn = (this.ringItemToSpawn / this.ring1Count) * 2 * Mathf.PI;
                ringRadius = this.ring1Radius;
                currentEnemyPrefab = this.ring1Prefab;
                currentRing = 1;
            }
             else
            if (this.ringItemToSpawn < this.ring1Count + this.ring2Count)
            {
                angleToSpawn = ((this.ringItemToSpawn - this.ring1Count) / this.ring2Count) * 2 * Mathf.PI;
                ringRadius = this.ring2Radius;
                currentEnemyPrefab = this.ring2Prefab;
                currentRing = 2;
            }
             else
            {
                angleToSpawn = ((this.ringItemToSpawn - this.ring1Count - this.ring2Count) / this.ring3Count) * 2 * Mathf.PI;
                ringRadius = this.ring3Radius;
                currentEnemyPrefab = this.ring3Prefab;
                currentRing = 3;
            }
            // Point on the ring around the island's current x and y, with z fixed at 0.
            Vector3 initialSpawnPoint = new Vector3(this.transform.position.x + ringRadius * Mathf.Cos(angleToSpawn), this.transform.position.y + ringRadius * Mathf.Sin(angleToSpawn), 0);
            GameObject newEnemyInstance = (GameObject) UnityEngine.Object.Instantiate(currentEnemyPrefab, initialSpawnPoint, Quaternion.identity);
            EnemyTrickIslandEnemy newEnemyScript = (EnemyTrickIslandEnemy) newEnemyInstance.GetComponent("EnemyTrickIslandEnemy");
            newEnemyInstance.name = currentEnemyPrefab.name;
            newEnemyInstance.transform.localScale = currentEnemyPrefab.transform.localScale;
            // The centre is copied once here, so spawned enemies keep circling this spot even if
            // the island moves later.
            newEnemyScript.bossCenter = this.transform.position;
            newEnemyScript.currentAngle = angleToSpawn;
            newEnemyScript.rad = ringRadius;
            newEnemyScript.level = currentRing;
            this.ringItemToSpawn++;
        }
         else
        {
            // Stops all invokes on this behaviour, which ends the spawn repeat. With the defaults
            // this happens after 28 spawns, on the call about 1.4 s in.
            this.CancelInvoke();
        }
    }
    
    private void  Detonate(GameObject ballObject)
    {
        float addScoreDelay = 0.4F;
        SFXDirector.Play(this.sndDetonate, this.transform.position * 0.02F, 1);
        ExplosionDirector.Create(ExplosionType.Collision, this.transform.position, Color.red);
        GameObject playerObject = GameObject.Find("Player");
        Player player = (Player) playerObject.GetComponent("Player");
        player.AddScoreAnimated(null, this.pointValue, this.transform.position, new Color(1, 0.81960785F, 0.81960785F, 1), addScoreDelay);
        GameObject levelDirectorObject = GameObject.Find("LevelDirector");
        LevelDirector levelDirector = (LevelDirector) levelDirectorObject.GetComponent("LevelDirector");
        levelDirector.OnDetonation();
        this.InternalDestroy();
    }
    
    /// <summary>
    /// Lets each child enemy run its own DestroyEnemy before the island object is destroyed.
    /// </summary>
    private void  InternalDestroy()
    {
        {
            IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(this.transform);
            while (childEnumerator.MoveNext())
            {
                Transform t = (Transform) childEnumerator.Current;
                EnemyBase baseScript = (EnemyBase) t.GetComponent("EnemyBase");
                UnityRuntimeServices.Update(childEnumerator, t);
                if (null != baseScript)
                {
                    baseScript.DestroyEnemy();
                }
            }
        }
        UnityEngine.Object.Destroy(this.gameObject);
    }
    
    private void  HandleBallCollision(GameObject ballObject, Vector3 contactPoint)
    {
        Ball ballScript = (Ball) ballObject.GetComponent("Ball");
        ballScript.SetStrength(0);
        this.Detonate(ballObject);
    }
    
    public virtual int GetHitpoints()
    {
        return this.hitpoints;
    }
    
    public virtual void  OnChildCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Ball")
        {
            // Decrements first: with the default 10, hits 1 to 9 give damage feedback and hit 10
            // detonates.
            if (--this.hitpoints <= 0)
            {
                this.HandleBallCollision(collisionInfo.gameObject, collisionInfo.contacts[0].point);
            }
             else
            {
                SFXDirector.Play(this.sndDamage, this.transform.position * 0.02F, 1);
                GameObject spark = (GameObject) UnityEngine.Object.Instantiate(this.sparkPrefab, this.gameObject.transform.position, Quaternion.identity);
                ParticleAnimator pa = (ParticleAnimator) spark.GetComponent(typeof(ParticleAnimator));
                // Recolours the spark's first five colour keys, from three quarters of a pale red
                // up to full pale red in steps of 0.2. Each key keeps its original alpha, and the
                // array is written back through the property.
                Color[] cols = pa.colorAnimation;
                Color c1 = new Color(1, 0.81960785F, 0.81960785F);
                Color c2 = c1 * 3 / 4;
                for (int i = 0; i < 5; i++)
                {
                    float lambda = (float) i;
                    lambda *= 0.2F;
                    c2.a = (c1.a = pa.colorAnimation[i].a);
                    cols[i] = Color.Lerp(c2, c1, lambda);
                }
                pa.colorAnimation = cols;
                GameObject levelDirectorObject = GameObject.Find("LevelDirector");
                LevelDirector levelDirector = (LevelDirector) levelDirectorObject.GetComponent("LevelDirector");
                levelDirector.OnDetonation();
                levelDirector.OnBossHealthChanged();
            }
        }
    }
    
    public virtual void  FixedUpdate()
    {
        // Spin grows as hitpoints fall: 40 × (11 - hitpoints) degrees per second, so 40 at 10
        // hitpoints and 400 at 1, turning towards negative z.
        rz -= Time.deltaTime * 40 * (11 - this.hitpoints);
        this.transform.localEulerAngles = new Vector3(0, 0, rz);
    }
    
    public virtual void  Main()
    {
        this.InvokeRepeating("SpawnNextEnemy", 0, 0.05F);
    }
    
    public GameObject bulletPrefab;
    
    public float initialDelay;
    
    public float delay;
    
    public GameObject sparkPrefab;
    
    public GameObject bigSparkPrefab;
    
    public AudioClip sndDamage;
    
    public AudioClip sndDetonate;
    
    private int pointValue;
    
    private int hitpoints;
    
    public GameObject ring1Prefab;
    
    public GameObject ring2Prefab;
    
    public GameObject ring3Prefab;
    
    private float ring1Radius;
    
    private float ring2Radius;
    
    private float ring3Radius;
    
    private float ring1Count;
    
    private float ring2Count;
    
    private float ring3Count;
    
    /// <summary>
    /// Index of the next slot across all three rings, from 0 up to the total.
    /// </summary>
    private int ringItemToSpawn;
    
    /// <summary>
    /// Accumulated z rotation applied in FixedUpdate.
    /// </summary>
    private float rz;
}
