/*
 * Catches a ball that enters the centipede head's mouth trigger and holds it in place. After 2
 * seconds it either destroys the ball or throws it down toward (0, -70, 0) with a little random
 * sideways spread, then blocks catching for 1 second. While trappedBall is set, the head moves
 * faster and cannot be destroyed by a single-shot hit.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EnemyTrickCentipedeMouth : MonoBehaviour
{
    Vector3 spitOutErrorMargin = new Vector3(2.0f, 0.0f, 0.0f);
    public AudioClip sndShriek;
    public bool eatBall;
    public GameObject trappedBall = null;
    private bool canCatchBall = true;

    public virtual void CanCatchBallAgain() //ball should invulnerable to shortly after it spited out
    {
        // Cancels any pending invoke first, so each scheduled call runs at most once.
        CancelInvoke();
        canCatchBall = true;
        if ( null != trappedBall) {
            Ball customBallScript = (Ball)trappedBall.GetComponent("Ball");
            customBallScript.StopIgnoringCentipedeCollisions();
        }
        // trappedBall stays set until this point, so during the one-second cooldown no new ball
        // can be caught and the head's speed boost still applies.
        trappedBall = null;
    }
    public virtual void SpitOutBall()
    {
        CancelInvoke();
        if (eatBall) {
            GameObject ld = GameObject.Find("LevelDirector");
            LevelDirector ldScript = (LevelDirector)ld.GetComponent("LevelDirector");
            ldScript.DestroyBall((Ball)trappedBall.GetComponent("Ball"));
        } else {
            Vector3 posSelf = transform.position;
            Vector3 posTarget = new Vector3(0.0f, -70.0f, 0.0f);
            Vector3 spitOutVector = Vector3.Normalize(posTarget - posSelf);
            // With margin x = 2 the sideways spread ranges from -1 to 1; the y margin is zero, so
            // no spread is added on y.
            spitOutVector += new Vector3(
                -spitOutErrorMargin.x * 0.5f + UnityEngine.Random.value * spitOutErrorMargin.x,
                -spitOutErrorMargin.y * 0.5f + UnityEngine.Random.value * spitOutErrorMargin.y,
                0.0f );
            spitOutVector *= PinballPhysics.CentipedeMouthStrength;
            trappedBall.rigidbody.AddForce(spitOutVector);
        }

        // Clearing canCatchBall stops LateUpdate from pinning the ball, so the spit force takes
        // effect.
        canCatchBall = false;
        InvokeRepeating("CanCatchBallAgain", 1.0f, 0);

        SFXDirector.PlayWithRandomPitch(sndShriek, transform.position * 0.02f, 0.6f);
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // A ball is caught only when no ball is held and the cooldown has ended; its collisions
        // with the centipede are switched off while it is held.
        if (other.gameObject.tag.Equals("Ball") && canCatchBall && null == trappedBall) {
            trappedBall = other.gameObject;
            Ball customBallScript = (Ball)trappedBall.GetComponent("Ball");
            customBallScript.IgnoreCentipedeCollisions();
            InvokeRepeating("SpitOutBall", 2.0f, 0);
            SFXDirector.PlayWithRandomPitch(sndShriek, transform.position * 0.02f, 0.6f);
        }
    }

    public virtual void LateUpdate()
    {
        // The held ball is snapped to the mouth with zero velocity each frame after physics runs.
        if (null != trappedBall && canCatchBall) {
            trappedBall.transform.position = transform.position;
            trappedBall.rigidbody.velocity = new Vector3(0.0f, 0.0f, 0.0f);
            trappedBall.rigidbody.angularVelocity = new Vector3(0.0f, 0.0f, 0.0f);
        }
    }

    public virtual void Main(){}
}
