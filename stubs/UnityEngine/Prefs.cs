// Stand-in for UnityEngine (Unity's engine API): PlayerPrefs, kept in a small JSON file whose path is PlayerPrefs.FilePath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int> ();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float> ();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string> ();
		}

		/// <summary>
		/// Values live only here until Save writes them, and nothing saves on its own, whereas
		/// Unity also writes preferences when the application quits.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();
		static string filePath;

		// Setting the path drops what is in memory and loads that file, if it exists; Save writes it.
		public static string FilePath {
			get { return filePath; }
			set {
				filePath = value;
				values.Clear ();
				if (string.IsNullOrEmpty (value) || !File.Exists (value)) return;
				Store s = JsonSerializer.Deserialize<Store> (File.ReadAllText (value));
				if (s == null) return;
				foreach (KeyValuePair<string, int> kv in s.ints ?? new Dictionary<string, int> ()) values [kv.Key] = kv.Value;
				foreach (KeyValuePair<string, float> kv in s.floats ?? new Dictionary<string, float> ()) values [kv.Key] = kv.Value;
				foreach (KeyValuePair<string, string> kv in s.strings ?? new Dictionary<string, string> ()) values [kv.Key] = kv.Value;
			}
		}

		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static void SetString (string key, string value) { values [key] = value ?? ""; }

		public static int GetInt (string key, int defaultValue = 0)
		{
			object v;
			return values.TryGetValue (key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0f)
		{
			object v;
			return values.TryGetValue (key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "")
		{
			object v;
			return values.TryGetValue (key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void DeleteKey (string key) { values.Remove (key); }
		public static void DeleteAll () { values.Clear (); }

		public static void Save ()
		{
			if (string.IsNullOrEmpty (filePath)) return;
			Store s = new Store ();
			foreach (KeyValuePair<string, object> kv in values) {
				if (kv.Value is int) s.ints [kv.Key] = (int)kv.Value;
				else if (kv.Value is float) s.floats [kv.Key] = (float)kv.Value;
				else s.strings [kv.Key] = (string)kv.Value;
			}
			string dir = Path.GetDirectoryName (Path.GetFullPath (filePath));
			Directory.CreateDirectory (dir);
			string tmp = filePath + ".tmp";
			File.WriteAllText (tmp, JsonSerializer.Serialize (s, new JsonSerializerOptions { WriteIndented = true }));
			File.Move (tmp, filePath, true);
		}
	}
}
