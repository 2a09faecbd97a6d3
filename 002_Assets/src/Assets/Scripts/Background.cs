/*
 * Recolours the playfield and slowly spins this background. On first use it collects
 * PlayfieldOverlayColorManager components from the children of BonusLetters, BonusSlots and
 * BonusLetters2D into one array. Each colour method then updates those managers and broadcasts a
 * matching layer message to Playfield, Playfield2D and this object's children. Update sets the
 * rotation every frame from the time since the level loaded.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Background : MonoBehaviour
{
    public Vector3 rotationVel = new Vector3(0, 0, 0);
    /// <summary>
    /// Set once by EnsureInitialized. It holds up to 15 managers from the bonus objects' children,
    /// or is empty when BonusLetters is not in the scene.
    /// </summary>
    private PlayfieldOverlayColorManager[] playfieldOverlayColorManagers;
    private bool hasInitialized;

    /// <summary>
    /// Runs its body only once, so colour calls made before Start still find the managers. When
    /// BonusLetters is absent the array is left empty and the other two objects are not searched.
    /// </summary>
    private void EnsureInitialized()
    {
        if (!hasInitialized)
        {
            GameObject bonuses = GameObject.Find("BonusLetters");
            if (null != bonuses)
            {
                playfieldOverlayColorManagers = new PlayfieldOverlayColorManager[15];
                // Each call continues writing where the previous one stopped. For example, 7
                // letters then 7 slots leave i at 14, so the next object's children start at index
                // 14.
                int i = CollectColorManagers(bonuses, 0);
                i = CollectColorManagers(GameObject.Find("BonusSlots"), i);
                i = CollectColorManagers(GameObject.Find("BonusLetters2D"), i);
            }
            else
            {
                playfieldOverlayColorManagers = new PlayfieldOverlayColorManager[0];
            }
            hasInitialized = true;
        }
    }

    /// <summary>
    /// Stores the component of each direct child of o in the array, starting at start, and returns
    /// the next free index. A null o writes nothing and returns start. A child without the
    /// component stores null.
    /// </summary>
    private int CollectColorManagers(GameObject o, int start)
    {
        int i = start;
        if (null != o)
        {
            IEnumerator childEnumerator;
            for (childEnumerator = UnityRuntimeServices.GetEnumerator(o.transform);
                childEnumerator.MoveNext();)
            {
                Transform t = (Transform) RuntimeServices.Coerce(childEnumerator.Current, typeof (Transform));
                PlayfieldOverlayColorManager colorManager =
                    (PlayfieldOverlayColorManager) t.GetComponent(typeof (PlayfieldOverlayColorManager));
                playfieldOverlayColorManagers[i++] = colorManager;
            }
        }
        return i;
    }

    public virtual void Start()
    {
        EnsureInitialized();
    }

    /// <summary>
    /// The order is the same in all four colour methods: the collected managers first, then
    /// everything under Playfield and Playfield2D, then this object's own children. Receivers
    /// without the method are skipped.
    /// </summary>
    public virtual void SetTargetColor(Color c)
    {
        EnsureInitialized();
        for (int i = 0, l = playfieldOverlayColorManagers.Length; i < l; i++)
            playfieldOverlayColorManagers[i].SetTargetColor(c);
        GameObject playfield = GameObject.Find("Playfield");
        playfield.BroadcastMessage("SetLayerTargetColor", c, SendMessageOptions.DontRequireReceiver);
        playfield = GameObject.Find("Playfield2D");
        playfield.BroadcastMessage("SetLayerTargetColor", c, SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("SetLayerTargetColor", c, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void SetActiveColor(Color c)
    {
        EnsureInitialized();
        for (int i = 0, l = playfieldOverlayColorManagers.Length; i < l; i++)
            playfieldOverlayColorManagers[i].SetActiveColor(c);
        GameObject playfield = GameObject.Find("Playfield");
        playfield.BroadcastMessage("SetLayerActiveColor", c, SendMessageOptions.DontRequireReceiver);
        playfield = GameObject.Find("Playfield2D");
        playfield.BroadcastMessage("SetLayerActiveColor", c, SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("SetLayerActiveColor", c, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void RestoreDefaultColor()
    {
        EnsureInitialized();
        for (int i = 0, l = playfieldOverlayColorManagers.Length; i < l; i++)
            playfieldOverlayColorManagers[i].RestoreDefaultColor();
        GameObject playfield = GameObject.Find("Playfield");
        playfield.BroadcastMessage("RestoreLayerDefaultColor", null, SendMessageOptions.DontRequireReceiver);
        playfield = GameObject.Find("Playfield2D");
        playfield.BroadcastMessage("RestoreLayerDefaultColor", null, SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("RestoreLayerDefaultColor", SendMessageOptions.DontRequireReceiver);
    }

    public virtual void RestoreDefaultColorImmediate()
    {
        EnsureInitialized();
        for (int i = 0, l = playfieldOverlayColorManagers.Length; i < l; i++)
            playfieldOverlayColorManagers[i].RestoreDefaultColorImmediate();
        GameObject playfield = GameObject.Find("Playfield");
        playfield.BroadcastMessage("RestoreLayerDefaultColorImmediate", null,
            SendMessageOptions.DontRequireReceiver);
        playfield = GameObject.Find("Playfield2D");
        playfield.BroadcastMessage("RestoreLayerDefaultColorImmediate", null,
            SendMessageOptions.DontRequireReceiver);
        BroadcastMessage("RestoreLayerDefaultColorImmediate", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Reaches only this object's children, so it needs no initialisation.
    /// </summary>
    public virtual void Flash(float d)
    {
        BroadcastMessage("LayerFlash", d, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Update()
    {
        Transform thisTransform = transform;
        // The angle is absolute rather than incremental. For example, rotationVel (0,0,10) gives
        // 30 degrees on z after 3 seconds, and it restarts from zero on each level load.
        thisTransform.localEulerAngles = rotationVel*Time.timeSinceLevelLoad;
    }
}
