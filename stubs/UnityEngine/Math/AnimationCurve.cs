// Stand-in for the Unity engine API: AnimationCurve, Keyframe, WrapMode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();
		public WrapMode preWrapMode = WrapMode.ClampForever;
		public WrapMode postWrapMode = WrapMode.ClampForever;

		public AnimationCurve() { }

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
				m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float t = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, t), new Keyframe(timeEnd, valueEnd, t, 0));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, 0), new Keyframe(timeEnd, valueEnd, 0, 0));
		}

		public float Evaluate(float time)
		{
			int n = m_Keys.Count;
			if (n == 0)
				return 0;
			Keyframe first = m_Keys[0], last = m_Keys[n - 1];
			float span = last.time - first.time;
			if (time < first.time || time > last.time)
			{
				WrapMode mode = time < first.time ? preWrapMode : postWrapMode;
				if (span > 0 && mode == WrapMode.Loop)
					time = first.time + Mathf.Repeat(time - first.time, span);
				else if (span > 0 && mode == WrapMode.PingPong)
					time = first.time + Mathf.PingPong(time - first.time, span);
				else
					return time < first.time ? first.value : last.value;
			}
			int i = 1;
			while (i < n - 1 && m_Keys[i].time < time)
				i++;
			if (n == 1)
				return first.value;
			Keyframe k0 = m_Keys[i - 1], k1 = m_Keys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0)
				return k1.value;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
				return time < k1.time ? k0.value : k1.value;
			// Segments are always plain cubic Hermite curves from the tangents; Unity also
			// supports weighted tangents, which this stub's Keyframe has no fields for.
			float s = (time - k0.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * k0.outTangent * dt
				+ (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
		}
	}
}
