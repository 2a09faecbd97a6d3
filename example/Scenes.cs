// The scenes and prefabs, built in code: what Unity's scene and prefab files held.
using UnityEngine;

public static class Scenes
{
	public static void Register ()
	{
	}
}
