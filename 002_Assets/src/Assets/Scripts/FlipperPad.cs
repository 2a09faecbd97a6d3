using System;
using UnityEngine;

// Touch control of one flipper: a touch on the flipper's half of the screen
// presses it. While a new ball waits in the launch lane the touches pull the
// plunger instead, so the pad is disarmed from the ball's release until the
// ball leaves the lane (BallReleaseLock).
[Serializable]
public class FlipperPad : MonoBehaviour
{
    public Flipper flipper;

    bool isArmed = true;

    public virtual void OnBallRelease()
    {
        isArmed = false;
        if (null != flipper) flipper.GoToRestRotation();
    }

    public virtual void OnBallReleaseLockTriggerExit()
    {
        isArmed = true;
    }

    public virtual void Update()
    {
        // On desktop the flipper reads its own buttons
        if (!ConfigurationDirector.IsMobile() || null == flipper) return;

        bool isLeft = flipper.transform.position.x < 0;
        bool pressed = false;
        if (isArmed)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                if (isLeft == (Input.GetTouch(i).position.x < Screen.width * 0.5f))
                    pressed = true;
            }
        }

        if (!pressed)
        {
            flipper.GoToRestRotation();
        }
        else if (flipper.GoToPressedRotation())
        {
            // Like the flipper buttons, a press changes the bonus letter lanes
            Player player = Player.Get();
            if (null != player) player.ShiftBonusLetters(isLeft ? -1 : 1);
        }
    }
}
