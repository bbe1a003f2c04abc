// Stands in for the Unity engine (UnityEngine): the Transform tree (local and world position, rotation, scale, parent,
// children, Find/FindChild/GetChild; placeholders hand out the children asked of them).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentRef;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] Vector3 m_LocalPosition = Vector3.zero;
		[NonSerialized] Quaternion m_LocalRotation = Quaternion.identity;
		[NonSerialized] Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 localEulerAngles
		{
			get { return m_LocalRotation.eulerAngles; }
			set { m_LocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentRef == null ? m_LocalPosition : parentRef.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentRef == null ? m_LocalRotation : parentRef.rotation * m_LocalRotation; }
			set { m_LocalRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			// Multiplies the parent's lossy scale by this scale, axis by axis, and ignores the
			// parents' rotations, whereas Unity's lossyScale takes rotation into account.
			get { return parentRef == null ? m_LocalScale : Vector3.Scale(parentRef.lossyScale, m_LocalScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return parentRef == null ? local : parentRef.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentRef == null ? p : parentRef.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_LocalRotation) * (inParent - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		// About the axis in the object's own space.
		public void Rotate(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis); }

		// Setting the parent keeps the world position, rotation and scale, as Unity's parent setter does.
		public Transform parent
		{
			get { return parentRef; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, null) || newParent.destroyed) newParent = null;
			if (newParent == parentRef) return;
			for (Transform t = newParent; t != null; t = t.parentRef)
				if (t == this) return;
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 worldPos = position, worldScale = lossyScale;
			Quaternion worldRot = rotation;
			if (parentRef != null) parentRef.children.Remove(this);
			parentRef = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			if (gameObject.activeInHierarchy != wasActive) Scene.ActiveChanged(gameObject, wasActive);
		}

		public int childCount { get { return children.Count; } }

		// A child by name, or a path "A/B"; finds inactive children too. On a placeholder or a scene-built object a
		// missing child is made as a blank placeholder.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.gameObject.name == part) { next = c; break; }
				if (next == null)
				{
					if (!Scene.MakesChildObjects(t.gameObject)) return null;
					next = Scene.Placeholder(part, t, t.gameObject.placeholderDepth).transform;
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Transform GetChild(int index)
		{
			// On a placeholder or scene-built object, an index past the end adds blank children
			// named Child0, Child1 and so on up to that index; Unity throws for any index out of
			// range.
			if (index >= children.Count && index >= 0 && Scene.MakesChildObjects(gameObject))
				while (children.Count <= index)
					Scene.Placeholder("Child" + children.Count, this, gameObject.placeholderDepth);
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	/// <summary>
	/// Only World is defined in this stub; Unity's Space also has Self.
	/// </summary>
	public enum Space
	{
		World = 0,
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
