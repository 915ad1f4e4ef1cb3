/*
 * Registers each sound by its GameObject name in a static dictionary, so GetSound can fetch it and
 * the static helpers can change the volume, pause, resume or stop all registered sounds together.
 * Each sound plays at the saved "sound_volume" times its own localVolume. The first sound to wake
 * creates the dictionary, and a later object whose name is already registered is left out of it.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class NTSound : MonoBehaviour 
{
	
	private static Dictionary<string,NTSound> dictionary;

	/// <summary>
	/// Logs an error and returns null for a name that no awake sound has registered.
	/// </summary>
	public static NTSound GetSound(string name)
	{
		if(dictionary.ContainsKey(name) == false)
		{
			Debug.LogError("NTSound " + name + " not found in scene!");
			return null;
		}
		
		return dictionary[name];
	}


	private AudioSource _audio = null;
	[SerializeField] private float _localVolume = 1f;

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

	public static float volume
	{
		get { return PlayerPrefs.GetFloat("sound_volume",0.5f);}
		set
		{
			float newValue = Mathf.Clamp01(value);
			PlayerPrefs.SetFloat("sound_volume",newValue);
			// Changing the sound volume updates every registered sound at once; before any sound
			// has woken there is none to update.
			if(dictionary != null)
			{
				foreach(var kvp in dictionary)
				{
					kvp.Value.audio.volume = newValue * kvp.Value.localVolume;
				}
			}
		}
	}

	void Awake()
	{
		if(dictionary == null)
			dictionary = new Dictionary<string, NTSound>();
		// With duplicate names the first sound stays registered; the later one still plays, but no
		// lookup or global control reaches it.
		if(dictionary.ContainsKey(gameObject.name) == false)
			dictionary.Add(gameObject.name,this);
		audio.playOnAwake = false;
		audio.spatialBlend = 0;
		audio.volume = volume * localVolume;
	}

    public void PlayOneShot()
    {
        // avoid one shots immediately stopping when looping audio is started in the game scene
        audio.loop = false;
        // Any clip still sounding on this source is cut before the one-shot starts.
        audio.Stop();
 		audio.PlayOneShot(audio.clip);
	}
    public void PlayLoop()
    {
        audio.loop = true;
        audio.Play();
    }
	public void Stop()
	{
		audio.Stop();
	}

	void OnDestroy()
	{
		// Only the registered sound leaves the registry; a destroyed duplicate leaves it alone.
		NTSound registered;
		if(dictionary.TryGetValue(gameObject.name, out registered) && registered == this)
			dictionary.Remove(gameObject.name);
	}

	public static void PauseAllLoops()
	{
		if(dictionary != null)
		{
			foreach(var kvp in dictionary)
			{
				if(kvp.Value.audio.isPlaying && kvp.Value.audio.loop)
				{
					kvp.Value.audio.Pause();
				}
			}
		}
	}

	public static void UnpauseAllLoops()
	{
		if(dictionary != null)
		{
			foreach(var kvp in dictionary)
			{
				// There is no isPlaying check here, because a paused source is not playing; only
				// the loop flag selects the sources to resume.
				if(kvp.Value.audio.loop)
				{
					kvp.Value.audio.UnPause();
				}
			}
		}
	}

	public static void StopAllLoops()
	{
		if(dictionary != null)
		{
			foreach(var kvp in dictionary)
			{
				if(kvp.Value.audio.isPlaying && kvp.Value.audio.loop)
				{
					kvp.Value.Stop();
				}
			}
		}
	}
	
}
