using System;
using UnityEngine;

// A bar on the HUD (power, loops, level progress). The bar mesh is stretched
// along x to the share of Value between Minimum and Maximum and coloured from
// MinColor (empty) to MaxColor (full).
[Serializable]
public class ProgressBar : MonoBehaviour
{
    public float Minimum { get; set; }
    public float Maximum { get; set; }
    public float Value { get; set; }
    public Color MinColor { get; set; }
    public Color MaxColor { get; set; }

    float fullScaleX;
    float shownFraction;

    public virtual void Awake()
    {
        fullScaleX = transform.localScale.x;
        Maximum = 1;
        MinColor = new Color(1, 1, 1, 1);
        MaxColor = new Color(1, 1, 1, 1);
    }

    float GetFraction()
    {
        if (Maximum <= Minimum) return 0;
        return Mathf.Lerp(0, 1, (Value - Minimum) / (Maximum - Minimum));
    }

    public virtual void Update()
    {
        // Slide towards the new value
        shownFraction = Mathf.Lerp(shownFraction, GetFraction(), Time.deltaTime * 8);

        Vector3 scale = transform.localScale;
        scale.x = fullScaleX * shownFraction;
        transform.localScale = scale;

        if (null != renderer)
            renderer.material.color = Color.Lerp(MinColor, MaxColor, shownFraction);
    }
}
