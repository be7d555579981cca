// Stand-in for the Unity engine API: Animator, RuntimeAnimatorController, AnimatorStateInfo (a state machine of named states; the layouts fill its transition table in place of an animation controller asset).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class AnimatorTransition
	{
		public string from, condition, to;
	}

	// The table: the default state, then transitions "from state, when condition (a trigger, a bool or number parameter that is set, or "!name" for one that is not), go to state"; from "Any State" matches every state.
	public class RuntimeAnimatorController : Object
	{
		public string defaultState = "";
		public List<AnimatorTransition> transitions = new List<AnimatorTransition>();
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float stateTime, stateLength;

		public bool IsName(string name)
		{
			return name == state || name == "Base Layer." + state;
		}

		public float normalizedTime
		{
			get { return stateTime / stateLength; }
		}

		public float length
		{
			get { return stateLength; }
		}
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

		// Runtime state, reset when enabled (as Unity rebinds an Animator).
		string state;
		float enteredAt;
		int lastFrame = -1;
		Dictionary<string, int> triggers = new Dictionary<string, int>();
		Dictionary<string, float> values = new Dictionary<string, float>();

		RuntimeAnimatorController Controller
		{
			get
			{
				if (runtimeAnimatorController == null)
					runtimeAnimatorController = new RuntimeAnimatorController { name = gameObject.name };
				return runtimeAnimatorController;
			}
		}

		public string defaultState
		{
			get { return Controller.defaultState; }
			set { Controller.defaultState = value; }
		}

		public void AddTransition(string from, string condition, string to)
		{
			if (Controller.defaultState == "")
				Controller.defaultState = from;
			Controller.transitions.Add(new AnimatorTransition { from = from, condition = condition, to = to });
		}

		void Enter(string s)
		{
			state = s;
			enteredAt = Time.time;
		}

		bool Holds(string condition, int frame)
		{
			int set;
			float v;
			if (condition.StartsWith("!"))
				return !Holds(condition.Substring(1), frame);
			if (triggers.TryGetValue(condition, out set))
				return set < frame;
			return values.TryGetValue(condition, out v) && v != 0f;
		}

		// Unity moves an Animator on in its own update after the scripts; here that happens lazily, once a frame, when the Animator is next used, and acts on what was set in earlier frames.
		void Step()
		{
			if (state == null)
				Enter(Controller.defaultState);
			int frame = Time.frameCount;
			if (frame == lastFrame || !isActiveAndEnabled)
				return;
			int steps = Math.Min(frame - lastFrame, 8);
			lastFrame = frame;
			for (int i = 0; i < steps; i++)
			{
				AnimatorTransition t = Controller.transitions.Find(x => (x.from == state || x.from == "Any State") && x.to != state && Holds(x.condition, frame));
				if (t == null)
					return;
				triggers.Remove(t.condition);
				Enter(t.to);
			}
		}

		public string currentState
		{
			get { Step(); return state; }
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Step();
			return new AnimatorStateInfo { state = state, stateTime = (Time.time - enteredAt) * speed, stateLength = 1f };
		}

		public void SetTrigger(string name)
		{
			Step();
			if (!triggers.ContainsKey(name))
				triggers[name] = Time.frameCount;
		}

		public void ResetTrigger(string name)
		{
			Step();
			triggers.Remove(name);
		}

		void SetValue(string name, float v)
		{
			Step();
			values[name] = v;
		}

		public void SetBool(string name, bool value) { SetValue(name, value ? 1f : 0f); }
		public void SetFloat(string name, float value) { SetValue(name, value); }
		public void SetInteger(string name, int value) { SetValue(name, value); }
		public bool GetBool(string name) { float v; return values.TryGetValue(name, out v) && v != 0f; }
		public float GetFloat(string name) { float v; return values.TryGetValue(name, out v) ? v : 0f; }
		public int GetInteger(string name) { return (int)GetFloat(name); }

		public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
		{
			Step();
			Enter(stateName);
		}

		protected internal override void OnEngineEnable()
		{
			state = null;
			lastFrame = Time.frameCount;
			triggers = new Dictionary<string, int>();
			values = new Dictionary<string, float>();
		}
	}
}
