using System;
using UnityEngine;

// A lit arrow on the table (the replay gate arrow, the loop arrows).
// ShowGraphic shows or hides its meshes; while shown it blinks.
[Serializable]
public class ArrowGraphic : MonoBehaviour
{
    bool isShown;

    public virtual void ShowGraphic(bool show)
    {
        isShown = show;
        MeshDirector.ShowMeshRecurse(transform, show, false);
    }

    public virtual void Update()
    {
        if (isShown && null != renderer)
        {
            Color color = renderer.material.color;
            color.a = 0.6f + 0.4f * Mathf.Sin(Time.time * 6);
            renderer.material.color = color;
        }
    }
}
