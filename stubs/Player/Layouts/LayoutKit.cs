// Stand-in for the Unity editor's scene and prefab files: the helpers and the registry of the player's layouts.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[AttributeUsage(AttributeTargets.Method)]
public class ResourceAttribute : Attribute
{
	public string Path;
	public ResourceAttribute(string path) { Path = path; }
}

public static partial class Layouts
{
	static Dictionary<string, MethodInfo> resources;

	// Builds scene NAME from its Scene_NAME method; false when there is none.
	public static bool BuildScene(string name)
	{
		MethodInfo m = typeof(Layouts).GetMethod("Scene_" + name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
		if (m == null)
		{
			Debug.LogError("No layout for scene " + name);
			return false;
		}
		Invoke(m);
		return true;
	}

	// A fault in a layout is printed (as an exception line) instead of stopping the player.
	static object Invoke(MethodInfo m)
	{
		try
		{
			return m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
		catch (Exception e)
		{
			Engine.Report(e);
			return null;
		}
	}

	// The prefab layout of a Resources path, or null.
	public static GameObject LoadResource(string path)
	{
		if (resources == null)
		{
			resources = new Dictionary<string, MethodInfo>();
			foreach (MethodInfo m in typeof(Layouts).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
			{
				ResourceAttribute a = m.GetCustomAttribute<ResourceAttribute>();
				if (a != null)
					resources[a.Path] = m;
			}
		}
		MethodInfo method;
		return resources.TryGetValue(path, out method) ? (GameObject)Invoke(method) : null;
	}

	public static GameObject Obj(string name, Transform parent = null, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	public static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		return Obj(name, parent != null ? parent.transform : null, components);
	}

	public static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static GameObject At(GameObject go, float x, float y, float z)
	{
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	// A UI element: a RectTransform under parent.
	public static GameObject Ui(string name, GameObject parent, params Type[] components)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<RectTransform>();
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	public static Text Label(string name, GameObject parent, string text)
	{
		Text t = Ui(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static Button Wire(Button b, UnityAction handler)
	{
		b.onClick.AddListener(handler);
		return b;
	}

	// A button (Image + Button) wired to handler, with an optional Text child "Text".
	public static Button Btn(string name, GameObject parent, UnityAction handler, string label = null)
	{
		GameObject go = Ui(name, parent, typeof(Image));
		Button b = go.AddComponent<Button>();
		if (handler != null)
			Wire(b, handler);
		if (label != null)
			Label("Text", go, label);
		return b;
	}

	// A button whose own object carries the Text (like Settings/Sfx).
	public static Button TextBtn(string name, GameObject parent, UnityAction handler, string label)
	{
		GameObject go = Ui(name, parent);
		go.AddComponent<Text>().text = label;
		Button b = go.AddComponent<Button>();
		if (handler != null)
			Wire(b, handler);
		return b;
	}
}
