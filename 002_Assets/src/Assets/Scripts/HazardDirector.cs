using UnityEngine;
using System;

// The hazard switches are the children of this object, one bit each of
// SwitchesMask. A player ball rolling onto a switch that is up knocks it down
// and the level director is told whether all switches are now down; it
// answers with "OnResetSwitches" and may start the hazard challenge.
[Serializable]
public class HazardDirector : MonoBehaviour
{
    public float switchRadius = 4.0f;

    public Color switchDownColor = new Color(0.25f, 0.25f, 0.25f, 1);

    public Color switchUpColor = new Color(1, 0.4f, 0.1f, 1);

    public AudioClip sndSwitch;

    int switchesMask;

    // Which switches had a ball on them last frame
    bool[] ballOnSwitch = new bool[0];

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

    public virtual void Update()
    {
        int count = transform.childCount;
        if (ballOnSwitch.Length != count) ballOnSwitch = new bool[count];

        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
        for (int i = 0; i < count; ++i)
        {
            Transform switchTransform = transform.GetChild(i);
            bool ballOn = false;
            if (switchTransform.gameObject.active)
            {
                foreach (GameObject ballObj in balls)
                {
                    Ball ball = (Ball)ballObj.GetComponent("Ball");
                    if (null != ball && !ball.isEnemyBall &&
                        Vector3.Distance(ballObj.transform.position,
                            switchTransform.position) < switchRadius)
                        ballOn = true;
                }
            }

            if (ballOn && !ballOnSwitch[i] && 0 == (switchesMask & (1 << i)))
                OnSwitchHit(i, switchTransform.position);
            ballOnSwitch[i] = ballOn;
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
