// The start of the game server's stand-in: `dotnet run --project stubs/GameServer -- --port 8080 [options]`.
// The same options typed on a piped standard input (`cat | dotnet run ...`) change the running server (e.g. `--master-version 2`;
// `--no-faults` ends maintenance, the bad hash and the delay; `--expire-sessions` ends every player's session).
using System;
using System.Threading;

public static class Program
{
	const string Usage = "options: --port N (default 8080) --maintenance --min-version X.Y.Z --master-version N --bad-hash --delay-ms N --no-events --player FILE (a new player's data, a file of data/) --master-add FILE (rows added to the master's tables) --new-rank N --new-gil N --login-bonus --collabo --announce --festa (typed while running: --no-faults --expire-sessions)";

	public static int Main(string[] args)
	{
		GameServer server = new GameServer { Verbose = true };
		int port = 8080;
		if (!Apply(server, args, ref port)) { Console.Error.WriteLine(Usage); return 2; }
		server.Start(port);
		Console.WriteLine("game server stand-in on " + server.Url);
		// Only a piped input is read: reading a terminal would stop a server started in the background of a shell.
		string line;
		while (Console.IsInputRedirected && (line = Console.ReadLine()) != null)
		{
			bool ok;
			lock (server.Lock)
				try { ok = Apply(server, line.Split(' ', StringSplitOptions.RemoveEmptyEntries), ref port); }
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { ok = false; }
			Console.WriteLine(ok ? "ok" : Usage);
		}
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}

	static bool Apply(GameServer server, string[] args, ref int port)
	{
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--port": port = int.Parse(args[++i]); break;
				case "--maintenance": server.Maintenance = true; break;
				case "--min-version": server.MinVersion = args[++i]; break;
				case "--master-version": server.MasterVersion = int.Parse(args[++i]); break;
				case "--bad-hash": server.BadHash = true; break;
				case "--delay-ms": server.DelayMs = int.Parse(args[++i]); break;
				case "--no-events": server.ExaOpen = server.EndlessOpen = false; break;
				case "--player": server.NewPlayerFile = args[++i]; break;
				case "--master-add": server.MasterAddFile = args[++i]; break;
				case "--new-rank": server.NewRank = int.Parse(args[++i]); break;
				case "--new-gil": server.NewGil = int.Parse(args[++i]); break;
				case "--login-bonus": server.LoginBonus = true; break;
				case "--collabo": server.Collaboration = true; break;
				case "--announce": server.Announce = true; break;
				case "--festa": server.Festa = true; break;
				case "--no-faults": server.Maintenance = server.BadHash = false; server.DelayMs = 0; break;
				case "--expire-sessions": foreach (GameServer.Player p in server.Players.Values) p.Session = null; break;
				default: return false;
			}
		}
		return true;
	}
}
