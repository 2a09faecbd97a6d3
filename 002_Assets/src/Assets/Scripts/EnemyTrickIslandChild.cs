/*
 * Passes every collision this child receives to the EnemyTrickIsland component on its parent,
 * which checks for ball hits.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyTrickIslandChild : MonoBehaviour
{
    public virtual void  OnCollisionEnter(Collision collisionInfo)
    {
        EnemyTrickIsland parentScript = (EnemyTrickIsland) this.transform.parent.GetComponent("EnemyTrickIsland");
        parentScript.OnChildCollisionEnter(collisionInfo);
    }
    
    public virtual void  Main()
    {
    }
}
