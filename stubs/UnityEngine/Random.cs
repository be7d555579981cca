// Stand-in for the Unity engine API: Random (seeded by the player's --seed).
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random(1);

		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		public static int seed
		{
			set { InitState(value); }
		}

		public static float value
		{
			// NextDouble never reaches 1, so value and the float Range never return max. Unity's
			// can.
			get { return (float)rng.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			return max <= min ? min : rng.Next(min, max);
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), a = Range(0f, 2f * Mathf.PI), r = (float)Math.Sqrt(1f - z * z);
				return new Vector3(r * (float)Math.Cos(a), r * (float)Math.Sin(a), z);
			}
		}

		public static Vector3 insideUnitSphere
		{
			get { return onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0); }
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = Range(0f, 2f * Mathf.PI), r = (float)Math.Sqrt(value);
				return new Vector2(r * (float)Math.Cos(a), r * (float)Math.Sin(a));
			}
		}

		public static Quaternion rotation
		{
			get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
		}
	}
}
