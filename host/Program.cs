// The start: does the engine's part. It gives the engine stand-in the scene table, loads the first scene and
// runs frames, reading commands on standard input.
using System;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Printed for any unknown command and whenever the arguments of rpc or edit don't parse. It
	/// lists every command the loop in Main accepts.
	/// </summary>
	const string Help = "commands: frames N | point X Y | tap [PATH] | hold PATH | key NAME | type TEXT | show [PATH] | edit BITMAP OUT [TITLE] | quit\n"
		+ "  another Photon client: join [ROOM] | views | rpc PLAYER VIEW METHOD TARGET [ARG ...] | leave PLAYER\n"
		+ "  (an ARG that starts with { or [ is the rest of the line, one text; others are numbers, true/false or texts)";
	/// <summary>
	/// Players joined through Join, keyed by their ID. Rpc and leave accept only IDs held here, and
	/// leave removes the entry.
	/// </summary>
	static readonly System.Collections.Generic.Dictionary<int, PhotonPlayer> remotes = new System.Collections.Generic.Dictionary<int, PhotonPlayer>();

	public static int Main(string[] args)
	{
		// The scene table is installed before Start so the first scene can be found. That scene is
		// the first argument, or Menu_MakerLogo when there is none. One frame runs before any
		// command is read.
		Scenes.Install();
		EngineLoop.Start(args.Length > 0 ? args[0] : "Menu_MakerLogo");
		EngineLoop.RunFrames(1);
		string line;
		// Runs until the engine asks to quit or standard input ends. Each line is split only once,
		// so arg keeps its inner spaces, which type, rpc and edit rely on.
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
			switch (words[0])
			{
				case "": break;
				// A missing or non-numeric count runs a single frame.
				case "frames": EngineLoop.RunFrames(int.TryParse(arg, out int n) ? n : 1); break;
				case "point":
					string[] xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
					if (xy.Length == 2 && float.TryParse(xy[0], out float px) && float.TryParse(xy[1], out float py)) Input.mousePosition = new Vector3(px, py, 0f);
					else Console.WriteLine("point X Y: a screen position in pixels");
					break;
				case "tap": if (!EngineLoop.Tap(arg)) Console.WriteLine("no active object: " + arg); break;
				case "hold": if (!EngineLoop.Hold(arg, 40)) Console.WriteLine("no active object: " + arg); break;
				case "key":
					// Key names match KeyCode members ignoring case, so "key escape" and "key
					// Escape" press the same key. Two frames run after the press.
					if (!Enum.TryParse(arg, true, out KeyCode key)) { Console.WriteLine("no key: " + arg); break; }
					Input.PressKey(key);
					EngineLoop.RunFrames(2);
					break;
				case "type": Input.TypeText(arg); EngineLoop.RunFrames(1); break;
				case "show": Console.Write(arg.Length > 0 ? EngineLoop.Show(arg) : EngineLoop.Show()); break;
				case "join": Join(arg); break;
				case "views":
					// Prints the current room, then the ID and object name of each PhotonView;
					// these IDs are the VIEW that rpc takes.
					Console.WriteLine(PhotonNetwork.inRoom ? PhotonNetwork.room.ToString() : "not in a room");
					foreach (PhotonView v in UnityEngine.Object.FindObjectsOfType<PhotonView>()) Console.WriteLine("view " + v.viewID + " " + v.gameObject.name);
					break;
				case "rpc": Rpc(arg); break;
				case "edit": Edit(arg); break;
				case "leave":
					// Only IDs held in remotes are accepted. After PhotonCloud.LeaveRemote the
					// entry is dropped, so rpc no longer accepts that ID.
					if (int.TryParse(arg, out int leaving) && remotes.TryGetValue(leaving, out PhotonPlayer gone)) { PhotonCloud.LeaveRemote(gone); remotes.Remove(leaving); EngineLoop.RunFrames(2); }
					else Console.WriteLine("no such player: " + arg);
					break;
				case "quit": return 0;
				default: Console.WriteLine(Help); break;
			}
		}
		return 0;
	}

	// A player of another client joins the named room, or the one this client is in.
	static void Join(string room)
	{
		// With no room named, the player joins the room this client is in. With neither,
		// JoinRemote is never called and the message carries no room name.
		if (room.Length == 0 && PhotonNetwork.inRoom) room = PhotonNetwork.room.name;
		PhotonPlayer p = room.Length == 0 ? null : PhotonCloud.JoinRemote(room);
		// A null from JoinRemote for a named room is reported as that room being full.
		if (p == null) { Console.WriteLine("no room to join" + (room.Length > 0 ? " (full): " + room : "")); return; }
		remotes[p.ID] = p;
		Console.WriteLine("player " + p.ID + " joined " + room);
		EngineLoop.RunFrames(2);
	}

	// That player sends an RPC to a view.
	static void Rpc(string arg)
	{
		// Split into at most five parts, so the fifth keeps all remaining words: PLAYER, VIEW,
		// METHOD, TARGET and the argument text.
		string[] w = arg.Split(new[] { ' ' }, 5, StringSplitOptions.RemoveEmptyEntries);
		// An unknown player, a non-numeric view, or a PhotonTargets name that doesn't match (case
		// is ignored) prints Help and sends nothing.
		if (w.Length < 4 || !int.TryParse(w[0], out int id) || !remotes.TryGetValue(id, out PhotonPlayer p) || !int.TryParse(w[1], out int view)
			|| !Enum.TryParse(w[3], true, out PhotonTargets target)) { Console.WriteLine(Help); return; }
		System.Collections.Generic.List<object> args = new System.Collections.Generic.List<object>();
		string rest = w.Length > 4 ? w[4].Trim() : string.Empty;
		// Text starting with { or [ goes as one string argument. Otherwise each word becomes an
		// int, else a bool, else a string. So "2 1001 SetName All 5 true hi" sends [5, true,
		// "hi"], and "1.5" stays a string.
		if (rest.StartsWith("{") || rest.StartsWith("[")) args.Add(rest);
		else
			foreach (string a in rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				args.Add(int.TryParse(a, out int n) ? n : bool.TryParse(a, out bool b) ? b : (object)a);
		PhotonCloud.RemoteRPC(p, view, w[2], target, args.ToArray());
		EngineLoop.RunFrames(2);
	}

	// The puzzle editor: a picture (a 5, 10 or 15 pixel square bitmap, dark pixels filled) made into a scored puzzle,
	// written as a puzzle file and read back.
	static void Edit(string arg)
	{
		// Split into at most three parts, so a title may contain spaces.
		string[] a = arg.Split(new[] { ' ' }, 3);
		if (a.Length < 2) { Console.WriteLine(Help); return; }
		System.Drawing.Bitmap picture;
		// Only an ArgumentException from loading is caught and reported. The using below disposes
		// the bitmap on every later return.
		try { picture = new System.Drawing.Bitmap(a[0]); }
		catch (ArgumentException) { Console.WriteLine("can't read the bitmap: " + a[0]); return; }
		using (System.Drawing.Bitmap bmp = picture)
		{
			PrsEditor.PrsSize size = PrsEditor.PrsSize.FromSize(bmp.Width, bmp.Height);
			// FromSize returns null for a size it doesn't support, and then no file is written.
			if (size == null) { Console.WriteLine("a puzzle is 5x5, 10x10 or 15x15, not " + bmp.Width + "x" + bmp.Height); return; }
			Analize.AnalizePrs_Edit edit = new Analize.AnalizePrs_Edit(bmp, size, new Analize.AnalizeMode());
			edit.ExecAnalizeState();
			// The title defaults to the bitmap's file name without its extension.
			PrsRes.PrsResData data = edit.ExportToPrsResData(a.Length > 2 ? a[2] : System.IO.Path.GetFileNameWithoutExtension(a[0]));
			System.IO.File.WriteAllBytes(a[1], PrsRes.PrsResWriter.Write(data));
			// The file is read back, and the report uses the title and score read from it, so it
			// shows what was written and then parsed.
			PrsRes.PrsResData back = PrsRes.PrsResReader.Read(System.IO.File.ReadAllBytes(a[1]));
			Console.WriteLine("puzzle " + back.title + " " + size.str + ": score " + back.score + ", "
				+ (edit.isClearable ? "clearable" : "not clearable by line logic") + ", written to " + a[1]);
		}
	}
}
