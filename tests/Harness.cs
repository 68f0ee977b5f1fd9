// Test helper: the game-data server stand-in in-process, a fresh engine and prefs file per game.
using System;
using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Tests
{
	public class Harness : IDisposable
	{
		static readonly GameServer.Server server = GameServer.Server.Start ();
		public readonly string Prefs = Path.Combine (Path.GetTempPath (), "prefs-" + Guid.NewGuid () + ".json");
		public readonly List<string> Log = new List<string> ();
		public Game Game;

		public string ServerUrl = server.Url;

		/// <summary>Starts the game from scene 0 with the prefs that setPrefs writes (none: a new install).</summary>
		public Game Start (Action setPrefs = null)
		{
			if (setPrefs != null) {
				EngineHost.Reset ();
				PlayerPrefs.FilePath = Prefs;
				setPrefs ();
				PlayerPrefs.Save ();
			}
			return Restart ();
		}

		/// <summary>Starts the game again on the same prefs file, as a person reopening the app.</summary>
		public Game Restart ()
		{
			Kayac.Lobi.SDK.LobiCoreBridge.Reset ();
			EngineHost.Log = Log.Add;
			Game = new Game (ServerUrl, Prefs);
			return Game;
		}

		public List<string> Run (params string[] lines)
		{
			var output = new List<string> ();
			foreach (string line in lines)
				output.AddRange (Game.Run (line) ?? new List<string> ());
			return output;
		}

		/// <summary>Text of the active label whose path ends so, or null.</summary>
		public static string Label (string path)
		{
			GameObject o = Game.FindObject (path);
			return o == null ? null : o.GetComponent<UILabel> ().text;
		}

		public static bool Active (string path)
		{
			return Game.FindObject (path) != null;
		}

		/// <summary>
		/// A started game with its initial data, then the chosen level loaded as ButtonStageSelect does; its
		/// countdown has begun.
		/// </summary>
		public void StartLevel (StageID stage, int level, Action setPrefs = null)
		{
			Start (setPrefs);
			Run ("wait 6");
			Assert.True (MasterController.instance.initial_load_flag);
			MasterController.instance.stageId = stage;
			MasterController.instance.stageLevel = level;
			Application.LoadLevel (2);
			Run ("wait 0.2");
		}

		/// <summary>An account made on the server directly (signup.php), as an earlier install would have; gives its guid.</summary>
		public static string Account (string name, string pass)
		{
			using (var client = new System.Net.Http.HttpClient ()) {
				var form = new System.Net.Http.FormUrlEncodedContent (new Dictionary<string, string> { { "name", name }, { "pass", pass } });
				string reply = client.PostAsync (server.Url + "/data/signup.php", form).Result.Content.ReadAsStringAsync ().Result;
				using (var doc = System.Text.Json.JsonDocument.Parse (reply))
					return doc.RootElement.GetProperty ("guid").GetString ();
			}
		}

		public void Dispose ()
		{
			EngineHost.Reset ();
			EngineHost.Log = Console.WriteLine;
			File.Delete (Prefs);
		}
	}
}
