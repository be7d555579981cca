// Stand-in for the Unity engine API: the serializer's part (serialized-field defaults on AddComponent, Instantiate's copy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serializer
	{
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
		static readonly Dictionary<Type, bool> refCache = new Dictionary<Type, bool>();
		static readonly MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool IsSystem(Type t)
		{
			return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static bool IsPlainSerializable(Type t)
		{
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !IsSystem(t) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray || IsList(t))
			{
				Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				return (!t.IsArray || t.GetArrayRank() == 1) && !e.IsArray && !IsList(e) && IsSerializable(e);
			}
			if (t.IsValueType)
				return t.Assembly == engine || (t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t));
			return t == typeof(AnimationCurve) || t == typeof(Gradient) || IsPlainSerializable(t);
		}

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType);
		}

		static List<FieldInfo> SerializedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out List<FieldInfo> list))
				return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && t.Assembly != engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (IsSerialized(f))
						list.Add(f);
			fieldCache[type] = list;
			return list;
		}

		internal static void SetDefaults(object obj, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
				if (f.GetValue(obj) == null)
				{
					object v = DefaultFor(f.FieldType, depth);
					if (v != null)
						f.SetValue(obj, v);
				}
		}

		static object DefaultFor(Type t, int depth)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (IsList(t) || t == typeof(AnimationCurve) || t == typeof(Gradient))
				return Activator.CreateInstance(t);
			// Nested plain serializable fields are filled in only to seven levels, where Unity's
			// limit is ten.
			if (depth < 7 && IsPlainSerializable(t))
			{
				object v = Activator.CreateInstance(t);
				SetDefaults(v, depth + 1);
				return v;
			}
			return null;
		}

		internal static Object Instantiate(Object original, Vector3? pos, Quaternion? rot)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				Object copy = (Object)clone.Invoke(original, null);
				copy.instanceId = Object.NewId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			using (Engine.Loading())
			{
				GameObject root = CloneTree(src, null, map);
				root.name = src.name + "(Clone)";
				root.trans.localPosition = pos ?? src.trans.position;
				root.trans.localRotation = rot ?? src.trans.rotation;
				foreach (Component c in src.GetComponentsInChildren<Component>(true))
					CopyFields(c, (Component)map[c], map);
				return (Object)map[original];
			}
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name, src.trans is RectTransform);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.active = src.active;
			map[src] = dst;
			map[src.trans] = dst.trans;
			dst.trans.localPosition = src.trans.localPosition;
			dst.trans.localRotation = src.trans.localRotation;
			dst.trans.localScale = src.trans.localScale;
			if (parent != null)
			{
				dst.trans.parentT = parent;
				parent.children.Add(dst.trans);
			}
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = dst;
					dst.components.Add(n);
					map[c] = n;
					Engine.Added(n);
				}
			foreach (Transform child in src.trans.children)
				CloneTree(child.go, dst.trans, map);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour b)
				((Behaviour)dst).isEnabled = b.isEnabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
				if (t.Assembly == engine)
					CopyDeclared(t, src, dst, map);
				else
					foreach (FieldInfo f in t.GetFields(Declared))
						if (IsSerialized(f))
							f.SetValue(dst, Copy(f.GetValue(src), map));
		}

		static void CopyDeclared(Type t, object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in t.GetFields(Declared))
				if (!f.IsLiteral)
					f.SetValue(dst, Copy(f.GetValue(src), map));
		}

		static object Copy(object v, Dictionary<object, object> map)
		{
			if (v == null)
				return null;
			if (v is Object o)
				return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string)
				return v;
			if (v is Delegate d)
			{
				Delegate r = null;
				foreach (Delegate one in d.GetInvocationList())
					r = Delegate.Combine(r, one.Target is Object target && map.TryGetValue(target, out object nt) ? Delegate.CreateDelegate(one.GetType(), nt, one.Method) : one);
				return r;
			}
			if (t.IsValueType)
			{
				if (IsSystem(t) || t.Assembly == engine && !HasReferences(t))
					return v;
				object box = clone.Invoke(v, null);
				CopyDeclared(t, v, box, map);
				return box;
			}
			if (map.TryGetValue(v, out object done))
				return done;
			if (t.IsArray)
			{
				Array a = (Array)v, n = (Array)a.Clone();
				map[v] = n;
				if (!t.GetElementType().IsPrimitive)
					for (int i = 0; i < a.Length; i++)
						n.SetValue(Copy(a.GetValue(i), map), i);
				return n;
			}
			if (IsList(t))
			{
				IList l = (IList)v, n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object e in l)
					n.Add(Copy(e, map));
				return n;
			}
			if (v is IDictionary dict && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				map[v] = n;
				foreach (DictionaryEntry e in dict)
					n[Copy(e.Key, map)] = Copy(e.Value, map);
				return n;
			}
			if (IsSystem(t) || !(t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == engine))
				return v;
			// A nested serializable object is memberwise-cloned, and every declared field is
			// copied, serialized or not. Unity carries over only its serialized fields and leaves
			// the rest at their constructed values. Also, references shared within one copy stay
			// shared here through map, whereas Unity would give each a separate copy.
			object c = clone.Invoke(v, null);
			map[v] = c;
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				CopyDeclared(bt, v, c, map);
			return c;
		}

		static bool HasReferences(Type t)
		{
			if (refCache.TryGetValue(t, out bool r))
				return r;
			foreach (FieldInfo f in t.GetFields(Declared))
				if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && (!f.FieldType.IsValueType || HasReferences(f.FieldType)))
					r = true;
			return refCache[t] = r;
		}
	}
}
