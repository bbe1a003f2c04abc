// Stands in for the Unity engine (UnityEngine): GameObject, with Unity's activation rules and the blank placeholders
// that stand for scene content nobody wrote.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] Transform m_Transform;
		[NonSerialized] bool m_ActiveSelf = true;
		[NonSerialized] string m_Tag = "Untagged";
		[NonSerialized] internal bool keepOnLoad;
		// Made by a scene builder, or a blank placeholder: both stand for scene content, see Scene.
		[NonSerialized] internal bool sceneBuilt;
		[NonSerialized] internal bool placeholder;
		// A scene builder's object whose children the builder wrote, every one (EngineHost.ChildrenWritten).
		[NonSerialized] internal bool childrenWritten;
		[NonSerialized] internal int placeholderDepth;
		// A Resources asset: not in the scene, no lifecycle.
		[NonSerialized] internal bool asset;
		[NonSerialized] internal bool dying;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool asset)
		{
			this.asset = asset;
			m_Transform = new Transform();
			m_Transform.gameObject = this;
			m_Transform.awoken = true;
			components.Add(m_Transform);
			if (!asset) Scene.Register(this);
			this.name = name;
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.parentRef)
					if (!t.gameObject.m_ActiveSelf || t.gameObject.asset) return false;
				return true;
			}
		}

		public string tag
		{
			get { return m_Tag; }
			set { m_Tag = value ?? "Untagged"; }
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Scene.Objects())
				if (go.m_Tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}

		// The active object of that name (or at the end of a path "A/B/C"); a blank placeholder where no object of that name
		// exists at all (never for a clone's name).
		public static GameObject Find(string name)
		{
			return Scene.Find(name);
		}

		internal void SetActiveRaw(bool value) { m_ActiveSelf = value; }

		public void SetActive(bool value)
		{
			if (destroyed || m_ActiveSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_ActiveSelf = value;
			Scene.ActiveChanged(this, wasActive);
		}

		// Unity's GetComponent: null where missing, except on a placeholder, which hands out any component asked of it.
		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			if (type == null) return null;
			for (int i = 0; i < components.Count; i++)
				if (type.IsInstanceOfType(components[i])) return components[i];
			return placeholder ? Scene.AddForPlaceholder(this, type) : null;
		}

		public Component GetComponent(string type)
		{
			return GetComponent(Scene.ComponentType(type));
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T) found.Add((T)c);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T[] all = GetComponentsInChildren<T>(false);
			if (all.Length > 0) return all[0];
			return placeholder ? (T)Scene.AddForPlaceholder(this, typeof(T)) : null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			List<T> found = new List<T>();
			Collect(m_Transform, found, includeInactive);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (c is T) found.Add((T)c);
			foreach (Transform child in t.children)
				Collect(child, found, includeInactive);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			return Scene.AddComponent(this, componentType);
		}

		public Component AddComponent(string className)
		{
			Type t = Scene.ComponentType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: the class named '" + className + "' could not be found.");
				return null;
			}
			return AddComponent(t);
		}

		public void SendMessage(string methodName) { Messages.Send(this, methodName, null, false); }
		public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, true); }
	}
}
