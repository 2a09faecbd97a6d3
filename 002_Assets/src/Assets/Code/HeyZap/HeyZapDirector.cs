/*
 * Guards Initialize with a static flag, so its body runs once and later calls do nothing.
 */
using UnityEngine;

[System.Serializable]
public class HeyZapDirector : MonoBehaviour
{
	static bool initialized;
	
	public static void Initialize()
	{
		if (!initialized)
		{
			if (!Application.isEditor)
			{
			}
			initialized = true;
		}
	}
}
