/*
 * Passes ball collisions up the hierarchy as OnBallCollisionEnter and briefly flashes this part
 * toward white whenever OnFlash arrives.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Boss10Solid : MonoBehaviour
{
	private EnemyBase enemyBase;

	private float flashTime;

	private Color baseColor;

	public void Start()
	{
		enemyBase = (EnemyBase)gameObject.GetComponent("EnemyBase");
		baseColor = enemyBase.vectorColor;
		// Alpha is forced to 1, so the restored colour is always opaque.
		baseColor.a = 1f;
	}

	public void OnCollisionEnter(Collision collisionInfo)
	{
		if (collisionInfo.gameObject.tag == "Ball" && transform.parent != null)
		{
			transform.parent.SendMessage("OnBallCollisionEnter", collisionInfo, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Sends the message on to its own parent, so nested solid parts relay a hit upward until a
	/// receiver such as Boss10Core handles it.
	/// </summary>
	public void OnBallCollisionEnter(Collision collisionInfo)
	{
		if (transform.parent != null)
		{
			transform.parent.SendMessage("OnBallCollisionEnter", collisionInfo, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void OnFlash()
	{
		if (enemyBase != null)
		{
			flashTime = 1f;
		}
	}

	public void Update()
	{
		if (flashTime > 0f)
		{
			// flashTime starts at 1 and falls by 2 per second, so the colour fades from white back
			// to the base colour in half a second.
			flashTime -= Time.deltaTime * 2f;
			if (flashTime < 0f)
			{
				flashTime = 0f;
				enemyBase.ChangeColor(baseColor);
			}
			else
			{
				enemyBase.ChangeColor(Color.Lerp(baseColor, new Color(1f, 1f, 1f, 1f), flashTime));
			}
		}
	}
}
