// Stand-in for the game's HTTP server: command-line entry point (--port N, --admin ID).
using System;
using System.Runtime.InteropServices;
using System.Threading;

public static class Program {
	public static int Main(string[] args) {
		int port = 3301;
		var admins = new System.Collections.Generic.List<int>();
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out int p)) {
				port = p;
				i++;
			} else if (args[i] == "--admin" && i + 1 < args.Length) {
				foreach (string s in args[i + 1].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)) {
					if (int.TryParse(s, out int id)) {
						admins.Add(id);
					}
				}
				i++;
			} else {
				Console.Error.WriteLine("usage: Server [--port N] [--admin ID]...");
				return 2;
			}
		}
		var server = new GameServer(port);
		foreach (int id in admins) {
			server.Set_Admin(id);
		}
		// Runs until SIGINT or SIGTERM; standard input is not read (it may be closed in the background).
		var done = new ManualResetEventSlim();
		using (PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; done.Set(); }))
		using (PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); })) {
			try {
				server.Start();
			} catch (System.Net.Sockets.SocketException ex) {
				Console.Error.WriteLine("server: cannot listen on port " + port + ": " + ex.Message);
				return 1;
			}
			Console.WriteLine("Server listening on " + server.Prefix);
			done.Wait();
		}
		server.Stop();
		return 0;
	}
}
