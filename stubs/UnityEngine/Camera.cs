// Stand-in for UnityEngine (Unity's engine API): Camera (Camera.main and one projection shared by every screen/world conversion).
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float depth { get; set; }
		public Rect rect { get; set; } = new Rect (0, 0, 1, 1);

		// The first active, enabled camera on an object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject g in EngineHost.AllObjects) {
					if (g.tag != "MainCamera" || !g.activeInHierarchy) continue;
					Camera c = g.Find (typeof(Camera)) as Camera;
					if ((object)c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public Rect pixelRect { get { Rect r = rect; return new Rect (r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
		/// <summary>
		/// Read-only in this stub. Unity also lets aspect be set, and the set value holds until
		/// ResetAspect. Here it is always the pixel rect's width over its height, or 1 when that
		/// height is 0.
		/// </summary>
		public float aspect { get { Rect p = pixelRect; return p.height > 0 ? p.width / p.height : 1f; } }

		float HalfHeight { get { return orthographic ? orthographicSize : (float)Math.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// Viewport: (0,0) bottom left to (1,1) top right of the camera's rect; z is the depth along the camera's forward.
		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Transform t = transform;
			Vector3 l = Quaternion.Inverse (t.rotation) * (position - t.position);
			float hh = HalfHeight, hw = hh * aspect, z = orthographic ? 1f : (Math.Abs (l.z) < 1e-7f ? 1e-7f : l.z);
			return new Vector3 ((l.x / (z * hw) + 1f) * 0.5f, (l.y / (z * hh) + 1f) * 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint (Vector3 position)
		{
			Transform t = transform;
			float hh = HalfHeight, hw = hh * aspect, z = orthographic ? 1f : position.z;
			Vector3 l = new Vector3 ((position.x * 2f - 1f) * hw * z, (position.y * 2f - 1f) * hh * z, position.z);
			return t.position + t.rotation * l;
		}

		public Vector3 ViewportToScreenPoint (Vector3 p) { Rect r = pixelRect; return new Vector3 (r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
		public Vector3 ScreenToViewportPoint (Vector3 p) { Rect r = pixelRect; return new Vector3 ((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
		public Vector3 WorldToScreenPoint (Vector3 position) { return ViewportToScreenPoint (WorldToViewportPoint (position)); }
		public Vector3 ScreenToWorldPoint (Vector3 position) { return ViewportToWorldPoint (ScreenToViewportPoint (position)); }

		// The ray starts on the near plane.
		public Ray ViewportPointToRay (Vector3 position)
		{
			Vector3 o = ViewportToWorldPoint (new Vector3 (position.x, position.y, nearClipPlane));
			return new Ray (o, orthographic ? transform.forward : o - transform.position);
		}

		public Ray ScreenPointToRay (Vector3 position) { return ViewportPointToRay (ScreenToViewportPoint (position)); }
	}
}
