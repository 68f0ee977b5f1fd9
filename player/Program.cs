// The start: dotnet run --project player -- --server http://127.0.0.1:PORT --prefs FILE
using System;
using System.Collections.Generic;

namespace Player
{
	public static class Program
	{
		public static int Main (string[] args)
		{
			string server = null;
			string prefs = "player.prefs";
			// Flags are read in pairs, so a trailing flag with no value and any unknown flag are
			// ignored.
			for (int i = 0; i + 1 < args.Length; i += 2) {
				if (args [i] == "--server")
					server = args [i + 1];
				else if (args [i] == "--prefs")
					prefs = args [i + 1];
			}
			if (server == null) {
				Console.Error.WriteLine ("usage: --server http://127.0.0.1:PORT --prefs FILE");
				return 2;
			}
			var game = new Game (server, prefs);
			string line;
			// Reads until end of input or until Run returns null for quit; prefs are saved on both
			// ways out.
			while ((line = Console.ReadLine ()) != null) {
				List<string> output = game.Run (line);
				if (output == null)
					break;
				foreach (string text in output)
					Console.WriteLine (text);
			}
			UnityEngine.PlayerPrefs.Save ();
			return 0;
		}
	}
}
