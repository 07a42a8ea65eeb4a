// The start: does the engine's part. It gives the engine stand-in the scene table, loads the first scene and
// runs frames, reading commands on standard input.
using System;
using UnityEngine;

public static class Program
{
	const string Help = "commands: frames N | point X Y | tap [PATH] | hold PATH | key NAME | type TEXT | show | quit";

	public static int Main(string[] args)
	{
		Scenes.Install();
		EngineLoop.Start(args.Length > 0 ? args[0] : "Menu_MakerLogo");
		EngineLoop.RunFrames(1);
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
			switch (words[0])
			{
				case "": break;
				case "frames": EngineLoop.RunFrames(int.TryParse(arg, out int n) ? n : 1); break;
				case "point":
					string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (xy.Length == 2 && float.TryParse(xy[0], out float px) && float.TryParse(xy[1], out float py)) Input.mousePosition = new Vector3(px, py, 0f);
					else Console.WriteLine("point X Y: a screen position in pixels");
					break;
				case "tap": if (!EngineLoop.Tap(arg)) Console.WriteLine("no active object: " + arg); break;
				case "hold": if (!EngineLoop.Hold(arg, 40)) Console.WriteLine("no active object: " + arg); break;
				case "key":
					if (!Enum.TryParse(arg, true, out KeyCode key)) { Console.WriteLine("no key: " + arg); break; }
					Input.PressKey(key);
					EngineLoop.RunFrames(2);
					break;
				case "type": Input.TypeText(arg); EngineLoop.RunFrames(1); break;
				case "show": Console.Write(EngineLoop.Show()); break;
				case "quit": return 0;
				default: Console.WriteLine(Help); break;
			}
		}
		return 0;
	}
}
