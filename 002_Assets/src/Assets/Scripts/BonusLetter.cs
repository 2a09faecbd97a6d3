/*
 * Awards this trigger's letter to the player when a ball enters, or after a letter shift if a ball
 * already sits inside; both paths skip letters the player holds and share one award helper.
 */
using UnityEngine;

[System.Serializable]
public class BonusLetter : MonoBehaviour
{
    public Player playerScript;
	public BallManager ballManager;
	
	public string letter;

    public virtual void OnTriggerEnter (Collider other)
    {
	    if (other.gameObject.tag == "Ball")
        {
		    if (false == playerScript.HasBonusLetter(letter))
            {
			    GiveBonusLetter();
            }
        }
    }

    public virtual void OnBonusLettersShifted()
    {
	    if (false == playerScript.HasBonusLetter(letter))
	    {
		    GameObject[] balls = ballManager.BallsInPlay;
		    for (int i = 0; i < balls.Length; i++)
		    {
			    // A ball already inside the collider raises no new trigger enter, so its bounds
			    // are tested directly; break keeps the award to one.
			    if (collider.bounds.Contains(balls[i].transform.position))
			    {
				    GiveBonusLetter();
				    break;
			    }
		    }
	    }
    }
    
    private void GiveBonusLetter()
    {
	    playerScript.GiveBonusLetter(letter);
		ExplosionDirector.Create(ExplosionType.Bumper, transform.position, new Color(0.5f, 0.5f, 1.0f, 1));
    }
}
