// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Transform, RectTransform,
// Behaviour and MonoBehaviour, with Unity's lifecycle run by Player. Written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// Fields that Instantiate does not copy.
	[AttributeUsage(AttributeTargets.Field)]
	internal class NoCloneAttribute : Attribute { }

	public class Object
	{
		[NoClone] internal bool destroyed;
		[NoClone] int instanceId = ++lastId;
		static int lastId;
		[NoClone] string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return instanceId; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Player.QueueDestroy(obj, 0f); }
		public static void DestroyImmediate(Object obj) { Player.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Any object here makes its whole root kept, child or not; Unity keeps only root
			// objects and components on them, and for a child it only logs a warning.
			if (go != null) go.transform.root.gameObject.sceneIndex = Player.DontDestroyScene;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false); }

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in Player.LiveObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) list.Add(c);
			}
			return list.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		[NoClone] internal List<Component> components = new List<Component>();
		[NoClone] internal bool activeSelfFlag = true;
		[NoClone] internal bool isTemplate;
		[NoClone] internal int sceneIndex;
		/// <summary>
		/// A plain field here, so any string is taken; Unity throws when the tag being set is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			isTemplate = Player.BuildingTemplate;
			bool rect = types.Any(t => typeof(RectTransform).IsAssignableFrom(t));
			Transform tr = rect ? new RectTransform() : new Transform();
			tr.gameObjectRef = this;
			components.Add(tr);
			Player.Register(this);
			foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelfFlag) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfFlag) return;
			bool was = activeInHierarchy;
			if (!value && was) Player.Deactivating(this);
			activeSelfFlag = value;
			if (value && activeInHierarchy) Player.Activated(this);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform;
			if (type == typeof(RectTransform))
			{
				if (transform is RectTransform rt) return rt;
				var nrt = new RectTransform();
				Transform old = transform;
				nrt.CopyTransform(old);
				nrt.gameObjectRef = this;
				nrt.parentRef = old.parentRef;
				if (old.parentRef != null) old.parentRef.children[old.parentRef.children.IndexOf(old)] = nrt;
				nrt.children.AddRange(old.children);
				foreach (Transform child in old.children) child.parentRef = nrt;
				components[0] = nrt;
				return nrt;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectRef = this;
			components.Add(c);
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type rt in new[] { req.m_Type0, req.m_Type1 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			Player.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return transform.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }

		public void SendMessage(string methodName, object value)
		{
			// Each MonoBehaviour without the method logs an error of its own here; Unity by
			// default logs one only when no component on the object receives the message.
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb) Player.CallMethod(mb, methodName, value);
		}

		public static GameObject Find(string name) { return Player.Find(name); }
	}

	public class Component : Object
	{
		[NoClone] internal GameObject gameObjectRef;
		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }
		public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }

		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			Collect(transform, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, list);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !(c is Object o && o == null)) return c;
			}
			return default(T);
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NoClone] internal Transform parentRef;
		[NoClone] internal List<Transform> children = new List<Transform>();
		[NoClone] Vector3 localPos;
		[NoClone] Quaternion localRot = Quaternion.identity;
		[NoClone] Vector3 localScl = Vector3.one;

		internal virtual void CopyTransform(Transform from)
		{
			localPos = from.localPos; localRot = from.localRot; localScl = from.localScl;
		}

		public Transform parent { get { return parentRef; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentRef != null) t = t.parentRef; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		/// <summary>
		/// Read-only here, as is eulerAngles; Unity lets both be set.
		/// </summary>
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(localPos, localRot, localScl);
				return parentRef == null ? m : parentRef.localToWorldMatrix * m;
			}
		}
		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
		public Vector3 position
		{
			get { return parentRef == null ? localPos : parentRef.TransformPoint(localPos); }
			set { localPos = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentRef == null ? localRot : parentRef.rotation * localRot; }
			set { localRot = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScl;
				// The product of each level's local scale, with rotations left out; Unity derives
				// it from the world matrix, so the two differ under a rotated parent with uneven
				// scale.
				for (Transform p = parentRef; p != null; p = p.parentRef) s = Vector3.Scale(s, p.localScl);
				return s;
			}
		}

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		// Level by level, as Unity does: an axis scaled by 0 gives 0 there (a Vector2 scale sets z to 0) instead of no point at all.
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(localRot) * ((parentRef == null ? p : parentRef.InverseTransformPoint(p)) - localPos);
			return new Vector3(localScl.x == 0f ? 0f : l.x / localScl.x, localScl.y == 0f ? 0f : l.y / localScl.y, localScl.z == 0f ? 0f : l.z / localScl.z);
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this) return;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (wasActive && p != null && !p.gameObject.activeInHierarchy) Player.Deactivating(gameObject);
			parentRef?.children.Remove(this);
			parentRef = p;
			if (p != null)
			{
				p.children.Add(this);
				gameObject.sceneIndex = p.gameObject.sceneIndex;
			}
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
			}
			if (!wasActive && gameObject.activeInHierarchy) Player.Activated(gameObject);
		}

		public int GetSiblingIndex() { return parentRef == null ? Player.RootIndex(this) : parentRef.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place here; Unity reorders it among the scene's roots.
			if (parentRef == null) return;
			parentRef.children.Remove(this);
			parentRef.children.Insert(Mathf.Clamp(index, 0, parentRef.children.Count), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => !c.destroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		Vector2 size = new Vector2(100f, 100f);

		internal override void CopyTransform(Transform from)
		{
			base.CopyTransform(from);
			if (from is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; size = r.size; }
		}

		// Children anchored away from the centre keep their place against their anchor when the size changes.
		public Vector2 sizeDelta
		{
			get { return size; }
			set
			{
				foreach (Transform c in children)
					if (c is RectTransform r) r.localPosition += (Vector3)Vector2.Scale(r.AnchorAt, value - size);
				size = value;
			}
		}

		// The anchor's point (the middle of anchorMin and anchorMax) from the parent rect's centre, as a part of its size.
		Vector2 AnchorAt { get { return 0.5f * (anchorMin + anchorMax) - new Vector2(0.5f, 0.5f); } }
		/// <summary>
		/// Taken from the parent's centre, so the parent's pivot plays no part; Unity measures from
		/// the parent's rect, which shifts with that pivot.
		/// </summary>
		Vector2 AnchorOffset { get { return parentRef is RectTransform p ? Vector2.Scale(AnchorAt, p.size) : Vector2.zero; } }

		// The anchored position is the local position measured from the anchor's point.
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y) - AnchorOffset; }
			set { Vector2 v = value + AnchorOffset; localPosition = new Vector3(v.x, v.y, localPosition.z); }
		}
		/// <summary>
		/// The raw local position here; in Unity its x and y are the anchored position, so the
		/// anchor offset comes off them too.
		/// </summary>
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		/// <summary>
		/// Sized by sizeDelta alone; in Unity a stretched element's size also adds the parent's
		/// size times the spread of its anchors.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set { Vector2 max = offsetMax; sizeDelta = max - value; anchoredPosition = value + Vector2.Scale(sizeDelta, pivot); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set { Vector2 min = offsetMin; sizeDelta = value - min; anchoredPosition = min + Vector2.Scale(sizeDelta, pivot); }
		}
		public void GetWorldCorners(Vector3[] corners)
		{
			Rect r = rect;
			corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
			corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
			corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
			corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
		}
	}

	public class Behaviour : Component
	{
		[NoClone] bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				Player.EnabledChanged(this, value);
			}
		}
		internal void SetEnabledRaw(bool v) { enabledFlag = v; }
		public bool isActiveAndEnabled { get { return enabledFlag && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		[NoClone] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			return Player.StartCoroutine(this, (IEnumerator)Player.CallMethod(this, methodName, value), methodName);
		}
		public void StopCoroutine(Coroutine routine) { Player.StopCoroutine(this, routine); }
		public void Invoke(string methodName, float time) { Player.Invoke(this, methodName, time, -1f); }
		public void CancelInvoke(string methodName) { Player.CancelInvoke(this, methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only constructs the object; Unity also calls Awake and OnEnable on a new
		/// ScriptableObject.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1;
		/// <summary>
		/// Takes one type only; Unity also offers constructors for two and three types, which fill
		/// m_Type1 and m_Type2.
		/// </summary>
		public RequireComponent(Type t) { m_Type0 = t; }
	}
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
}
