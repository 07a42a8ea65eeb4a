// The start of the game server's stand-in: `dotnet run --project stubs/GameServer -- --port 8080 [options]`.
// The same options typed on standard input while it runs change the running server (e.g. `--master-version 2`;
// `--no-faults` ends maintenance, the bad hash and the delay).
using System;
using System.Threading;

public static class Program
{
	const string Usage = "options: --port N (default 8080) --maintenance --min-version X.Y.Z --master-version N --bad-hash --delay-ms N --no-events --player FILE (a new player's data, a file of data/) (typed while running: --no-faults)";

	public static int Main(string[] args)
	{
		GameServer server = new GameServer { Verbose = true };
		int port = 8080;
		if (!Apply(server, args, ref port)) { Console.Error.WriteLine(Usage); return 2; }
		server.Start(port);
		Console.WriteLine("game server stand-in on " + server.Url);
		string line;
		while ((line = Console.ReadLine()) != null)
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
				case "--no-faults": server.Maintenance = server.BadHash = false; server.DelayMs = 0; break;
				default: return false;
			}
		}
		return true;
	}
}
