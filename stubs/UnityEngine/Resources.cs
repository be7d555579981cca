// Stand-in for the Unity engine API: Resources (the player's prefab layouts, else blank placeholder assets).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> blanks = new Dictionary<string, Object>();

		internal static void Reset()
		{
			prefabs.Clear();
			blanks.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!prefabs.TryGetValue(path, out GameObject prefab))
				prefabs[path] = prefab = Engine.BuildPrefab(path);
			Type type = systemTypeInstance;
			if (prefab != null)
			{
				if (type.IsAssignableFrom(typeof(GameObject)))
					return prefab;
				if (typeof(Component).IsAssignableFrom(type))
					return prefab.GetComponent(type);
			}
			// Other asset types get a blank instance, named after the last part of the path and
			// cached per type and path. Unity returns null instead.
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				return null;
			string key = type.FullName + ":" + path;
			if (!blanks.TryGetValue(key, out Object blank))
			{
				blank = (Object)Activator.CreateInstance(type, true);
				blank.name = path.Substring(path.LastIndexOf('/') + 1);
				blanks[key] = blank;
			}
			return blank;
		}
	}
}
