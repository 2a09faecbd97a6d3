/*
 * Spawns black holes at random: once Main starts the repeating timer, each tick has a 16% chance
 * to place one, up to maxBlackHoles tagged "BlackHole", with a sound and a target scale passed to
 * the new object.
 */
using UnityEngine;

[System.Serializable]
public class BlackHoleSpawnDirector : MonoBehaviour
{
    public float initialDelay = 1;
    public float delay = 4;
	public int maxBlackHoles = 1;
	
	private float minBlackHoleSize = 10;
	private float maxBlackHoleSize = 20;
	
	AudioClip sndBlackHole;
	
	public virtual void Start()
	{
		// load the sound
		sndBlackHole = (AudioClip)Resources.Load("Sounds/mini_black_hole");
	}
	
    public virtual void SpawnBlackHoleTimeElapsed()
    {
		if (Random.value < 0.16f)
		{
			if (GameObject.FindGameObjectsWithTag("BlackHole").Length < maxBlackHoles)
			{
				Debug.Log("Spawning black hole");
				// The x falls in (-20, 20] on the y = 0 line, and the size in [10, 20).
				SpawnBlackHole(new Vector3(20 - Random.value * 40, 0), minBlackHoleSize + Random.value * (maxBlackHoleSize - minBlackHoleSize));
			}
        }			
    }
    
    public virtual void SpawnBlackHole(Vector3 pos, float s)
    {
    	// add sound
    	SFXDirector.Play(sndBlackHole, pos * 0.02f, 0.8f);
	
		// add a black hole!  set the horizontal scale, just so that it doesn't start normal size and grow
        GameObject g = (GameObject)Instantiate(Resources.Load("Prefabs/BlackHole"), pos, Quaternion.identity);
		// DontRequireReceiver keeps a prefab without SetTargetScale from logging an error.
		g.SendMessage("SetTargetScale", s, SendMessageOptions.DontRequireReceiver);
    }    	

	public virtual void Main()
	{
        InvokeRepeating("SpawnBlackHoleTimeElapsed", initialDelay, delay);	
	}
}
