// Stand-in for UnityEngine (Unity's engine API): GameObject (components, activation, tags, SendMessage, Find).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		internal Transform tr;
		internal bool activeSelfFlag = true, isAsset, dontDestroy;
		string tagName = "Untagged";

		public int layer { get; set; }

		public GameObject () : this ("New Game Object") { }

		public GameObject (string name)
		{
			this.name = name;
			isAsset = EngineHost.assetDepth > 0;
			tr = new Transform ();
			tr.go = this;
			tr.awoken = true;
			components.Add (tr);
			if (!isAsset) EngineHost.objects.Add (this);
		}

		public Transform transform { get { Alive (); return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub accepts any string as a tag. Unity throws when the tag is not defined in the
		/// project's tag list.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy {
			get { return activeSelfFlag && (tr.parentT is null || tr.parentT.go.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			Alive ();
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			if (was != activeInHierarchy) EngineHost.ActivationChanged (this, !was);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof(T)); }

		public Component AddComponent (Type componentType)
		{
			Alive ();
			if (componentType == typeof(Transform)) return tr;
			foreach (RequireComponent rc in componentType.GetCustomAttributes (typeof(RequireComponent), true))
				foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && Find (req) == null) AddComponent (req);
			Component c;
			try {
				c = (Component)Activator.CreateInstance (componentType, true);
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
			c.go = this;
			Cloning.InitSerializedDefaults (c);
			components.Add (c);
			EngineHost.Register (c);
			EngineHost.Lifecycle (c);
			return c;
		}

		internal Component Find (Type t)
		{
			foreach (Component c in components)
				if (!c.destroyed && t.IsInstanceOfType (c)) return c;
			return null;
		}

		public T GetComponent<T> ()
		{
			Alive ();
			foreach (Component c in components)
				if (!c.destroyed && c is T) return (T)(object)c;
			return default(T);
		}

		// Calls the method on every MonoBehaviour of an active object (private too, 0 or 1 parameter).
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (Dispatch (methodName, value) == 0 && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage (string methodName, SendMessageOptions options) { SendMessage (methodName, null, options); }

		internal int Dispatch (string methodName, object value)
		{
			if (destroyed || isAsset || !activeInHierarchy) return 0;
			int n = 0;
			foreach (Component c in components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if ((object)b == null || b.destroyed) continue;
				MethodInfo m1 = EngineHost.FindMethod (b.GetType (), methodName, 1), m0 = EngineHost.FindMethod (b.GetType (), methodName, 0);
				if (m1 == null && m0 == null) continue;
				n++;
				if (m1 != null && (value == null ? m0 == null : m1.GetParameters () [0].ParameterType.IsInstanceOfType (value))) {
					Type pt = m1.GetParameters () [0].ParameterType;
					EngineHost.Invoke (b, m1, new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance (pt) : null) });
				} else if (m0 != null)
					EngineHost.Invoke (b, m0, null);
				else
					Debug.LogError ("SendMessage " + methodName + ": " + b.GetType ().Name + " takes " + m1.GetParameters () [0].ParameterType.Name + ", not " + value.GetType ().Name);
			}
			return n;
		}

		// Active objects only; "a/b" matches the end of a hierarchy path, a leading "/" matches from the root.
		public static GameObject Find (string name)
		{
			if (name == null) return null;
			bool fromRoot = name.StartsWith ("/");
			string[] segs = (fromRoot ? name.Substring (1) : name).Split ('/');
			foreach (GameObject g in EngineHost.AllObjects) {
				if (!g.activeInHierarchy) continue;
				Transform t = g.tr;
				int i = segs.Length - 1;
				for (; i >= 0 && !(t is null) && t.go.name == segs [i]; i--) t = t.parentT;
				if (i < 0 && (!fromRoot || t is null)) return g;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag just gives an empty array in this stub. Unity throws for a tag that is
		/// not defined in the project's tag list.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			List<GameObject> list = new List<GameObject> ();
			foreach (GameObject g in EngineHost.AllObjects)
				if (g.activeInHierarchy && g.tagName == tag) list.Add (g);
			return list.ToArray ();
		}

		public static GameObject CreatePrimitive (PrimitiveType type)
		{
			GameObject g = new GameObject (type.ToString ());
			g.AddComponent<MeshFilter> ().sharedMesh = new Mesh { name = type.ToString () };
			g.AddComponent<MeshRenderer> ();
			switch (type) {
			case PrimitiveType.Sphere:
				g.AddComponent<SphereCollider> ();
				break;
			case PrimitiveType.Cube:
				g.AddComponent<BoxCollider> ();
				break;
			// Capsule and Cylinder get a BoxCollider sized (1, 2, 1) here. Unity gives both of
			// them a CapsuleCollider.
			case PrimitiveType.Capsule:
			case PrimitiveType.Cylinder:
				g.AddComponent<BoxCollider> ().size = new Vector3 (1, 2, 1);
				break;
			default:
				g.AddComponent<MeshCollider> ().sharedMesh = g.GetComponent<MeshFilter> ().sharedMesh;
				break;
			}
			return g;
		}
	}
}
