using UnityEngine;
using System;

// The hazard switches are the children of this object, one bit each of
// SwitchesMask. A player ball rolling onto a switch that is up (its trigger,
// HazardSwitch) knocks it down and the level director is told whether all
// switches are now down; it answers with "OnResetSwitches" and may start the
// hazard challenge.
[Serializable]
public class HazardDirector : MonoBehaviour
{
    public Color switchDownColor = new Color(0.25f, 0.25f, 0.25f, 1);

    public Color switchUpColor = new Color(1, 0.4f, 0.1f, 1);

    public AudioClip sndSwitch;

    int switchesMask;

    public static HazardDirector Get()
    {
        GameObject go = GameObject.Find("HazardDirector");
        if (null == go) return null;
        return (HazardDirector)(go.GetComponent("HazardDirector"));
    }

    public int SwitchesMask
    {
        get { return switchesMask; }
        set
        {
            switchesMask = value;
            UpdateSwitchColors();
        }
    }

    public virtual void OnResetSwitches()
    {
        SwitchesMask = 0;
    }

    void UpdateSwitchColors()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            Renderer r = transform.GetChild(i).renderer;
            if (null != r)
                r.material.color = (0 != (switchesMask & (1 << i))) ?
                    switchDownColor : switchUpColor;
        }
    }

    public virtual void Start()
    {
        UpdateSwitchColors();
    }

    public virtual void OnSwitchTriggerEnter(Transform switchTransform, GameObject ballObject)
    {
        Ball ball = (Ball)ballObject.GetComponent("Ball");
        if (null == ball || ball.isEnemyBall) return;
        for (int i = 0; i < transform.childCount; ++i)
        {
            if (switchTransform == transform.GetChild(i) && 0 == (switchesMask & (1 << i)))
                OnSwitchHit(i, switchTransform.position);
        }
    }

    void OnSwitchHit(int index, Vector3 position)
    {
        SwitchesMask = switchesMask | (1 << index);
        if (null != sndSwitch)
            SFXDirector.Play(sndSwitch, position * 0.02f, 1.0f);

        GameObject go = GameObject.Find("LevelDirector");
        if (null != go)
        {
            int allSwitches = (1 << transform.childCount) - 1;
            ((LevelDirector)(go.GetComponent("LevelDirector"))).OnHazardSwitchHit(
                allSwitches == switchesMask);
        }
    }
}
