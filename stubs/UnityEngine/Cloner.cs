// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of an object and its hierarchy, with
// references to objects inside the hierarchy pointed at the copies. Written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		public static Object Clone(Object original, Transform parent, bool worldStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				// Unity copies such an object through serialization, so its clone gets its own
				// serialized arrays, lists and nested classes; MemberwiseClone here leaves the
				// clone sharing every reference-typed field with the original.
				var copy = (Object)memberwise.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			Player.Suspend();
			GameObject clone;
			try
			{
				clone = CreateCopies(go, map);
				foreach (var pair in map)
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
				clone.name = go.name + "(Clone)";
				Transform ct = clone.transform;
				if (parent != null) ct.SetParent(parent, worldStays);
				else if (go.transform.parent != null) { ct.position = go.transform.position; ct.rotation = go.transform.rotation; }
			}
			finally { Player.Resume(); }
			if (original is Component oc) return map[oc];
			return clone;
		}

		static GameObject CreateCopies(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject dst = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
			dst.activeSelfFlag = src.activeSelfFlag;
			dst.tag = src.tag; dst.layer = src.layer;
			dst.transform.CopyTransform(src.transform);
			map[src] = dst; map[src.transform] = dst.transform;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObjectRef = dst;
				if (c is Behaviour b) ((Behaviour)nc).SetEnabledRaw(b.enabled);
				dst.components.Add(nc);
				map[c] = nc;
				Player.ComponentAdded(nc);
			}
			foreach (Transform child in src.transform.children)
			{
				if (child.destroyed) continue;
				GameObject cc = CreateCopies(child.gameObject, map);
				cc.transform.parentRef = dst.transform;
				dst.transform.children.Add(cc.transform);
			}
			return dst;
		}

		static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NoCloneAttribute)) || f.IsNotSerialized || f.IsInitOnly) continue;
					if (!IsEngine(t) && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					if (!IsEngine(t) && !Serializable(f.FieldType)) continue;
					f.SetValue(dst, MapValue(f.GetValue(src), map, depth));
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
			if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsInterface && !t.IsAbstract;
		}

		internal static object MapValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is UnityEventBase ev) return ev.CloneWith(map);
			if (value is Array arr)
			{
				Array na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) na.SetValue(MapValue(arr.GetValue(i), map, depth), i);
				return na;
			}
			Type t = value.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) nl.Add(MapValue(item, map, depth));
				return nl;
			}
			// Unity serializes nested classes down to ten levels and includes their private
			// [SerializeField] fields. This copy stops at depth eight and takes public fields
			// only. It returns the original object itself for types without a parameterless
			// constructor and for anything past the limit.
			if (depth < 8 && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
			{
				object copy = Activator.CreateInstance(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
					if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(copy, MapValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}
	}
}
