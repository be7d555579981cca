// Stand-in for the Unity engine API: GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform trans;
		internal bool active = true, isAsset, keepOnLoad;
		string objTag = "Untagged";
		int objLayer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, components.Length > 0 && components[0] == typeof(RectTransform))
		{
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t))
					AddComponent(t);
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			isAsset = Engine.BuildingPrefab;
			trans = rect ? new RectTransform() : new Transform();
			trans.go = this;
			components.Add(trans);
			Engine.Register(this);
		}

		public Transform transform
		{
			get { return trans; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return objTag; }
			// Any string is stored as the tag, and null becomes "Untagged"; Unity throws when the
			// tag has not been defined in the project.
			set { objTag = value ?? "Untagged"; }
		}

		public int layer
		{
			get { return objLayer; }
			// Any int is stored as the layer; Unity logs an error and rejects values outside 0 to
			// 31.
			set { objLayer = value; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = trans; t != null; t = t.parentT)
					if (!t.go.active)
						return false;
				return !destroyed;
			}
		}

		public bool CompareTag(string tag)
		{
			return objTag == tag;
		}

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			active = value;
			Engine.Refresh(this, true);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform))
				return null;
			if (type == typeof(RectTransform))
			{
				if (!(trans is RectTransform))
					trans.ReplaceWith(new RectTransform());
				return trans;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (need != null && !need.IsAbstract && need != typeof(Collider) && GetComponent(need) == null)
						AddComponent(need);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Serializer.SetDefaults(c);
			c.OnEngineAdded();
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t && !c.destroyed)
					return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> r = new List<T>();
			Collect(this, r, false, false);
			return r.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					r.Add(c);
			return r.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			foreach (Component c in GetComponentsInChildren<Component>(includeInactive))
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> r = new List<T>();
			Collect(this, r, true, includeInactive);
			return r.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = trans; t != null; t = t.parentT)
				if (t.go.activeInHierarchy)
				{
					T c = t.go.GetComponent<T>();
					if (c != null)
						return c;
				}
			return default(T);
		}

		static void Collect<T>(GameObject go, List<T> r, bool deep, bool includeInactive)
		{
			if (deep && !includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.components)
				if (c is T t && !c.destroyed)
					r.Add(t);
			if (deep)
				foreach (Transform child in go.trans.children)
					Collect(child.go, r, true, includeInactive);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, methodName, value, false) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Broadcast(this, methodName, parameter) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		static bool Broadcast(GameObject go, string methodName, object parameter)
		{
			bool any = Engine.Send(go, methodName, parameter, false);
			foreach (Transform child in go.trans.children.ToArray())
				any |= Broadcast(child.go, methodName, parameter);
			return any;
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = trans; t != null; t = t.parentT)
				any |= Engine.Send(t.go, methodName, value, false);
			if (!any && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			bool rooted = name[0] == '/';
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
					continue;
				Transform t = go.trans;
				int i = parts.Length - 1;
				while (i > 0 && t.parentT != null && t.parentT.go.name == parts[i - 1])
				{
					t = t.parentT;
					i--;
				}
				if (i == 0 && (!rooted || t.parentT == null))
					return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Any tag string is searched, so a tag that was never defined gives null here (or an
			// empty array below), unlike Unity, which throws for an undefined tag.
			foreach (GameObject go in Engine.SceneObjects())
				if (go.objTag == tag && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> r = new List<GameObject>();
			foreach (GameObject go in Engine.SceneObjects())
				if (go.objTag == tag && go.activeInHierarchy)
					r.Add(go);
			return r.ToArray();
		}
	}
}
