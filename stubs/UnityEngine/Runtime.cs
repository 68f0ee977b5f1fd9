// Stand-in for UnityEngine (Unity's engine API): EngineHost (scene table, prefabs, frame loop, lifecycle, coroutines), Time, Application, Debug, Screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	// Plays Unity's part: the player and the tests drive the game through this class.
	public static class EngineHost
	{
		internal const double FrameTime = 1.0 / 30.0;
		internal static readonly Assembly EngineAssembly = typeof(Object).Assembly;
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Object> destroyQueue = new List<Object> ();
		internal static readonly List<KeyValuePair<int, AsyncOperation>> loadQueue = new List<KeyValuePair<int, AsyncOperation>> ();
		internal static readonly List<WWW> requests = new List<WWW> ();
		internal static readonly SortedDictionary<int, KeyValuePair<string, Action>> scenes = new SortedDictionary<int, KeyValuePair<string, Action>> ();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour> ();
		static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour> ();
		static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>> ();
		static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject> ();
		static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo> ();
		internal static int assetDepth;
		static bool building;
		static List<Component> buildList = new List<Component> ();
		static Action<string> log = Console.WriteLine;

		public static Action<string> Log { get { return log; } set { log = value; } }

		// When set (e.g. "http://127.0.0.1:5123"), every WWW request goes there, path and query kept.
		public static string ServerUrl { get; set; }

		public static void RegisterScene (int index, string name, Action build) { scenes [index] = new KeyValuePair<string, Action> (name, build); }

		public static void RegisterPrefab (string path, Action<GameObject> build)
		{
			prefabs [path] = build;
			prefabCache.Remove (path);
		}

		public static void LoadScene (int index)
		{
			if (!scenes.ContainsKey (index)) throw new ArgumentException ("No scene registered at index " + index);
			DoLoad (index, null);
		}

		/// <summary>
		/// There is no FixedUpdate call, which Unity makes on its fixed timestep, and OnGUI runs in
		/// one pass per frame, where Unity calls it once for each GUI event.
		/// </summary>
		public static void Frame ()
		{
			PollRequests (TimeSpan.FromSeconds (15));
			Input.Advance ();
			RunStarts ();
			Broadcast ("Update");
			RunCoroutines ();
			RunAnimators ();
			Broadcast ("LateUpdate");
			GUI.BeginPass ();
			Broadcast ("OnGUI");
			GUI.EndPass ();
			while (destroyQueue.Count > 0) {
				Object[] q = destroyQueue.ToArray ();
				destroyQueue.Clear ();
				foreach (Object o in q) DestroyNow (o);
			}
			if (loadQueue.Count > 0) {
				KeyValuePair<int, AsyncOperation>[] q = loadQueue.ToArray ();
				loadQueue.Clear ();
				foreach (KeyValuePair<int, AsyncOperation> l in q) DoLoad (l.Key, l.Value);
			}
			Time.Advance ();
		}

		public static void RunSeconds (float seconds)
		{
			int n = (int)Math.Ceiling (seconds * 30.0 - 1e-6);
			for (int i = 0; i < n; i++) Frame ();
		}

		public static void Reset ()
		{
			foreach (GameObject g in objects.ToArray ())
				if (!g.destroyed && g.tr.parentT is null) DestroyNow (g);
			foreach (GameObject g in prefabCache.Values) MarkDestroyed (g);
			objects.Clear ();
			behaviours.Clear ();
			startQueue.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			loadQueue.Clear ();
			requests.Clear ();
			scenes.Clear ();
			prefabs.Clear ();
			prefabCache.Clear ();
			buildList.Clear ();
			building = false;
			assetDepth = 0;
			Input.Reset ();
			TouchScreenKeyboard.last = null;
			GUI.Reset ();
			Time.Reset ();
			Application.Reset ();
		}

		// The touch is seen by Input during the next frame with that phase.
		public static void Touch (int fingerId, TouchPhase phase, float x, float y) { Input.Queue (fingerId, phase, new Vector2 (x, y)); }
		public static void Tilt (Vector3 acceleration) { Input.acceleration = acceleration; }
		public static bool Type (string text) { return TouchScreenKeyboard.TypeText (text); }
		public static void ClickGui (string caption) { GUI.clicks.Add (GUI.Normalize (caption)); }
		public static IReadOnlyList<string> GuiLabels { get { return GUI.labels; } }
		public static IReadOnlyList<string> GuiButtons { get { return GUI.buttons; } }

		// Trigger contacts reported to both sides, as the physics engine does.
		public static void Contact (bool enter, GameObject a, GameObject b)
		{
			string m = enter ? "OnTriggerEnter" : "OnTriggerExit";
			Collider ca = Object.IsNull (a) ? null : a.Find (typeof(Collider)) as Collider;
			Collider cb = Object.IsNull (b) ? null : b.Find (typeof(Collider)) as Collider;
			if (!Object.IsNull (a)) a.Dispatch (m, cb);
			if (!Object.IsNull (b)) b.Dispatch (m, ca);
		}

		// Live scene objects, inactive too: roots in creation order, each depth first.
		public static IEnumerable<GameObject> AllObjects {
			get {
				List<GameObject> list = new List<GameObject> ();
				foreach (GameObject g in objects.ToArray ())
					if (!g.destroyed && g.tr.parentT is null) Collect (g, list, false);
				return list;
			}
		}

		public static string PathOf (GameObject g)
		{
			string path = g.name;
			for (Transform t = g.tr.parentT; !(t is null); t = t.parentT) path = t.go.name + "/" + path;
			return path;
		}

		internal static void Collect (GameObject g, List<GameObject> list, bool activeOnly)
		{
			if (activeOnly && !g.activeSelfFlag) return;
			list.Add (g);
			foreach (Transform c in g.tr.children) Collect (c.go, list, activeOnly);
		}

		internal static void Write (string s)
		{
			Action<string> l = log;
			if (l != null) l (s);
		}

		internal static void LogException (Exception e) { Write (e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace); }

		// ---- prefabs and scenes ----

		internal static GameObject LoadPrefab (string path)
		{
			GameObject g;
			if (prefabCache.TryGetValue (path, out g) && !g.destroyed) return g;
			Action<GameObject> build;
			if (!prefabs.TryGetValue (path, out build)) return null;
			assetDepth++;
			try {
				g = new GameObject (path.Substring (path.LastIndexOf ('/') + 1));
				build (g);
			} finally {
				assetDepth--;
			}
			prefabCache [path] = g;
			return g;
		}

		internal static int SceneIndex (string name)
		{
			foreach (KeyValuePair<int, KeyValuePair<string, Action>> s in scenes)
				if (s.Value.Key == name) return s.Key;
			return -1;
		}

		static void DoLoad (int index, AsyncOperation additive)
		{
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue (index, out scene)) {
				Debug.LogError ("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
				if (additive != null) additive.Complete ();
				return;
			}
			if (additive == null) {
				foreach (GameObject g in objects.ToArray ())
					if (!g.destroyed && g.tr.parentT is null && !g.dontDestroy) DestroyNow (g);
				Application.loadedLevel = index;
				Application.loadedLevelName = scene.Key;
			}
			List<Component> list = buildList = new List<Component> ();
			building = true;
			try {
				scene.Value ();
			} catch (Exception e) {
				LogException (e);
			} finally {
				building = false;
			}
			foreach (Component c in list)
				if (!c.destroyed && !c.awoken && c.go.activeInHierarchy) Awaken (c);
			if (additive != null) additive.Complete ();
		}

		// ---- lifecycle ----

		internal static void Register (Component c)
		{
			if (!c.go.isAsset && c is MonoBehaviour) behaviours.Add ((MonoBehaviour)c);
		}

		// Awake at once for run-time objects that are active; after the build for scene objects.
		internal static void Lifecycle (Component c)
		{
			if (c.go.isAsset || c.destroyed) return;
			if (building) buildList.Add (c);
			else if (c.go.activeInHierarchy) Awaken (c);
		}

		static void Awaken (Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b == null) return;
			Call (b, "Awake");
			if (!b.destroyed && b.enabled && b.go.activeInHierarchy) Call (b, "OnEnable");
			if (!b.destroyed) startQueue.Add (b);
		}

		internal static void ActivationChanged (GameObject g, bool active)
		{
			if (g.isAsset || g.destroyed) return;
			foreach (Component c in g.components.ToArray ()) {
				if (c.destroyed) continue;
				MonoBehaviour b = c as MonoBehaviour;
				if (active) {
					if (!g.activeInHierarchy) break;
					if (!c.awoken) {
						if (!building) Awaken (c);
					} else if ((object)b != null && b.enabled)
						Call (b, "OnEnable");
				} else if ((object)b != null) {
					if (b.awoken && b.enabled) Call (b, "OnDisable");
					StopRoutines (b);
				}
			}
			foreach (Transform t in g.tr.children.ToArray ())
				if (t.go.activeSelfFlag) ActivationChanged (t.go, active);
		}

		static void RunStarts ()
		{
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour b in startQueue.ToArray ()) {
					if (b.destroyed) {
						startQueue.Remove (b);
						continue;
					}
					if (!b.enabled || !b.go.activeInHierarchy) continue;
					startQueue.Remove (b);
					b.started = true;
					any = true;
					IEnumerator routine = Call (b, "Start") as IEnumerator;
					if (routine != null) StartRoutine (b, routine);
				}
			}
		}

		static bool Live (MonoBehaviour b) { return !b.destroyed && b.started && b.enabled && b.go.activeInHierarchy; }

		static void Broadcast (string method)
		{
			foreach (MonoBehaviour b in behaviours.ToArray ())
				if (Live (b)) Call (b, method);
		}

		static void RunAnimators ()
		{
			foreach (GameObject g in AllObjects) {
				Animator an = g.Find (typeof(Animator)) as Animator;
				if ((object)an == null || !an.enabled || !g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray ())
					if (c is MonoBehaviour && Live ((MonoBehaviour)c)) Call ((MonoBehaviour)c, "OnAnimatorMove");
				foreach (Component c in g.components.ToArray ())
					if (c is MonoBehaviour && Live ((MonoBehaviour)c)) Call ((MonoBehaviour)c, "OnAnimatorIK", 0);
				an.ApplyPose ();
			}
		}

		internal static void DestroyNow (Object o)
		{
			if (Object.IsNull (o)) return;
			GameObject g = o as GameObject;
			Component comp = o as Component;
			if ((object)g != null) {
				if (g.isAsset) {
					Debug.LogError ("Destroying assets is not permitted to avoid data loss.");
					return;
				}
				List<GameObject> list = new List<GameObject> ();
				Collect (g, list, false);
				foreach (GameObject x in list)
					foreach (Component c in x.components.ToArray ()) BeforeDestroy (c);
				if (!(g.tr.parentT is null)) {
					g.tr.parentT.children.Remove (g.tr);
					g.tr.parentT = null;
				}
				foreach (GameObject x in list) {
					x.destroyed = true;
					foreach (Component c in x.components) {
						c.destroyed = true;
						if (c is MonoBehaviour) behaviours.Remove ((MonoBehaviour)c);
					}
				}
				objects.RemoveAll (x => x.destroyed);
			} else if ((object)comp != null) {
				if (comp is Transform) {
					Debug.LogError ("Destroying the transform component is not allowed.");
					return;
				}
				BeforeDestroy (comp);
				comp.go.components.Remove (comp);
				comp.destroyed = true;
				if (comp is MonoBehaviour) behaviours.Remove ((MonoBehaviour)comp);
			} else
				o.destroyed = true;
		}

		static void BeforeDestroy (Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b == null || b.destroyed) return;
			if (b.awoken) {
				if (b.enabled && b.go.activeInHierarchy) Call (b, "OnDisable");
				Call (b, "OnDestroy");
			}
			StopRoutines (b);
		}

		internal static void MarkDestroyed (GameObject g)
		{
			List<GameObject> list = new List<GameObject> ();
			Collect (g, list, false);
			foreach (GameObject x in list) {
				x.destroyed = true;
				foreach (Component c in x.components) c.destroyed = true;
			}
		}

		// ---- messages by reflection: the most derived type first, private methods too ----

		internal static MethodInfo FindMethod (Type type, string name, int paramCount)
		{
			Tuple<Type, string, int> key = Tuple.Create (type, name, paramCount);
			MethodInfo found;
			if (methods.TryGetValue (key, out found)) return found;
			for (Type t = type; found == null && t != null && t.Assembly != EngineAssembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters ().Length == paramCount) {
						found = m;
						break;
					}
			methods [key] = found;
			return found;
		}

		// A script exception is logged with its stack, like Unity's console, and the frame goes on.
		internal static object Invoke (MonoBehaviour b, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke (b, args);
			} catch (TargetInvocationException e) {
				LogException (e.InnerException ?? e);
			} catch (Exception e) {
				LogException (e);
			}
			return null;
		}

		internal static object Call (MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod (b.GetType (), name, args.Length);
			return m == null ? null : Invoke (b, m, args.Length == 0 ? null : args);
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine (MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException ("routine is null");
			if (owner.destroyed || owner.go.isAsset || !owner.go.activeInHierarchy) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add (co);
			Step (co);
			return co;
		}

		internal static void StopRoutines (MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals (co.owner, owner)) co.done = true;
		}

		// Runs the coroutine to its next yield; an exception ends it.
		static void Step (Coroutine co)
		{
			if (co.done || co.running) return;
			bool more;
			co.running = true;
			try {
				more = co.routine.MoveNext ();
			} catch (Exception e) {
				LogException (e);
				more = false;
			}
			co.running = false;
			if (co.done) return;
			if (!more) {
				co.done = true;
				foreach (Coroutine w in co.waiters.ToArray ())
					if (ReferenceEquals (w.wait, co)) Step (w);
				co.waiters.Clear ();
				return;
			}
			co.wait = co.routine.Current;
			co.yieldFrame = Time.frames;
			WaitForSeconds ws = co.wait as WaitForSeconds;
			Coroutine inner = co.wait as Coroutine;
			if (ws != null) co.resumeAt = Time.scaled + ws.seconds;
			else if (inner != null && !inner.done) inner.waiters.Add (co);
		}

		static bool Ready (Coroutine co)
		{
			object w = co.wait;
			if (w is WaitForSeconds) return Time.scaled >= co.resumeAt - 1e-9;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		static void RunCoroutines ()
		{
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (co.done || co.yieldFrame >= Time.frames) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) co.done = true;
				else if (Ready (co)) Step (co);
			}
			coroutines.RemoveAll (c => c.done);
		}

		// ---- web requests ----

		static void PollRequests (TimeSpan limit)
		{
			Stopwatch sw = Stopwatch.StartNew ();
			foreach (WWW w in requests.ToArray ()) {
				TimeSpan left = limit - sw.Elapsed;
				if (w.Poll (left < TimeSpan.Zero ? TimeSpan.Zero : left)) requests.Remove (w);
			}
		}

		internal static string Rewrite (string url)
		{
			Uri u;
			if (string.IsNullOrEmpty (ServerUrl) || !Uri.TryCreate (url, UriKind.Absolute, out u)) return url;
			return ServerUrl.TrimEnd ('/') + u.PathAndQuery;
		}
	}

	// Simulated time: every frame is 1/30 s of unscaled time.
	public static class Time
	{
		internal static double scaled;
		internal static int frames;
		static float scale = 1f;

		public static float deltaTime { get { return (float)(EngineHost.FrameTime * scale); } }
		public static float time { get { return (float)scaled; } }
		public static int frameCount { get { return frames; } }
		public static float timeScale { get { return scale; } set { scale = Math.Max (0f, value); } }

		internal static void Advance ()
		{
			frames++;
			scaled += EngineHost.FrameTime * scale;
		}

		internal static void Reset ()
		{
			scaled = 0;
			frames = 0;
			scale = 1f;
		}
	}

	/// <summary>
	/// Fixed at 640 by 1136 pixels, while Unity reports the real screen or window size.
	/// </summary>
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Only stored: frames stay 1/30 s apart whatever this is set to, while Unity tries to
		/// render at this rate.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always true here; in Unity it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }

		// Loads happen at the end of the current frame.
		public static void LoadLevel (int index) { EngineHost.loadQueue.Add (new KeyValuePair<int, AsyncOperation> (index, null)); }

		public static void LoadLevel (string name)
		{
			int index = EngineHost.SceneIndex (name);
			if (index < 0) Debug.LogError ("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			else LoadLevel (index);
		}

		/// <summary>
		/// The whole additive load runs at the end of the frame in one step, so progress goes from
		/// 0 straight to 1, without the in-between values Unity reports while loading.
		/// </summary>
		public static AsyncOperation LoadLevelAdditiveAsync (int index)
		{
			AsyncOperation op = new AsyncOperation ();
			EngineHost.loadQueue.Add (new KeyValuePair<int, AsyncOperation> (index, op));
			return op;
		}

		public static AsyncOperation LoadLevelAdditiveAsync (string name) { return LoadLevelAdditiveAsync (EngineHost.SceneIndex (name)); }

		/// <summary>
		/// Only writes the URL to the log, where Unity opens it in the browser.
		/// </summary>
		public static void OpenURL (string url) { EngineHost.Write ("OpenURL: " + url); }

		public static SystemLanguage systemLanguage {
			get {
				// Only nine languages are mapped from the UI culture and any other gives Unknown,
				// though Unity reports many more languages, such as Portuguese or Dutch.
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
				case "ja": return SystemLanguage.Japanese;
				case "en": return SystemLanguage.English;
				case "fr": return SystemLanguage.French;
				case "de": return SystemLanguage.German;
				case "it": return SystemLanguage.Italian;
				case "es": return SystemLanguage.Spanish;
				case "ru": return SystemLanguage.Russian;
				case "zh": return SystemLanguage.Chinese;
				case "ko": return SystemLanguage.Korean;
				default: return SystemLanguage.Unknown;
				}
			}
		}

		internal static void Reset ()
		{
			loadedLevel = -1;
			loadedLevelName = "";
			targetFrameRate = -1;
		}
	}

	public static class Debug
	{
		static string Text (object message) { return message == null ? "Null" : message.ToString (); }

		public static void Log (object message) { EngineHost.Write (Text (message)); }
		/// <summary>
		/// The context is ignored; in Unity it is the object the console highlights when the
		/// message is selected.
		/// </summary>
		public static void Log (object message, Object context) { Log (message); }
		public static void LogWarning (object message) { EngineHost.Write ("Warning: " + Text (message)); }
		public static void LogWarning (object message, Object context) { LogWarning (message); }
		public static void LogError (object message) { EngineHost.Write ("Error: " + Text (message)); }
		public static void LogError (object message, Object context) { LogError (message); }
		public static void LogException (Exception exception) { EngineHost.LogException (exception); }
		/// <summary>
		/// The DrawLine overloads draw nothing, where Unity draws these lines in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end) { }
		public static void DrawLine (Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine (Vector3 start, Vector3 end, Color color, float duration) { }
	}
}
