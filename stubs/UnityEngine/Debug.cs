// Stand-in for the Unity engine API: Debug (log lines for the user).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Output("log: " + message);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		/// <summary>
		/// Warnings and errors print just like plain logs; Unity keeps them apart by log type.
		/// </summary>
		public static void LogWarning(object message)
		{
			Log(message);
		}

		public static void LogError(object message)
		{
			Log(message);
		}

		public static void LogException(Exception exception)
		{
			Engine.Report(exception);
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
		}
	}
}
