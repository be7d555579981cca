// Stand-in for the Unity engine API: Input (keys, axes, buttons, tilt, touches, mouse), set by the console player.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Space = 32,
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
		static readonly List<Touch> touchList = new List<Touch>();
		static Vector3 accel = new Vector3(0, 0, -1);
		static Vector3 mouse;
		static bool mouseHeld, mouseDown, mouseUp;

		// Player hooks.
		public static void SetKey(KeyCode k)
		{
			keysDown.Add(k);
		}

		public static void SetAxis(string name, float v)
		{
			axes[name] = v;
		}

		public static void SetAcceleration(Vector3 a)
		{
			accel = a;
		}

		public static void SetButton(string name, bool isHeld)
		{
			if (isHeld)
				held.Add(name);
			else
				held.Remove(name);
		}

		public static void SetTouches(Vector2[] pixels)
		{
			List<Touch> old = new List<Touch>(touchList);
			touchList.Clear();
			for (int i = 0; i < pixels.Length; i++)
			{
				Touch t = new Touch { fingerId = i, position = pixels[i], tapCount = 1, phase = TouchPhase.Began, deltaTime = Time.FrameTime };
				int was = old.FindIndex(o => o.fingerId == t.fingerId && o.phase != TouchPhase.Ended);
				if (was >= 0)
				{
					t.deltaPosition = t.position - old[was].position;
					t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				touchList.Add(t);
			}
			foreach (Touch o in old)
				if (o.fingerId >= pixels.Length && o.phase != TouchPhase.Ended)
				{
					Touch t = o;
					t.phase = TouchPhase.Ended;
					t.deltaPosition = Vector2.zero;
					touchList.Add(t);
				}
		}

		public static void SetMouse(int state, Vector2 pos)
		{
			mouse = new Vector3(pos.x, pos.y, 0);
			if (state == 0)
			{
				mouseHeld = true;
				mouseDown = true;
			}
			else if (state == 2)
			{
				mouseHeld = false;
				mouseUp = true;
			}
		}

		internal static void EndFrame()
		{
			keysUp.Clear();
			keysUp.UnionWith(keysDown);
			keysDown.Clear();
			heldBefore.Clear();
			heldBefore.UnionWith(held);
			mouseDown = mouseUp = false;
			touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touchList.Count; i++)
			{
				Touch t = touchList[i];
				t.phase = TouchPhase.Stationary;
				t.deltaPosition = Vector2.zero;
				touchList[i] = t;
			}
		}

		internal static void Reset()
		{
			keysDown.Clear();
			keysUp.Clear();
			axes.Clear();
			held.Clear();
			heldBefore.Clear();
			touchList.Clear();
			accel = new Vector3(0, 0, -1);
			mouse = Vector3.zero;
			mouseHeld = mouseDown = mouseUp = false;
		}

		public static bool GetKey(KeyCode key)
		{
			// Keys are cleared by EndFrame each frame, so GetKey is true only on the frame SetKey
			// was called, the same as GetKeyDown; in Unity, GetKey stays true on every frame the
			// key is held.
			return keysDown.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return keysUp.Contains(key);
		}

		public static bool anyKey
		{
			get { return keysDown.Count > 0 || held.Count > 0 || mouseHeld; }
		}

		public static bool anyKeyDown
		{
			get { return keysDown.Count > 0 || mouseDown; }
		}

		public static float GetAxis(string axisName)
		{
			// An axis that was never set reads as 0 with no smoothing, and an unknown button reads
			// as false; Unity throws for names that are not set up in its input settings.
			return axes.TryGetValue(axisName, out float v) ? v : 0f;
		}

		public static float GetAxisRaw(string axisName)
		{
			float v = GetAxis(axisName);
			// The value is snapped to -1, 0 or 1 by its sign, while Unity's GetAxisRaw gives
			// analog input as an unsmoothed value between those.
			return v > 0f ? 1f : v < 0f ? -1f : 0f;
		}

		public static bool GetButton(string buttonName)
		{
			return held.Contains(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return held.Contains(buttonName) && !heldBefore.Contains(buttonName);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return !held.Contains(buttonName) && heldBefore.Contains(buttonName);
		}

		public static Vector3 acceleration
		{
			get { return accel; }
		}

		public static int touchCount
		{
			get { return touchList.Count; }
		}

		public static Touch[] touches
		{
			get { return touchList.ToArray(); }
		}

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		public static bool GetMouseButton(int button)
		{
			// Only button 0 is tracked; other buttons always read false here, while Unity reports
			// the right and middle buttons too.
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static string[] GetJoystickNames()
		{
			return new string[0];
		}
	}
}
