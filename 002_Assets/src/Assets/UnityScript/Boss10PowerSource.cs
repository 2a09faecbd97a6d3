/*
 * Passes a ball collision on this part to its parent as OnBallHitCore, which Boss10Core treats as
 * a heavy core hit.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boss10PowerSource : MonoBehaviour
{
	public void OnCollisionEnter(Collision collisionInfo)
	{
		if (collisionInfo.gameObject.tag == "Ball" && transform.parent != null)
		{
			transform.parent.SendMessage("OnBallHitCore", collisionInfo, SendMessageOptions.DontRequireReceiver);
		}
	}
}
