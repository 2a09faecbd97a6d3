using System;
using UnityEngine;

/**
 *	This class manages the state of speed-boost ball trail particle systems - 
 *	they are instantiated when the ball enters a speed boost zone, and automatically
 *	removed over a short period of time.
 */
[Serializable]
public class BallRampTrail : MonoBehaviour
{
	/**
	 *	Stops the trail from emitting particles.
	 */
	public virtual void ShutOff()
	{
		this.CancelInvoke(); //make sure we don't fire multiple times
		this.gameObject.particleEmitter.emit = false;
	}
	
	/**
	 *	Close object instance after a brief delay.
	 */
	public virtual void Main()
	{
		// Schedules ShutOff half a second after Main runs; ShutOff cancels pending invokes, so
		// emission stops only once.
		InvokeRepeating("ShutOff", 0.5f, 0);
	}
}
