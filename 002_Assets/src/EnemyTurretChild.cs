/*
 * Passes ball hits on this part to the EnemyTurret on its parent, whose DoSpin decides whether the
 * turret rotates.
 */
using System;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class EnemyTurretChild : UnityEngine.MonoBehaviour
{
	public EnemyTurretChild()
	{
	}
	
	public virtual void OnCollisionEnter(UnityEngine.Collision collisionInfo)
	{
		if (collisionInfo.gameObject.tag == "Ball")
		{
			EnemyTurret turret;
			turret = (EnemyTurret)this.transform.parent.GetComponent("EnemyTurret");

			turret.DoSpin();
		}
	}
	
	public virtual void Main()
	{
	}
}
