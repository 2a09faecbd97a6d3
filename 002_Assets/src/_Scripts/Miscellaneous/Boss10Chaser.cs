/*
 * Enemy that dives toward the first ball in play and explodes on contact. It re-aims only while
 * that ball is below it and at x < 59, and otherwise keeps its last heading. It speeds up over
 * time and removes itself below y = -120. On hitting a ball, it pushes the ball toward (0, -40)
 * before detonating.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;

[Serializable]
public class Boss10Chaser : MonoBehaviour
{
    public EnemyBase enemyBase;
    Player player;
    float speed = 40;
    Vector3 lastDirection;

    public void Start ()
    {
        player = Player.Get ();
        // Starts heading straight down until a ball qualifies as a target.
        lastDirection = new Vector3 (0, -1, 0);
    }

    public void FixedUpdate ()
    {
        if (player.ballsInPlay.Length > 0 && (null != player.ballsInPlay[0])) {
            if (player.ballsInPlay[0].transform.position.y < transform.position.y) {
                if (player.ballsInPlay [0].transform.position.x < 59) {
                    lastDirection = Vector3.Normalize (player.ballsInPlay [0].transform.position - transform.position);
                }
            }
        }
        // The x component is halved and an extra 0.2 of downward drift is added. For example,
        // heading (0, -1) moves (0, -1.2) × speed per second.
        transform.position += new Vector3 (lastDirection.x * 0.5f, lastDirection.y - 0.2f, 0) * speed * Time.deltaTime;
        // Speed grows 60 units per second, so it goes from 40 to 100 after one second.
        speed += Time.deltaTime * 60;
        
        if (transform.position.y < -120) {
            enemyBase.DestroyEnemy ();
        }
    }
    
    public void OnCollisionEnter (Collision collisionInfo)
    {
        if (collisionInfo.gameObject.tag == "Ball") {
            const float PULL_FACTOR = 150;
            Vector3 pullPoint = new Vector3 (0, -40, 0);
            if (player.ballsInPlay.Length > 0 && (null != player.ballsInPlay[0])) {
                // The force is multiplied by the mass, so the resulting acceleration is 150 in the
                // pull direction whatever the ball's mass.
                collisionInfo.gameObject.rigidbody.AddForce (Vector3.Normalize (pullPoint - player.ballsInPlay[0].transform.position) * PULL_FACTOR * collisionInfo.gameObject.rigidbody.mass);
            }
            
            Detonate ();
        }
    }
    
    void Detonate ()
    {
        AudioClip sndExplosion = Resources.Load ("Sounds/simple_enemy_destroy") as AudioClip;
        float explosionVolume = 0.4f;

        ExplosionDirector.Create (ExplosionType.DirectionalFlame, transform.position, enemyBase.vectorColor);
        SFXDirector.PlayWithRandomPitch (sndExplosion, transform.position * 0.02f, 1);
        enemyBase.DestroyEnemy ();
    }
}
