/*
 * Keeps two tables from name to AudioSource: Init fills one once from this object's children
 * outside Music, and PrepareSceneAudioSources rebuilds the other for each scene. Lookups try the
 * first table before the second. The sound switch and the global pitch are stored, so they reach
 * every source in both tables and also scene sources picked up later. Music is kept apart, one
 * track at a time, with its own switch.
 */
using UnityEngine;
using System.Collections.Generic;

// Plays the game's sounds and music by name (component on Global/AudioMgr)
// Sounds are its own child AudioSources and the current scene's ones, music tracks are the children of "Music"
public class AudioMgr : MonoBehaviour
{
	private Dictionary<string, AudioSource> sounds = new Dictionary<string, AudioSource>();
	private Dictionary<string, AudioSource> sceneSounds = new Dictionary<string, AudioSource>();
	private Transform music;
	private AudioSource currentMusic;

	private bool enableSound = true;
	private bool enableMusic = true;
	private float globalPitch = 1;

	public void Init(Global global)
	{
		music = transform.FindChild("Music");

		// The true argument takes inactive children too; when two sources share a name, the later
		// one found replaces the earlier.
		foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
		{
			if (music == null || !source.transform.IsChildOf(music))
			{
				sounds[source.name] = source;
			}
		}
	}

	public void PrepareSceneAudioSources()
	{
		sceneSounds.Clear();

		// FindObjectsOfType leaves out inactive objects, so a scene source that is inactive now
		// cannot be found by name until this runs again. Each source gets the current mute and
		// pitch here, since the setters only reach sources already in the tables.
		foreach (AudioSource source in FindObjectsOfType<AudioSource>())
		{
			// IsChildOf is also true for this transform itself, so all the manager's own sources
			// stay out of the scene table.
			if (!source.transform.IsChildOf(transform))
			{
				source.mute = !enableSound;
				source.pitch = globalPitch;
				sceneSounds[source.name] = source;
			}
		}
	}

	public void ClearSceneAudioSources()
	{
		sceneSounds.Clear();
	}

	// Sounds are played muted while sound is off, so looped ones go on when it is turned back on
	public void PlaySound(string name)
	{
		AudioSource source = GetAudioSource(name);
		if (source != null)
		{
			source.loop = false;
			source.Play();
		}
	}

	public void PlaySoundLooped(string name)
	{
		AudioSource source = GetAudioSource(name);
		if (source != null)
		{
			source.loop = true;
			source.Play();
		}
	}

	public void StopSound(string name)
	{
		AudioSource source = GetAudioSource(name);
		if (source != null)
		{
			source.Stop();
		}
	}

	// A looped sound ends with its clip
	public void StopLoopedOnFinish(string name)
	{
		AudioSource source = GetAudioSource(name);
		if (source != null)
		{
			source.loop = false;
		}
	}

	public void StopAllSounds()
	{
		foreach (AudioSource source in Sounds())
		{
			source.Stop();
		}
	}

	public void SetSoundVolume(string name, float volume)
	{
		AudioSource source = GetAudioSource(name);
		if (source != null)
		{
			source.volume = volume;
		}
	}

	public float GetSoundLength(string name)
	{
		AudioSource source = GetAudioSource(name);
		return source != null && source.clip != null ? source.clip.length : 0;
	}

	public bool IsPlayingSound(string name)
	{
		AudioSource source = GetAudioSource(name);
		return source != null && source.isPlaying;
	}

	public AudioSource GetAudioSource(string name)
	{
		AudioSource source;
		// A Unity object destroyed after it was stored compares equal to null, so such entries are
		// passed over. An own sound also hides a scene sound of the same name.
		if (sounds.TryGetValue(name, out source) && source != null)
		{
			return source;
		}
		if (sceneSounds.TryGetValue(name, out source) && source != null)
		{
			return source;
		}
		return null;
	}

	// One looped track at a time; it plays muted while music is off
	public void PlayMusic(string name)
	{
		Transform track = music != null ? music.FindChild(name) : null;
		AudioSource source = track != null ? track.GetComponent<AudioSource>() : null;

		// An unknown name leaves the current track playing. Asking for the track that is already
		// playing does not restart it, but a current track that has stopped is started again.
		if (source == null || (source == currentMusic && source.isPlaying))
		{
			return;
		}

		if (currentMusic != null)
		{
			currentMusic.Stop();
		}

		currentMusic = source;
		currentMusic.loop = true;
		currentMusic.mute = !enableMusic;
		currentMusic.pitch = globalPitch;
		currentMusic.Play();
	}

	public bool EnableSound
	{
		get { return enableSound; }
		set
		{
			enableSound = value;
			foreach (AudioSource source in Sounds())
			{
				source.mute = !value;
			}
		}
	}

	public bool EnableMusic
	{
		get { return enableMusic; }
		set
		{
			enableMusic = value;
			if (currentMusic != null)
			{
				currentMusic.mute = !value;
			}
		}
	}

	public float GlobalPitch
	{
		get { return globalPitch; }
		set
		{
			globalPitch = value;
			foreach (AudioSource source in Sounds())
			{
				source.pitch = value;
			}
			if (currentMusic != null)
			{
				currentMusic.pitch = value;
			}
		}
	}

	private IEnumerable<AudioSource> Sounds()
	{
		foreach (AudioSource source in sounds.Values)
		{
			if (source != null)
			{
				yield return source;
			}
		}
		foreach (AudioSource source in sceneSounds.Values)
		{
			if (source != null)
			{
				yield return source;
			}
		}
	}
}
