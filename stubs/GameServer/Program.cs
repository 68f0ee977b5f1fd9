// Stand-in for the game's data server: console start (--port N, default 5123; --data FILE).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 5123;
			string dataFile = null;
			for (int i = 0; i < args.Length; i++) {
				if (args[i] == "--port" && i + 1 < args.Length) {
					port = int.Parse(args[++i]);
				} else if (args[i] == "--data" && i + 1 < args.Length) {
					dataFile = args[++i];
				} else {
					Console.Error.WriteLine("usage: GameServer [--port N] [--data FILE]");
					return 2;
				}
			}

			Server server;
			try {
				server = Server.Start(port, dataFile);
			} catch (Exception e) {
				Console.Error.WriteLine("GameServer: " + e.Message);
				return 1;
			}
			server.Log = Console.WriteLine;
			Console.WriteLine(server.Url);

			// Runs until killed (or Ctrl+C).
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => {
				e.Cancel = true;
				quit.Set();
			};
			quit.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
