// Stand-in for the Unity player: loads the scene MainMenu, runs frames and hands the user's typed commands to the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	public static class Program
	{
		const int FramesPerSecond = 50;

		public static int Main(string[] args)
		{
			return Run(args, Console.In);
		}

		public static int Run(string[] args, TextReader input)
		{
			string data = ".playerdata", file = null;
			int seed = 0;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length)
					data = args[++i];
				else if (args[i] == "--seed" && i + 1 < args.Length)
					seed = int.Parse(args[++i], CultureInfo.InvariantCulture);
				else if (args[i] == "--help" || args[i] == "-h")
				{
					Console.WriteLine("usage: Player [--data DIR] [--seed N] [FILE]   (commands: see the README)");
					return 0;
				}
				else
					file = args[i];
			}
			Engine.Reset();
			Directory.CreateDirectory(data);
			Engine.DataPath = Path.GetFullPath(data);
			Engine.Seed(seed);
			Engine.SceneBuilder = name => Layouts.BuildScene(name);
			Engine.ResourceLoader = Layouts.LoadResource;
			TextReader reader = file != null ? new StreamReader(file) : input;
			try
			{
				Engine.LoadScene("MainMenu");
				Engine.Frame();
				string line;
				while (!Engine.HasQuit && (line = reader.ReadLine()) != null)
				{
					int hash = line.IndexOf('#');
					if (hash >= 0)
						line = line.Substring(0, hash);
					string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					if (w.Length == 0)
						continue;
					if (!Execute(w))
						break;
				}
			}
			finally
			{
				if (file != null)
					reader.Dispose();
			}
			return 0;
		}

		// Runs one command; false when the app has quit.
		static bool Execute(string[] w)
		{
			string cmd = w[0].ToLowerInvariant();
			string arg = w.Length > 1 ? string.Join(" ", w, 1, w.Length - 1) : null;
			try
			{
				switch (cmd)
				{
				case "wait":
					int frames = (int)Math.Round(Num(w, 1) * FramesPerSecond);
					for (int i = 0; i < frames && !Engine.HasQuit; i++)
						Engine.Frame();
					break;
				case "click":
					Click(arg);
					break;
				case "press":
				case "release":
					Pointer(arg, cmd == "press");
					break;
				case "tap":
					Tap(arg);
					break;
				case "key":
					Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
					Engine.Frame();
					break;
				case "axis":
					Input.SetAxis(w[1], Num(w, 2));
					break;
				case "tilt":
					Input.SetAcceleration(new Vector3(Num(w, 1), 0, -1));
					break;
				case "touch":
					Vector2[] touches = new Vector2[(w.Length - 1) / 2];
					for (int i = 0; i < touches.Length; i++)
						touches[i] = new Vector2(Num(w, 1 + 2 * i), Num(w, 2 + 2 * i));
					Input.SetTouches(touches);
					Engine.Frame();
					break;
				case "mouse":
					int state = Array.IndexOf(new[] { "down", "move", "up" }, w[1].ToLowerInvariant());
					if (state < 0)
						throw new ArgumentException("mouse down|move|up X Y");
					Input.SetMouse(state, new Vector2(Num(w, 2), Num(w, 3)));
					Engine.Frame();
					break;
				case "button":
					Input.SetButton(w[1], Num(w, 2) != 0);
					Engine.Frame();
					break;
				case "show":
					Show(arg);
					break;
				case "pause":
					Engine.Pause(true);
					break;
				case "resume":
					Engine.Pause(false);
					Engine.Frame();
					break;
				case "quit":
					Engine.Quit();
					return false;
				default:
					Say("unknown command: " + w[0]);
					break;
				}
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
			{
				Say("bad command: " + string.Join(" ", w) + " (" + e.Message + ")");
			}
			return !Engine.HasQuit;
		}

		static float Num(string[] w, int i)
		{
			if (i >= w.Length)
				throw new ArgumentException("a number is missing");
			return float.Parse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		static void Say(string text)
		{
			Engine.Output("player: " + text);
		}

		// The object at PATH, inactive ones too: from a root ("/HudCanvas/Main" or "HudCanvas/Main"), else, as
		// GameObject.Find does for a path without a leading slash, the first object whose path ends so ("Rocket/Meshes/Hull").
		static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path))
				throw new ArgumentException("a path is missing");
			string p = path.TrimStart('/');
			int slash = p.IndexOf('/');
			string root = slash < 0 ? p : p.Substring(0, slash);
			List<GameObject> all = new List<GameObject>(Engine.SceneObjects());
			foreach (GameObject go in all)
			{
				if (go.transform.parent != null || go.name != root)
					continue;
				Transform t = slash < 0 ? go.transform : go.transform.Find(p.Substring(slash + 1));
				if (t != null)
					return t.gameObject;
			}
			if (path[0] != '/')
				foreach (GameObject go in all)
					if (go.transform.parent != null && PathOf(go.transform).EndsWith("/" + p + "/"))
						return go;
			Say("nothing at " + path);
			return null;
		}

		static void Click(string path)
		{
			GameObject go = Find(path);
			if (go == null)
				return;
			Button b = go.GetComponent<Button>();
			if (b == null)
				Say(path + " is no button");
			else if (!go.activeInHierarchy)
				Say(path + " is not shown");
			else if (!b.enabled)
				Say(path + " is disabled");
			else if (!b.IsInteractable())
				Say(path + " is not interactable");
			else
			{
				// A press selects the button (as Selectable.OnPointerDown does), then its onClick runs.
				if (EventSystem.current != null)
					EventSystem.current.SetSelectedGameObject(go);
				Safe(b.onClick.Invoke);
			}
			Engine.Frame();
		}

		// A handler's exception is printed and the app goes on, as Unity's event system does.
		static void Safe(Action a)
		{
			try
			{
				a();
			}
			catch (Exception e)
			{
				Engine.Report(e);
			}
		}

		static void Pointer(string path, bool down)
		{
			GameObject go = Find(path);
			if (go == null)
				return;
			if (!go.activeInHierarchy)
				Say(path + " is not shown");
			else
			{
				// A press goes only to the components of the named object itself, while Unity's
				// input module passes it up to the nearest parent that handles it. Unity also
				// sends a pointer click on a release over the pressed object; none is sent here,
				// so a release never runs a Button's onClick.
				PointerEventData e = new PointerEventData(EventSystem.current);
				int handled = 0;
				foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
				{
					if (m == null || !m.enabled)
						continue;
					if (down && m is IPointerDownHandler)
					{
						Safe(() => ((IPointerDownHandler)m).OnPointerDown(e));
						handled++;
					}
					if (!down && m is IPointerUpHandler)
					{
						Safe(() => ((IPointerUpHandler)m).OnPointerUp(e));
						handled++;
					}
					if (!down && m is IPointerExitHandler)
					{
						Safe(() => ((IPointerExitHandler)m).OnPointerExit(e));
						handled++;
					}
				}
				if (handled == 0)
					Say(path + " takes no finger");
			}
			Engine.Frame();
		}

		static void Tap(string path)
		{
			GameObject go = Find(path);
			if (go == null)
				return;
			Collider c = go.GetComponent<Collider>();
			if (!go.activeInHierarchy)
				Say(path + " is not shown");
			else if (c == null || !c.enabled)
				Say(path + " cannot be touched (no enabled collider)");
			else
			{
				// Unity sends OnMouseDown only to the collider that a camera ray hits under the
				// pointer; here the named object gets the message directly, whatever covers it or
				// however far off screen it is.
				Engine.Message(go, "OnMouseDown");
				Engine.Frame();
				if (go != null)
					Engine.Message(go, "OnMouseUp");
			}
			Engine.Frame();
		}

		static void Show(string path)
		{
			if (path != null)
			{
				GameObject go = Find(path);
				if (go == null)
					return;
				string parent = PathOf(go.transform.parent);
				Show(go.transform, parent);
			}
			else
				foreach (GameObject go in new List<GameObject>(Engine.SceneObjects()))
					if (go.transform.parent == null)
						Show(go.transform, "");
		}

		static string PathOf(Transform t)
		{
			return t == null ? "" : PathOf(t.parent) + t.name + "/";
		}

		static void Show(Transform t, string prefix)
		{
			GameObject go = t.gameObject;
			if (!go.activeInHierarchy)
				return;
			string path = prefix + go.name;
			Text text = go.GetComponent<Text>();
			if (text != null && text.enabled)
				Line(path, text.text);
			tk2dTextMesh tk = go.GetComponent<tk2dTextMesh>();
			if (tk != null && tk.enabled)
				Line(path, tk.text);
			Slider slider = go.GetComponent<Slider>();
			if (slider != null)
				Line(path, Value(slider.value));
			AnalogMeter meter = go.GetComponent<AnalogMeter>();
			if (meter != null && meter.enabled)
				Line(path, Value(meter.Value));
			for (int i = 0; i < t.childCount; i++)
				Show(t.GetChild(i), path + "/");
		}

		static void Line(string path, string text)
		{
			if (!string.IsNullOrEmpty(text))
				Engine.Output(path + ": " + text.Replace("\r", "").Replace("\n", "\\n"));
		}

		static string Value(float v)
		{
			return v.ToString("0.##", CultureInfo.InvariantCulture);
		}
	}
}
