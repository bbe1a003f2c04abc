// Stands in for the Unity engine (UnityEngine): the scene: every live object, scene loading through the builders the
// host registers, activation, Destroy, Instantiate, and the blank placeholders for scene content nobody wrote.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Scene
	{
		// Field placeholders stop at this depth (a component on a placeholder made for a field of a component on a placeholder ...).
		const int MaxPlaceholderDepth = 3;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, List<GameObject>> byName = new Dictionary<string, List<GameObject>>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<Type, Component> foundOfType = new Dictionary<Type, Component>();
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Component> pendingWake = new List<Component>();
		static readonly List<MonoBehaviour> pendingFill = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static bool building;
		static bool loading;
		static string pendingLoad;
		internal static string loadedLevelName = "";

		internal static void Register(GameObject go)
		{
			go.sceneBuilt = building;
			objects.Add(go);
		}

		internal static void Rename(GameObject go, string oldName, string newName)
		{
			if (go.asset || go.destroyed) return;
			List<GameObject> list;
			if (oldName != null && byName.TryGetValue(oldName, out list)) list.Remove(go);
			if (!byName.TryGetValue(newName ?? "", out list)) byName[newName ?? ""] = list = new List<GameObject>();
			list.Add(go);
		}

		internal static IEnumerable<GameObject> Objects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed) yield return go;
		}

		internal static MonoBehaviour[] Behaviours() { return behaviours.ToArray(); }

		internal static GameObject Find(string name)
		{
			List<GameObject> list;
			// exists records that an inactive object has the name, which gives null as in Unity.
			// Where no object has the name at all, a blank placeholder is made and returned.
			// Unity's GameObject.Find would give null in that case.
			bool exists = false;
			if (name != null && name.IndexOf('/') >= 0) return FindPath(name);
			if (name != null && byName.TryGetValue(name, out list))
				foreach (GameObject go in list)
				{
					if (go.destroyed) continue;
					if (go.activeInHierarchy) return go;
					exists = true;
				}
			// A clone's name is never scene content: where no clone is alive, there is none.
			return exists || name == null || name.EndsWith("(Clone)") ? null : Placeholder(name, null, 0);
		}

		// A path "A/B/C", as Unity's GameObject.Find takes it: the active C whose parent is B, whose parent is A ("/A/..." : A
		// is a root). Nothing is made for a path that leads nowhere.
		static GameObject FindPath(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			List<GameObject> list;
			if (!byName.TryGetValue(parts[parts.Length - 1], out list)) return null;
			foreach (GameObject go in list)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				int i = parts.Length - 1;
				for (; i > 0 && t.parentRef != null && t.parentRef.gameObject.name == parts[i - 1]; i--) t = t.parentRef;
				if (i == 0 && (path[0] != '/' || t.parentRef == null)) return go;
			}
			return null;
		}

		internal static bool MakesChildren(GameObject go) { return go.placeholder || go.sceneBuilt; }

		// Find and GetChild make a missing child as a placeholder, unless the builder wrote every child of the object.
		internal static bool MakesChildObjects(GameObject go) { return MakesChildren(go) && !go.childrenWritten; }

		internal static GameObject Placeholder(string name, Transform parent, int depth)
		{
			GameObject go = new GameObject(name, parent != null && parent.gameObject.asset);
			go.placeholder = true;
			go.placeholderDepth = depth;
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		internal static Type ComponentType(string name)
		{
			Type found;
			if (name == null) return null;
			if (typesByName.TryGetValue(name, out found)) return found;
			foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name, false) ?? asm.GetType("UnityEngine." + name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
			}
			typesByName[name] = found;
			return found;
		}

		// ---- components and lifecycle ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go == null || go.destroyed) return null;
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: " + (type == null ? "null" : type.Name) + " is not a component that can be added.");
				return null;
			}
			Component c = Attach(go, type);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.asset && MakesChildren(go) && go.placeholderDepth < MaxPlaceholderDepth)
			{
				if (building) pendingFill.Add(mb);
				else Serialization.FillInspectorFields(mb, go.placeholderDepth + 1);
			}
			if (c != null && !go.asset && go.activeInHierarchy) Wake(c);
			return c;
		}

		internal static Component AddForPlaceholder(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform)) return null;
			return AddComponent(go, type);
		}

		static Component Attach(GameObject go, Type type)
		{
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (System.Reflection.TargetInvocationException e) { Player.Report(e.InnerException ?? e); return null; }
			c.gameObjectRef = go;
			go.components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				mb.lifecycle = Lifecycle.For(type);
				if (!go.asset) behaviours.Add(mb);
			}
			else c.awoken = true;
			return c;
		}

		// Awake, then OnEnable.
		internal static void Wake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			if (building) { pendingWake.Add(c); return; }
			c.awoken = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			GameObject go = mb.gameObjectRef;
			Lifecycle.Call(mb, mb.lifecycle.Awake);
			if (!mb.destroyed && mb.enabled && go.activeInHierarchy) Lifecycle.Call(mb, mb.lifecycle.OnEnable);
		}

		// A loaded scene: every script's inspector references are there (active or not) before any Awake.
		static void WakePending()
		{
			MonoBehaviour[] fill = pendingFill.ToArray();
			pendingFill.Clear();
			foreach (MonoBehaviour mb in fill)
				if (!mb.destroyed) Serialization.FillInspectorFields(mb, mb.gameObjectRef.placeholderDepth + 1);
			Component[] list = pendingWake.ToArray();
			pendingWake.Clear();
			foreach (Component c in list)
				if (!c.destroyed && !c.awoken && c.gameObjectRef.activeInHierarchy) Wake(c);
		}

		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			if (now) Activate(go.transform, true);
			else Deactivate(go.transform, true);
		}

		static void Activate(Transform t, bool root)
		{
			GameObject go = t.gameObject;
			if (!root && !go.activeSelf) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || !go.activeInHierarchy) continue;
				if (!c.awoken) Wake(c);
				else
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.enabled) Lifecycle.Call(mb, mb.lifecycle.OnEnable);
				}
			}
			foreach (Transform child in t.children.ToArray()) Activate(child, false);
		}

		// Deactivation stops the object's coroutines and calls OnDisable, as in Unity.
		static void Deactivate(Transform t, bool root)
		{
			GameObject go = t.gameObject;
			if (!root && !go.activeSelf) return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				Coroutines.Stop(mb);
				if (mb.awoken && mb.enabled) Lifecycle.Call(mb, mb.lifecycle.OnDisable);
			}
			foreach (Transform child in t.children.ToArray()) Deactivate(child, false);
		}

		internal static Object FindObjectOfType(Type type)
		{
			Component inactive;
			Component c = FindExisting(type, out inactive);
			if (c != null || inactive != null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || EngineHost.BuiltOnly.Contains(type)) return c;
			// No instance of the type exists here, active or inactive, so a placeholder object
			// named after the type is made and holds a new one. Unity's FindObjectOfType gives
			// null in this case. Types listed in EngineHost.BuiltOnly, abstract types and
			// non-components still give null.
			return AddComponent(Placeholder(type.Name, null, 0), type);
		}

		// The scene's instance of a script, active or not.
		internal static Component FindAny(Type type)
		{
			Component inactive;
			return FindExisting(type, out inactive) ?? inactive;
		}

		// The first component of that type on an active object, else null and the first on an inactive object.
		static Component FindExisting(Type type, out Component inactive)
		{
			Component cached;
			inactive = null;
			if (foundOfType.TryGetValue(type, out cached) && !cached.destroyed && cached.gameObjectRef.activeInHierarchy) return cached;
			foreach (GameObject go in objects)
			{
				if (go.destroyed) continue;
				foreach (Component c in go.components)
				{
					if (!type.IsInstanceOfType(c)) continue;
					if (go.activeInHierarchy) { foundOfType[type] = c; return c; }
					if (inactive == null) inactive = c;
				}
			}
			return null;
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroyQueue.Add(new KeyValuePair<Object, double>(obj, Player.now + Math.Max(0f, t)));
		}

		internal static void ProcessDestroys()
		{
			for (int round = 0; round < 10 && destroyQueue.Count > 0; round++)
			{
				List<Object> due = new List<Object>();
				destroyQueue.RemoveAll(e =>
				{
					if (e.Value > Player.now + Player.Epsilon) return false;
					due.Add(e.Key);
					return true;
				});
				if (due.Count == 0) break;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) DestroyGameObject(go);
			else if (c is Transform) Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
			else if (c != null) DestroyComponent(c);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			GameObject go = c.gameObjectRef;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				Coroutines.Stop(mb);
				Invokes.Cancel(mb);
				if (mb.awoken && mb.enabled && go.activeInHierarchy) Lifecycle.Call(mb, mb.lifecycle.OnDisable);
				if (mb.awoken) Lifecycle.Call(mb, mb.lifecycle.OnDestroy);
			}
			c.destroyed = true;
			go.components.Remove(c);
		}

		// OnDisable then OnDestroy for the whole hierarchy, then it is gone (compares equal to null).
		static void DestroyGameObject(GameObject root)
		{
			if (root.dying) return;
			List<GameObject> all = new List<GameObject>();
			Collect(root.transform, all);
			bool[] wasActive = new bool[all.Count];
			for (int i = 0; i < all.Count; i++) { wasActive[i] = all[i].activeInHierarchy; all[i].dying = true; }
			for (int i = 0; i < all.Count; i++)
				foreach (Component c in all[i].components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					Coroutines.Stop(mb);
					Invokes.Cancel(mb);
					if (wasActive[i] && mb.awoken && mb.enabled) Lifecycle.Call(mb, mb.lifecycle.OnDisable);
				}
			foreach (GameObject go in all)
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed && mb.awoken) Lifecycle.Call(mb, mb.lifecycle.OnDestroy);
				}
			foreach (GameObject go in all) Forget(go);
			Transform p = root.transform.parentRef;
			if (p != null) p.children.Remove(root.transform);
		}

		static void Collect(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			foreach (Transform c in t.children) Collect(c, all);
		}

		static void Forget(GameObject go)
		{
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null) { Coroutines.Stop(mb); Invokes.Cancel(mb); }
			}
			go.destroyed = true;
			List<GameObject> list;
			if (byName.TryGetValue(go.name, out list)) list.Remove(go);
		}

		internal static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObjectRef : null);
			if (src == null)
			{
				Object copy = Serialization.CloneAsset(original);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone = CloneTree(src.transform, null, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs) Serialization.Copy(p.Key, p.Value, map);
			Transform t = clone.transform;
			t.localPosition = position ?? src.transform.position;
			t.localRotation = rotation ?? src.transform.rotation;
			clone.name = src.name + "(Clone)";
			if (clone.activeSelf) Activate(t, true);
			if (original is GameObject) return clone;
			Object mapped;
			return map.TryGetValue(original, out mapped) ? mapped : null;
		}

		static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject s = src.gameObject;
			GameObject g = new GameObject(s.name);
			g.placeholder = s.placeholder;
			g.placeholderDepth = s.placeholderDepth;
			g.childrenWritten = s.childrenWritten;
			g.tag = s.tag;
			g.SetActiveRaw(s.activeSelf);
			Transform t = g.transform;
			map[s] = g;
			map[src] = t;
			t.localPosition = src.localPosition;
			t.localRotation = src.localRotation;
			t.localScale = src.localScale;
			if (parent != null) { t.parentRef = parent; parent.children.Add(t); }
			foreach (Component c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = Attach(g, c.GetType());
				if (cc == null) continue;
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in src.children) CloneTree(child, t, map, pairs);
			return g;
		}

		// ---- scenes ----

		// Inside a frame the level changes at the end of that frame (after its deferred Destroys), as Unity does; called
		// outside a frame (the host's start, tests) it changes at once.
		internal static void RequestLoad(string name)
		{
			pendingLoad = name;
			if (!Player.inFrame && !loading) RunPendingLoads();
		}

		internal static void RunPendingLoads()
		{
			for (int guard = 0; pendingLoad != null && guard < 100; guard++)
			{
				string name = pendingLoad;
				pendingLoad = null;
				Load(name);
			}
		}

		static void Load(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Player.Report(new InvalidOperationException("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."));
				return;
			}
			loading = true;
			try
			{
				foreach (GameObject go in objects.ToArray())
				{
					if (go.destroyed || go.transform.parentRef != null || go.keepOnLoad) continue;
					// A child marked keepOnLoad is moved to the root and survives the load, while
					// the rest of its tree is destroyed. Unity applies DontDestroyOnLoad only to
					// root objects, so there such a child would be destroyed with its parent.
					DetachKept(go.transform);
					DestroyGameObject(go);
				}
				Compact();
				loadedLevelName = name;
				building = true;
				try { build(); }
				catch (Exception e) { Player.Report(e); }
				finally { building = false; }
				WakePending();
			}
			finally { loading = false; }
		}

		static void DetachKept(Transform t)
		{
			foreach (Transform c in t.children.ToArray())
			{
				if (c.gameObject.keepOnLoad) c.SetParent(null, true);
				else DetachKept(c);
			}
		}

		// Drops everything without any callback, as when the program is killed.
		internal static void Clear()
		{
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components) c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			byName.Clear();
			behaviours.Clear();
			foundOfType.Clear();
			pendingWake.Clear();
			pendingFill.Clear();
			destroyQueue.Clear();
			pendingLoad = null;
			building = loading = false;
			loadedLevelName = "";
		}
	}
}
