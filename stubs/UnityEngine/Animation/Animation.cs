// Stand-in for the Unity engine API: the legacy Animation, AnimationState, AnimationClip (named clips that play for their length in game time; nothing moves).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		/// <summary>
		/// A plain field that defaults to one second; in Unity the length is read-only and comes
		/// from the clip's keyframes.
		/// </summary>
		public float length = 1f;
		public WrapMode wrapMode;
		public bool legacy = true;
	}

	public class AnimationState
	{
		internal bool playing;
		internal float startedAt, startTime;

		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public WrapMode wrapMode;

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		internal bool Loops
		{
			get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever; }
		}

		public float time
		{
			get { return playing ? startTime + (Time.time - startedAt) * speed : 0f; }
			set
			{
				startTime = value;
				startedAt = Time.time;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public bool enabled
		{
			get { return IsPlaying(); }
			set { playing = value; }
		}

		internal bool IsPlaying()
		{
			if (playing && !Loops && (speed >= 0f ? time >= length : time <= 0f))
				playing = false;
			return playing;
		}
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		[SerializeField] List<string> clipNames = new List<string>();
		List<AnimationState> states;

		List<AnimationState> States()
		{
			if (states == null)
			{
				states = new List<AnimationState>();
				for (int i = 0; i < clips.Count; i++)
					states.Add(new AnimationState { name = clipNames[i], clip = clips[i], wrapMode = clips[i] != null ? clips[i].wrapMode : WrapMode.Default });
			}
			return states;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.Add(clip);
			clipNames.Add(newName);
			// Dropping the states rebuilds all of them, so every clip stops playing; Unity's
			// AddClip leaves the existing states as they are.
			states = null;
		}

		public AnimationState this[string name]
		{
			get { return States().Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return States().Exists(s => s.IsPlaying()); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.IsPlaying();
		}

		public bool Play()
		{
			AnimationState s = clip != null ? States().Find(x => x.clip == clip) : null;
			if (s == null && clip == null && States().Count > 0)
				s = States()[0];
			return s != null && Play(s.name);
		}

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
				return false;
			foreach (AnimationState o in States())
				o.playing = false;
			if (wrapMode != WrapMode.Default)
				s.wrapMode = wrapMode;
			s.time = 0f;
			s.playing = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States())
				s.playing = false;
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
				s.playing = false;
		}

		protected internal override void OnEngineEnable()
		{
			if (playAutomatically && clip != null)
				Play();
		}
	}
}
