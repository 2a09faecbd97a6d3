using System;
using UnityEngine;

[Serializable]
public class ScreenshotManager : MonoBehaviour
{
    // Number of screenshots, Resources "Textures/Screenshots/Screenshot0" and up (the win screen's carousel needs at least nine)
    public int screenshotCount = 9;

    Texture2D[] screenshots;

    public Texture2D GetScreenshot (int index)
    {
        if (null == screenshots) {
            screenshots = new Texture2D[screenshotCount];
        }
        if (null == screenshots[index]) {
            screenshots[index] = (Texture2D)Resources.Load ("Textures/Screenshots/Screenshot" + index, typeof(Texture2D));
        }

        return screenshots[index];
    }
}
