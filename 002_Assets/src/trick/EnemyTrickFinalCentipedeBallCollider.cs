/*
 * Handles a ball-hittable part of the final centipede: each ball hit gives a red spark, a ricochet
 * sound and pointValue points when pointValue is positive. Flash turns the part white, and Update
 * then fades its green and blue back to zero over one second. Explode gives five times pointValue
 * and leaves destruction to EnemyBase.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EnemyTrickFinalCentipedeBallCollider : MonoBehaviour
{
	public int pointValue;
    private Player playerScript;
    private EnemyBase enemyBase;
    private AudioClip sndRicochet;
    /// <summary>
    /// Goes from 1 to 0 over one second after Flash and is used as the green and blue levels; 0
    /// means no fade is running.
    /// </summary>
    private float flashColor = 0.0f;

    public void Flash() {
        flashColor = 1.0f;
        enemyBase.ChangeColor(new Color(1, 1, 1, 1));
    }

    private void Spark(ExplosionType type, Vector3 contactPoint) {
        ExplosionDirector.Create(type, contactPoint, Color.red);
    }

    public void SmallSpark(Vector3 pos)
    {
        Spark(ExplosionType.Regular, pos);
    }

    public void BigSparks(Vector3 pos)
    {
        Spark(ExplosionType.Big, pos);
    }

    public void AddScoreAnimated(Ball ballInContact, int pointValue, Vector3 pos, Color c, float backIntensity)
    {
        playerScript.AddScoreAnimated(ballInContact, pointValue, pos, c, backIntensity);
    }

	public void Explode() {
		BigSparks (transform.position);
		if (pointValue > 0)
			AddScoreAnimated (null, pointValue * 5, transform.position, new Color (1.0f, 0.5f, 0.5f, 1.0f), 0.25f);
		enemyBase.DestroyEnemy(); /* explosions are handled by enemy base */
	}

    public virtual void Start() {
  		sndRicochet = (AudioClip)Resources.Load("Sounds/simple_enemy_ricochet");
        GameObject player = GameObject.Find("Player");
        playerScript = (Player)player.GetComponent("Player");
        enemyBase = (EnemyBase)GetComponent("EnemyBase");
	}

    public virtual void Update()
    {
        if( 0 < flashColor )
        {
            flashColor -= Time.deltaTime;

            // The value is clamped at zero, so the last fade frame sets the colour to pure red and
            // the fade stops.
            if( 0.0f > flashColor )
            {
                flashColor = 0.0f;
            }

            // For example, 0.5 seconds after Flash the colour is (1, 0.5, 0.5, 1).
            enemyBase.ChangeColor(new Color(1, flashColor, flashColor, 1));
        }
    }

    public virtual void Main(){}

    public virtual void OnCollisionEnter(Collision collisionInfo) {
        string tag = null;
		if (null != collisionInfo.gameObject.tag)
			tag = collisionInfo.gameObject.tag;
        if ( tag == "Ball" ) {
            Vector3 contactPoint = collisionInfo.contacts[0].point;
            SmallSpark(contactPoint);
            SFXDirector.Play(sndRicochet, transform.position * 0.02f);
            // Parts with a zero or negative pointValue still spark and play a sound but give no
            // score.
            if (pointValue > 0) 
                playerScript.AddScoreAnimated(null, pointValue, contactPoint, new Color (1.0f, 0.5f, 0.5f, 1.0f), 0.25f);
        }
    }
}
