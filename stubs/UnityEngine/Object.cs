// Stand-in for UnityEngine (Unity's engine API): Object (null semantics, Instantiate, Destroy, Find), Component, Behaviour, MonoBehaviour, yield instructions, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		internal static bool IsNull (Object o) { return (object)o == null || o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			bool an = IsNull (a), bn = IsNull (b);
			return an || bn ? an && bn : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull (o); }

		public override bool Equals (object other)
		{
			Object o = other as Object;
			if (other != null && (object)o == null) return false;
			return this == o;
		}
		public override int GetHashCode () { return id; }
		public override string ToString () { return name + " (" + GetType ().FullName + ")"; }

		internal void Alive ()
		{
			if (destroyed) throw new MissingReferenceException ("The object of type '" + GetType ().Name + "' has been destroyed but you are still trying to access it.");
		}

		internal Object CloneRaw ()
		{
			Object c = (Object)MemberwiseClone ();
			c.id = ++nextId;
			c.destroyed = false;
			return c;
		}

		public static Object Instantiate (Object original) { return Cloning.Instantiate (original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Cloning.Instantiate (original, true, position, rotation); }

		// Destroy happens at the end of the frame; Destroy(component) removes just that component.
		public static void Destroy (Object obj)
		{
			if (!IsNull (obj) && !EngineHost.destroyQueue.Contains (obj)) EngineHost.destroyQueue.Add (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			GameObject g = target as GameObject;
			if ((object)g == null && target is Component) g = ((Component)target).go;
			if (IsNull (g)) return;
			while (!(g.tr.parentT is null)) g = g.tr.parentT.go;
			g.dontDestroy = true;
		}

		public static Object FindObjectOfType (Type type)
		{
			Object[] all = FindObjectsOfType (type);
			return all.Length > 0 ? all [0] : null;
		}

		// The array's runtime type is an array of the asked type, so callers may cast it.
		public static Object[] FindObjectsOfType (Type type)
		{
			List<Object> found = new List<Object> ();
			foreach (GameObject g in EngineHost.AllObjects) {
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType (g)) found.Add (g);
				foreach (Component c in g.components)
					if (!c.destroyed && type.IsInstanceOfType (c)) found.Add (c);
			}
			if (!typeof(Object).IsAssignableFrom (type)) return found.ToArray ();
			Array arr = Array.CreateInstance (type, found.Count);
			for (int i = 0; i < found.Count; i++) arr.SetValue (found [i], i);
			return (Object[])arr;
		}
	}

	// Deep copies of GameObject hierarchies for Instantiate, and the serializer's defaults for AddComponent.
	static class Cloning
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate (Object original, bool place, Vector3 pos, Quaternion rot)
		{
			if (Object.IsNull (original)) throw new ArgumentException ("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			if ((object)srcRoot == null && original is Component) srcRoot = ((Component)original).go;
			if ((object)srcRoot == null) {
				// A Mesh or other asset is copied field by field, so its arrays and other
				// reference fields stay shared with the original, while Unity's Instantiate gives
				// the copy its own data.
				Object copy = original.CloneRaw ();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			bool asset = EngineHost.assetDepth > 0;
			List<GameObject> srcs = new List<GameObject> (), copies = new List<GameObject> ();
			List<Component> comps = new List<Component> ();
			EngineHost.Collect (srcRoot, srcs, false);
			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			foreach (GameObject s in srcs) {
				GameObject g = (GameObject)s.CloneRaw ();
				g.components = new List<Component> ();
				g.isAsset = asset;
				g.dontDestroy = false;
				map [s] = g;
				copies.Add (g);
				foreach (Component c in s.components) {
					if (c.destroyed) continue;
					// Every field carries over from the source component, private and
					// NonSerialized ones included, where Unity copies only serialized fields and
					// leaves the rest at their initial values.
					Component cc = (Component)c.CloneRaw ();
					cc.go = g;
					cc.awoken = cc.started = false;
					map [c] = cc;
					g.components.Add (cc);
					comps.Add (cc);
					if (cc is Transform) g.tr = (Transform)cc;
				}
			}
			for (int i = 0; i < srcs.Count; i++) {
				Transform t = copies [i].tr;
				t.children = new List<Transform> ();
				t.parentT = i == 0 ? null : (Transform)map [srcs [i].tr.parentT];
				if (i > 0) t.parentT.children.Add (t);
			}
			GameObject root = copies [0];
			root.name = srcRoot.name + "(Clone)";
			root.tr.localPos = place ? pos : srcRoot.tr.position;
			root.tr.localRot = place ? rot : srcRoot.tr.rotation;
			foreach (Component c in comps) {
				c.OnCloned ();
				Remap (c, map);
			}
			if (!asset) {
				EngineHost.objects.AddRange (copies);
				foreach (Component c in comps) EngineHost.Register (c);
				foreach (Component c in comps) EngineHost.Lifecycle (c);
			}
			return original is Component ? (Object)map [original] : root;
		}

		// References into the copied hierarchy (also inside arrays and List<T>) point to the copies.
		static void Remap (object obj, Dictionary<object, object> map)
		{
			for (Type t = obj.GetType (); t != null && t.Assembly != EngineHost.EngineAssembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (Fields)) {
					object v = f.GetValue (obj);
					if (v == null) continue;
					object nv = RemapValue (v, map);
					if (!ReferenceEquals (nv, v)) f.SetValue (obj, nv);
				}
		}

		static object RemapValue (object v, Dictionary<object, object> map)
		{
			object c;
			if (v is Object) return map.TryGetValue (v, out c) ? c : v;
			Array a = v as Array;
			if (a != null) {
				Array copy = (Array)a.Clone ();
				if (a.Rank == 1 && !a.GetType ().GetElementType ().IsValueType)
					for (int i = 0; i < copy.Length; i++) {
						object e = copy.GetValue (i);
						if (e != null) copy.SetValue (RemapValue (e, map), i);
					}
				return copy;
			}
			Type ty = v.GetType ();
			if (ty.IsGenericType && ty.GetGenericTypeDefinition () == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance (ty);
				foreach (object e in (IList)v) copy.Add (e == null ? null : RemapValue (e, map));
				return copy;
			}
			// Other reference values, such as instances of plain serializable classes, stay shared
			// between source and copy, while Unity gives the copy its own instance.
			return v;
		}

		// Unity's serializer leaves serialized strings, arrays and lists non-null.
		internal static void InitSerializedDefaults (Component c)
		{
			for (Type t = c.GetType (); t != null && t.Assembly != EngineHost.EngineAssembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (Fields)) {
					if (f.IsInitOnly || f.IsDefined (typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined (typeof(SerializeField), true))) continue;
					if (f.GetValue (c) != null) continue;
					Type ft = f.FieldType;
					// Only strings, one-dimensional arrays and List<T> get a default here, so a
					// null field of a plain serializable class stays null, though Unity's
					// serializer creates an instance for it.
					if (ft == typeof(string)) f.SetValue (c, "");
					else if (ft.IsArray && ft.GetArrayRank () == 1) f.SetValue (c, Array.CreateInstance (ft.GetElementType (), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition () == typeof(List<>)) f.SetValue (c, Activator.CreateInstance (ft));
				}
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject { get { Alive (); return go; } }
		public Transform transform { get { Alive (); return go.tr; } }
		public override string name { get { return (object)go == null ? base.name : go.name; } set { if ((object)go == null) base.name = value; else go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }

		public T GetComponent<T> () { Alive (); return go.GetComponent<T> (); }

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage (methodName, value, options); }
		public void SendMessage (string methodName, SendMessageOptions options) { go.SendMessage (methodName, null, options); }

		internal virtual void OnCloned () { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if ((object)b != null && !destroyed && awoken && !go.isAsset && go.activeInHierarchy)
					EngineHost.Call (b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine) { return EngineHost.StartRoutine (this, routine); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine (methodName, null); }

		// The method may be private; it takes no argument or the one given.
		public Coroutine StartCoroutine (string methodName, object value)
		{
			MethodInfo m1 = EngineHost.FindMethod (GetType (), methodName, 1), m0 = EngineHost.FindMethod (GetType (), methodName, 0);
			MethodInfo m = value != null ? m1 ?? m0 : m0 ?? m1;
			if (m == null || !typeof(IEnumerator).IsAssignableFrom (m.ReturnType)) {
				Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)EngineHost.Invoke (this, m, m.GetParameters ().Length == 1 ? new object[] { value } : null);
			return routine == null ? null : EngineHost.StartRoutine (this, routine);
		}

		public static void print (object message) { Debug.Log (message); }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double resumeAt;
		internal int yieldFrame;
		internal bool done, running;
		internal readonly List<Coroutine> waiters = new List<Coroutine> ();
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		/// <summary>
		/// The load completes whatever this is set to, because DoLoad never reads it; in Unity,
		/// false holds the load at progress 0.9 with isDone false.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		internal void Complete () { isDone = true; progress = 1f; }
	}

	public class UnityException : Exception
	{
		public UnityException () { }
		public UnityException (string message) : base (message) { }
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException (string message) : base (message) { }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent (Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2) : this (requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent (Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this (requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName) { componentMenu = menuName; }
		public string componentMenu { get; private set; }
	}

	[AttributeUsage (AttributeTargets.Class, Inherited = true)]
	public sealed class SelectionBase : Attribute { }

	public abstract class PropertyAttribute : Attribute { }

	[AttributeUsage (AttributeTargets.Field, Inherited = true)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute (float min, float max) { this.min = min; this.max = max; }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
