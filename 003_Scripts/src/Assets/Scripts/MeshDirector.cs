/*
 * Sets renderer visibility and collider activity separately on a transform and all its
 * descendants, so an object can be hidden yet still collide. A null argument does nothing.
 */
using UnityEngine;

public class MeshDirector : MonoBehaviour
{
	public static void ShowMeshRecurse(GameObject o, bool show, bool collide)
	{
		if(null != o)
		{
			ShowMeshRecurse(o.transform, show, collide);
		}
	}

	public static void ShowMeshRecurse(Transform t, bool show, bool collide)
	{
		if(null != t)
		{
			if(null != t.renderer)
			{
				t.renderer.enabled = show;
			}
			
			if(null != t.collider)
			{
				t.collider.enabled = collide;
			}

			foreach(Transform t2 in t)
			{
				ShowMeshRecurse(t2, show, collide);
			}
		}
	}
}
