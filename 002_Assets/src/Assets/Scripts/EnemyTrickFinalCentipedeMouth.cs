/*
 * Sends ball trigger hits on the mouth to the head script on its parent, which Start caches.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyTrickFinalCentipedeMouth : MonoBehaviour
{
    public virtual void  Start()
    {
        // Expects the parent to carry the head component.
        this.headScript = (EnemyTrickFinalCentipedeHead) this.transform.parent.GetComponent("EnemyTrickFinalCentipedeHead");
    }
    
    public virtual void  OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Ball")
        {
            this.headScript.OnBallHit();
        }
    }
    
    public virtual void  Main()
    {
    }
    
    public EnemyTrickFinalCentipedeHead headScript;
}
