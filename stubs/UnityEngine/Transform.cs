// Stand-in for UnityEngine (Unity's engine API): Transform (local and world pose, parent chain, child lookup).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 localPos, localScl = Vector3.one;
		internal Quaternion localRot = Quaternion.identity;
		internal Transform parentT;
		internal List<Transform> children = new List<Transform> ();

		internal Transform () { }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler (value); } }

		public Vector3 position {
			get { return parentT is null ? localPos : parentT.TransformPoint (localPos); }
			set { localPos = parentT is null ? value : parentT.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parentT is null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT is null ? value : Quaternion.Inverse (parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		/// <summary>
		/// Multiplies scales component by component and ignores the parents' rotations, so under a
		/// rotated parent with uneven scale this differs from Unity, whose lossyScale comes from
		/// the full world matrix.
		/// </summary>
		public Vector3 lossyScale { get { return parentT is null ? localScl : Vector3.Scale (parentT.lossyScale, localScl); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Assigning parent keeps the world pose, as in Unity.
		public Transform parent { get { return parentT; } set { SetParent (value, true); } }

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index outside 0..childCount-1 throws the list's ArgumentOutOfRangeException here,
		/// where Unity throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild (int index) { return children [index]; }

		public bool IsChildOf (Transform p)
		{
			for (Transform t = this; !(t is null); t = t.parentT)
				if (ReferenceEquals (t, p)) return true;
			return false;
		}

		public void SetParent (Transform p) { SetParent (p, true); }

		public void SetParent (Transform p, bool worldPositionStays)
		{
			if (IsNull (p)) p = null;
			if (!(p is null) && p.IsChildOf (this)) {
				Debug.LogError ("Cannot make '" + name + "' a child of itself or of its own children.");
				return;
			}
			if (ReferenceEquals (p, parentT)) return;
			bool was = go.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			if (!(parentT is null)) parentT.children.Remove (this);
			parentT = p;
			if (!(p is null)) p.children.Add (this);
			if (worldPositionStays) {
				position = wp;
				rotation = wr;
				Vector3 ps = p is null ? Vector3.one : p.lossyScale;
				localScl = new Vector3 (Div (ws.x, ps.x), Div (ws.y, ps.y), Div (ws.z, ps.z));
			}
			if (was != go.activeInHierarchy) EngineHost.ActivationChanged (go, !was);
		}

		// Looks along a "a/b" path of direct children, inactive ones too.
		public Transform Find (string name)
		{
			Transform t = this;
			foreach (string seg in name.Split ('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.go.name == seg) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild (string name) { return Find (name); }

		public Vector3 TransformPoint (Vector3 p)
		{
			Vector3 v = localPos + localRot * Vector3.Scale (localScl, p);
			return parentT is null ? v : parentT.TransformPoint (v);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 v = Quaternion.Inverse (localRot) * ((parentT is null ? p : parentT.InverseTransformPoint (p)) - localPos);
			return new Vector3 (Div (v.x, localScl.x), Div (v.y, localScl.y), Div (v.z, localScl.z));
		}

		public Vector3 TransformDirection (Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformVector (Vector3 v) { return InverseTransformPoint (v) - InverseTransformPoint (Vector3.zero); }

		public void LookAt (Transform target) { LookAt (target.position, Vector3.up); }
		public void LookAt (Transform target, Vector3 worldUp) { LookAt (target.position, worldUp); }
		public void LookAt (Vector3 worldPosition) { LookAt (worldPosition, Vector3.up); }
		public void LookAt (Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation (d, worldUp);
		}

		static float Div (float a, float b) { return b == 0f ? 0f : a / b; }
	}
}
