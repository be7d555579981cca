// Stand-in for the Unity engine API: ParticleSystem (Unity 5 API; state only, timed by game time; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace
	{
		Local,
		World
	}

	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		enum State
		{
			Stopped,
			Playing,
			Paused
		}

		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 5f;
		public float startDelay;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public float startRotation;
		public Color startColor = Color.white;
		public float gravityModifier;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public float playbackSpeed = 1f;
		public int maxParticles = 1000;
		public ParticleSystemSimulationSpace simulationSpace;

		// The system's age (seconds since Play, playback speed applied) is basePos at game time baseClock.
		State state;
		float basePos, baseClock, stopAge = float.MaxValue, clearAge = float.MaxValue;
		readonly List<Vector2> emitted = new List<Vector2>();

		float Age
		{
			get { return state == State.Paused ? basePos : basePos + (Time.time - baseClock) * playbackSpeed; }
		}

		void Rebase(float age)
		{
			basePos = age;
			baseClock = Time.time;
		}

		float EmitEnd
		{
			get { return loop ? stopAge : Mathf.Min(startDelay + duration, stopAge); }
		}

		bool Emitting
		{
			get { float a = Age; return state != State.Stopped && enableEmission && emissionRate > 0f && a >= startDelay && a < EmitEnd; }
		}

		bool Alive()
		{
			float a = Age;
			if (state != State.Stopped && a < EmitEnd)
				return true;
			float last = Mathf.Min(a, EmitEnd);
			if (enableEmission && emissionRate > 0f && last > Mathf.Max(clearAge, startDelay) && a < last + startLifetime)
				return true;
			foreach (Vector2 e in emitted)
				if (e.x > clearAge && a < e.x + startLifetime)
					return true;
			return false;
		}

		ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}

		public bool isPlaying
		{
			get { return state == State.Playing && Alive(); }
		}

		public bool isPaused
		{
			get { return state == State.Paused; }
		}

		public bool isStopped
		{
			get { return !isPlaying && !isPaused; }
		}

		public bool IsAlive(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
				if (p.Alive())
					return true;
			return false;
		}

		public float time
		{
			get
			{
				if (state == State.Stopped && !Alive())
					return 0f;
				float a = Age;
				if (!loop)
					return Mathf.Clamp(a, 0f, startDelay + duration);
				return a <= startDelay || duration <= 0f ? Mathf.Max(a, 0f) : startDelay + (a - startDelay) % duration;
			}
			set { Rebase(value); }
		}

		public int particleCount
		{
			get
			{
				// Estimates rather than counts. It takes emissionRate times the span of emission
				// ages whose particles are still alive, adds the live Emit bursts, and caps the
				// sum at maxParticles. For example, rate 10, lifetime 5, no delay, looping, at age
				// 12: from is 7 and to is 12, so the count is 50.
				float a = Age, from = Mathf.Max(Mathf.Max(startDelay, clearAge), a - startLifetime), to = Mathf.Min(a, EmitEnd);
				float n = enableEmission && to > from ? emissionRate * (to - from) : 0f;
				foreach (Vector2 e in emitted)
					if (e.x > clearAge && a < e.x + startLifetime)
						n += e.y;
				return Mathf.Min((int)n, maxParticles);
			}
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				if (p.state == State.Paused)
					p.Rebase(p.basePos);
				else if (p.state == State.Stopped || !p.Alive())
				{
					p.Rebase(0f);
					p.stopAge = float.MaxValue;
					p.clearAge = -1f;
					p.emitted.Clear();
				}
				p.state = State.Playing;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				if (p.state == State.Stopped)
					continue;
				p.Rebase(p.Age);
				p.stopAge = Mathf.Min(p.stopAge, p.basePos);
				p.state = State.Stopped;
			}
		}

		public void Pause(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
				if (p.state == State.Playing)
				{
					p.Rebase(p.Age);
					p.state = State.Paused;
				}
		}

		public void Clear(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				p.clearAge = p.Age;
				p.emitted.Clear();
			}
		}

		public void Emit(int count)
		{
			emitted.RemoveAll(e => Age >= e.x + startLifetime);
			emitted.Add(new Vector2(Age, count));
		}

		// Unity's Simulate fast-forwards by t seconds and leaves the system paused.
		public void Simulate(float t, bool withChildren = true, bool restart = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				if (restart)
				{
					p.stopAge = float.MaxValue;
					p.clearAge = -1f;
					p.emitted.Clear();
				}
				p.Rebase((restart ? 0f : p.Age) + t);
				p.state = State.Paused;
			}
		}

		protected internal override void OnEngineEnable()
		{
			if (playOnAwake)
				Play(false);
		}

		protected internal override void OnEngineDisable()
		{
			state = State.Stopped;
			stopAge = float.MaxValue;
			clearAge = float.MaxValue;
			emitted.Clear();
		}
	}
}
