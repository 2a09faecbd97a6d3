/*
 * A timed bonus pickup whose point value drops while it waits; it destroys itself either after a
 * ball touches it and scores, or when its 15 s lifetime runs out.
 */
using UnityEngine;

[System.Serializable]
public class BonusSpiral : MonoBehaviour
{
    public TextMesh pointsMesh;
    public FadeInOut fadeInOut;

    public int pointValue = 500;
    public AudioClip sndBonus;

    private float lifeTime = 15.0f;
    private Color particleColors;
   
    public virtual void Start ()
    {
        InvokeRepeating("OnUnspawn", lifeTime, 0.0f);
		// Starting at 4 s and repeating every 1.5 s, 500 falls to 400, 300, 200 and 100 by 8.5 s;
		// the call at 10 s finds 100 and cancels itself.
		InvokeRepeating("OnReducePointValue", 4.0f, 1.5f);
    }
    
    public virtual void OnUnspawn()
    {
	    // Reached both from the lifetime timer and on ball contact, and it destroys the object, so
	    // each spiral scores at most once.
	    CancelInvoke("OnUnspawn");
		CancelInvoke("OnReducePointValue");
        Destroy(gameObject);
    }

	public virtual void OnReducePointValue()
	{
		if (pointValue > 100)
		{
			pointValue -= 100;
			pointsMesh.text = pointValue.ToString();
			fadeInOut.timeElapsed = 0.6f;
		}
		else
			CancelInvoke("OnReducePointValue");
	}

    public virtual void  OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Ball")
        {
	        // add points for hitting the bumper
	        GameObject playerObject = GameObject.Find("Player");
	        Player playerComponent = playerObject.GetComponent("Player") as Player;
	        playerComponent.AddScoreAnimated(other.gameObject.GetComponent("Ball") as Ball, pointValue, transform.position, new Color(1, 1, 1, 1), 0.2f);

	        // add a small explosion particle for the bumper
	        ExplosionDirector.Create(ExplosionType.Bumper, gameObject.transform.position, new Color(1.0f, 0.8f, 0.0f, 1));	        

            // make a sound for the bonus
            SFXDirector.Play(sndBonus, transform.position * 0.02f, 0.75f);
                    
            OnUnspawn();
        }
    }
}
