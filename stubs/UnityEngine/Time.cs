// Stand-in for the Unity engine API: Time (50 frames per game second, timeScale, fixed steps).
namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Unlike Unity, which measures real elapsed time, every frame here advances exactly 0.02
		/// seconds, and realtimeSinceStartup moves only with frames.
		/// </summary>
		internal const float FrameTime = 0.02f;
		internal static double timeD, fixedTimeD, unscaledD, levelStart, fixedAccum;
		internal static bool inFixed;
		static float dt, scale = 1f, fixedDt = 0.02f;
		static int frames;

		internal static void BeginFrame()
		{
			frames++;
			dt = FrameTime * scale;
			timeD += 0.02 * scale;
			unscaledD += 0.02;
			fixedAccum += 0.02 * scale;
		}

		internal static void Reset()
		{
			timeD = fixedTimeD = unscaledD = levelStart = fixedAccum = 0;
			inFixed = false;
			dt = 0f;
			scale = 1f;
			fixedDt = 0.02f;
			frames = 0;
		}

		public static float time
		{
			get { return (float)(inFixed ? fixedTimeD : timeD); }
		}

		public static float fixedTime
		{
			get { return (float)fixedTimeD; }
		}

		public static float deltaTime
		{
			get { return inFixed ? fixedDt : dt; }
		}

		public static float unscaledDeltaTime
		{
			get { return frames > 0 ? FrameTime : 0f; }
		}

		public static float unscaledTime
		{
			get { return (float)unscaledD; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)unscaledD; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)(timeD - levelStart); }
		}

		public static int frameCount
		{
			get { return frames; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		public static float fixedDeltaTime
		{
			get { return fixedDt; }
			set { fixedDt = value; }
		}
	}
}
