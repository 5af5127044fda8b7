// Stand-in for the Unity engine's player: it owns the live objects, runs frames in Unity's lifecycle order
// (Awake, OnEnable, Start, Update, coroutines, Invoke, LateUpdate, end of frame, Destroy, layout), loads scenes
// through the start's scene methods, builds prefab templates, and reads the commands that drive the game.
// Written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal int waitFrame;
		internal float waitUntil;
		internal bool done;
	}

	public static class Player
	{
		public const int DontDestroyScene = -2;
		public static float FrameStep = 0.02f;
		public static readonly List<string> Errors = new List<string>();
		public static TextWriter Output = Console.Out;
		public static bool QuitRequested;
		public static int FrameCount;

		internal static bool BuildingTemplate;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> pending = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour owner, string name, float time, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
		static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Dictionary<string, Action> prefabBuilders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static readonly HashSet<Component> live = new HashSet<Component>();
		static int suspended;
		static int currentScene = -1, pendingScene = -1;
		static GameObject lastTemplate;
		static Action pointerDown;

		// ---- setup -------------------------------------------------------------------------------------
		public static void AddScene(string name, Action build) { scenes.Add((name, build)); }
		public static void AddPrefab(string path, Action build) { prefabBuilders[path] = build; }

		// Builds (once) and returns the template of a prefab path, or null when the start has none.
		internal static GameObject Template(string path)
		{
			if (templates.TryGetValue(path, out GameObject t) && t) return t;
			if (!prefabBuilders.TryGetValue(path, out Action build)) return null;
			bool was = BuildingTemplate;
			BuildingTemplate = true;
			lastTemplate = null;
			try { build(); }
			finally { BuildingTemplate = was; }
			t = lastTemplate;
			while (t != null && t.transform.parent != null) t = t.transform.parent.gameObject;
			templates[path] = t;
			return t;
		}

		// ---- objects -----------------------------------------------------------------------------------
		internal static void Register(GameObject go)
		{
			if (go.isTemplate) { if (lastTemplate == null) lastTemplate = go; return; }
			go.sceneIndex = currentScene;
			objects.Add(go);
		}

		public static IEnumerable<GameObject> LiveObjects() { return objects.Where(o => !o.destroyed).ToList(); }

		internal static Scene ActiveScene { get { return new Scene(currentScene >= 0 && currentScene < scenes.Count ? scenes[currentScene].name : ""); } }

		internal static int RootIndex(Transform t)
		{
			return objects.Where(o => !o.destroyed && o.transform.parent == null && o.sceneIndex == t.gameObject.sceneIndex).ToList().IndexOf(t.gameObject);
		}

		public static GameObject Find(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			bool rootOnly = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
				if (rootOnly && go.transform.parent != null) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = Child(t, parts[i]);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		// A path's part is a name, or NAME[N] for the N-th (from 0) active child of that name, as `look` prints it.
		static Transform Child(Transform t, string part)
		{
			int n = 0, open = part.LastIndexOf('[');
			if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out n)) part = part.Substring(0, open);
			return t.children.Where(c => !c.destroyed && c.name == part && c.gameObject.activeSelf).Skip(n).FirstOrDefault();
		}

		// ---- lifecycle ---------------------------------------------------------------------------------
		internal static void Suspend() { suspended++; }
		internal static void Resume()
		{
			if (--suspended > 0) return;
			var list = pending.ToList();
			pending.Clear();
			foreach (Component c in list) MakeLive(c);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isTemplate) return;
			if (suspended > 0) pending.Add(c); else MakeLive(c);
		}

		static void MakeLive(Component c)
		{
			if (c.destroyed || c.gameObject.destroyed) return;
			live.Add(c);
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			if (c.gameObject.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
		}

		static IEnumerable<MonoBehaviour> Subtree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && live.Contains(mb) && !mb.destroyed) yield return mb;
			foreach (Transform t in go.transform.children.ToArray())
				foreach (MonoBehaviour mb in Subtree(t.gameObject)) yield return mb;
		}

		internal static void Activated(GameObject go)
		{
			foreach (MonoBehaviour mb in Subtree(go).ToList())
				if (mb.gameObject.activeInHierarchy) Wake(mb);
		}

		internal static void Deactivating(GameObject go)
		{
			foreach (MonoBehaviour mb in Subtree(go).ToList())
			{
				if (!mb.gameObject.activeInHierarchy) continue;
				coroutines.RemoveAll(c => c.owner == mb);
				if (mb.enabled && mb.awoken) Call(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (!(b is MonoBehaviour mb) || !live.Contains(mb) || !mb.gameObject.activeInHierarchy) return;
			if (value) Wake(mb);
			else Call(mb, "OnDisable");
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (obj is null) return;
			destroyQueue.Add((obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				var mbs = Subtree(go).ToList();
				foreach (MonoBehaviour mb in mbs)
					if (active && mb.gameObject.activeInHierarchy && mb.enabled && mb.awoken) Call(mb, "OnDisable");
				foreach (MonoBehaviour mb in mbs)
					if (mb.awoken) Call(mb, "OnDestroy");
				go.transform.parentRef?.children.Remove(go.transform);
				MarkDestroyed(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb && live.Contains(mb))
				{
					if (mb.gameObject.activeInHierarchy && mb.enabled && mb.awoken) Call(mb, "OnDisable");
					if (mb.awoken) Call(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				Forget(c);
			}
			else obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components) { c.destroyed = true; Forget(c); }
			foreach (Transform t in go.transform.children) MarkDestroyed(t.gameObject);
		}

		static void Forget(Component c)
		{
			live.Remove(c);
			if (c is MonoBehaviour mb)
			{
				coroutines.RemoveAll(co => co.owner == mb);
				invokes.RemoveAll(i => i.owner == mb);
			}
		}

		// ---- reflection calls --------------------------------------------------------------------------
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methods[(type, name)] = m;
			return m;
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			// A message method that takes a parameter is skipped without a word; Unity reports
			// such a method as a script error.
			if (m == null || m.GetParameters().Length != 0) return;
			object result = Invoke(m, mb, null);
			// Any message called this way that returns an enumerator runs as a coroutine here,
			// Update included; Unity accepts that for Start but reports an error for Update and
			// the other per-frame messages.
			if (result is IEnumerator e && !mb.destroyed) StartCoroutine(mb, e);
		}

		public static object CallMethod(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) { Debug.LogError("method " + name + " not found on " + mb.GetType().Name); return null; }
			return Invoke(m, mb, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException ex) { Exception(ex.InnerException); return null; }
		}

		public static void Exception(Exception ex)
		{
			Errors.Add(ex.ToString());
			Console.Error.WriteLine(ex);
		}

		// ---- coroutines and Invoke ---------------------------------------------------------------------
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
		{
			if (routine == null) return null;
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Exception(ex); Finish(co); return; }
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { Finish(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.waitingFor = y;
				co.waitFrame = FrameCount;
				if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				return;
			}
		}

		static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object y = co.waitingFor;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (y is WaitForSeconds) return Time.time >= co.waitUntil - 1e-5f;
			if (y is Coroutine other) return other.done;
			if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
			if (y is AsyncOperation ao) return ao.isDone;
			return FrameCount > co.waitFrame;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { Finish(co); continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
		}

		internal static void StopCoroutine(MonoBehaviour owner, object which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == owner && (co == which || co.routine == which || (which is string s && co.methodName == s))) Finish(co);
		}

		internal static void Invoke(MonoBehaviour owner, string name, float time, float repeat) { invokes.Add((owner, name, Time.time + time, repeat)); }
		internal static void CancelInvoke(MonoBehaviour owner, string name) { invokes.RemoveAll(i => i.owner == owner && (name == null || i.name == name)); }

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.time > Time.time + 1e-5f || !invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				if (inv.owner.destroyed) continue;
				if (inv.repeat >= 0) invokes.Add((inv.owner, inv.name, inv.time + Math.Max(inv.repeat, FrameStep), inv.repeat));
				CallMethod(inv.owner, inv.name, null);
			}
		}

		// ---- scenes ------------------------------------------------------------------------------------
		internal static int SceneIndex(string name)
		{
			string n = Path.GetFileNameWithoutExtension(name);
			return scenes.FindIndex(s => string.Equals(s.name, n, StringComparison.OrdinalIgnoreCase));
		}

		internal static void RequestLoad(int index)
		{
			if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene " + index + " couldn't be loaded: it is not in the build"); return; }
			pendingScene = index;
		}

		// Loads a scene at once (the player's start, and tests).
		public static void LoadNow(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && go.sceneIndex != DontDestroyScene) DestroyNow(go);
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			destroyQueue.Clear();
			currentScene = index;
			Suspend();
			try { scenes[index].build(); }
			catch (Exception ex) { Exception(ex); }
			finally { Resume(); }
		}

		// ---- frames ------------------------------------------------------------------------------------
		public static void Frame()
		{
			FrameCount++;
			// Each frame advances game time by exactly FrameStep, however long it really takes; in
			// Unity deltaTime follows the real time of the frame.
			Time.deltaTime = FrameStep;
			Time.time += FrameStep;
			if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadNow(s); }
			Input.BeginFrame();
			RunStarts();
			// Called once per frame here; Unity calls FixedUpdate on its own fixed timestep, which
			// can mean none or several calls in one frame.
			ForEachStarted("FixedUpdate");
			ForEachStarted("Update");
			// The event system's turn: a press goes to its object after the scripts' updates, so an object that
			// the press turns on is first updated, and sees the input, on the next frame.
			if (pointerDown != null) { Action down = pointerDown; pointerDown = null; down(); }
			RunCoroutines(false);
			RunInvokes();
			ForEachStarted("LateUpdate");
			RunCoroutines(true);
			foreach (var d in destroyQueue.ToArray())
				if (d.time <= Time.time + 1e-5f) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			// Every started behaviour with such a method gets it each frame; Unity's layout system
			// calls SetLayoutVertical only on layout controllers whose layout is being rebuilt.
			ForEachStarted("SetLayoutVertical");
			Input.EndFrame();
		}

		static void RunStarts()
		{
			for (int guard = 0; guard < 10; guard++)
			{
				var toStart = behaviours.Where(b => !b.started && b.awoken && !b.destroyed && b.isActiveAndEnabled && !Doomed(b)).ToList();
				if (toStart.Count == 0) return;
				foreach (MonoBehaviour mb in toStart)
				{
					if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		static void ForEachStarted(string method)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled && !Doomed(mb)) Call(mb, method);
		}

		// An object that Destroy has marked for the end of this frame (as a later copy of a kept object marks itself in
		// Awake) gets no Start or Update before it goes.
		static bool Doomed(MonoBehaviour mb)
		{
			if (destroyQueue.Count == 0) return false;
			foreach (var d in destroyQueue)
			{
				if (d.time > Time.time + 1e-5f) continue;
				if (d.obj == mb) return true;
				for (Transform t = mb.transform; t != null; t = t.parent)
					if (d.obj == t.gameObject) return true;
			}
			return false;
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-4));
			for (int i = 0; i < frames && !QuitRequested; i++) Frame();
		}

		// ---- commands ----------------------------------------------------------------------------------
		// Starts the player at a scene (build index 0 unless named), then reads commands from input.
		public static void Main(string[] args, TextReader input)
		{
			int first = 0;
			if (args.Length > 0) { first = SceneIndex(args[0]); if (first < 0) first = int.Parse(args[0]); }
			LoadNow(first);
			Run(0.1f);
			string line;
			while (!QuitRequested && (line = input.ReadLine()) != null)
			{
				Execute(line);
			}
			Quit();
		}

		// Ends the player as Unity quits: every object is destroyed, the kept ones too.
		public static void Quit()
		{
			QuitRequested = true;
			// No OnApplicationQuit is sent here; Unity sends it to the scripts before the objects
			// are destroyed.
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
		}

		// Runs one command, then a few frames so that what it started can take effect.
		public static void Execute(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) return;
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp);
			string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			try
			{
				switch (cmd)
				{
					case "quit": Quit(); return;
					case "look": Output.Write(Look()); return;
					case "wait": Run(float.Parse(rest, CultureInfo.InvariantCulture)); return;
					case "click": Click(Need(rest)); break;
					case "rightclick": Click(Need(rest), 1); break;
					case "type": { int s = rest.IndexOf(' '); while (s >= 0 && Find(rest.Substring(0, s)) == null && rest.IndexOf(' ', s + 1) >= 0) s = rest.IndexOf(' ', s + 1); string p = s < 0 ? rest : rest.Substring(0, s); Pointer.Type(Need(p), s < 0 ? "" : rest.Substring(s + 1)); break; }
					case "choose": { int s = rest.LastIndexOf(' '); Pointer.Choose(Need(rest.Substring(0, s)), int.Parse(rest.Substring(s + 1))); break; }
					case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
					case "keys": Input.inputStringNext += rest; break;
					case "mouse": { string[] p = rest.Split(' '); Input.mousePosition = new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), 0f); Pointer.Moved(); break; }
					case "mousedown": Input.SetMouse(int.Parse(rest), true); break;
					case "mouseup": Input.SetMouse(int.Parse(rest), false); break;
					case "press": { GameObject go = Hit(Need(rest)); Input.SetMouse(0, true); if (go != null) pointerDown = () => Pointer.Down(go); break; }
					case "hold": Input.Hold((KeyCode)Enum.Parse(typeof(KeyCode), rest, true), true); break;
					case "release": Input.Hold((KeyCode)Enum.Parse(typeof(KeyCode), rest, true), false); break;
					case "scroll": Input.Scroll(float.Parse(rest, CultureInfo.InvariantCulture)); break;
					default: Output.WriteLine("unknown command: " + cmd); return;
				}
			}
			catch (Exception ex) { Exception(ex); }
			Run(3 * FrameStep);
		}

		static GameObject Need(string path)
		{
			GameObject go = Find(path);
			if (go == null) throw new ArgumentException("no active object at " + path);
			return go;
		}

		// The pointer goes down on what it hits at the object, then up, then clicks, a frame apart.
		public static void Click(GameObject go, int button = 0)
		{
			go = Hit(go);
			Input.SetMouse(button, true);
			if (go != null) pointerDown = () => Pointer.Down(go);
			Frame();
			Input.SetMouse(button, false);
			if (go != null) Pointer.UpAndClick(go);
		}

		// The mouse goes to the middle of the object. As Unity's GraphicRaycaster, the pointer hits the object while one of
		// its graphics is a raycast target, else the topmost (last drawn) raycast target of a canvas with a raycaster whose
		// rect holds the point, or nothing.
		static GameObject Hit(GameObject go)
		{
			if (go.transform is RectTransform rt) Input.mousePosition = rt.TransformPoint(rt.rect.center);
			Func<UI.Graphic, bool> target = g => g.raycastTarget && g.isActiveAndEnabled;
			if (go.GetComponentsInChildren<UI.Graphic>().Any(target)) return go;
			// The topmost is just the last in root-object and child order; Unity's raycasting also
			// ranks hits by canvas sorting order and depth, which are not read here.
			UI.Graphic hit = objects.Where(o => !o.destroyed && o.transform.parent == null).SelectMany(o => o.GetComponentsInChildren<UI.Graphic>()).LastOrDefault(g => target(g)
				&& g.GetComponentInParent<Canvas>()?.GetComponent<UI.GraphicRaycaster>() != null && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, Input.mousePosition));
			return hit == null ? null : hit.gameObject;
		}

		// Each active object of the loaded scenes that shows something, by path, with its content.
		public static string Look()
		{
			var sb = new System.Text.StringBuilder();
			sb.AppendLine("scene: " + ActiveScene.name);
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && go.activeSelf) LookAt(go.transform, go.name, sb);
			return sb.ToString();
		}

		static void LookAt(Transform t, string path, System.Text.StringBuilder sb)
		{
			foreach (Component c in t.gameObject.components.ToArray())
			{
				string shown = c is Behaviour b && !b.enabled ? null : (c as IShowable)?.Shown();
				if (shown != null) sb.AppendLine(path + ": " + shown);
			}
			var active = t.children.Where(c => !c.destroyed && c.gameObject.activeSelf).ToList();
			foreach (Transform child in active)
			{
				var same = active.Where(c => c.name == child.name).ToList();
				LookAt(child, path + "/" + child.name + (same.Count > 1 ? "[" + same.IndexOf(child) + "]" : ""), sb);
			}
		}
	}

	// A component that `look` prints.
	public interface IShowable { string Shown(); }
}
