/*
 * Animates one segment of a chain of ball segments and routes the chain's ball hits. Each segment
 * swings its local z rotation around the angle it had at Start. Each segment forwards ball hits to
 * the chain's head, so the whole chain shares the head's hitpoints. Start finds the head by
 * following first children downwards. A non-lethal hit makes the head flash its children and every
 * segment up to the root; the lethal hit removes its children and explodes that same path.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemyTrickFinalCentipedeFlail : MonoBehaviour
{
    /// <summary>
    /// Defaults: a swing of 5 degrees, a speed factor of 1 (no random speed-up) and 10 hits for the
    /// whole chain.
    /// </summary>
    public EnemyTrickFinalCentipedeFlail() : base()
    {
        this.arcAmplitude = 5;
        this.arcMaxVelocity = 1.0F;
        this.hitpoints = 10;
    }
    
    /// <summary>
    /// Runs on the head segment, since OnCollisionEnter sends every segment's hit to the head. Hits
    /// while invincible are ignored.
    /// </summary>
    private void  HandleBallCollision()
    {
        {
            if ((!this.invincible))
            {
                this.hitpoints--;
                // The exact equality means the kill happens once: later hits drive the count below
                // zero, match neither branch and do nothing.
                if ((this.hitpoints == 0))
                {
                    {
                        IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(this.transform);
                        while (childEnumerator.MoveNext())
                        {
                            Transform t = (Transform) childEnumerator.Current;
                            EnemyBase baseScript = (EnemyBase) t.GetComponent("EnemyBase");
                            UnityRuntimeServices.Update(childEnumerator, t);
                            // Children that are enemies run their own destruction; any other child
                            // is simply destroyed.
                            if ((null != baseScript))
                            {
                                baseScript.DestroyEnemy();
                            }
                             else
                            {
                                UnityEngine.Object.Destroy(t.gameObject);
                                UnityRuntimeServices.Update(childEnumerator, t);
                            }
                        }
                    }
                    this.ExplodeRecursive(this.transform);
                }
                 else
                if ((this.hitpoints > 0))
                {
                    {
                        IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(this.transform);
                        while (childEnumerator.MoveNext())
                        {
                            Transform t = (Transform) childEnumerator.Current;
                            EnemyTrickFinalCentipedeBallCollider ballScript = (EnemyTrickFinalCentipedeBallCollider) t.GetComponent("EnemyTrickFinalCentipedeBallCollider");
                            UnityRuntimeServices.Update(childEnumerator, t);
                            ballScript.Flash();
                        }
                    }
                    this.FlashRecursive(this.transform);
                }
            }
        }
    }
    
    /// <summary>
    /// Explodes the ball on t, then repeats on t's parent until a segment marked isRoot has been
    /// handled, so the root explodes too. Every transform on that path must carry both the flail
    /// and the ball collider components.
    /// </summary>
    private void  ExplodeRecursive(Transform t)
    {
        {
            EnemyTrickFinalCentipedeFlail flailScript = (EnemyTrickFinalCentipedeFlail) t.GetComponent("EnemyTrickFinalCentipedeFlail");
            EnemyTrickFinalCentipedeBallCollider ballScript = (EnemyTrickFinalCentipedeBallCollider) t.GetComponent("EnemyTrickFinalCentipedeBallCollider");
            Transform parent = t.parent;
            bool shouldRecurse = !flailScript.isRoot;
            ballScript.Explode();
            if (shouldRecurse)
            {
                this.ExplodeRecursive(parent);
            }
        }
    }
    
    /// <summary>
    /// Same upward walk as ExplodeRecursive, flashing instead of exploding.
    /// </summary>
    private void  FlashRecursive(Transform t)
    {
        {
            EnemyTrickFinalCentipedeFlail flailScript = (EnemyTrickFinalCentipedeFlail) t.GetComponent("EnemyTrickFinalCentipedeFlail");
            EnemyTrickFinalCentipedeBallCollider ballScript = (EnemyTrickFinalCentipedeBallCollider) t.GetComponent("EnemyTrickFinalCentipedeBallCollider");
            Transform parent = t.parent;
            bool shouldRecurse = !flailScript.isRoot;
            ballScript.Flash();
            if (shouldRecurse)
            {
                this.FlashRecursive(parent);
            }
        }
    }
    
    /// <summary>
    /// Only the first child of p is examined. If it is the head, it is returned. If it has no flail
    /// component, the search stops with null; otherwise it descends into that child. For root → A →
    /// B(head), it checks A, then B, and returns B. A transform with no children gives null.
    /// </summary>
    private EnemyTrickFinalCentipedeFlail FindHeadRecursive(Transform p)
    {
        {
            IEnumerator childEnumerator = UnityRuntimeServices.GetEnumerator(p);
            while (childEnumerator.MoveNext())
            {
                Transform t = (Transform) childEnumerator.Current;
                EnemyTrickFinalCentipedeFlail s = (EnemyTrickFinalCentipedeFlail) t.GetComponent("EnemyTrickFinalCentipedeFlail");
                UnityRuntimeServices.Update(childEnumerator, t);
                if ((null == s))
                {
                    return null;
                }
                 else
                if (s.isHead)
                {
                    return s;
                }
                 else
                {
                    return this.FindHeadRecursive(t);
                }
            }
            return null;
        }
    }
    
    /// <summary>
    /// Climbs one parent at a time, because the first loop pass always returns. It gives the first
    /// ancestor marked isRoot, or null when an ancestor lacks the flail component or the top is
    /// passed.
    /// </summary>
    private EnemyTrickFinalCentipedeFlail FindRootRecursive(Transform p)
    {
        {
            Transform t;
            for (t = p.parent; (null != t); t = t.parent)
            {
                EnemyTrickFinalCentipedeFlail s = (EnemyTrickFinalCentipedeFlail) t.GetComponent("EnemyTrickFinalCentipedeFlail");
                if ((null == s))
                {
                    return null;
                }
                 else
                if (s.isRoot)
                {
                    return s;
                }
                 else
                {
                    return this.FindRootRecursive(t);
                }
            }
            return null;
        }
    }
    
    public virtual void  Start()
    {
        // This captured rotation is the centre that Update swings around.
        this.zeroRotation = this.transform.localEulerAngles;
        if (this.isRoot)
        {
            this.flailingRoot = (EnemyTrickFinalCentipedeFlail) this.GetComponent("EnemyTrickFinalCentipedeFlail");
        }
        if (this.isHead)
        {
            this.flailingHead = (EnemyTrickFinalCentipedeFlail) this.GetComponent("EnemyTrickFinalCentipedeFlail");
        }
         else
        {
            // A segment with no head below it along the first-child chain gets a null head.
            this.flailingHead = this.FindHeadRecursive(this.transform);
        }
    }
    
    public virtual void  Update()
    {
        float arcOffset = default(float);
        // Time advances by deltaTime times a random factor between 1 and arcMaxVelocity, drawn
        // each frame. With arcMaxVelocity 2, the clock runs at one to two times real time.
        this.totalElapsedTime += (Time.deltaTime * Mathf.Lerp(1, this.arcMaxVelocity, UnityEngine.Random.value));
        if (this.simpleFlail)
        {
            arcOffset = Mathf.Sin(this.totalElapsedTime) * this.arcAmplitude;
            this.transform.localEulerAngles = new Vector3(this.zeroRotation.x, this.zeroRotation.y, this.zeroRotation.z + arcOffset);
        }
         else
        {
            // A sine plus a faster, phase-shifted cosine gives an irregular swing. Its offset can
            // reach up to twice arcAmplitude, while the simple case stays within ±arcAmplitude.
            arcOffset = (Mathf.Sin(this.totalElapsedTime) + Mathf.Cos(this.totalElapsedTime * 2 + 1.3f)) * this.arcAmplitude;
            this.transform.localEulerAngles = new Vector3(this.zeroRotation.x, this.zeroRotation.y, this.zeroRotation.z + arcOffset);
        }
    }
    
    public virtual void  OnCollisionEnter(Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Ball")
        {
            this.flailingHead.HandleBallCollision();
        }
    }
    
    public virtual void  Main()
    {
    }
    
    public float arcAmplitude;
    
    public float arcMaxVelocity;
    
    public Vector3 zeroRotation;
    
    public bool simpleFlail;
    
    public bool isHead;
    
    public bool isRoot;
    
    public bool invincible;
    
    public int hitpoints;
    
    private float totalElapsedTime;
    
    private EnemyTrickFinalCentipedeFlail flailingRoot;
    
    /// <summary>
    /// The segment whose hitpoints this segment's hits reduce.
    /// </summary>
    private EnemyTrickFinalCentipedeFlail flailingHead;
}
