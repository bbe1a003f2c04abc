// Stands in for the Unity engine (UnityEngine): how Unity calls scripts: the lifecycle methods found by reflection on
// methods of any access, SendMessage, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// The lifecycle methods of one script type, looked up once.
	internal sealed class Lifecycle
	{
		const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Lifecycle> byType = new Dictionary<Type, Lifecycle>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		internal MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, OnDestroy;

		internal static Lifecycle For(Type type)
		{
			Lifecycle lc;
			if (byType.TryGetValue(type, out lc)) return lc;
			lc = new Lifecycle();
			lc.Awake = Parameterless(type, "Awake");
			lc.OnEnable = Parameterless(type, "OnEnable");
			lc.OnDisable = Parameterless(type, "OnDisable");
			lc.Start = Parameterless(type, "Start");
			lc.Update = Parameterless(type, "Update");
			lc.LateUpdate = Parameterless(type, "LateUpdate");
			lc.OnDestroy = Parameterless(type, "OnDestroy");
			return byType[type] = lc;
		}

		static MethodInfo Parameterless(Type type, string name)
		{
			foreach (MethodInfo m in Methods(type, name))
				if (m.GetParameters().Length == 0) return m;
			return null;
		}

		// Methods of that name taking at most one argument, of any access, the most derived first.
		internal static MethodInfo[] Methods(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (messages.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Any))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			return messages[key] = list.ToArray();
		}

		// The method a message with this argument reaches, or null; wrong tells a receiver that takes another type.
		internal static MethodInfo Receiver(Type type, string name, object value, bool hasValue, out bool wrong)
		{
			wrong = false;
			MethodInfo none = null, one = null, other = null;
			foreach (MethodInfo m in Methods(type, name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; continue; }
				Type pt = ps[0].ParameterType;
				if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) { if (one == null) one = m; }
				else if (other == null) other = m;
			}
			MethodInfo chosen = hasValue && value != null ? (one ?? none) : (none ?? one);
			if (chosen == null && other != null)
			{
				if (hasValue) wrong = true;
				else chosen = other;
			}
			return chosen;
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m)
		{
			return m == null ? null : Call(mb, m, null);
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Player.Report(e); return null; }
		}

		internal static object CallWith(MonoBehaviour mb, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return Call(mb, m, null);
			Type pt = ps[0].ParameterType;
			if (value == null && pt.IsValueType) value = Activator.CreateInstance(pt);
			return Call(mb, m, new object[] { value });
		}

		// Start runs as a coroutine where it returns IEnumerator, as in Unity.
		internal static void RunStart(MonoBehaviour mb)
		{
			IEnumerator routine = Call(mb, mb.lifecycle.Start) as IEnumerator;
			if (routine != null && !mb.destroyed) Coroutines.Start(mb, routine);
		}
	}

	// SendMessage: every script on the (active) object with a method of that name, of any access, taking no argument or
	// the one given. A message nobody receives is not an error.
	internal static class Messages
	{
		internal static void Send(GameObject go, string name, object value, bool hasValue)
		{
			if (Object.IsNull(go) || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				bool wrong;
				MethodInfo m = Lifecycle.Receiver(mb.GetType(), name, value, hasValue, out wrong);
				if (wrong)
					Player.Report(new ArgumentException("Failed to call function " + name + " of class " + mb.GetType().Name
						+ ": the argument " + value.GetType().Name + " does not fit its parameter."));
				else if (m != null) Lifecycle.CallWith(mb, m, value);
			}
		}
	}

	internal static class Coroutines
	{
		internal enum Wait { NextFrame, Seconds, Coroutine }

		static readonly List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (Object.IsNull(mb) || !mb.gameObjectRef.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (Object.IsNull(mb) ? "" : mb.name) + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.owner = mb;
			c.stack.Push(routine);
			all.Add(c);
			Step(c);
			return c;
		}

		internal static Coroutine Start(MonoBehaviour mb, string methodName, object value, bool hasValue)
		{
			bool wrong;
			MethodInfo m = Lifecycle.Receiver(mb.GetType(), methodName, value, hasValue, out wrong);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = Lifecycle.CallWith(mb, m, value) as IEnumerator;
			return routine == null ? null : Start(mb, routine);
		}

		// Runs the coroutine to its next yield and notes what it waits for.
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Player.Report(e); Finish(c); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				c.yieldFrame = Player.frame;
				IEnumerator nested = y as IEnumerator;
				Coroutine other = y as Coroutine;
				if (nested != null) { c.stack.Push(nested); continue; }
				if (other != null)
				{
					if (other.done) continue;
					c.wait = Wait.Coroutine;
					c.waitingFor = other;
					return;
				}
				// Only another Coroutine, a nested IEnumerator and WaitForSeconds are told apart.
				// Any other yielded value resumes at the next frame's Tick. Unity instead resumes
				// a WaitForEndOfFrame at the end of the same frame.
				if (y is WaitForSeconds)
				{
					c.wait = Wait.Seconds;
					c.resumeAt = Player.now + ((WaitForSeconds)y).seconds;
				}
				else c.wait = Wait.NextFrame;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			if (c.done) return;
			c.done = true;
			foreach (Coroutine w in all.ToArray())
				if (!w.done && w.wait == Wait.Coroutine && w.waitingFor == c)
				{
					w.waitingFor = null;
					Step(w);
				}
		}

		internal static void Stop(MonoBehaviour mb)
		{
			foreach (Coroutine c in all.ToArray())
				if (c.owner == (object)mb && !c.done) Finish(c);
		}

		// After Update: what waits a frame or for its seconds.
		internal static void Tick()
		{
			int n = all.Count;
			for (int i = 0; i < n && i < all.Count; i++)
			{
				Coroutine c = all[i];
				if (c.done) continue;
				if (Object.IsNull(c.owner) || !c.owner.gameObjectRef.activeInHierarchy) { Finish(c); continue; }
				bool due = c.yieldFrame < Player.frame
					&& (c.wait == Wait.NextFrame || (c.wait == Wait.Seconds && Player.now + Player.Epsilon >= c.resumeAt));
				if (due) Step(c);
			}
			all.RemoveAll(c => c.done);
		}

		internal static void Clear() { all.Clear(); }
	}

	// Invoke: called by name once after its delay of game time, unless the script is destroyed first.
	internal static class Invokes
	{
		sealed class Entry
		{
			internal MonoBehaviour owner;
			internal string name;
			internal double due;
			internal bool cancelled;
		}

		static readonly List<Entry> entries = new List<Entry>();

		internal static void Add(MonoBehaviour mb, string name, float time)
		{
			Entry e = new Entry();
			e.owner = mb;
			e.name = name;
			e.due = Player.now + time;
			entries.Add(e);
		}

		internal static void Cancel(MonoBehaviour mb)
		{
			foreach (Entry e in entries)
				if (e.owner == (object)mb) e.cancelled = true;
		}

		internal static void Tick()
		{
			int n = entries.Count;
			for (int i = 0; i < n; i++)
			{
				Entry e = entries[i];
				if (e.cancelled) continue;
				if (Object.IsNull(e.owner)) { e.cancelled = true; continue; }
				if (Player.now + Player.Epsilon < e.due) continue;
				e.cancelled = true;
				MethodInfo m = null;
				foreach (MethodInfo candidate in Lifecycle.Methods(e.owner.GetType(), e.name))
					if (candidate.GetParameters().Length == 0) { m = candidate; break; }
				if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
				else Lifecycle.Call(e.owner, m, null);
			}
			entries.RemoveAll(e => e.cancelled);
		}

		internal static void Clear() { entries.Clear(); }
	}
}
