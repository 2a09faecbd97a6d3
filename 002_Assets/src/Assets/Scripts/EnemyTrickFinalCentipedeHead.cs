/*
 * Runs the final boss head: an intro timeline, a repeating mouth cycle and the head's hitpoints.
 * For 3 seconds Update grows a large black hole. For the next 3 seconds it sweeps red down over
 * every enemy block in the hierarchy, and after that the head may fire small black holes. Main
 * schedules opening, firing and closing on a 10-second cycle, and Update eases the mandibles
 * toward their target. Ball hits arrive through OnBallHit, which flashes, scores and, at zero
 * hitpoints, starts the win sequence.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemyTrickFinalCentipedeHead : MonoBehaviour
{
    /// <summary>
    /// Mandibles start closed at 30 degrees; -5 is the open angle.
    /// </summary>
    public EnemyTrickFinalCentipedeHead() : base()
    {
        this.hitpoints = 8;
        this.openMandibleAngle = -5;
        this.closedMandibleAngle = 30;
        this.targetMandibleAngle = this.closedMandibleAngle;
        this.oldMandibleAngle = this.openMandibleAngle;
    }
    
    /// <summary>
    /// Forces the next hit to be lethal, so the usual flash, score and win sequence all run.
    /// </summary>
    public virtual void  AutoDestruct()
    {
        this.hitpoints = 1;
        this.OnBallHit();
    }
    
    public virtual int GetHitpoints()
    {
        return (int) this.hitpoints;
    }
    
    public virtual void  OpenMouth()
    {
        this.oldMandibleAngle = this.closedMandibleAngle;
        this.targetMandibleAngle = this.openMandibleAngle;
        // Starts a one-second mandible move, which Update eases out.
        this.tMouthRemaining = 1.0F;
    }
    
    public virtual void  FireBlackHole()
    {
        // Stays false until 6 seconds into the intro.
        if (this.canFireBlackHoles)
        {
            GameObject blackHoleInstance = (GameObject) UnityEngine.Object.Instantiate(this.blackHolePrefab, this.mouthPoint.position, Quaternion.identity);
            blackHoleInstance.name = "BlackHole";
            BlackHole script = (BlackHole) blackHoleInstance.GetComponent("BlackHole");
            script.initialVelAlwaysNegative = true;
            script.lifeTime = 5.0F;
            script.speed = 40.0F;
            SFXDirector.Play(this.sndBlackHole, this.mouthPoint.position * 0.02F, 0.8F);
        }
    }
    
    /// <summary>
    /// Depth-first search for a transform named name, counting t itself.
    /// </summary>
    private bool HasChildRecurse(Transform t, string name)
    {
        if (t.name == name)
        {
            return true;
        }
        else
        {
            IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(t);
            while (childEnumerator.MoveNext())
            {
                object child = childEnumerator.Current;
                if (this.HasChildRecurse((Transform) child, name))
                {
                    return true;
                }
            }
        }
        return false;
    }
    
    public virtual void  CloseMouth()
    {
        // This local rootNode is the head's grandparent, not the scene root held in the field of
        // the same name.
        Transform rootNode = this.transform.parent.parent;
        // The mouth closes only while a shooting arm remains under the grandparent or a flailing
        // arm remains under the head. Once both are gone, it stays open after the next OpenMouth.
        if (this.HasChildRecurse(rootNode, "BossShootingArm") || this.HasChildRecurse(this.transform, "BossFlailingArm"))
        {
            this.oldMandibleAngle = this.openMandibleAngle;
            this.targetMandibleAngle = this.closedMandibleAngle;
            this.tMouthRemaining = 1.0F;
        }
    }
    
    /// <summary>
    /// Tints every enemy block from t downwards by height. Blocks below miny are untouched, blocks
    /// at or above maxy turn full red, and red grows linearly in between. With miny 50 and maxy 70,
    /// a block at 60 gets red 0.5.
    /// </summary>
    private void  MakeVisible(Transform t, float miny, float maxy)
    {
        EnemyBase blockScript = (EnemyBase) t.GetComponent("EnemyBase");
        if (null != blockScript)
        {
            if (t.position.y >= miny)
            {
                if (t.position.y >= maxy)
                {
                    blockScript.ChangeColor(new Color(1.0F, 0, 0, 1));
                }
                 else
                {
                    float r = (t.position.y - miny) / (maxy - miny);
                    blockScript.ChangeColor(new Color(r, 0, 0, 1.0F));
                }
            }
        }
        {
            IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(t);
            while (childEnumerator.MoveNext())
            {
                object kid = childEnumerator.Current;
                this.MakeVisible((Transform) kid, miny, maxy);
                UnityRuntimeServices.Update(childEnumerator, kid);
            }
        }
    }
    
    private void  Flash(Transform t)
    {
        EnemyTrickFinalCentipedeBallCollider baseScript = (EnemyTrickFinalCentipedeBallCollider) t.GetComponent("EnemyTrickFinalCentipedeBallCollider");
        if (null != baseScript)
        {
            baseScript.Flash();
        }
    }
    
    /// <summary>
    /// Flashes t and all of its descendants.
    /// </summary>
    private void  FlashChildrenRecurse(Transform t)
    {
        {
            this.Flash(t);
        }
        {
            IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(t);
            while (childEnumerator.MoveNext())
            {
                object kid = childEnumerator.Current;
                this.FlashChildrenRecurse((Transform) kid);
                UnityRuntimeServices.Update(childEnumerator, kid);
            }
        }
    }
    
    public virtual void  OnBallHit()
    {
        // Flashes the head and every ancestor up to the scene root, then both mandible subtrees.
        for (Transform t = this.transform; (null != t); t = t.parent)
        {
            this.Flash(t);
        }
        this.FlashChildrenRecurse(this.transform.Find("LeftMandibles"));
        this.FlashChildrenRecurse(this.transform.Find("RightMandibles"));
        EnemyTrickFinalCentipedeBallCollider ballScript = (EnemyTrickFinalCentipedeBallCollider) this.GetComponent("EnemyTrickFinalCentipedeBallCollider");
        ballScript.BigSparks(this.transform.position);
        ballScript.AddScoreAnimated(null, 500, mouthPoint.position, new Color(1, 1, 1, 1), 0.5F);
        // Each hit costs one point, so 8 hits from the default start the win sequence. The health
        // notification below runs on every hit.
        if (--this.hitpoints <= 0)
        {
            GameObject specialDirectorObject = GameObject.Find("FinalBossWinDirector");
            FinalBossWinDirector specialDirector = (FinalBossWinDirector) specialDirectorObject.GetComponent("FinalBossWinDirector");
            specialDirector.StartWinSequence();
            SFXDirector.Play(this.sndEarthquake, new Vector3(0, 0, 0), 1);
        }
        this.levelDirector.OnBossHealthChanged();
    }
    
    public virtual void  Start()
    {
        this.sndBlackHole = ((AudioClip) Resources.Load("Sounds/mini_black_hole"));
        this.sndEarthquake = ((AudioClip) Resources.Load("Sounds/final_boss_earthquake"));
        this.leftMandibles = this.transform.Find("LeftMandibles");
        this.rightMandibles = this.transform.Find("RightMandibles");
        this.mouthPoint = this.transform.Find("EnemyFinalBossMouth");
        // Climbs to the topmost transform so that MakeVisible covers the whole hierarchy.
        this.rootNode = this.transform;
        while (null != rootNode.parent)
        {
            rootNode = rootNode.parent;
        }
        this.leftMandibles.localEulerAngles = new Vector3(0, 0, this.closedMandibleAngle);
        this.rightMandibles.localEulerAngles = new Vector3(0, 0, -this.closedMandibleAngle);
        this.enemyTrickFinalBlackHole = ((GameObject) UnityEngine.Object.Instantiate(this.enemyTrickFinalBlackHolePrefab, new Vector3(0, 77.8538f, 12), this.enemyTrickFinalBlackHolePrefab.transform.localRotation));
        this.enemyTrickFinalBlackHole.name = "EnemyTrickFinalBlackHole";
        GameObject levelDirectorObject = GameObject.Find("LevelDirector");
        this.levelDirector = (LevelDirector) levelDirectorObject.GetComponent("LevelDirector");
    }
    
    public virtual void  Update()
    {
        this.totalTimeElapsed += Time.deltaTime;
        if (this.totalTimeElapsed < 3)
        {
            // The scale factor is sin((elapsed / 3) · π/2). At 1.5 s the x and z scale is about
            // 200 × 0.707 ≈ 141, and it reaches 200 at 3 s.
            float sinstage = Mathf.Sin((this.totalTimeElapsed / 3) * Mathf.PI * 0.5F);
            float totalsize = 200;
            this.enemyTrickFinalBlackHole.transform.localScale = new Vector3(totalsize * sinstage, 1, totalsize * sinstage);
        }
         else
        if (this.totalTimeElapsed < 6)
        {
            float t = this.totalTimeElapsed - 3;
            float miny = 100;
            // The lower bound starts at 100 and drops 50 units per second, ending at -50. Blocks
            // within 20 units above it ramp up and higher ones are full red, so the colour sweeps
            // downwards. At 1 s the band is 50 to 70.
            float maxy = miny - t * 50f;
            float visiblerange = 20;
            this.MakeVisible(this.rootNode, maxy, maxy + visiblerange);
        }
         else
        {
            this.canFireBlackHoles = true;
        }
        if (this.tMouthRemaining > 0)
        {
            this.tMouthRemaining -= Time.deltaTime;
            if (this.tMouthRemaining < 0)
            {
                this.tMouthRemaining = 0;
            }
            // Eases out from the old angle to the target angle. With 0.5 s left the factor is
            // sin(π/4) ≈ 0.707, so opening from 30 to -5 gives about 5.3 degrees. The clamp makes
            // the last frame land exactly on the target, and then this block stops running.
            float a = Mathf.Lerp(this.oldMandibleAngle, this.targetMandibleAngle, Mathf.Sin((1 - this.tMouthRemaining) * Mathf.PI * 0.5F));
            this.leftMandibles.localEulerAngles = new Vector3(0, 0, a);
            // The right mandibles use the mirrored angle.
            this.rightMandibles.localEulerAngles = new Vector3(0, 0, -a);
        }
    }
    
    public virtual void  Main()
    {
        // Each cycle opens the mouth at 5 s, fires at 6 s when the one-second opening is done, and
        // closes at 11 s, repeating every 10 s.
        this.InvokeRepeating("OpenMouth", 5, 10);
        this.InvokeRepeating("FireBlackHole", 6, 10);
        this.InvokeRepeating("CloseMouth", 11, 10);
    }
    
    public GameObject blackHolePrefab;
    
    public GameObject enemyTrickFinalBlackHolePrefab;
    
    private float hitpoints;
    
    private LevelDirector levelDirector;
    
    private float openMandibleAngle;
    
    private float closedMandibleAngle;
    
    private float targetMandibleAngle;
    
    private float oldMandibleAngle;
    
    private float tMouthRemaining;
    
    private float totalTimeElapsed;
    
    private bool canFireBlackHoles;
    
    private Transform leftMandibles;
    
    private Transform rightMandibles;
    
    private Transform mouthPoint;
    
    private AudioClip sndBlackHole;
    
    private AudioClip sndEarthquake;
    
    private Transform rootNode;
    
    private GameObject enemyTrickFinalBlackHole;
}
