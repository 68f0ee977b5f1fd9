// Stand-in for UnityEngine (Unity's engine API): Input (touches and acceleration fed by EngineHost), Touch, TouchScreenKeyboard, GUI.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		static readonly List<Touch> current = new List<Touch> ();
		static readonly List<Touch> pending = new List<Touch> ();
		static readonly Dictionary<int, Vector2> lastPos = new Dictionary<int, Vector2> ();

		public static int touchCount { get { return current.Count; } }
		public static Touch GetTouch (int index) { return current [index]; }
		public static Vector3 acceleration { get; internal set; }

		internal static void Queue (int fingerId, TouchPhase phase, Vector2 pos)
		{
			pending.Add (new Touch { fingerId = fingerId, phase = phase, position = pos });
		}

		// Last frame's Began/Moved become Stationary, Ended ones drop; then one queued event per finger comes in.
		internal static void Advance ()
		{
			for (int i = current.Count - 1; i >= 0; i--) {
				Touch t = current [i];
				if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) {
					current.RemoveAt (i);
					lastPos.Remove (t.fingerId);
				} else {
					t.phase = TouchPhase.Stationary;
					t.deltaPosition = Vector2.zero;
					current [i] = t;
				}
			}
			HashSet<int> seen = new HashSet<int> ();
			for (int i = 0; i < pending.Count;) {
				Touch t = pending [i];
				if (!seen.Add (t.fingerId)) {
					i++;
					continue;
				}
				pending.RemoveAt (i);
				Vector2 last;
				t.deltaPosition = t.phase != TouchPhase.Began && lastPos.TryGetValue (t.fingerId, out last) ? t.position - last : Vector2.zero;
				lastPos [t.fingerId] = t.position;
				int idx = current.FindIndex (c => c.fingerId == t.fingerId);
				if (idx >= 0) current [idx] = t;
				else current.Add (t);
			}
		}

		internal static void Reset ()
		{
			current.Clear ();
			pending.Clear ();
			lastPos.Clear ();
			acceleration = Vector3.zero;
		}
	}

	public enum TouchScreenKeyboardType { Default }

	// EngineHost.Type types into the last keyboard opened and closes it.
	public class TouchScreenKeyboard
	{
		internal static TouchScreenKeyboard last;

		public string text { get; set; }
		public bool done { get; private set; }

		public static TouchScreenKeyboard Open (string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false)
		{
			// The keyboard type, autocorrection, multiline and secure arguments are ignored here,
			// unlike Unity, where they shape the on-screen keyboard. No keyboard is shown, and
			// text and done change only through TypeText.
			last = new TouchScreenKeyboard { text = text ?? "" };
			return last;
		}

		internal static bool TypeText (string s)
		{
			if (last == null || last.done) return false;
			last.text = s;
			last.done = true;
			return true;
		}
	}

	// Immediate-mode GUI: Button is true once when EngineHost.ClickGui named its caption; Label texts are kept.
	public static class GUI
	{
		internal static readonly List<string> clicks = new List<string> ();
		internal static List<string> labels = new List<string> (), buttons = new List<string> ();
		static List<string> passLabels = new List<string> (), passButtons = new List<string> ();

		internal static string Normalize (string s) { return (s ?? "").Replace ("\r\n", " ").Replace ('\n', ' ').Replace ('\r', ' ').Trim (); }

		public static bool Button (Rect position, string text)
		{
			// The rect is ignored, unlike Unity, which takes the click from where the button lies.
			// Here a queued click is matched by its normalized caption, so if two buttons in one
			// pass share a caption, the first one drawn takes the click.
			string caption = Normalize (text);
			passButtons.Add (caption);
			return clicks.Remove (caption);
		}

		public static void Label (Rect position, string text) { passLabels.Add (text ?? ""); }

		internal static void BeginPass ()
		{
			passLabels = new List<string> ();
			passButtons = new List<string> ();
		}

		internal static void EndPass ()
		{
			labels = passLabels;
			buttons = passButtons;
		}

		internal static void Reset ()
		{
			clicks.Clear ();
			labels = new List<string> ();
			buttons = new List<string> ();
			BeginPass ();
		}
	}
}
