/*
 * Win screen whose behavior depends on the feature version. Versions other than Free show the full
 * narrative, scroll it upward, fade the camera plane in near yLimit, and leave for the Main scene
 * once y passes the limit. The Free version shows the shorter narrative and does not move y. It
 * draws a row of three screenshot thumbnails in OnGUI, where one slot at a time crossfades to a
 * new random screenshot. In both cases the Exit button clears the save, sets the score-submission
 * flag and loads Main.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;

[Serializable]
public class WinGameDirector : MonoBehaviour
{
    public TextMesh textMesh;
    
    public Transform cameraFadePlane;
    
    public float y = 0.0f;
    public float speed = 0.0f;
    public float yLimit = 0.0f;
    
    public float fadeTime = 0.0f;
    
    public Texture2D heyZapButton;
    
    public GUIStyle emptyButtonStyle;
    public GUISkin guiSkin;
    
    public ScreenshotManager screenshotManager;

    /// <summary>
    /// Screenshot indices in the three slots. nextPreview is the image fading into slot
    /// changingThumb, and t is that fade's progress from 0 to 1.
    /// </summary>
    int[] curPreview;
    int nextPreview;
    /// <summary>
    /// Starts at 2, so the first swap replaces the rightmost slot, then wraps to 0.
    /// </summary>
    int changingThumb = 2;
    float t;

    string winGameNarrative = "Congratulations! You saved Earth from the\n" +
        "alien invasion! You are now a Hyperspace\n" +
        "Pinball Hero!!!\n" +
        "\n" +
        "Tales of your skill and boldness will\n" +
        "spread throughout the galaxy as the aliens\n" +
        "of planet Vertex regroup and plot their\n" +
        "revenge. What does the future hold for planet\n" +
        "Earth? When will the aliens return? Will\n" +
        "they come with new, more powerful forces?\n" +
        "Only one thing is certain...\n" +
        "\n" +
        "If they return, you'll be ready for them.";

    string winLiteGameNarrative = "Congratulations! You fought off the first\n" +
        "wave of the alien invasion! But they'll be\n" +
        "back in greater numbers...\n" +
        "\n" +
        "Continue the mission by upgrading to the full\n" +
        "version of Hyperspace Pinball! Get 20 levels,\n" +
        "three different game modes, more achievements,\n" +
        "new unlockable features and new enemies!";

    public void Start ()
    {
        textMesh.text = (FeatureVersionType.Free != FeatureDirector.Version) ? winGameNarrative : winLiteGameNarrative;
        
        MusicDirector md = MusicDirector.Get ();
        md.PlayWinGameSong ();

        if (FeatureVersionType.Free == FeatureDirector.Version) {
            // curPreview is only created here, and RenderScreenshots is likewise only called for
            // the Free version.
            StartScreenshots ();
        }
    }

    public void Update ()
    {
        if (FeatureVersionType.Free != FeatureDirector.Version) {
            y += Time.deltaTime * speed;

            Vector3 position = transform.position;
            position.y = y;
            transform.position = position;

            if (y > yLimit - fadeTime) {
                if (false == cameraFadePlane.renderer.enabled) {
                    cameraFadePlane.renderer.enabled = true;
                }
            
                // With yLimit 100 and fadeTime 20, the fade begins at y = 80 and reaches alpha 0.5
                // at y = 90.
                float fadeAlpha = (y - (yLimit - fadeTime)) / fadeTime;

                Color color = cameraFadePlane.renderer.material.color;
                color.a = fadeAlpha;
                cameraFadePlane.renderer.material.color = color;
            }
        }
    }

    public void OnGUI ()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        GUI.skin = guiSkin;

        Rect rect = new Rect (screenWidth * 0.5f - screenWidth * 0.125f, screenHeight * 0.875f, screenWidth * 0.25f, screenHeight * 0.1f);
        if (GUI.Button (rect, "Exit")) {
            SaveGameDirector.DeleteSavedGame ();
            
            PlayerPrefs.SetInt ("MainMenuSubmitScores", 1);
            
            Application.LoadLevel ("Main");
        }
        
        // Only the scrolling versions move y, so for Free this exit depends on the inspector's
        // starting y.
        if (y > yLimit) {
            SaveGameDirector.DeleteSavedGame ();
            
            PlayerPrefs.SetInt ("MainMenuSubmitScores", 1);
            
            Application.LoadLevel ("Main");
        }

        if (FeatureVersionType.Free == FeatureDirector.Version) {
            RenderScreenshots (Screen.width, Screen.height);
        }
    }
    
    void StartScreenshots ()
    {
        curPreview = new int[3];
        // Fixed starting screenshots for the three slots.
        curPreview[0] = 8;
        curPreview[1] = 6;
        curPreview[2] = 5;
        
        nextPreview = GetRandomPreview ();
    }
    
    int GetRandomPreview ()
    {
        int preview;
        while (true) {
            // Truncated index. With screenshotCount 12 this gives 1 to 10, or 11 only when
            // Random.value is exactly 1.
            preview = (int)(1 + UnityEngine.Random.value * (screenshotManager.screenshotCount - 2));
            // Retries until the pick differs from all three shown slots, so the incoming image
            // never duplicates one on screen.
            if (preview != curPreview[0] && preview != curPreview[1] && preview != curPreview[2]) {
                break;
            }
        }

        return preview;
    }

    public void RenderScreenshots (float sx, float sy)
    {
        // At 0.3 per second a slot swaps about every 3.3 seconds.
        t += Time.deltaTime * 0.3f;
        if (t > 1) {
            // The image that finished fading in becomes permanent in its slot, a new one is
            // picked, and the slot advances 2, 0, 1, 2.
            curPreview[changingThumb] = nextPreview;
            nextPreview = GetRandomPreview ();
            changingThumb = (changingThumb + 1) % 3;
            t = 0;
        }

        // The row starts 4.5% in from the left and 42% down the screen.
        DrawRow (sx, sy, 3, (sx * 0.045f), (int)(sy * 0.42f));
    }
    
    void DrawRow (float sx, float sy, int count, float xLeft, int yTop)
    {
        float width = sx * 0.25f;
        float height = sy * 0.25f;
        // At t = 0 the old image is fully visible. At t = 0.5 the alpha is about 0.707 old and
        // 0.293 new, and at t = 1 only the new image shows.
        float blendAlpha = Mathf.Cos (t * Mathf.PI * 0.5f);
        Rect rect = new Rect (0, yTop, width, height);
        
        float xPos = xLeft;

        for (int i = 0; i < count; i++) {
            Texture2D screenshot = screenshotManager.GetScreenshot (curPreview[i]);

            if (i == changingThumb) {
                Texture2D nextScreenshot = screenshotManager.GetScreenshot (nextPreview);

                Color color = GUI.color;
                color.a = blendAlpha;
                GUI.color = color;
                GUI.DrawTexture (new Rect (xPos, yTop, rect.width, rect.height), screenshot);

                color = GUI.color;
                color.a = 1 - blendAlpha;
                GUI.color = color;
                GUI.DrawTexture (new Rect (xPos, yTop, rect.width, rect.height), nextScreenshot);

                // Resets alpha to 1 so later GUI drawing is not left translucent.
                color = GUI.color;
                color.a = 1;
                GUI.color = color;
            } else {
                GUI.DrawTexture (new Rect (xPos, yTop, rect.width, rect.height), screenshot);
            }

            // Slots are 25% wide and spaced 33% apart, leaving an 8% gap.
            xPos += sx * 0.33f;
        }
    }
}
