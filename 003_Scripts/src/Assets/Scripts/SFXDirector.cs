/*
 * Plays one-shot sound effects on a pool of 40 objects, each carrying an AudioSource, built in
 * Awake from a template object. The director is a persistent singleton created on first use. The
 * static Play variants differ only in the pitch they pass to PlayWithPitchInternal.
 */
using UnityEngine;

public class SFXDirector : MonoBehaviour 
{
	private GameObjectPool pool;
	private int poolSize = 40;

	//  Singleton methods.

	static private SFXDirector theSFXDirector = null;
		
	public static SFXDirector Get()
	{
		if( null == theSFXDirector)
		{
			GameObject tmp = new GameObject();
			tmp.name = "SFXDirector";
			tmp.AddComponent<SFXDirector>();
			DontDestroyOnLoad(tmp);
			theSFXDirector = tmp.GetComponent<SFXDirector>();
		}

		return theSFXDirector;
	}

	public static AudioSource Play(AudioClip clip, Vector3 position, float volume = 1.0f)
	{
		return Get().PlayWithPitchInternal(clip, position, volume, 1.0f);
	}

	public static AudioSource PlayWithPitch(AudioClip clip, Vector3 position, float volume, float pitch)
	{
		return Get().PlayWithPitchInternal(clip, position, volume, pitch);
	}

	public static AudioSource PlayWithRandomPitch(AudioClip clip, Vector3 position, float volume)
	{
		// Pitch falls between 0.8 and 1.2; Random.value 0.5 gives 1.0.
		return Get().PlayWithPitchInternal(clip, position, volume, 0.8f + (Random.value * 0.4f));
	}

	public static AudioSource PlayWithRandomPitchInRange(AudioClip clip, Vector3 position, float volume, float basePitch, float pitchVariance)
	{
		// Variance is only added upward, so base 1.0 with variance 0.3 gives a pitch between 1.0
		// and 1.3.
		return Get().PlayWithPitchInternal(clip, position, volume, basePitch + (Random.value * pitchVariance));
	}

	void Awake()
	{
		GameObject tmp = new GameObject("One shot audio");
		tmp.AddComponent<AudioSource>();
		
		pool = GameObjectPool.Create("SFX Pool", tmp, 5.0f, poolSize);
	}

	public AudioSource PlayWithPitchInternal(AudioClip clip, Vector3 position, float volume, float pitch)
	{
		GameObject tempGO = pool.GetObject(); // get a pooled object
		tempGO.transform.position = position; // set its position
		AudioSource aSource = tempGO.GetComponent<AudioSource>(); // get its audio source
		aSource.clip = clip; // define the clip
		// The requested volume is scaled by the stored SFXVolume preference, which defaults to 1.
		// For example, 0.5 with a preference of 0.8 plays at 0.4.
		aSource.volume = volume * PlayerPrefs.GetFloat("SFXVolume", 1.0f);
		aSource.pitch = pitch;
		aSource.loop = false;

		//  Play if enabled.
		if(aSource.enabled && aSource.gameObject.activeSelf)
		{
			aSource.Play(); // start the sound
		}

		return aSource; // return the AudioSource reference
	}
}
