// Stand-in for UnityEngine (Unity's engine API): colliders, Rigidbody, Mesh, and Physics raycasts against sphere and box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public int triangleIndex { get; internal set; }
		public Transform transform { get { return (object)collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		bool isEnabled = true;

		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger { get; set; }

		// Where a ray from o along the unit direction d enters the collider (a ray starting inside hits nothing).
		internal virtual bool Intersect (Vector3 o, Vector3 d, out float dist, out Vector3 normal)
		{
			dist = 0;
			normal = Vector3.zero;
			return false;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		internal override bool Intersect (Vector3 o, Vector3 d, out float dist, out Vector3 normal)
		{
			dist = 0;
			normal = Vector3.zero;
			Vector3 s = transform.lossyScale, c = transform.TransformPoint (center);
			float r = radius * Math.Max (Math.Abs (s.x), Math.Max (Math.Abs (s.y), Math.Abs (s.z)));
			Vector3 oc = o - c;
			float b = Vector3.Dot (oc, d), k = Vector3.Dot (oc, oc) - r * r;
			if (k <= 0 || b > 0) return false;
			float disc = b * b - k;
			if (disc < 0) return false;
			dist = -b - (float)Math.Sqrt (disc);
			normal = (o + d * dist - c).normalized;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// Slab test in the box's own space, oriented by the transform's rotation and scaled by its scale.
		internal override bool Intersect (Vector3 o, Vector3 d, out float dist, out Vector3 normal)
		{
			dist = 0;
			normal = Vector3.zero;
			Transform t = transform;
			Vector3 ls = t.lossyScale;
			if (ls.x == 0 || ls.y == 0 || ls.z == 0) return false;
			Vector3 lo = t.InverseTransformPoint (o) - center, ld = t.InverseTransformVector (d);
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			float sign = 0;
			for (int i = 0; i < 3; i++) {
				float h = Math.Abs (size [i]) * 0.5f;
				if (Math.Abs (ld [i]) < 1e-12f) {
					if (lo [i] < -h || lo [i] > h) return false;
					continue;
				}
				float t1 = (-h - lo [i]) / ld [i], t2 = (h - lo [i]) / ld [i], s = -1;
				if (t1 > t2) {
					float tmp = t1;
					t1 = t2;
					t2 = tmp;
					s = 1;
				}
				if (t1 > tmin) {
					tmin = t1;
					axis = i;
					sign = s;
				}
				tmax = Math.Min (tmax, t2);
				if (tmin > tmax) return false;
			}
			if (axis < 0 || tmin < 0) return false;
			dist = tmin;
			Vector3 n = Vector3.zero;
			n [axis] = sign / ls [axis];
			normal = t.TransformDirection (n).normalized;
			return true;
		}
	}

	// Raycasts skip mesh colliders.
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
	}

	/// <summary>
	/// Only holds values: nothing moves a body by its velocity or gravity, while Unity's physics
	/// step integrates both.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public int[] triangles { get; set; } = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		/// <summary>
		/// Here mesh is the same object as sharedMesh, whereas Unity's mesh getter returns a copy
		/// of the shared mesh that it makes on first access and that belongs to this filter.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> hits = Cast (origin, direction, maxDistance, layerMask, true);
			hitInfo = hits.Count > 0 ? hits [0] : new RaycastHit ();
			return hits.Count > 0;
		}

		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast (ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static RaycastHit[] RaycastAll (Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast (origin, direction, maxDistance, layerMask, false).ToArray ();
		}

		// Active objects and enabled colliders only, triggers included; hits sorted by distance.
		static List<RaycastHit> Cast (Vector3 origin, Vector3 direction, float maxDistance, int layerMask, bool nearestOnly)
		{
			List<RaycastHit> hits = new List<RaycastHit> ();
			if (direction.sqrMagnitude < 1e-12f) return hits;
			Vector3 d = direction.normalized;
			foreach (GameObject g in EngineHost.AllObjects) {
				if (((1 << g.layer) & layerMask) == 0 || !g.activeInHierarchy) continue;
				foreach (Component comp in g.components) {
					Collider c = comp as Collider;
					float dist;
					Vector3 n;
					if ((object)c != null && !c.destroyed && c.enabled && c.Intersect (origin, d, out dist, out n) && dist <= maxDistance)
						hits.Add (new RaycastHit { collider = c, point = origin + d * dist, normal = n, distance = dist, triangleIndex = -1 });
				}
			}
			hits.Sort ((a, b) => a.distance.CompareTo (b.distance));
			if (nearestOnly && hits.Count > 1) hits.RemoveRange (1, hits.Count - 1);
			return hits;
		}
	}
}
