/*
 * Moves one island ring enemy along a circle around the centre it was given at spawn, tumbling as
 * it goes; ring 2 circles the opposite way.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class EnemyTrickIslandEnemy : MonoBehaviour
{
    public virtual void  Awake()
    {
        GameObject levelDirectorObject = GameObject.Find("LevelDirector");
        this.levelDirector = (LevelDirector) levelDirectorObject.GetComponent("LevelDirector");
    }
    
    public virtual void  FixedUpdate()
    {
        float swirlingRad = rad;
        this.tLife += Time.deltaTime;
        if (this.tLife < 2)
        {
            // For the first 2 s the radius eases out from 0 to rad. sin(tLife·π/4) reaches 1 at 2
            // s and gives about 0.71 rad at 1 s.
            float unitAmount = Mathf.Sin(this.tLife * Mathf.PI * 0.25F);
            swirlingRad = Mathf.Lerp(0, rad, unitAmount);
        }
        // The angle comes from time since level load times the radius squared, so outer rings
        // circle faster: 0.09 radians per second at radius 15 and 0.81 at 45.
        float newAngle = Time.timeSinceLevelLoad * swirlingRad * swirlingRad * 0.0004F + currentAngle;
        float t = Time.timeSinceLevelLoad;
        Vector3 explodingRot = new Vector3(((t + 0.2F + currentAngle) * swirlingRad) * 5.3F, ((t + 0.6F + currentAngle * 1.4F) * swirlingRad) * 3.1F, (t + currentAngle) * swirlingRad * 4.5F);
        this.transform.localEulerAngles = explodingRot;
        if (2 == this.level)
        {
            this.transform.position = new Vector3(this.bossCenter.x + swirlingRad * Mathf.Cos(-newAngle), this.bossCenter.y + swirlingRad * Mathf.Sin(-newAngle), 0);
        }
         else
        {
            this.transform.position = new Vector3(this.bossCenter.x + swirlingRad * Mathf.Cos(newAngle), this.bossCenter.y + swirlingRad * Mathf.Sin(newAngle), 0);
        }
    }
    
    public virtual void  Main()
    {
    }
    
    public Vector3 bossCenter;
    
    public float currentAngle;
    
    public float rad;
    
    public float tLife;
    
    public int level;
    
    private LevelDirector levelDirector;
}
