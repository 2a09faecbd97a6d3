/*
 * Shows, hides and repositions a fixed set of reusable playfield objects when a level starts. Each
 * object is matched to a marker in the new level's content named "Dyn" plus its own name.
 * EnableRecurse switches children before their parent, and every node gets a DestroyAllClones
 * message first.
 */
using UnityEngine;

public class DynamicPlayfieldObjects : MonoBehaviour 
{
	public GameObject[] DynamicObjects;

	public void OnNextLevelStarting(LevelMode newLevelMode, Transform newLevelContent)
	{
		//  Loop through our dynamic objects.
		foreach(GameObject dynObject in DynamicObjects)
		{
			Transform newPosition = newLevelContent.Find("Dyn" + dynObject.name);
			
			if(null != newPosition)
			{
				//  Enable dynamic objects present in the new level.
				EnableRecurse(dynObject.transform, true);
				dynObject.transform.position = newPosition.position;
				dynObject.transform.rotation = newPosition.rotation;
				dynObject.transform.localScale = newPosition.localScale;
				dynObject.SendMessage("RestoreLayerDefaultColorImmediate", null, SendMessageOptions.DontRequireReceiver);
				// The marker is hidden after its transform has been copied.
				newPosition.gameObject.active = false;
			}
			else
			{
				//  Disable dynamic objects not present in the new level.
				if(dynObject.name == "BallBoosters")
				{
					EnableRecurse(dynObject.transform, false);
					// Only the BallBoosters children stay off; its root is switched back on.
					dynObject.active = true;
				}
				else
				{
					EnableRecurse(dynObject.transform, false);
				}
			}
		}
		
		foreach(Transform child in newLevelContent)
		{
			// Only direct children are checked, so a "_DISABLED" name deeper in the hierarchy is
			// not matched.
			if(child.name.Contains("_DISABLED"))
			{
				EnableRecurse(child, false);
			}
		}
	}

	public void EnableRecurse(Transform t, bool enable)
	{
		foreach(Transform child in t)
		{
			EnableRecurse(child, enable);
		}

		t.gameObject.SendMessage("DestroyAllClones", SendMessageOptions.DontRequireReceiver);
		t.gameObject.active = enable;
	}
}
