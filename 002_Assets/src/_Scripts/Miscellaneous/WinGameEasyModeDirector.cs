/*
 * Win screen for Easy difficulty. Start shows the fixed narrative and plays the win song. Update
 * scrolls this object upward at speed, and over the last fadeTime units before yLimit it fades the
 * camera plane toward opaque. OnGUI returns to the Main scene when Exit is pressed or once y
 * passes yLimit, clearing the saved game and setting the score-submission flag either way.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;

[Serializable]
public class WinGameEasyModeDirector : MonoBehaviour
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
    
    string winGameNarrative = "Good work! You've made it to the half way\n" +
        "point! In Easy Difficulty mode, this is\n" +
        "where the game ends.\n" +
        "\n" +
        "But you can't stop now! Life wasn't meant for\n" +
        "Easy mode! It's time to strap in and take on\n" +
        "alien invaders in Normal or Hard Difficulty,\n" +
        "including new kinds of aliens you haven't seen\n" +
        "yet! And we're not talking the kind that\n" +
        "randomly bounce around, either...\n" +
        "\n" +
        "...It's time to complete the mission.";

    public void Start ()
    {
        textMesh.text = winGameNarrative;
        
        MusicDirector md = MusicDirector.Get ();
        md.PlayWinGameSong ();
    }

    public void Update ()
    {
        // y is the source of truth and overwrites the transform's height each frame.
        y += Time.deltaTime * speed;

        Vector3 position = transform.position;
        position.y = y;
        transform.position = position;

        if (y > yLimit - fadeTime) {
            if (false == cameraFadePlane.renderer.enabled) {
                cameraFadePlane.renderer.enabled = true;
            }
            
            // With yLimit 100 and fadeTime 20, the alpha goes from 0 at y = 80 to 0.5 at y = 90
            // and 1 at y = 100.
            float fadeAlpha = (y - (yLimit - fadeTime)) / fadeTime;

            Color color = cameraFadePlane.renderer.material.color;
            color.a = fadeAlpha;
            cameraFadePlane.renderer.material.color = color;
        }
    }

    public void OnGUI ()
    {
        float screenWidth = Screen.width;
        float screenHeight = Screen.height;
        
        GUI.skin = guiSkin;
        
        // Left edge at 37.5% of the width, 25% wide, top at 87.5% of the height, 10% tall.
        Rect rect = new Rect (screenWidth * 0.5f - screenWidth * 0.125f, screenHeight * 0.875f, screenWidth * 0.25f, screenHeight * 0.1f);
        if (GUI.Button (rect, "Exit")) {
            SaveGameDirector.DeleteSavedGame ();
            
            PlayerPrefs.SetInt ("MainMenuSubmitScores", 1);
            
            Application.LoadLevel ("Main");
        }
        
        // The automatic exit runs the same steps as the button, so the save is cleared whichever
        // way the screen ends.
        if (y > yLimit) {
            SaveGameDirector.DeleteSavedGame ();
            
            PlayerPrefs.SetInt ("MainMenuSubmitScores", 1);
            
            Application.LoadLevel ("Main");
        }
    }
}
