// The scenes and prefabs, built in code: what Unity's scene and prefab files held.
public static class Scenes
{
	static bool registered;

	public static void Register ()
	{
		if (registered)
			return;
		registered = true;
		Prefabs.Register ();
		LevelContents.Register ();
		MainScene.Register ();
		GameScene.Register ();
		WinScenes.Register ();
	}
}
