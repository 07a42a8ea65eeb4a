// The start of the game server's stand-in: `dotnet run --project stubs/GameServer -- --port 8080 [options]`.
using System;
using System.Threading;

public static class Program
{
	const string Usage = "options: --port N (default 8080) --maintenance --min-version X.Y.Z --master-version N --bad-hash --delay-ms N --no-events --login-bonus";

	public static int Main(string[] args)
	{
		GameServer server = new GameServer { Verbose = true };
		int port = 8080;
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
				case "--login-bonus": server.LoginBonus = true; break;
				default: Console.Error.WriteLine(Usage); return 2;
			}
		}
		server.Start(port);
		Console.WriteLine("game server stand-in on " + server.Url);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
}
