// The game server's stand-in: the multi-play rooms on the Photon masters (which master to use, which room a
// player goes to, who the room holds). The rooms' play itself goes over Photon (its stand-in, in the client).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	public class MultiRoom
	{
		public string Id;
		public int Qid;
		public int Master;
		public List<string> Members = new List<string>();	// user ids
	}

	public const int MultiRoomMax = 4;
	public readonly List<MultiRoom> MultiRooms = new List<MultiRoom>();
	int nextRoom = 1;

	[Api("MULTIPLAY_GET_MASTER_URL")]
	Reply MultiplayGetMasterUrl(Request req)
	{
		JsonObject master = new JsonObject { ["no"] = 1, ["url"] = "photon-master.example", ["roomLimit"] = 100, ["playerLimit"] = 1000, ["alive"] = 1 };
		return new Reply().Set("master", new JsonArray(master));
	}

	/// <summary>A room of the quest on that master that has space (a new one when none has), with the player in it.</summary>
	[Api("MULTIPLAY_MATCHING")]
	Reply MultiplayMatching(Request req)
	{
		int qid = int.Parse(req.Get("qid") ?? "0"), master = int.Parse(req.Get("master") ?? "0");
		string uid = req.Player.NativeUserId.ToString();
		foreach (MultiRoom old in MultiRooms) old.Members.Remove(uid);
		MultiRooms.RemoveAll(r => r.Members.Count == 0);
		MultiRoom room = MultiRooms.FirstOrDefault(r => r.Qid == qid && r.Master == master && r.Members.Count < MultiRoomMax);
		if (room == null)
		{
			room = new MultiRoom { Id = "room" + nextRoom++, Qid = qid, Master = master };
			MultiRooms.Add(room);
		}
		room.Members.Add(uid);
		JsonArray hate = new JsonArray();
		foreach (var h in new[] { ("premium_skill", 50), ("ability", 30), ("job_skill", 10), ("damage", 30), ("damage_c", 2), ("pray", 50) })
			hate.Add(new JsonObject { ["action_name"] = h.Item1, ["value"] = h.Item2 });
		return new Reply().Set("room_id", room.Id).Set("hate", hate).Set("member", Members(room));
	}

	static JsonArray Members(MultiRoom room)
	{
		return new JsonArray(room.Members.Select(m => (JsonNode)new JsonObject { ["uid"] = m }).ToArray());
	}

	MultiRoom RoomOf(Request req)
	{
		return MultiRooms.FirstOrDefault(r => r.Id == req.Get("room_id"));
	}

	[Api("MULTIPLAY_CHECK")]
	Reply MultiplayCheck(Request req)
	{
		MultiRoom room = RoomOf(req);
		if (room == null) return Reply.Error(0);
		return new Reply().Set("member", Members(room));
	}

	/// <summary>The members the client did not find in the Photon room are taken off the room.</summary>
	[Api("MULTIPLAY_CORRECT")]
	Reply MultiplayCorrect(Request req)
	{
		MultiRoom room = RoomOf(req);
		if (room == null) return Reply.Error(0);
		foreach (JsonNode p in JsonNode.Parse(req.Get("players") ?? "[]").AsArray()) room.Members.Remove((string)p);
		return new Reply().Set("member", Members(room));
	}

	[Api("MULTIPLAY_DISCONNECT")]
	Reply MultiplayDisconnect(Request req)
	{
		MultiRoom room = RoomOf(req);
		if (room != null)
		{
			room.Members.Remove(req.Get("player_id"));
			if (room.Members.Count == 0) MultiRooms.Remove(room);
		}
		return new Reply();
	}

}
