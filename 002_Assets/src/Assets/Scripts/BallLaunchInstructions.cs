using System;
using UnityEngine;

// The "launch the ball" hint beside the plunger. Player shows its mesh and
// calls ResetAppearance; BallRelease hides it and disables this component.
// While enabled it fades in and then pulses.
[Serializable]
public class BallLaunchInstructions : MonoBehaviour
{
    float timeShown;

    public virtual void ResetAppearance()
    {
        timeShown = Time.time;
        enabled = true;
        Update();
    }

    public virtual void Update()
    {
        float t = Time.time - timeShown;
        float alpha = Mathf.Lerp(0, 1, t * 2) * (0.7f + 0.3f * Mathf.Sin(t * 6));
        SetAlphaRecurse(transform, alpha);
    }

    static void SetAlphaRecurse(Transform t, float alpha)
    {
        if (null != t.renderer)
        {
            Color color = t.renderer.material.color;
            color.a = alpha;
            t.renderer.material.color = color;
        }

        foreach (Transform child in t)
        {
            SetAlphaRecurse(child, alpha);
        }
    }
}
