/*
 * Drives one flipper's rigidbody with a constant force every physics step, pushing it up while
 * pressed and down otherwise. On non-mobile builds, Update reads the Left Flipper or Right Flipper
 * button according to which side of x = 0 the flipper sits on, and MainMenu_GoToPressedRotation
 * fakes a press for 0.2 seconds.
 */
using UnityEngine;

public class Flipper : MonoBehaviour 
{
    public Component enhancement;
    public Component player;
    public AudioClip soundClip;
    public Transform tip;
    
    private bool mainMenuPressed;
    private float tipWorldYRest;
    private Transform t;
    private bool isGoingToPressedRotation;
    
    public bool IsGoingToPressedRotation()
    {
        return isGoingToPressedRotation;
    }
    
    /// <summary>
    /// The flipper is at rest when its tip is no higher than its Start height plus 0.1; without a
    /// tip it always reports rest.
    /// </summary>
    public bool IsAtRest()
    {
        if (null != tip)
        {
            if (tip.position.y > tipWorldYRest)
            {
                return false;
            }
        }
        return true;
    }
    
    public void MainMenu_GoToPressedRotation()
    {
        mainMenuPressed = true;
        // Runs the release after 0.2 seconds; the CancelInvoke in the release stops the repeat
        // along with any other pending invokes on this component.
        InvokeRepeating("MainMenu_GoToReleasedRotation", 0.2f, 0.0f);
    }
    
    private void MainMenu_GoToReleasedRotation()
    {
        CancelInvoke();
        mainMenuPressed = false;
    }
    
    /// <summary>
    /// Returns true only on the change from released to pressed, so the sound plays once per press.
    /// </summary>
    public bool GoToPressedRotation()
    {
        if (!isGoingToPressedRotation)
        {
            if (null != soundClip)
            {
                SFXDirector.PlayWithPitch(soundClip, Vector3.zero, 0.5f, 2.0f);
            }
            isGoingToPressedRotation = true;
            return true;
        }
        return false;
    }
    
    public bool GoToRestRotation()
    {
        if (isGoingToPressedRotation)
        {
            isGoingToPressedRotation = false;
            return true;
        }      
        return false;
    }
    
    void Start()
    {
        if (null != tip)
        {    
            tipWorldYRest = tip.position.y + 0.1f;
        }
        t = transform;
    }
    
	void Update ()
    {
        if (!ConfigurationDirector.IsMobile())
        {
            if (t.position.x < 0.0f && Input.GetButton("Left Flipper") || 
                t.position.x > 0.0f && Input.GetButton("Right Flipper") || 
                mainMenuPressed)
            {
                this.GoToPressedRotation ();
            }
            else
            {
                this.GoToRestRotation ();
            }
        }
	}    
    
    void FixedUpdate () 
    {
        Vector3 finalForce1 = transform.up * PinballPhysics.FlipperStrength * (isGoingToPressedRotation ? 1.0f : -1.0f);
        // The force is applied 40000 units along right for left-side flippers and along -right for
        // right-side ones, so it turns the body rather than only pushing it.
        rigidbody.AddForceAtPosition(finalForce1, transform.position + transform.right * 40000 * (t.position.x < 0 ? 1 : -1));        
    }
}
