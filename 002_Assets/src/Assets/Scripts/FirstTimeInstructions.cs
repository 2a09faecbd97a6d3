using System;
using UnityEngine;

// How to work the flippers, shown over the table after the player's first
// launch (Player.OnBallLaunchComplete enables it, HUD draws it). It goes away
// when the player uses a flipper or after a few seconds.
[Serializable]
public class FirstTimeInstructions : MonoBehaviour
{
    public float displayTime = 8.0f;

    float timeShown = -1;

    public virtual void Update()
    {
        if (timeShown < 0) timeShown = Time.time;
        float t = Time.time - timeShown;

        bool flipperUsed = ConfigurationDirector.IsMobile() ?
            Input.touchCount > 0 :
            Input.GetButton("Left Flipper") || Input.GetButton("Right Flipper");

        if (t > displayTime || (t > 1.0f && flipperUsed))
        {
            timeShown = -1;
            enabled = false;
        }
    }

    public virtual void RenderGUI(float sx, float sy)
    {
        float t = timeShown < 0 ? 0 : Time.time - timeShown;
        float alpha = Mathf.Lerp(0, 1, t * 2) * Mathf.Lerp(0, 1, (displayTime - t) * 2);

        string left;
        string right;
        if (ConfigurationDirector.IsMobile())
        {
            left = "Tap here for the\nLEFT flipper";
            right = "Tap here for the\nRIGHT flipper";
        }
        else
        {
            left = "Left Flipper key\nfor the LEFT flipper";
            right = "Right Flipper key\nfor the RIGHT flipper";
        }

        GUI.color = new Color(1, 1, 0, alpha);
        GUI.Label(new Rect(sx * 0.05f, sy * 0.6f, sx * 0.4f, sy * 0.2f), left);
        GUI.Label(new Rect(sx * 0.55f, sy * 0.6f, sx * 0.4f, sy * 0.2f), right);
        GUI.color = new Color(1, 1, 1, 1);
    }
}
