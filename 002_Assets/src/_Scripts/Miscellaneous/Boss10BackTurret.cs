/*
 * Turret that tracks the first ball in play and fires projectiles at it. FixedUpdate aims it only
 * while that ball is inside the region x < 59, y < 40, and otherwise swings it back to 0. The
 * angle eases 20% of the gap each step. OnFire runs on a repeating timer. It only shoots while the
 * boss core is Idle and the ball is in sights, and each shot kicks the pipe back, which then
 * slides home.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;

[Serializable]
public class Boss10BackTurret : MonoBehaviour
{
    public Boss10Core boss10Core;
    
    public float fireInitialDelay;
    public float fireDelay;
    
    public GameObject projectilePrefab;
    public AudioClip sndFire;

    public Transform pipe;
    
    Player player;

    float currentAngle = 0;
    float targetAngle;
    float pipeOffset;
    
    bool playerInSights;

    public Boss10BackTurret ()
    {
    }

    public void Start ()
    {
        player = Player.Get ();

        currentAngle = 0;

        // The timer runs regardless of state, so OnFire itself decides whether to shoot.
        InvokeRepeating ("OnFire", fireInitialDelay, fireDelay);
    }

    public void FixedUpdate ()
    {
        if (player.ballsInPlay.Length > 0) {
            GameObject ball = player.ballsInPlay[0];
            if ((null != ball) && (ball.transform.position.x < 59) && (ball.transform.position.y < 40)) {
                Vector3 normalVector = Vector3.Normalize (transform.position - ball.transform.position);
                // Atan2(x, y) measures the angle from +y toward +x of the direction from the ball
                // to the turret, in degrees.
                targetAngle = Mathf.Atan2 (normalVector.x, normalVector.y) * Mathf.Rad2Deg;
                playerInSights = true;
            } else {
                targetAngle = 0;
                playerInSights = false;
            }
        } else {
            targetAngle = 0;
            playerInSights = false;
        }
        
        if (pipeOffset > 0) {
            pipeOffset -= Time.deltaTime;
            if (pipeOffset < 0) {
                pipeOffset = 0;
            }
            
            // A shot sets pipeOffset to π/2, so sin = 1 and x = -30. It then decays at 1 per
            // second to 0, which gives x = -40 after about 1.57 s.
            float pipeX = -40 + Mathf.Sin (pipeOffset) * 10;
            Vector3 pipeLocalPosition = pipe.transform.localPosition;
            pipeLocalPosition.x = pipeX;
            pipe.transform.localPosition = pipeLocalPosition;
        }
        
        // For example, from 0 toward 50 the angle goes 10, then 18, then 24.4.
        currentAngle = Mathf.Lerp (currentAngle, targetAngle, 0.2f);
        transform.localEulerAngles = new Vector3 (currentAngle, 90, 90);
    }

    public void OnFire ()
    {
        if ((Boss10Mode.Idle == boss10Core.mode) && playerInSights) {
            pipeOffset = Mathf.PI * 0.5f;

            GameObject projectile = GameObject.Instantiate (projectilePrefab, pipe.transform.position, Quaternion.identity) as GameObject;

            SFXDirector.PlayWithRandomPitch (sndFire, transform.position * 0.02f, 1);
        }
    }
}
