// Stands in for the Unity engine (UnityEngine): the camera (screen and world agree one to one in x and y) and ray casts
// against the colliders' boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// The ray starts this far in front of the board (z = -100) and runs towards +z, so that the game's own
		// Raycast(ray, hit, 1000) reaches the board and the windows (z 0 to 900).
		const float RayStartZ = -100f;

		// The enabled camera on an active object tagged MainCamera; a placeholder one where the scene has none.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				GameObject p = Scene.Placeholder("Main Camera", null, 0);
				p.tag = "MainCamera";
				return p.AddComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(new Vector3(position.x, position.y, RayStartZ), Vector3.forward);
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		// The box in world space: BoxCollider.size (else a unit box) times the world scale, centred on the object.
		public Bounds bounds
		{
			get
			{
				BoxCollider box = this as BoxCollider;
				Vector3 size = box != null ? box.size : Vector3.one;
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public class Collision2D
	{
	}

	public static class Physics
	{
		// The nearest enabled collider on an active object whose box the ray enters within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (GameObject go in Scene.Objects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					if (col == null || !col.enabled) continue;
					float d;
					if (Enter(ray, col.bounds, out d) && d <= maxDistance && d < best)
					{
						best = d;
						hitInfo.collider = col;
					}
				}
			}
			return hitInfo.collider != null;
		}

		// Slab test of a ray against an axis-aligned box: the distance at which the ray enters it (0 when it starts inside).
		static bool Enter(Ray ray, Bounds b, out float distance)
		{
			double tMin = 0, tMax = double.PositiveInfinity;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z };
			float[] hi = { b.max.x, b.max.y, b.max.z };
			distance = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax) return false;
			}
			distance = (float)tMin;
			return true;
		}
	}
}
