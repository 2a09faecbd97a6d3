using UnityEngine;

[System.Serializable]
public class BallRelease : MonoBehaviour
{	
    public BallManager ballManager;         // ball manager for spawned balls
    public GameMenu gameMenu;               // game menu script
    public BallLaunchInstructions ballLaunchInstructions;   // instructions on how to launch the ball for touch devices
    
    public GameObject ballRampTrailPrefab;
        
    public Transform plungerBody;     
    
    public AudioClip sndEject;
     
    // instance of the player component
    public Player player;
    
    // current force applied to launch the ball
    private float ballLaunchForce;
    
    // time when release started
    private float tRelease = -1;
    // plunger release position
    private float rRelease;
   
    // duration over which to release
    private float tReleaseDuration = 0.05f;
    
    // original location of the plunger
    private float y0;

	public Vector3 touchStart;                  // starting position of touch on screen	
  
	public virtual void Start ()
	{
		// Rest height of the plunger; both animation branches lerp down from it.
		y0 = plungerBody.localPosition.y;
	}
	
	public virtual void Update ()
	{
		if (null == ballManager)
		{
		    // control ball launch with keyboard only when not using multiball
		    ControlBallLaunchByKeyboard();
		}
		else
		{
		    // only allow the ball to be relaunched if there is exactly one ball in play
		    if (1 == ballManager.BallCount)
			{
				// Launch control only works while the single ball's x is above 59. Once the ball
				// moves left of that, plunger input is ignored.
				if (ballManager.BallsInPlay[0].transform.position.x > 59)
				{
					// disabled if the main menu is showing
					if (false == gameMenu.isMainMenuVisible)
					{
					    if (ConfigurationDirector.IsMobile())
					        ControlBallLaunchByTouch();
					    else
						    ControlBallLaunchByKeyboard();
					}
				}
			}
		}

		// update the plunger appearance
		UpdatePlungerAppearance();
	}

	/// <summary>
	/// Holding the button charges ballLaunchForce, and releasing it fires the object named "Ball".
	/// The release bookkeeping at the end runs even when no ball was launched, so the plunger still
	/// springs back.
	/// </summary>
	private void ControlBallLaunchByKeyboard()
	{
	    if (Input.GetButtonDown("Launch Ball"))
	    {
		    // turn off the instructions
		    CancelInvoke("ShowBallLaunchInstructions");		
            if (null != ballLaunchInstructions)
            {
			    MeshDirector.ShowMeshRecurse(ballLaunchInstructions.transform, false, false);
			    ballLaunchInstructions.enabled = false;
	        }
	    }

        // increment the launch strength if the space bar is pressed and the ball is not already at max strength
        if (Input.GetButton("Launch Ball"))
        {
            if (ballLaunchForce < PinballPhysics.BallReleaseMaxStrength)
            {
                // Each second adds 8 * 0.1 = 0.8 of the maximum strength, so a full charge takes
                // about 1.25 s. The cap is checked before adding, so the last frame can overshoot
                // it slightly.
                float injectFactor = Time.deltaTime * 8.0f;
                ballLaunchForce += injectFactor * PinballPhysics.BallReleaseMaxStrength * 0.1f;
            }
        }

        // apply the force when the player releases the space bar
        if (Input.GetButtonUp("Launch Ball"))
        {
            // check to see if there is a ball to launch in play
            GameObject curBall = GameObject.Find("Ball");
            if (null != curBall)
            {
                // is the ball in the correct position to be launched
                Ball ballScript = (Ball)curBall.GetComponent("Ball");
                if (ballScript.IsReadyToLaunch())
                {
                    // apply launch force and spawn the rail trail
                    curBall.rigidbody.AddForceAtPosition(new Vector3(0, ballLaunchForce, 0), curBall.transform.position);
                    ballScript.SpawnRampTrail(ballRampTrailPrefab);
                
                    // emit a sound from the plunger
                    SFXDirector.Play(sndEject, transform.position * 0.02f, 1);
                
                    if (null != player)
                        player.SendMessage("EnableTimedReplay", 10f);
                }
            }
            
            // rRelease is the pull depth as a fraction of the maximum, and the return animation
            // starts from it. Zeroing the force moves UpdatePlungerAppearance into its decay
            // branch.
            rRelease = ballLaunchForce / PinballPhysics.BallReleaseMaxStrength;
            ballLaunchForce = 0;
            tRelease = Time.time;
        }
	}

	/// <summary>
	/// Only a single finger charges the launch, and the ball fires once every finger has lifted.
	/// With two or more fingers nothing changes, so the charge is kept.
	/// </summary>
	private void ControlBallLaunchByTouch()
	{
		// we only do the touch screen ball-launch mechanics (pulling back on the mouse) if there is exactly 1
		// finger touching the screen.
		if (Input.touchCount == 1)
		{
			Touch t = Input.GetTouch(0);
			// A touchStart of zero means "not recorded yet". The first Moved event stores the
			// position, so drag distance is measured from there, not from where the finger landed.
			if (t.phase == TouchPhase.Began)
			{
				// turn off the ball launch instructions
				CancelInvoke("ShowBallLaunchInstructions");		// don't pop up the instructions if the player is practicing turning the ball on and off
				MeshDirector.ShowMeshRecurse(ballLaunchInstructions.transform, false, false);
				ballLaunchInstructions.enabled = false;

				// reset our touch start to 0
				touchStart = Vector3.zero;
			}
			else if (t.phase == TouchPhase.Moved)
			{
				// is this the first touch of the ball?  if so, record our start coordinates
				if (Vector3.zero == touchStart)
					touchStart = t.position;

				// store the current ball launch force based on the distance between our start of the touch and where we are
				ballLaunchForce = Vector3.Magnitude(touchStart - (Vector3)t.position) * 8.5f;
				// Each pixel of drag adds 8.5 force; for example, 40 pixels gives 340, capped at
				// BallReleaseMaxStrength.
				if (ballLaunchForce < 0)
					ballLaunchForce = 0;
				else if (ballLaunchForce > PinballPhysics.BallReleaseMaxStrength)
					ballLaunchForce = PinballPhysics.BallReleaseMaxStrength;
			}
		} 
		else if (Input.touchCount == 0)
		{
			if (ballLaunchForce > 0)
			{
				// A drag below BallReleaseMinStrength launches nothing, but the plunger still
				// animates back.
				if (ballLaunchForce > PinballPhysics.BallReleaseMinStrength)
				{
					GameObject curBall = ballManager.BallsInPlay[0];
					
					// is the ball in the correct position to be launched
					Ball ballScript = (Ball)curBall.GetComponent("Ball");
					
					// apply launch force and spawn the rail trail
					curBall.rigidbody.AddForceAtPosition(new Vector3(0, ballLaunchForce, 0), curBall.transform.position);
					ballScript.SpawnRampTrail(ballRampTrailPrefab);
                
					// emit a sound from the plunger
					SFXDirector.Play(sndEject, transform.position * 0.02f, 1);
                
                    player.SendMessage("EnableTimedReplay", 10f);
				}

				rRelease = ballLaunchForce / PinballPhysics.BallReleaseMaxStrength;
				ballLaunchForce = 0;
				tRelease = Time.time;
			}
		}
	}
	
	/// <summary>
	/// While charging, the plunger is pulled down by up to 11 units in proportion to the force.
	/// After release it springs back over tReleaseDuration (0.05 s).
	/// </summary>
	private void UpdatePlungerAppearance()
	{
	    float t = 0;
	    
	    // animate the plunger
        if (ballLaunchForce > 0)
        {
            t = ballLaunchForce / PinballPhysics.BallReleaseMaxStrength;

            float y = Mathf.Lerp(y0, y0 - 11, t);
            Vector3 p = plungerBody.localPosition;
            p.y = y;
            plungerBody.localPosition = p; 
        }
        else if (tRelease > -1)
        {
            // Decay the strength of the animation over time
            t = 1f - (Time.time - tRelease) / tReleaseDuration;

            // Offsetting by rRelease - 1 starts the return at the pulled depth. With rRelease 0.5
            // the lerp parameter runs from 0.5 to -0.5; Mathf.Lerp clamps below 0, so the plunger
            // reaches y0 halfway and stays there.
            float y = Mathf.Lerp(y0, y0 - 11, t + (rRelease - 1.0f));
            Vector3 p = plungerBody.localPosition;
            p.y = y;
            plungerBody.localPosition = p;

            // Setting tRelease back to -1 stops the decay branch until the next release.
            if (t <= 0)
                tRelease = -1;
        }
	}
}
