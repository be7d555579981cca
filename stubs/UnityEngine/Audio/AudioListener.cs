// Stand-in for the Unity engine API: AudioListener (global volume and pause; pausing stops the clock that sounds play by).
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		static bool paused;
		static float pausedAt, pausedTotal;

		public static float volume = 1f;

		static AudioListener()
		{
			Engine.OnReset += () =>
			{
				paused = false;
				pausedAt = pausedTotal = 0f;
				volume = 1f;
			};
		}

		public static bool pause
		{
			get { return paused; }
			set
			{
				if (paused == value)
					return;
				if (value)
					pausedAt = Time.unscaledTime;
				else
					pausedTotal += Time.unscaledTime - pausedAt;
				paused = value;
			}
		}

		// Seconds of unpaused play; audio in Unity runs in real time, not scaled by Time.timeScale.
		internal static float Clock
		{
			get { return (paused ? pausedAt : Time.unscaledTime) - pausedTotal; }
		}
	}
}
