// Stand-in for the Unity engine API: the player loop (scenes, lifecycle messages, frames) and the hooks the console player sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static Action<string> Writer = Console.WriteLine;
		public static Action<string> SceneBuilder;
		public static Func<string, GameObject> ResourceLoader;
		public static string DataPath = ".";
		public static bool HasQuit;
		public static event Action OnReset;

		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<GameObject> pending = new List<GameObject>();
		static readonly HashSet<GameObject> pendingSet = new HashSet<GameObject>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static int loadingDepth, prefabDepth;
		internal static string levelToLoad;
		internal static bool quitRequested;

		public static void Output(string line)
		{
			Writer?.Invoke(line);
		}

		public static void Seed(int seed)
		{
			Random.InitState(seed);
		}

		sealed class Scope : IDisposable
		{
			readonly Action end;
			public Scope(Action end)
			{
				this.end = end;
			}
			public void Dispose()
			{
				end();
			}
		}

		// While a scene or a copy is built, Awake and OnEnable wait for the end of the outermost scope.
		public static IDisposable Loading()
		{
			loadingDepth++;
			return new Scope(() =>
			{
				if (--loadingDepth > 0)
					return;
				List<GameObject> list = new List<GameObject>(pending);
				pending.Clear();
				pendingSet.Clear();
				foreach (GameObject go in list)
					Refresh(go, false);
			});
		}

		// Objects made while a prefab is built are assets: outside the scene, never awoken.
		public static IDisposable PrefabMode()
		{
			prefabDepth++;
			return new Scope(() => prefabDepth--);
		}

		internal static bool BuildingPrefab
		{
			get { return prefabDepth > 0; }
		}

		internal static GameObject BuildPrefab(string path)
		{
			if (ResourceLoader == null)
				return null;
			using (PrefabMode())
				return ResourceLoader(path);
		}

		internal static void Register(GameObject go)
		{
			if (go.isAsset)
				return;
			scene.Add(go);
			if (loadingDepth > 0 && pendingSet.Add(go))
				pending.Add(go);
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < scene.Count; i++)
				if (!scene[i].destroyed)
					yield return scene[i];
		}

		internal static int RootIndex(Transform t)
		{
			int i = 0;
			foreach (GameObject go in SceneObjects())
				if (go.trans.parentT == null)
				{
					if (go.trans == t)
						return i;
					i++;
				}
			return 0;
		}

		internal static void Added(Component c)
		{
			if (c.go.isAsset)
				return;
			if (c is MonoBehaviour mb)
				behaviours.Add(mb);
			if (loadingDepth > 0)
			{
				if (pendingSet.Add(c.go))
					pending.Add(c.go);
			}
			else
				Refresh(c);
		}

		internal static void Refresh(GameObject go, bool deep)
		{
			if (go.isAsset || go.destroyed)
				return;
			if (loadingDepth > 0)
			{
				if (pendingSet.Add(go))
					pending.Add(go);
			}
			else
				foreach (Component c in go.components.ToArray())
					Refresh(c);
			if (deep)
				foreach (Transform child in go.trans.children.ToArray())
					Refresh(child.go, true);
		}

		internal static void Refresh(Component c)
		{
			if (c.destroyed || c.go.isAsset)
				return;
			if (loadingDepth > 0)
			{
				Refresh(c.go, false);
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			bool active = c.go.activeInHierarchy;
			if (active && !c.awoken)
			{
				c.awoken = true;
				if (mb != null)
					Call(mb, "Awake", null, out _);
				if (c.destroyed)
					return;
				active = c.go.activeInHierarchy;
			}
			bool run = active && (!(c is Behaviour b) || b.isEnabled);
			if (run != c.running)
			{
				c.running = run;
				if (run)
					c.OnEngineEnable();
				else
					c.OnEngineDisable();
				if (mb != null)
					Call(mb, run ? "OnEnable" : "OnDisable", null, out _);
			}
			if (!active && mb != null)
				StopCoroutines(mb, co => true);
		}

		internal static void DestroyLater(Object obj, float t)
		{
			if (obj)
				doomed.Add(new KeyValuePair<Object, double>(obj, Time.timeD + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						Stop(c);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						Farewell(c);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						Finish(c);
				Transform p = go.trans.parentT;
				if (p != null)
					p.children.Remove(go.trans);
				go.trans.parentT = null;
				foreach (GameObject g in tree)
					g.destroyed = true;
			}
			else if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
			else if (obj is Component c)
			{
				Stop(c);
				Farewell(c);
				Finish(c);
				c.go.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.trans.children)
				Collect(child.go, tree);
		}

		static void Stop(Component c)
		{
			if (c.destroyed || !c.running)
				return;
			c.running = false;
			c.OnEngineDisable();
			if (c is MonoBehaviour mb)
				Call(mb, "OnDisable", null, out _);
		}

		// As in Unity, every script of a destroyed object hears OnDestroy before any of its components goes.
		static void Farewell(Component c)
		{
			if (c.destroyed || !(c is MonoBehaviour mb))
				return;
			StopCoroutines(mb, co => true);
			CancelInvoke(mb, null);
			if (c.awoken)
				Call(mb, "OnDestroy", null, out _);
		}

		static void Finish(Component c)
		{
			if (c.destroyed)
				return;
			c.OnEngineDestroy();
			c.destroyed = true;
		}

		public static void Report(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			// Prints only the exception's type and message; Unity's console also shows its stack
			// trace.
			Output("exception: " + e.GetType().Name + ": " + e.Message);
		}

		static MethodInfo[] Lookup(Type type, string name)
		{
			(Type, string) key = (type, name);
			if (methods.TryGetValue(key, out MethodInfo[] found))
				return found;
			found = new MethodInfo[2];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && n < 2 && found[n] == null && !m.IsGenericMethodDefinition)
						found[n] = m;
				}
			methods[key] = found;
			return found;
		}

		// Calls a message method (any visibility, most derived); an exception is printed and swallowed.
		internal static object Call(MonoBehaviour mb, string name, object arg, out bool found)
		{
			MethodInfo[] m = Lookup(mb.GetType(), name);
			MethodInfo with = m[1];
			if (with != null && arg != null && !with.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
				with = null;
			found = m[0] != null || with != null;
			if (!found)
				return null;
			try
			{
				if (with != null && (arg != null || m[0] == null))
				{
					Type pt = with.GetParameters()[0].ParameterType;
					object a = arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null);
					return with.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, new[] { a }, null);
				}
				return m[0].Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		internal static bool Send(GameObject go, string method, object arg, bool enabledOnly)
		{
			if (!go || !go.activeInHierarchy)
				return false;
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && (!enabledOnly || mb.isEnabled))
				{
					Call(mb, method, arg, out bool found);
					any |= found;
				}
			return any;
		}

		// Unity message to the enabled scripts of an object (physics contacts, taps): true when one had the method.
		public static bool Message(GameObject go, string method, object arg = null)
		{
			// Only enabled scripts are reached here; Unity also sends collision messages to
			// disabled scripts.
			return Send(go, method, arg, true);
		}

		static void SendAll(string method, object arg)
		{
			foreach (GameObject go in new List<GameObject>(SceneObjects()))
				Send(go, method, arg, false);
		}

		public static void Pause(bool paused)
		{
			SendAll("OnApplicationPause", paused);
		}

		public static void Quit()
		{
			if (HasQuit)
				return;
			HasQuit = true;
			SendAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static void LoadScene(string name)
		{
			levelToLoad = null;
			foreach (GameObject go in new List<GameObject>(SceneObjects()))
				if (!go.destroyed && go.trans.parentT == null && !go.keepOnLoad)
					DestroyNow(go);
			Compact();
			Output("scene: " + name);
			Application.loadedLevelName = name;
			Time.levelStart = Time.timeD;
			using (Loading())
				SceneBuilder?.Invoke(name);
		}

		static void Compact()
		{
			scene.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			doomed.RemoveAll(d => !d.Key);
		}

		static void ForRunning(string method, bool startedOnly)
		{
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.destroyed || !b.running)
					continue;
				if (!startedOnly)
				{
					if (b.started)
						continue;
					b.started = true;
					if (Call(b, method, null, out _) is IEnumerator e)
						StartCoroutine(b, e, null);
				}
				else if (b.started)
					Call(b, method, null, out _);
			}
		}

		// One frame of 1/50 s game time.
		public static void Frame()
		{
			Time.BeginFrame();
			ForRunning("Start", false);
			int steps = 0;
			// Caps the catch-up at ten fixed steps a frame; Unity limits it by
			// Time.maximumDeltaTime instead.
			while (Time.fixedDeltaTime > 0f && Time.fixedAccum + 1e-6 >= Time.fixedDeltaTime && steps++ < 10)
			{
				float fdt = Time.fixedDeltaTime;
				Time.fixedAccum -= fdt;
				Time.fixedTimeD += fdt;
				Time.inFixed = true;
				try
				{
					ForRunning("FixedUpdate", true);
					RunCoroutines(Phase.Fixed);
					Physics.Simulate(fdt);
				}
				catch (Exception e)
				{
					Report(e);
				}
				finally
				{
					Time.inFixed = false;
				}
			}
			ForRunning("Update", true);
			RunCoroutines(Phase.Update);
			RunInvokes();
			ForRunning("LateUpdate", true);
			RunCoroutines(Phase.EndOfFrame);
			Application.WriteScreenshot();
			for (int i = 0; i < doomed.Count; i++)
				if (doomed[i].Value <= Time.timeD + 1e-5)
				{
					Object o = doomed[i].Key;
					doomed.RemoveAt(i--);
					DestroyNow(o);
				}
			Compact();
			Input.EndFrame();
			if (quitRequested)
			{
				quitRequested = false;
				Quit();
			}
			else if (levelToLoad != null)
				LoadScene(levelToLoad);
		}

		// Destroys everything and clears the engine's state for a fresh start.
		public static void Reset()
		{
			foreach (GameObject go in scene)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			scene.Clear();
			behaviours.Clear();
			pending.Clear();
			pendingSet.Clear();
			doomed.Clear();
			coroutines.Clear();
			invokes.Clear();
			loadingDepth = prefabDepth = 0;
			levelToLoad = null;
			quitRequested = HasQuit = false;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Reset();
			Resources.Reset();
			PlayerPrefs.Reset();
			Random.InitState(1);
			OnReset?.Invoke();
		}
	}
}
