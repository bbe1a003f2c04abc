// Stands in for the Unity engine (UnityEngine): the base Object with Unity's "fake null", Destroy, Instantiate, FindObjectOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string m_Name = "";
		// Destroyed objects compare equal to null, as in Unity.
		[NonSerialized] internal bool destroyed;

		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null && !ReferenceEquals(c.gameObject, null)) return c.gameObject.name;
				return m_Name;
			}
			set
			{
				Component c = this as Component;
				if (c != null && !ReferenceEquals(c.gameObject, null)) { c.gameObject.name = value; return; }
				GameObject go = this as GameObject;
				if (go != null) Scene.Rename(go, m_Name, value);
				m_Name = value ?? "";
			}
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		// At the end of the frame, or after t seconds of game time.
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Scene.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			Scene.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Scene.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Scene.Instantiate(original, position, rotation);
		}

		// The first component of that type on an active object; where there is none of that type anywhere,
		// a placeholder object holding a new one (scene content that is not written).
		public static Object FindObjectOfType(Type type)
		{
			return Scene.FindObjectOfType(type);
		}

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			return ReferenceEquals(this, other) || (other is Object && destroyed && ((Object)other).destroyed);
		}

		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	public class ScriptableObject : Object
	{
	}

	// A text file under Resources.
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : System.Attribute
	{
	}

	public class ExecuteInEditMode : System.Attribute
	{
	}
}
