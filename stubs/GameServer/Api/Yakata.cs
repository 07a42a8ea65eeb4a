// The game server's stand-in: the mansion quests (yakata): the list with each one's state, the reward of a
// cleared one, the start of one as a quest, the review and thanks links.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	public readonly Dictionary<string, Dictionary<int, int>> YakataState = new Dictionary<string, Dictionary<int, int>>();	// by UUID: id -> m_yakata.Status

	Dictionary<int, int> YakataOf(Player p, JsonObject d)
	{
		Dictionary<int, int> s;
		if (!YakataState.TryGetValue(p.Uuid, out s))
		{
			YakataState[p.Uuid] = s = new Dictionary<int, int>();
			foreach (JsonNode y in d["yakata_data"].AsArray()) s[(int)y["id"]] = (int)y["state"];
		}
		return s;
	}

	[Api("YAKATA_GETLIST")]
	Reply YakataGetList(Request req)
	{
		JsonObject d = DataFile("yakata.json").AsObject();
		Dictionary<int, int> state = YakataOf(req.Player, d);
		JsonArray list = new JsonArray();
		foreach (JsonNode y in d["yakata_data"].AsArray())
		{
			JsonObject o = y.DeepClone().AsObject();
			o["state"] = state[(int)y["id"]];
			list.Add(o);
		}
		return new Reply().Set("yakata_memoria", d["yakata_memoria"].DeepClone()).Set("yakata_data", list).Set("evolve", (int)d["evolve"]);
	}

	/// <summary>The reward of a cleared mansion quest (once): gil, gems, elements and the reward items into the player's data.</summary>
	[Api("YAKATA_GETREWARD")]
	Reply YakataGetReward(Request req)
	{
		JsonObject d = DataFile("yakata.json").AsObject();
		Dictionary<int, int> state = YakataOf(req.Player, d);
		int id = int.Parse(req.Get("yakata_id") ?? "0");
		JsonNode y = d["yakata_data"].AsArray().FirstOrDefault(x => (int)x["id"] == id);
		if (y == null || state[id] != (int)m_yakata.Status.Clear) return Reply.Error(0);
		state[id] = (int)m_yakata.Status.GotReward;

		JsonObject point = req.Player.Data["point"].AsObject();
		point["gil"] = (int)point["gil"] + (int)y["reward_gil"];
		point["gem"] = (int)point["gem"] + (int)y["reward_gem"];
		JsonArray ele = new JsonArray();
		for (int i = 0; i < 6; i++)
		{
			point["element" + i] = (int)point["element" + i] + (int)y["ele" + (i + 1)];
			ele.Add((int)point["element" + i]);
		}
		JsonArray addItem = new JsonArray();
		JsonArray items = req.Player.Data["item"].AsArray();
		for (int i = 1; i <= 6; i++)
		{
			int type = (int)y["reward_type" + i], rid = (int)y["reward_id" + i];
			if (rid == -1 || (type != (int)Define.eItemType.weapon && type != (int)Define.eItemType.ability)) continue;
			JsonObject item = new JsonObject { ["id"] = "y" + id + "_" + i, ["uid"] = req.Player.NativeUserId, ["iid"] = rid,
				["kind"] = (int)MenuCommon.ItemTypeToSlotKind((Define.eItemType)type), ["exp"] = 0, ["lv"] = 1 };
			items.Add(item);
			addItem.Add(item.DeepClone());
		}
		Reply r = new Reply().Set("upd_gil", (int)point["gil"]).Set("upd_gem", (int)point["gem"]).Set("upd_ele", ele);
		if (addItem.Count > 0) r.Set("add_item", addItem);
		return r;
	}

	/// <summary>A mansion quest starts as a quest: its route of battles and its opening text.</summary>
	[Api("YAKATA_START")]
	Reply YakataStart(Request req)
	{
		JsonObject d = DataFile("yakata.json").AsObject();
		int id = int.Parse(req.Get("yakata_id") ?? "0");
		JsonNode y = d["yakata_data"].AsArray().FirstOrDefault(x => (int)x["id"] == id);
		if (y == null) return Reply.Error(0);
		YakataPlaying[req.Player.Uuid] = id;
		JsonArray root = new JsonArray(y["route"].AsArray().Select(b => (JsonNode)((int)b).ToString()).ToArray());
		return new Reply().Set("battle_master", BattleMaster()).Set("questRoot", root).Set("op_text", (string)y["info"]);
	}

	/// <summary>The mansion quest being played, by UUID.</summary>
	public readonly Dictionary<string, int> YakataPlaying = new Dictionary<string, int>();

	/// <summary>The clear of a mansion quest (Quest_clear with yakata=1): it stands cleared, its reward to be
	/// fetched, its monsters' gil credited; the reply carries "yakata", which the client reads as the short result.</summary>
	Reply YakataClear(Request req)
	{
		int id;
		if (!YakataPlaying.TryGetValue(req.Player.Uuid, out id)) return Reply.Error(2);
		YakataPlaying.Remove(req.Player.Uuid);
		JsonObject d = DataFile("yakata.json").AsObject();
		Dictionary<int, int> state = YakataOf(req.Player, d);
		if (state[id] == (int)m_yakata.Status.None) state[id] = (int)m_yakata.Status.Clear;
		// the gil of the route's monsters, which the client's result shows, goes to the player
		JsonObject point = req.Player.Data["point"].AsObject();
		foreach (JsonNode b in d["yakata_data"].AsArray().First(x => (int)x["id"] == id)["route"].AsArray())
			for (int i = 0; i < 6; i++)
				point["gil"] = (int)point["gil"] + Int(MonsterRow(Int(BattleRow((int)b)["monster" + i]))?["gil"]);
		return new Reply().Set("yakata", id);
	}

	[Api("YAKATA_REVIEW")]
	Reply YakataReview(Request req)
	{
		return new Reply().Set("url", (string)DataFile("yakata.json")["review_url"]);
	}

	[Api("YAKATA_THANKS")]
	Reply YakataThanks(Request req)
	{
		return new Reply().Set("url", (string)DataFile("yakata.json")["thanks_url"]);
	}
}
