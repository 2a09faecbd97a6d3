/*
 * Marks a member of a boss-one ring. On self-destruct it quadruples the member's orbit radius and
 * attaches a fade-and-destroy component.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boss1Obj : MonoBehaviour
{
	public EnemySimpleOrbit simpleOrbit;

	public EnemyBase enemyBase;

	public void OnBoss1ObjSelfDestruct()
	{
		simpleOrbit.centerDistance = simpleOrbit.centerDistance * 4f;
		EnemyFadeAndDestroy fade = (EnemyFadeAndDestroy)gameObject.AddComponent("EnemyFadeAndDestroy");
		fade.enemyBase = enemyBase;
	}
}
