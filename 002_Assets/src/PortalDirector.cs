using System;
using UnityEngine;

// Lives on the main camera. Opens the portal ("Portal") once the level's goal
// is met: the portal grows, then its nexus pulls the balls and enemies in.
// A player ball reaching the nexus warps to the next level; on kill and
// points levels an unused nexus closes again after a while.
[Serializable]
public class PortalDirector : MonoBehaviour
{
	public GameObject portalPrefab;
	public float openTime = 2.0f;
	public float nexusLifeTime = 30.0f;
	public float nexusRadius = 6.0f;
	public AudioClip sndPortalOpen;
	public LevelWarpDirector levelWarpDirector;

	// Where Ball pulls toward while the nexus is active
	Vector3 nexusPosition = new Vector3(0, 22, 0);
	GameObject portal;
	GameObject nexus;
	GameObject attractor;
	Vector3 portalScale;
	float timeOpen;
	bool nexusCanClose;

	public virtual GameObject GetNexus()
	{
		return nexus;
	}

	public virtual void OpenPortal(bool canClose)
	{
		// Only one portal exists at a time, including a scene object already named "Portal".
		if (null != portal || null != GameObject.Find("Portal")) return;

		portal = (null != portalPrefab) ?
			(GameObject)Instantiate(portalPrefab, nexusPosition, Quaternion.identity) : new GameObject();
		portal.name = "Portal";
		portal.transform.position = nexusPosition;
		portalScale = portal.transform.localScale;
		// Starts at zero scale and grows to the prefab's own scale over openTime.
		portal.transform.localScale = Vector3.zero;

		// Uses the prefab's "Nexus" child if it has one; otherwise an empty one is made at the
		// portal's center.
		Transform nexusTransform = portal.transform.Find("Nexus");
		if (null == nexusTransform)
		{
			nexusTransform = new GameObject("Nexus").transform;
			nexusTransform.parent = portal.transform;
			nexusTransform.localPosition = Vector3.zero;
		}
		nexus = nexusTransform.gameObject;
		// An inactive nexus marks the growing phase in Update; it activates once the portal is
		// full size.
		nexus.active = false;

		nexusCanClose = canClose;
		timeOpen = 0;
		if (null != sndPortalOpen)
			SFXDirector.Play(sndPortalOpen, nexusPosition * 0.02f, 1.0f);
	}

	void SetBallsNexusActive(bool value)
	{
		foreach (GameObject ballObj in GameObject.FindGameObjectsWithTag("Ball"))
		{
			Ball ball = (Ball)ballObj.GetComponent("Ball");
			if (null != ball) ball.isNexusActive = value;
		}
	}

	void OpenNexus()
	{
		portal.transform.localScale = portalScale;
		nexus.active = true;
		SetBallsNexusActive(true);

		// Pulls the enemies into the portal, one at a time
		attractor = new GameObject("PortalEnemyAttractor");
		attractor.tag = "PortalEnemyAttractor";
		attractor.transform.position = nexusPosition;
		attractor.AddComponent("PortalEnemyAttractor");
	}

	void CloseNexus()
	{
		Destroy(portal);
		if (null != attractor) Destroy(attractor);
		SetBallsNexusActive(false);

		GameObject levelDirectorObject = GameObject.Find("LevelDirector");
		if (null != levelDirectorObject)
			((LevelDirector)levelDirectorObject.GetComponent("LevelDirector")).OnNexusClosed();
	}

	bool IsBallInNexus()
	{
		foreach (GameObject ballObj in GameObject.FindGameObjectsWithTag("Ball"))
		{
			Ball ball = (Ball)ballObj.GetComponent("Ball");
			// Enemy balls don't trigger the warp.
			if (null != ball && !ball.isEnemyBall &&
				Vector3.Distance(ballObj.transform.position, nexusPosition) < nexusRadius)
				return true;
		}
		return false;
	}

	public virtual void Update()
	{
		// The level warp or a scene change removes the portal
		if (null == portal)
		{
			// The portal was destroyed elsewhere, so the stale nexus reference is dropped.
			nexus = null;
			return;
		}

		timeOpen += Time.deltaTime;
		if (!nexus.active)
		{
			// With openTime 2, the portal is at 25% scale after 0.5 s.
			portal.transform.localScale = portalScale * Mathf.Clamp01(timeOpen / openTime);
			if (timeOpen >= openTime) OpenNexus();
		}
		else if (IsBallInNexus())
		{
			if (null == levelWarpDirector)
				levelWarpDirector = (LevelWarpDirector)FindObjectOfType(typeof(LevelWarpDirector));
			levelWarpDirector.StartNextLevel();
		}
		else if (nexusCanClose && timeOpen >= openTime + nexusLifeTime)
		{
			CloseNexus();
		}
	}
}
