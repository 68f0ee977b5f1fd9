// The host that plays Unity's part: the scene table, the frame loop and the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Holds one play session: the constructor boots the host on scene 0, and each Run applies one
	/// command line, then runs frames for the commands that act on the game.
	/// </summary>
	public class Game
	{
		// Frames run after each command, so a tap's scene load or new object's Start has happened.
		public const int FramesPerCommand = 2;

		public Game (string serverUrl, string prefsFile)
		{
			// Reset comes before the settings below, and the scene table is registered before
			// scene 0 is loaded from it.
			EngineHost.Reset ();
			EngineHost.ServerUrl = serverUrl;
			PlayerPrefs.FilePath = prefsFile;
			Scenes.RegisterAll ();
			EngineHost.LoadScene (0);
			EngineHost.Frame ();
		}

		/// <summary>Runs one command line and returns what it prints; quit returns null.</summary>
		public List<string> Run (string line)
		{
			var output = new List<string> ();
			// Splits off only the command word: "tap UI Root/Camera/Button(Back)" gives rest "UI
			// Root/Camera/Button(Back)" with its inner space kept for paths, while args splits
			// rest on every space for the numeric commands.
			string[] words = line.Trim ().Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			// A blank line prints nothing and runs no frames.
			if (words.Length == 0)
				return output;
			string rest = words.Length > 1 ? words [1].Trim () : "";
			string[] args = rest.Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			switch (words [0]) {
			case "tap":
				GameObject target = FindObject (rest);
				if (target == null) {
					output.Add ("no active object " + rest);
					return output;
				}
				// DontRequireReceiver lets the tap land on objects without an OnClick handler.
				target.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
				break;
			case "type":
				if (!EngineHost.Type (rest))
					output.Add ("no keyboard is open");
				break;
			case "touch":
				TouchPhase phase;
				if (args.Length != 4 || !Enum.TryParse (args [1], true, out phase)) {
					output.Add ("usage: touch ID began|moved|ended X Y");
					return output;
				}
				EngineHost.Touch (int.Parse (args [0]), phase, Number (args [2]), Number (args [3]));
				break;
			case "tilt":
				EngineHost.Tilt (new Vector3 (Number (args [0]), Number (args [1]), Number (args [2])));
				break;
			case "contact":
				GameObject a = args.Length == 3 ? FindObject (args [1]) : null;
				GameObject b = args.Length == 3 ? FindObject (args [2]) : null;
				if (a == null || b == null) {
					output.Add ("usage: contact enter|exit A B (active objects)");
					return output;
				}
				// Any first word other than "enter" sends an exit.
				EngineHost.Contact (args [0] == "enter", a, b);
				break;
			case "gui":
				EngineHost.ClickGui (rest);
				break;
			case "wait":
				// wait and show return before the frame loop, so show never advances the game.
				EngineHost.RunSeconds (Number (rest));
				return output;
			case "show":
				output.AddRange (Show ());
				return output;
			case "quit":
				PlayerPrefs.Save ();
				return null;
			default:
				output.Add ("unknown command " + words [0]);
				return output;
			}
			for (int i = 0; i < FramesPerCommand; i++)
				EngineHost.Frame ();
			return output;
		}

		static float Number (string text)
		{
			// Invariant culture so "0.5" parses with a dot under any locale.
			return float.Parse (text, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// An active object by name or path ending; "Name[2]" takes the second of several matches.
		/// </summary>
		public static GameObject FindObject (string path)
		{
			// The index is 1-based: in "Button(Retry)[2]" '[' is at 13, so the digits are
			// Substring(14, 16 - 13 - 2) = "2" and path becomes "Button(Retry)".
			int index = 1;
			int open = path.LastIndexOf ('[');
			if (open > 0 && path.EndsWith ("]")) {
				index = int.Parse (path.Substring (open + 1, path.Length - open - 2));
				path = path.Substring (0, open);
			}
			// The leading "/" on both sides makes the ending match whole names: "Button(Back)"
			// matches "UI Root/Camera/Button(Back)", but "Back)" does not.
			var matches = EngineHost.AllObjects.Where (o => o.activeInHierarchy && ("/" + EngineHost.PathOf (o)).EndsWith ("/" + path)).ToList ();
			return index <= matches.Count ? matches [index - 1] : null;
		}

		/// <summary>Active labels with their path and text, sprites, touch handles and GUI labels.</summary>
		public static List<string> Show ()
		{
			var lines = new List<string> ();
			// Counts each path as it recurs in AllObjects order, so the second object at one path
			// is listed as path[2], the form FindObject reads.
			var seen = new Dictionary<string, int> ();
			foreach (GameObject o in EngineHost.AllObjects) {
				if (!o.activeInHierarchy)
					continue;
				string path = EngineHost.PathOf (o);
				seen [path] = seen.TryGetValue (path, out int n) ? n + 1 : 1;
				if (seen [path] > 1)
					path += "[" + seen [path] + "]";
				UILabel label = o.GetComponent<UILabel> ();
				if (label != null)
					lines.Add ("label " + path + ": " + (label.text ?? "").Replace ("\n", "\\n"));
				UISprite sprite = o.GetComponent<UISprite> ();
				if (sprite != null)
					lines.Add ("sprite " + path + ": " + sprite.spriteName + " fill " + sprite.fillAmount.ToString ("0.00", CultureInfo.InvariantCulture));
				if (o.name.StartsWith ("InterfaceTouch(") && Camera.main != null) {
					Vector3 p = Camera.main.WorldToScreenPoint (o.transform.position);
					lines.Add ("handle " + o.name + " at " + Math.Round (p.x) + " " + Math.Round (p.y));
				}
			}
			foreach (string text in EngineHost.GuiButtons)
				lines.Add ("gui button: " + text.Replace ("\n", " ").Trim ());
			foreach (string text in EngineHost.GuiLabels)
				lines.Add ("gui label: " + text);
			return lines;
		}
	}
}
