using UnityEngine;

[System.Serializable]
public class BallReleaseLock : MonoBehaviour
{
    public FlipperPad[] flipperPads;            // list of flipper pads in the leve
    public LevelDirector levelDirector;         // instance of a level director - only used if a bonus stage is not playing
    public Collider ballReleaseGate;	        // blocker collider used to stop ball swtiching lanes on release
    public Collider ballReleaseGate2;	        // blocker collider used to stop ball swtiching lanes on release
    public Collider bottomRightCollider;       // the bottom right collider
    public Player player;

	/// <summary>
	/// Only a ball leaving with negative x velocity counts as launched. A ball exiting rightwards
	/// changes nothing.
	/// </summary>
	public virtual void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == "Ball")
		{	
			// stop the ball entering the ball release gate area
		    if (other.rigidbody.velocity.x < 0)			
		    {
		        // Passing false turns collisions with these colliders back on for this ball only.
		        Physics.IgnoreCollision(ballReleaseGate, other.collider, false);
		        Physics.IgnoreCollision(ballReleaseGate2, other.collider, false);
                Physics.IgnoreCollision(bottomRightCollider, other.collider, false);	    

			    // allow flipper pads to activate again
			    foreach (FlipperPad flipperPad in flipperPads)
				    flipperPad.SendMessage("OnBallReleaseLockTriggerExit");
				    
			    if (null != player)
			        player.OnBallLaunchComplete();
			        
			    if (null != levelDirector)    
				    levelDirector.OnBallLaunchComplete();		// begins the round
				
				// DontRequireReceiver lets a Ball-tagged object with no such handler pass without
				// an error.
				other.gameObject.SendMessage("OnBallReleaseLockTriggerExit", SendMessageOptions.DontRequireReceiver);
            }
		}
	}
}
