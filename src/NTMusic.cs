/*
 * Keeps one looping music player alive across scenes, at the saved "music_volume" times its own
 * localVolume. A newly woken player destroys itself if its clip and localVolume match the current
 * one; otherwise it replaces the current player and starts playing. The static _playing flag tells
 * Play whether to resume or restart.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class NTMusic : MonoBehaviour 
{
	private AudioSource _audio = null;
	[SerializeField] private float _localVolume = 1f;
	private static bool _playing = false;

	public float localVolume
	{
		get { return _localVolume; }
		set { 
			_localVolume = value; 
			audio.volume = volume * _localVolume; 
		}
	}
	public new AudioSource audio
	{
		get {
			if(_audio == null)
				_audio = GetComponent<AudioSource>();
			return _audio;
		}
	}
	public static bool playing
	{
		get { return _playing; }
	}
	public static NTMusic instance
	{
		get { return _instance; }
	}

	public static float volume
	{
		get { return PlayerPrefs.GetFloat("music_volume",0.5f);}
		set
		{
			float newValue = Mathf.Clamp01(value);
			PlayerPrefs.SetFloat("music_volume",newValue);
			_instance.audio.volume = newValue * _instance.localVolume;
		}
	}

	private static NTMusic _instance = null;

	void Awake()
	{
		audio.playOnAwake = false;
		audio.loop = true;
		audio.spatialBlend = 0;
		audio.volume = volume * localVolume;
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(gameObject);
			this.Play();
		}
		else
		{
			// A matching clip and localVolume means the running music already fits, so the new
			// copy goes and playback continues uninterrupted.
			if(_instance.audio.clip == this.audio.clip && _instance.localVolume == this.localVolume)
				Destroy(this.gameObject);
			else
			{
				// Stop clears the shared _playing flag, so the Play below starts the clip from the
				// beginning instead of unpausing.
				Stop();
				Destroy(_instance.gameObject);
				
				_instance = this;
				DontDestroyOnLoad(gameObject);
				this.Play();
			}
		}
	}
	public void Play()
	{
		// Started but not sounding means paused, so it resumes where it left off; any other state
		// restarts the clip.
		if(_playing && !audio.isPlaying)
		{
			audio.volume = volume * localVolume;
			audio.UnPause();
		}
		else
		{
			_playing = true;
			audio.volume = volume * localVolume;
			audio.Play();
		}
	}
	public void Pause()
	{
		audio.Pause();
	}
	public void UnPause()
	{
		audio.volume = volume * localVolume;
		audio.UnPause();
	}
	public void Stop()
	{
		audio.Stop();
		_playing = false;
	}
	public void SetAudioClip(AudioClip clip)
	{
		if(playing)
			audio.Stop();
		audio.clip = clip;
		if(playing)
			audio.Play();
	}
}
