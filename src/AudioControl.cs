using UnityEngine;

/// <summary>
/// Singleton that plays the music theme and the sounds by clip name, at the volumes of the options.
/// </summary>
public class AudioControl : MonoBehaviour
{
	public AudioSource music;
	public AudioSource sound;
	public AudioClip[] clips;

	private static AudioControl _instance;
	public static AudioControl getInstance { get { return _instance; } }

	void Awake()
	{
		if (_instance != null) {
			DestroyImmediate (gameObject);
			return;
		}
		_instance = this;
	}

	/// <summary>
	/// Loops the clip on the music source.
	/// </summary>
	public void PlayMusicTheme(string name)
	{
		music.clip = GetClip (name);
		music.loop = true;
		music.volume = OptionsManager.getInstance.musicVolume;
		music.Play ();
	}

	/// <summary>
	/// Plays the clip once on the sound source at the sound volume.
	/// </summary>
	public void PlaySound(string name)
	{
		sound.PlayOneShot (GetClip (name), OptionsManager.getInstance.soundVolume);
	}

	void Update()
	{
		// The music follows the volume as the options change it.
		music.volume = OptionsManager.getInstance.musicVolume;
	}

	AudioClip GetClip(string name)
	{
		return System.Array.Find (clips, t => t.name == name);
	}
}
