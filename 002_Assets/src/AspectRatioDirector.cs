using System;
using UnityEngine;

// Keeps the camera's view at the aspect ratio the game is laid out for (a portrait playfield), centred, with black
// bars over the rest of the screen; the GUIs lay themselves out inside pixelRect.
[Serializable]
public class AspectRatioDirector : MonoBehaviour
{
	// Width over height
	public float targetAspectRatio = 2f / 3f;
	
	// The view, in GUI pixels (origin top left; the view is centred, so the same rectangle from the bottom)
	public Rect pixelRect;
	
	public static AspectRatioDirector AddToGameObject(GameObject go)
	{
		// An existing component is reused, so repeated calls never add a second one.
		AspectRatioDirector aspectRatioDirector = (AspectRatioDirector)go.GetComponent("AspectRatioDirector");
		if(null == aspectRatioDirector)
			aspectRatioDirector = (AspectRatioDirector)go.AddComponent("AspectRatioDirector");
		aspectRatioDirector.UpdatePixelRect();
		return aspectRatioDirector;
	}
	
	public virtual void Awake()
	{
		UpdatePixelRect();
	}
	
	public virtual void Update()
	{
		// This is recomputed every frame so that resolution and orientation changes take effect.
		UpdatePixelRect();
	}
	
	private void UpdatePixelRect()
	{
		float w = Screen.width;
		float h = Screen.height;
		// A wider screen keeps full height with bars left and right; for example, 1920x1080 at 2/3
		// gives a 720-wide view at x = 600.
		if(w / h > targetAspectRatio)
			pixelRect = new Rect((w - h * targetAspectRatio) * 0.5f, 0, h * targetAspectRatio, h);
		else
			pixelRect = new Rect(0, (h - w / targetAspectRatio) * 0.5f, w, w / targetAspectRatio);
		
		Camera cam = (Camera)GetComponent(typeof(Camera));
		if(null != cam)
			cam.pixelRect = pixelRect;
	}
	
	// Screen pixels of a world point (origin bottom left), as seen through the camera
	public virtual Vector3 WorldToScreenPoint(Vector3 position)
	{
		Camera cam = (Camera)GetComponent(typeof(Camera));
		// Falls back to the main camera when this object has no Camera.
		if(null == cam)
			cam = Camera.main;
		return cam.WorldToScreenPoint(position);
	}
	
	// The bars beside (or above and below) the view
	public virtual void RenderGUI()
	{
		float w = Screen.width;
		float h = Screen.height;
		GUI.color = Color.black;
		// Only one pair of bars is needed, since the view always spans the full width or the full
		// height.
		if(pixelRect.x > 0)
		{
			GUI.DrawTexture(new Rect(0, 0, pixelRect.x, h), Texture2D.whiteTexture);
			GUI.DrawTexture(new Rect(pixelRect.xMax, 0, w - pixelRect.xMax, h), Texture2D.whiteTexture);
		}
		if(pixelRect.y > 0)
		{
			GUI.DrawTexture(new Rect(0, 0, w, pixelRect.y), Texture2D.whiteTexture);
			GUI.DrawTexture(new Rect(0, pixelRect.yMax, w, h - pixelRect.yMax), Texture2D.whiteTexture);
		}
		GUI.color = Color.white;
	}
}
