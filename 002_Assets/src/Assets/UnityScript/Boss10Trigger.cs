/*
 * Tells the parent's Boss10Core that a ball entered and passes this object's name, which the core
 * uses to pick the dodge side.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boss10Trigger : MonoBehaviour
{
	public void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Ball")
		{
			transform.parent.GetComponent("Boss10Core").SendMessage("OnBallTriggerEnter", transform.name);
		}
	}
}
