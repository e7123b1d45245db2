/*
 * Keeps one persistent audio manager for all scenes. It reads the music and sound preferences,
 * keeps ambient and music looping, and scales a drag sound by player speed. It also plays the jet
 * sound through start, idle, stop and off according to jetState, which PlayerControl writes.
 * Effects pause while the game is paused or sounds are off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public const string musicPref = "music";
	public const string soundsPref = "sounds";
	public static bool music = true;
	public static bool sounds = true;
	public AudioSource effectsSource;
	public AudioSource musicSource;
	public AudioSource ambientSource;
	public AudioSource dragSource;
	public AudioSource jetSource;
	public enum JetStates {start, idle, stop, off}
	public static SoundManager instance;
	public JetStates jetState = JetStates.off;

	AudioClip jetStart;
	AudioClip jetIdle;
	AudioClip jetStop;
	float jetStartLenght;
	float jetStopLenght;
	float dragVolume;

	void Awake () 
	{
		// The first instance survives scene loads; later copies destroy themselves before loading
		// any clips.
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(instance != this)
		{
			Destroy(gameObject);
			return;
		}

		jetStart = Resources.Load("Sounds/jetstart") as AudioClip;
		jetIdle = Resources.Load("Sounds/jetnoise") as AudioClip;
		jetStop = Resources.Load("Sounds/jetstop") as AudioClip;

		// Trimmed lengths make the state change 0.4 s before the start clip ends and 0.1 s before
		// the stop clip ends.
		jetStartLenght = jetStart.length - 0.4f;
		jetStopLenght = jetStop.length - 0.1f;

		// An unset preference counts as 1, which means on.
		music = (PlayerPrefs.GetInt(musicPref, 1) == 1 ? true : false);
		sounds = (PlayerPrefs.GetInt(soundsPref, 1) == 1 ? true : false);

		if(sounds)
		{
			ambientSource.Play();
		}

		if(music && !musicSource.isPlaying)
		{
			musicSource.Play();
		}

		PlayerControl.drag = false;
		jetState = JetStates.off;
	}

	public void PlaySingle(AudioClip clip)
	{
		if(sounds)
		{
			// Gold and diamond clips play at half volume.
			if(clip.name == "gold" || clip.name == "diamond")
			{
				effectsSource.PlayOneShot(clip, 0.5f);
			}
			else
			{
				effectsSource.PlayOneShot(clip);
			}
		}
	}

	void OnLevelWasLoaded(int level)
	{
		if(instance != null)
		{
			instance.jetState = JetStates.off;
			instance.dragSource.Stop();
		}
	}

	void Update () 
	{
		if(sounds && !GameController.Pause)
		{
			if(!ambientSource.isPlaying)
			{
				ambientSource.Play();
			}
			if(PlayerControl.drag && GameController.Penguin.activeSelf)
			{
				// Volume is curSpeed / 25, so a speed of 12.5 gives 0.5.
				dragVolume = PlayerControl.curSpeed / 25;
				dragSource.volume = dragVolume;
				if(!dragSource.isPlaying)
				{
					dragSource.Play();
				}
			}
			else if(dragSource.isPlaying)
			{
				// Fades out at 4 per second, so from 1 to 0 takes 0.25 s, and then stops.
				dragVolume = Mathf.Clamp01(dragVolume - Time.deltaTime * 4);
				dragSource.volume = dragVolume;
				if(dragVolume == 0)
				{
					dragSource.Stop();
				}
			}
			switch(jetState)
			{
			// The one-shot start clip gives way to the looping idle clip once its trimmed length
			// has played.
			case JetStates.start:
				jetSource.loop = false;
				jetSource.clip = jetStart;
				if(jetSource.time >= jetStartLenght)
				{
					jetState = JetStates.idle;
					jetSource.loop = true;
					jetSource.clip = jetIdle;
				}
				else if(!jetSource.isPlaying)
				{
					jetSource.Play();
				}
				break;
			case JetStates.idle:
				if(!jetSource.isPlaying)
				{
					jetSource.Play();
				}
				break;
			case JetStates.stop:
				jetSource.loop = false;
				jetSource.clip = jetStop;
				if(jetSource.time >= jetStopLenght)
				{
					jetState = JetStates.off;
				}
				else if(!jetSource.isPlaying)
				{
					jetSource.Play();
				}
				break;
			case JetStates.off:
				if(jetSource.isPlaying)
				{
					jetSource.Stop();
				}
				break;
			}
		}
		else
		{
			// Sources are paused rather than stopped.
			if(dragSource.isPlaying)
			{
				dragSource.Pause();
			}
			if(jetSource.isPlaying)
			{
				jetSource.Pause();
			}
			if(ambientSource.isPlaying)
			{
				ambientSource.Pause();
			}
		}
		// Music follows its own setting even while paused.
		if(music && !musicSource.isPlaying)
		{
			musicSource.Play();
		}
		else if(!music && musicSource.isPlaying)
		{
			musicSource.Stop();
		}
	}
}
