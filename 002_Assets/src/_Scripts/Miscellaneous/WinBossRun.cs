/*
 * End screen for the boss-run modes. Start picks the Alpha text for AlphaBossRun and the Bravo
 * text for any other type, then plays the win song. Update moves this object up at speed. Over the
 * last fadeTime units before yLimit, it fades the camera plane toward opaque. OnGUI returns to the
 * Main scene either when Exit is pressed or once y passes yLimit, clearing the save both ways.
 */
using System;
using UnityEngine;
using Object=UnityEngine.Object;

[Serializable]
public class WinBossRun : MonoBehaviour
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

    string winAlphaNarrative = "Congratulations! You've made it through the\n" +
        "Alpha Boss Run and unlocked Bravo Boss Run!\n" +
        "\n" +
        "Five more enemies await you in the next\n" +
        "run. If you can defeat them as well, you\n" +
        "will become a Boss Run champion!\n" +
        "\n" +
        "But if you want, you may also go back and\n" +
        "play any Alpha Boss Run level! You can even\n" +
        "play through again and beat your old time!\n";
    
    string winBravoNarrative = "Congratulations! You beat the Bravo Boss Run\n" +
        "mode! You are now a Boss Run champion! Now\n" +
        "you may go back and play any level in the\n" +
        "Alpha or Bravo boss run modes whenever you\n" +
        "want!\n" +
        "\n" +
        "We salute you, Boss Run champion!\n" +
        "\n" +
        "After you've rested up, try playing through\n" +
        "the levels again to beat your best time!";

    public void Start ()
    {
        GameType gameType = ConfigurationDirector.GetCurrentGameType ();
        if (GameType.AlphaBossRun == gameType) {
            textMesh.text = winAlphaNarrative;
        } else {
            textMesh.text = winBravoNarrative;
        }

        MusicDirector md = MusicDirector.Get ();
        md.PlayWinGameSong ();
    }

    public void Update ()
    {
        // y is kept here and written into the transform each frame, so any other change to this
        // object's height is overwritten.
        y += Time.deltaTime * speed;

        Vector3 position = transform.position;
        position.y = y;
        transform.position = position;

        // Fade window. With yLimit 100 and fadeTime 20, the fade starts at y = 80, and at y = 90
        // the alpha is 0.5.
        if (y > yLimit - fadeTime) {
            if (false == cameraFadePlane.renderer.enabled) {
                cameraFadePlane.renderer.enabled = true;
            }
            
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
        
        // Centered button: left edge at 37.5% of the width, 25% wide, top at 87.5% of the height,
        // 10% tall.
        Rect rect = new Rect (screenWidth * 0.5f - screenWidth * 0.125f, screenHeight * 0.875f, screenWidth * 0.25f, screenHeight * 0.1f);
        if (GUI.Button (rect, "Exit")) {
            SaveGameDirector.DeleteSavedGame ();
            
            // Flag left in PlayerPrefs for the Main scene to read.
            PlayerPrefs.SetInt ("MainMenuSubmitScores", 1);

            Application.LoadLevel ("Main");
        }
        
        // Automatic exit once scrolling passes the limit, with the same steps as the button.
        if (y > yLimit) {
            SaveGameDirector.DeleteSavedGame ();
            
            PlayerPrefs.SetInt ("MainMenuSubmitScores", 1);
            
            Application.LoadLevel ("Main");
        }
    }
}
