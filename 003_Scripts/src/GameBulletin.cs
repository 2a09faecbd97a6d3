/*
 * Shows a short text message that grows and fades, or, for the game over bulletin, fades in over a
 * countdown. SetText resets the text, scale, transparency and countdown, then passes the same
 * message to each child bulletin, and Update animates it until the countdown runs out.
 */
using UnityEngine;

public class GameBulletin : MonoBehaviour 
{
    public Vector3 animateDir = Vector3.zero;
    public Color maxColor = Color.white;
    public float scaleFactor = 1.0f;
    public bool fadeIn = false;
    public float countdownSpeed = 0.75f;
    public bool gameOver = false;
    
    private TextMesh textMesh;
    private float countdown;
    private float countdownLimit = 1;
    private float minMeshSize;

    private Transform t;
	
    /// <summary>
    /// Size is the starting scale, multiplied by scaleFactor; the text starts fully transparent at
    /// the world origin.
    /// </summary>
    public void SetText(string text, float size)
    {  
        if (null == textMesh)
        {
             textMesh = GetComponent<TextMesh>();
        }
        
        if (null != textMesh)
        {
            textMesh.text = text;
            minMeshSize = size;
            textMesh.transform.localScale = new Vector3(size * scaleFactor, size * scaleFactor, 1.0f);
            textMesh.GetComponent<Renderer>().material.color = new Color(maxColor.r, maxColor.g, maxColor.b, 0.0f);
            countdown = countdownLimit;
            transform.position = Vector3.zero;
        }
        
        // Children copy this bulletin's speed and fade mode before receiving the text, so they
        // animate in step.
        foreach (Transform child in t)
        {
            GameBulletin childBulletin = child.GetComponent<GameBulletin>();
            childBulletin.countdownSpeed = countdownSpeed;
            childBulletin.fadeIn = fadeIn;
            childBulletin.SetText(text, size);
        }
    }
	
    void Awake()
    {
        t = this.transform;
    }
    
	void Update () 
    {
        if (countdown > 0.0f)
        {
            // The countdown falls from 1 at countdownSpeed per second, so at the default 0.75 a
            // message lasts about 1.33 seconds.
            countdown -= Time.deltaTime * countdownSpeed;
	
            // Game over bulletin uses different animation
            if (gameOver && scaleFactor > 0.99)
            {
                // Alpha climbs from 0 to 1 along a quarter sine; this branch never clears the
                // text, so the message stays up.
                float fraction = (countdownLimit - countdown) / countdownLimit;
                textMesh.GetComponent<Renderer>().material.color = new Color(maxColor.r, maxColor.g, maxColor.b, 
                                                                                      Mathf.Sin(Mathf.PI / 2.0f * fraction));
            }
            else
            {
                transform.position += animateDir * Time.deltaTime * countdownSpeed;
               
                if (countdown < 0.0f)
                {
                    countdown = 0;
                    textMesh.text = string.Empty;
                }
                else
                {
                    // Scale grows linearly to twice the starting size: size 2 at countdown 0.5
                    // gives 2 + 0.5 * 2 / 1 = 3.
                    float newSize = minMeshSize + (countdownLimit - countdown) * minMeshSize / countdownLimit;
                    if (fadeIn)
                    {
                        // The fade-in reaches full opacity halfway through and is zero at both
                        // ends.
                        textMesh.GetComponent<Renderer>().material.color = new Color(maxColor.r, maxColor.g, maxColor.b, 
                                                                                     Mathf.Sin(Mathf.PI * countdown / countdownLimit));
                    }
                    else
                    {
                        // Without fade-in, opacity falls linearly from full to zero.
                        textMesh.GetComponent<Renderer>().material.color = new Color(maxColor.r, maxColor.g, maxColor.b, 
                                                                                     countdown / countdownLimit);
                    }
                    textMesh.transform.localScale = new Vector3(newSize * scaleFactor, newSize * scaleFactor, 1.0f);
                }
            }
        }
    }
}
