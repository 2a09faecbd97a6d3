/*
 * Every shootRate seconds, starting one interval after Main schedules it, spawns a fireball 15
 * units along this object's up direction and pushes it that way with force 7000.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyTrickFinalCentipedeShooter : MonoBehaviour
{
    public virtual void  FireBall()
    {
        Vector3 upDir = this.transform.up;
        GameObject pinkball = (GameObject) UnityEngine.Object.Instantiate(this.fireballPrefab, this.gameObject.transform.position + upDir * 15, Quaternion.identity);
        pinkball.rigidbody.AddForce(upDir * 7000);
    }
    
    public virtual void  Main()
    {
        this.InvokeRepeating("FireBall", this.shootRate, this.shootRate);
    }
    
    public GameObject fireballPrefab;
    
    public float shootRate;
}
