// Stand-in for the Unity engine API: UnityEngine.Events (UnityEvent, UnityAction).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		// Listeners in the order added; Instantiate copies them onto the copied objects' methods, as a scene's wiring is copied.
		List<Delegate> calls = new List<Delegate>();

		protected void Add(Delegate call)
		{
			if (call != null)
				calls.Add(call);
		}

		protected void Remove(Delegate call)
		{
			int i = calls.LastIndexOf(call);
			if (i >= 0)
				calls.RemoveAt(i);
		}

		protected Delegate[] Calls()
		{
			return calls.ToArray();
		}

		public void RemoveAllListeners()
		{
			calls.Clear();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke()
		{
			foreach (Delegate d in Calls())
				((UnityAction)d)();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }

		public void Invoke(T0 arg0)
		{
			foreach (Delegate d in Calls())
				((UnityAction<T0>)d)(arg0);
		}
	}
}
