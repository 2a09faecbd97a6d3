// The ending scenes: the narrative scrolls up (its director moves it) until the camera fades out, or Exit, back to "Main".
using System;
using UnityEngine;

public static class WinScenes
{
	public static void Register ()
	{
		// The unpaid edition's carousel: placeholder textures "Textures/Screenshots/Screenshot0" to "8"
		Scene<WinGameDirector> ("WinGame", d => d.screenshotManager = d.gameObject.AddComponent<ScreenshotManager> ());
		Scene<WinGameEasyModeDirector> ("WinGameEasyMode");
		Scene<WinBossRun> ("WinBossRun");
	}

	// The director on the scrolling object with its narrative text, and the fade plane in front of the camera, hidden until the fade.
	// The three directors have the same fields but no common type.
	static void Scene<T> (string name, Action<T> wire = null) where T : MonoBehaviour
	{
		Host.RegisterScene (name, () => {
			GameObject fade = Build.Shape ("CameraFadePlane");
			fade.GetComponent<MeshRenderer> ().enabled = false;
			GameObject credits = Build.Obj ("Credits");
			dynamic director = credits.AddComponent<T> ();
			director.textMesh = Build.Text ("Narrative", credits.transform);
			director.cameraFadePlane = fade.transform;
			director.speed = 1f;
			director.yLimit = 40f;
			director.fadeTime = 5f;
			wire?.Invoke (director);
		});
	}
}
