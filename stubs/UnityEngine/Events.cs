// Stand-in for the Unity engine (UnityEngine.Events): UnityAction delegates and UnityEvents with runtime
// listeners and persistent (scene-wired) listeners called by method name. Written for this project.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		// A listener as a scene file wires it: a target and a method name, with an optional fixed argument.
		sealed class PersistentCall
		{
			public Object target;
			public string methodName;
			public object argument;
			public bool hasArgument;
		}

		List<PersistentCall> persistent = new List<PersistentCall>();
		internal List<Delegate> runtime = new List<Delegate>();

		public void AddPersistentListener(Object target, string methodName)
		{
			persistent.Add(new PersistentCall { target = target, methodName = methodName });
		}
		// A persistent listener with a fixed argument, as the inspector sets one (int, float, string, bool, Object).
		public void AddPersistentListener(Object target, string methodName, object argument)
		{
			persistent.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
		}

		// Runtime listeners are not copied, as Unity does not serialize them.
		internal UnityEventBase CloneWith(Dictionary<Object, Object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (PersistentCall p in persistent)
			{
				Object t = p.target;
				if (!ReferenceEquals(t, null) && map.TryGetValue(t, out Object m)) t = m;
				copy.persistent.Add(new PersistentCall { target = t, methodName = p.methodName, argument = MapArgument(p.argument, map), hasArgument = p.hasArgument });
			}
			return copy;
		}

		static object MapArgument(object a, Dictionary<Object, Object> map)
		{
			return a is Object o && map.TryGetValue(o, out Object m) ? m : a;
		}

		internal void AddDelegate(Delegate d) { if (d != null) runtime.Add(d); }
		internal void RemoveDelegate(Delegate d)
		{
			int i = runtime.FindLastIndex(x => x.Equals(d));
			if (i >= 0) runtime.RemoveAt(i);
		}
		public void RemoveAllListeners() { runtime.Clear(); }

		// Persistent listeners first, then runtime ones, each guarded: an exception is reported and the rest still run.
		protected void InvokeAll(object[] args)
		{
			foreach (PersistentCall p in persistent.ToArray()) Guard(() => CallPersistent(p, args));
			foreach (Delegate d in runtime.ToArray()) Guard(() => d.DynamicInvoke(args));
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (TargetInvocationException ex) { Player.Exception(ex.InnerException ?? ex); }
			catch (Exception ex) { Player.Exception(ex); }
		}

		static void CallPersistent(PersistentCall p, object[] args)
		{
			if (p.target == null || string.IsNullOrEmpty(p.methodName)) return;
			object arg = p.hasArgument ? p.argument : args.Length > 0 ? args[0] : null;
			bool haveArg = p.hasArgument || args.Length > 0;
			object target = p.target;
			MethodInfo m = Find(target.GetType(), p.methodName, arg, haveArg);
			if (m == null && target is GameObject go)
			{
				foreach (Component c in go.GetComponents<MonoBehaviour>())
				{
					m = Find(c.GetType(), p.methodName, arg, haveArg);
					if (m != null) { target = c; break; }
				}
			}
			if (m == null) { Debug.LogError("UnityEvent: method " + p.methodName + " not found on " + p.target.name); return; }
			ParameterInfo[] ps = m.GetParameters();
			object value = haveArg ? Convert(arg, ps.Length == 0 ? null : ps[0].ParameterType) : ps.Length == 0 || !ps[0].ParameterType.IsValueType ? null : Activator.CreateInstance(ps[0].ParameterType);
			m.Invoke(target, ps.Length == 0 ? null : new[] { value });
		}

		static MethodInfo Find(Type type, string name, object arg, bool haveArg)
		{
			MethodInfo[] all = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
			if (haveArg)
			{
				MethodInfo one = all.FirstOrDefault(x => x.GetParameters().Length == 1 && Fits(arg, x.GetParameters()[0].ParameterType));
				if (one != null) return one;
			}
			// A one-parameter method with nothing to pass gets the parameter type's default, as an unset inspector argument.
			return all.FirstOrDefault(x => x.GetParameters().Length == 0) ?? (haveArg ? null : all.FirstOrDefault());
		}

		static bool Fits(object arg, Type t)
		{
			if (arg == null) return !t.IsValueType;
			if (t.IsInstanceOfType(arg)) return true;
			return t.IsPrimitive && arg.GetType().IsPrimitive || t == typeof(string);
		}

		static object Convert(object arg, Type t)
		{
			if (t == null || arg == null || t.IsInstanceOfType(arg)) return arg;
			if (t == typeof(string)) return System.Convert.ToString(arg, CultureInfo.InvariantCulture);
			return System.Convert.ChangeType(arg, t, CultureInfo.InvariantCulture);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { AddDelegate(call); }
		public void Invoke() { InvokeAll(new object[0]); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
		public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}
}
