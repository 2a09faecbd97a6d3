/*
 * Plays and fades background music through one AudioSource on a MusicDirector object. Get finds
 * that object by name, or instantiates Prefabs/MusicDirector, whose Awake runs during Instantiate.
 * Unless destroyOnLoad is set, Awake keeps the instance across scene loads and renames it
 * "MusicDirector" only when no object of that name exists yet; otherwise it destroys itself.
 * Update drives the fades from durations set by FadeInMusic or FadeOutMusic, with musicVolume as
 * full level.
 */
using UnityEngine;

public class MusicDirector : MonoBehaviour 
{
	#region Song References
	
	public AudioClip gamePlaySong;
	public AudioClip bossFightSong;
	public AudioClip bossRunSong;
	public AudioClip enduranceSong;
	public AudioClip winGameSong;
	public AudioClip mainMenuSong;

	#endregion

	public bool destroyOnLoad = false;

	private static MusicDirector globalMusicDirector = null;
	
	private AudioSource audioSource;
	private float fadeOutDuration;
	private float fadeOutTimeLeft;
	private float fadeInDuration;
	private float fadeInTimeLeft;
	private float musicVolume;

	public static MusicDirector Get()
	{
		if(null == globalMusicDirector)
		{
			GameObject musicDirectorGameObject = GameObject.Find("MusicDirector");

			//  Load from menu screen if GameObject was not found.
			if(null == musicDirectorGameObject)
			{
				musicDirectorGameObject = (GameObject)Instantiate(Resources.Load("Prefabs/MusicDirector"));
				
				globalMusicDirector = musicDirectorGameObject.GetComponent<MusicDirector>();
			}
			else
			{
				globalMusicDirector = musicDirectorGameObject.GetComponent<MusicDirector>();
			}
		}

		return globalMusicDirector;
	}

	public AudioClip GetCurrentSong()
	{
		if(null == audioSource)
		{
			// Returns null whenever nothing is playing, even if a clip is assigned.
			return null;
		}
		
		if(false == audioSource.isPlaying)
		{
			return null;
		}
		
		return audioSource.clip;
	}

	//  Singleton methods.
	void Awake()
	{
		if(false == destroyOnLoad)
		{
			if(null == GameObject.Find("MusicDirector"))
			{
				DontDestroyOnLoad(this.gameObject);
				audioSource = GetComponent<AudioSource>();
				audioSource.volume = musicVolume = ConfigurationDirector.GetMusicVolume();
				this.gameObject.name = "MusicDirector";
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
		else
		{
			audioSource = GetComponent<AudioSource>();
			audioSource.volume = musicVolume = ConfigurationDirector.GetMusicVolume();
		}
	}

	void Update () 
	{
		// Fade-out takes priority, so a fade-in requested meanwhile only starts counting once the
		// fade-out ends.
		if(0.0f < fadeOutDuration)
		{
			fadeOutTimeLeft -= Time.deltaTime;

			if(null != audioSource)
			{
				// The ratio runs from 1 to 0. With duration 2 and 0.5 s left, the volume is a
				// quarter of musicVolume. Lerp clamps, so the final negative time gives silence.
				audioSource.volume = Mathf.Lerp(0.0f, musicVolume, (fadeOutTimeLeft / fadeOutDuration));
			}

			if(0.0f > fadeOutTimeLeft)
			{
				fadeOutTimeLeft = 0.0f;
				fadeOutDuration = 0.0f;
			}
		}
		else if(0.0f < fadeInDuration)
		{
			fadeInTimeLeft -= Time.deltaTime;

			if(null != audioSource)
			{
				// Here the ratio also falls from 1 to 0, but the arguments are swapped, so the
				// volume climbs from silence to musicVolume.
				audioSource.volume = Mathf.Lerp(musicVolume, 0.0f, (fadeInTimeLeft / fadeInDuration));
			}
			
			if(0.0f > fadeInTimeLeft)
			{
				fadeInTimeLeft = 0.0f;
				fadeInDuration = 0.0f;
			}
		}
	}

	public void OnConfigurationUpdated()
	{
		SetVolume(ConfigurationDirector.GetMusicVolume());
	}

	public void SetVolume(float value)
	{
		musicVolume = value;
		
		if(null != audioSource)
		{
			audioSource.volume = value;
		}
	}

	public void FadeInMusic(float duration)
	{
		fadeInDuration = fadeInTimeLeft = duration;
	}

	public void FadeOutMusic(float duration)
	{
		fadeOutDuration = fadeOutTimeLeft = duration;
	}
	
	public void Play(AudioClip song, bool loop)
	{
		if(null != audioSource)
		{
			audioSource.Stop();
			audioSource.clip = song;
			audioSource.loop = loop;
			audioSource.Play();
			// Volume resets to the configured music volume after the clip starts. A fade that is
			// still running overrides it on the next Update.
			audioSource.volume = ConfigurationDirector.GetMusicVolume();
		}
	}

	public void PlayMainMenuSong()
	{
		Play(mainMenuSong, true);
	}
	
	public void PlayGamePlaySong()
	{
		Play(gamePlaySong, true);
	}
	
	public void PlayWinGameSong()
	{
		Play(winGameSong, true);
	}

	public void Stop()
	{
		if(null != audioSource)
		{
			audioSource.Stop();
		}
	}
}
