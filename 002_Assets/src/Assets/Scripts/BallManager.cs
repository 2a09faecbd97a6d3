using System;
using UnityEngine;

// Keeps the list of balls in play (objects tagged "Ball").
// A ball being destroyed is tagged "Doomed" (Ball.DoDestroy) and is no longer counted.
[Serializable]
public class BallManager : MonoBehaviour
{
    GameObject[] ballsInPlay = new GameObject[0];

    public static BallManager Get()
    {
        GameObject go = GameObject.Find("BallManager");
        if (null == go) return null;
        return (BallManager)(go.GetComponent("BallManager"));
    }

    // Call after a ball was made or destroyed
    public virtual GameObject[] UpdateBallArray()
    {
        ballsInPlay = GameObject.FindGameObjectsWithTag("Ball");
        return ballsInPlay;
    }

    public GameObject[] BallsInPlay
    {
        get
        {
            // A ball destroyed some other way leaves the list stale
            foreach (GameObject ball in ballsInPlay)
            {
                if (null == ball || "Ball" != ball.tag) return UpdateBallArray();
            }
            return ballsInPlay;
        }
    }

    public int BallCount
    {
        get { return BallsInPlay.Length; }
    }

    public virtual void Start()
    {
        UpdateBallArray();
    }
}
