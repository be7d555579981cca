// Stand-in for the Unity engine API: coroutines (Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate) and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal object wait;
		internal double resumeAt;
		internal int frame;
		internal bool done;
		internal Coroutine parent;
	}

	public static partial class Engine
	{
		internal enum Phase
		{
			Fixed,
			Update,
			EndOfFrame
		}

		sealed class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
			public float rate;
		}

		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (!owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			object y;
			try
			{
				if (!c.routine.MoveNext())
				{
					End(c);
					return;
				}
				y = c.routine.Current;
			}
			catch (Exception e)
			{
				Report(e);
				End(c);
				return;
			}
			c.wait = y;
			c.frame = Time.frameCount;
			if (y is WaitForSeconds w)
				c.resumeAt = Time.timeD + w.seconds;
			else if (y is IEnumerator e)
			{
				Coroutine child = StartCoroutine(c.owner, e, null);
				c.wait = child;
				if (child != null && !child.done)
					child.parent = c;
				else
					c.wait = null;
			}
			else if (y is Coroutine sub && !sub.done && sub.parent == null)
				sub.parent = c;
		}

		static void End(Coroutine c)
		{
			c.done = true;
			Coroutine p = c.parent;
			if (p != null && !p.done && p.wait == c)
				Step(p);
		}

		static bool Ready(Coroutine c, Phase phase)
		{
			object w = c.wait;
			if (w is WaitForFixedUpdate)
				return phase == Phase.Fixed;
			if (w is WaitForEndOfFrame)
				return phase == Phase.EndOfFrame;
			if (phase != Phase.Update)
				return false;
			if (w is WaitForSeconds)
				return Time.timeD + 1e-5 >= c.resumeAt;
			if (w is Coroutine sub)
				return sub.done;
			if (w is WWW www)
				return www.isDone;
			return Time.frameCount > c.frame;
		}

		internal static void RunCoroutines(Phase phase)
		{
			for (int i = 0; i < coroutines.Count; i++)
			{
				Coroutine c = coroutines[i];
				if (!c.done && (c.owner.destroyed || !c.owner.go.activeInHierarchy))
					c.done = true;
				if (!c.done && Ready(c, phase))
					Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)owner && match(c))
					c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.timeD + time, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(v => v.owner == (object)owner && (method == null || v.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(v => v.owner == (object)owner && (method == null || v.method == method));
		}

		static void RunInvokes()
		{
			foreach (Invocation v in invokes.ToArray())
			{
				if (v.owner.destroyed)
				{
					invokes.Remove(v);
					continue;
				}
				if (Time.timeD + 1e-5 < v.at || !invokes.Contains(v))
					continue;
				if (v.rate > 0f)
					v.at += v.rate;
				else
					invokes.Remove(v);
				// A method name the owner does not have is skipped without a message; Unity logs
				// an error for an Invoke whose method cannot be found.
				Call(v.owner, v.method, null, out _);
			}
		}
	}
}
