// Stand-in for the Unity engine API: AudioSource (plays in time; prints `sound: NAME`, or `music: NAME` under a "Music" object, when it becomes audible).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool playOnAwake = true;
		[SerializeField] bool m_Mute, m_Loop;
		[SerializeField] float m_Pitch = 1f;

		// The play position (clip seconds) is basePos at AudioListener.Clock baseClock.
		bool playing, paused;
		float basePos, baseClock, oneShotEnd = -1f;

		float Length(AudioClip c)
		{
			return c != null ? c.length : 1f;
		}

		float Pos
		{
			get { return paused ? basePos : basePos + (AudioListener.Clock - baseClock) * Mathf.Abs(m_Pitch); }
		}

		void Rebase(float pos)
		{
			basePos = pos;
			baseClock = AudioListener.Clock;
		}

		bool MainPlaying
		{
			get
			{
				if (playing && !paused && !m_Loop && Pos >= Length(clip))
					playing = false;
				return playing && !paused;
			}
		}

		void Announce(AudioClip c, float scale)
		{
			if (m_Mute || volume * scale <= 0f || !isActiveAndEnabled)
				return;
			string n = c != null && !string.IsNullOrEmpty(c.name) ? c.name : gameObject.name;
			Transform p = transform.parent;
			Engine.Output((p != null && p.name == "Music" ? "music: " : "sound: ") + n);
		}

		public bool isPlaying
		{
			get { return MainPlaying || AudioListener.Clock < oneShotEnd; }
		}

		public bool mute
		{
			get { return m_Mute; }
			set
			{
				bool was = m_Mute;
				m_Mute = value;
				if (was && !value && MainPlaying)
					Announce(clip, 1f);
			}
		}

		public bool loop
		{
			get { return m_Loop; }
			set
			{
				if (MainPlaying && m_Loop && !value)
					Rebase(Pos % Length(clip));
				m_Loop = value;
			}
		}

		public float pitch
		{
			get { return m_Pitch; }
			set
			{
				if (!paused)
					Rebase(Pos);
				m_Pitch = value;
			}
		}

		public float time
		{
			get
			{
				if (!playing)
					return 0f;
				float len = Length(clip);
				return m_Loop ? Pos % len : Mathf.Min(Pos, len);
			}
			set { Rebase(value); }
		}

		public void Play()
		{
			// Returns silently; Unity also logs a warning when a disabled source is told to play,
			// and the same holds for PlayOneShot below.
			if (!isActiveAndEnabled)
				return;
			playing = true;
			paused = false;
			Rebase(0f);
			Announce(clip, 1f);
		}

		public void PlayOneShot(AudioClip c, float volumeScale = 1f)
		{
			if (!isActiveAndEnabled)
				return;
			oneShotEnd = Mathf.Max(oneShotEnd, AudioListener.Clock + Length(c) / Mathf.Max(Mathf.Abs(m_Pitch), 0.01f));
			Announce(c, volumeScale);
		}

		public void Stop()
		{
			playing = paused = false;
			oneShotEnd = -1f;
		}

		public void Pause()
		{
			if (!MainPlaying)
				return;
			Rebase(Pos);
			paused = true;
		}

		public void UnPause()
		{
			if (!playing || !paused)
				return;
			paused = false;
			Rebase(basePos);
			Announce(clip, 1f);
		}

		protected internal override void OnEngineEnable()
		{
			if (playOnAwake)
				Play();
		}

		protected internal override void OnEngineDisable()
		{
			Stop();
		}
	}
}
