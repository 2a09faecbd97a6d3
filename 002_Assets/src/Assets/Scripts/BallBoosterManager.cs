using UnityEngine;
using System;

// Counts the loops made through the ball boosters it owns and shows them on
// the loop progress bar. A full bar offers the next enhancement; the level
// director sets the count back to 0 once the enhancement is taken.
[Serializable]
public class BallBoosterManager : MonoBehaviour
{
    public int loopsToEnhancement = 5;

    int loopCount;

    public static BallBoosterManager Get()
    {
        // It sits on the "BallBoosters" playfield object, which is kept
        // active on every level (see DynamicPlayfieldObjects)
        GameObject go = GameObject.Find("BallBoosters");
        if (null == go) return null;
        return (BallBoosterManager)(go.GetComponent("BallBoosterManager"));
    }

    public int LoopCount
    {
        get { return loopCount; }
        set
        {
            loopCount = Mathf.Min(value, loopsToEnhancement);
            UpdateLoopProgressBar();
            if (loopCount >= loopsToEnhancement)
            {
                LevelDirector levelDirector = FindLevelDirector();
                if (null != levelDirector) levelDirector.OnLoopProgressMax();
            }
        }
    }

    public virtual void OnLoop()
    {
        // A full bar waits for the enhancement to be taken
        if (loopCount < loopsToEnhancement)
            LoopCount = loopCount + 1;
    }

    static LevelDirector FindLevelDirector()
    {
        GameObject go = GameObject.Find("LevelDirector");
        if (null == go) return null;
        return (LevelDirector)(go.GetComponent("LevelDirector"));
    }

    void UpdateLoopProgressBar()
    {
        LevelDirector levelDirector = FindLevelDirector();
        if (null == levelDirector || null == levelDirector.loopProgressBar) return;

        levelDirector.loopProgressBar.Minimum = 0;
        levelDirector.loopProgressBar.Maximum = loopsToEnhancement;
        levelDirector.loopProgressBar.Value = loopCount;
    }

    public virtual void Start()
    {
        UpdateLoopProgressBar();
    }
}
