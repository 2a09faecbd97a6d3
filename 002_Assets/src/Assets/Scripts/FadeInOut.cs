using System;
using UnityEngine;

// Fades the object's mesh out and back in, over and over. Setting
// timeElapsed restarts the cycle there: half a period is the faintest point.
[Serializable]
public class FadeInOut : MonoBehaviour
{
    public float period = 1.2f;
    public float minAlpha = 0.2f;

    public float timeElapsed;

    public virtual void Update()
    {
        timeElapsed += Time.deltaTime;
        if (null != renderer)
        {
            float t = 0.5f + 0.5f * Mathf.Cos(timeElapsed * 2 * Mathf.PI / period);
            Color color = renderer.material.color;
            color.a = Mathf.Lerp(minAlpha, 1, t);
            renderer.material.color = color;
        }
    }
}
