// Stand-in for the Unity engine API: Gradient, GradientColorKey, GradientAlphaKey.
using System;

namespace UnityEngine
{
	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time)
		{
			color = col; this.time = time;
		}
	}

	public struct GradientAlphaKey
	{
		public float alpha, time;

		public GradientAlphaKey(float alpha, float time)
		{
			this.alpha = alpha; this.time = time;
		}
	}

	[Serializable]
	public class Gradient
	{
		GradientColorKey[] m_Color = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
		GradientAlphaKey[] m_Alpha = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			m_Color = Sorted(colorKeys, k => k.time);
			m_Alpha = Sorted(alphaKeys, k => k.time);
		}

		static T[] Sorted<T>(T[] keys, Func<T, float> time)
		{
			T[] a = (T[])(keys ?? new T[0]).Clone();
			Array.Sort(a, (p, q) => time(p).CompareTo(time(q)));
			return a;
		}

		public Color Evaluate(float time)
		{
			Color c = Blend(m_Color, time, k => k.time, k => k.color, Color.white);
			Color a = Blend(m_Alpha, time, k => k.time, k => new Color(k.alpha, 0, 0, 0), Color.white);
			c.a = a.r;
			return c;
		}

		static Color Blend<T>(T[] keys, float t, Func<T, float> time, Func<T, Color> value, Color none)
		{
			if (keys.Length == 0)
				return none;
			if (t <= time(keys[0]))
				return value(keys[0]);
			for (int i = 1; i < keys.Length; i++)
			{
				if (t <= time(keys[i]))
				{
					float t0 = time(keys[i - 1]), t1 = time(keys[i]);
					// Neighbouring keys are always blended linearly; Unity's Gradient also has a
					// fixed mode that steps from key to key without blending.
					return Color.Lerp(value(keys[i - 1]), value(keys[i]), t1 > t0 ? (t - t0) / (t1 - t0) : 1);
				}
			}
			return value(keys[keys.Length - 1]);
		}
	}
}
