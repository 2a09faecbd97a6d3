using UnityEngine;

// Helpers the challenge modes use to clear the playfield and restore it.
public static class GameUtils
{
	//  Stops or restarts the regular enemy spawning of the level.
	public static void EnableEnemySpawnDirector(bool enable)
	{
		GameObject spawnObject = GameObject.Find("EnemySpawnDirector");
		if(null != spawnObject)
		{
			EnemySpawnDirector spawnDirector = spawnObject.GetComponent<EnemySpawnDirector>();
			if(null != spawnDirector)
			{
				spawnDirector.SetSpawnerActive(enable);
			}
		}
	}

	//  Shows or hides a playfield object and everything below it.
	public static void EnablePlayfieldObjectRecurse(Transform t, bool enable)
	{
		foreach(Transform child in t)
		{
			EnablePlayfieldObjectRecurse(child, enable);
		}

		t.gameObject.SendMessage("DestroyAllClones", SendMessageOptions.DontRequireReceiver);
		t.gameObject.active = enable;
	}

	//  Fades the playfield and background to a color.
	public static void SetPlayfieldColor(Color c)
	{
		Background background = GetBackground();
		if(null != background)
		{
			background.SetTargetColor(c);
		}
	}

	//  Fades the playfield and background back to their own colors.
	public static void RestorePlayfieldColor()
	{
		Background background = GetBackground();
		if(null != background)
		{
			background.RestoreDefaultColor();
		}
	}

	private static Background GetBackground()
	{
		GameObject backgroundObject = GameObject.Find("Background");
		if(null == backgroundObject)
		{
			return null;
		}
		return backgroundObject.GetComponent<Background>();
	}
}
