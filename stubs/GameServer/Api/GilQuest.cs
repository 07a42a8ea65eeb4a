// The game server's stand-in: the gil quests: which ones the player opened (and until when), the opening paid
// with gil, and the quest information of a gil quest group (from the master quests).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	public readonly Dictionary<string, Dictionary<int, DateTime>> GilQuestOpen = new Dictionary<string, Dictionary<int, DateTime>>();	// by UUID: gid -> end

	Dictionary<int, DateTime> GilQuestsOf(Player p)
	{
		Dictionary<int, DateTime> g;
		if (!GilQuestOpen.TryGetValue(p.Uuid, out g)) GilQuestOpen[p.Uuid] = g = new Dictionary<int, DateTime>();
		foreach (int gid in g.Where(kv => kv.Value <= DateTime.Now).Select(kv => kv.Key).ToList()) g.Remove(gid);
		return g;
	}

	static JsonObject GilQuestEntry(int gid, DateTime end, int minutes)
	{
		return new JsonObject { ["gid"] = gid, ["start"] = end.AddMinutes(-minutes).ToString("yyyy-MM-dd HH:mm:ss"), ["end"] = end.ToString("yyyy-MM-dd HH:mm:ss") };
	}

	static IEnumerable<JsonNode> GilQuestRows(int gid)
	{
		return DataFile("master.json")["QuestSData"].AsArray().Where(q => (int)q["gid"] == gid && q["gil"] != null && (int)q["gil"] > 0);
	}

	[Api("GIL_QUEST_GET")]
	Reply GilQuestGet(Request req)
	{
		JsonArray list = new JsonArray();
		foreach (KeyValuePair<int, DateTime> g in GilQuestsOf(req.Player))
		{
			JsonNode q = GilQuestRows(g.Key).FirstOrDefault();
			list.Add(GilQuestEntry(g.Key, g.Value, q != null ? (int)q["minutes"] : 0));
		}
		Reply r = new Reply();
		if (list.Count > 0) r.Set("quest", list);
		return r;
	}

	/// <summary>Opens a gil quest group for its minutes, paid with its gil; not enough gil is an error.</summary>
	[Api("GIL_QUEST_BUY")]
	Reply GilQuestBuy(Request req)
	{
		int gid = int.Parse(req.Get("gid") ?? "0");
		JsonNode q = GilQuestRows(gid).FirstOrDefault();
		if (q == null) return Reply.Error(0).Set("error", 1);
		JsonObject point = req.Player.Data["point"].AsObject();
		int price = (int)q["gil"], minutes = (int)q["minutes"];
		if ((int)point["gil"] < price) return Reply.Error(0).Set("error", 2);
		point["gil"] = (int)point["gil"] - price;
		DateTime end = DateTime.Now.AddMinutes(minutes);
		GilQuestsOf(req.Player)[gid] = end;
		return new Reply().Set("quest", GilQuestEntry(gid, end, minutes)).Set("gil", (int)point["gil"]);
	}

	[Api("GIL_QUEST_INFO")]
	Reply GilQuestInfo(Request req)
	{
		int gid = int.Parse(req.Get("gid") ?? "0");
		JsonArray info = new JsonArray();
		foreach (JsonNode q in GilQuestRows(gid))
		{
			info.Add(new JsonObject
			{
				["quest_name"] = (string)q["q_title"], ["difficult"] = q["difficulty"] != null ? (int)q["difficulty"] : 1,
				["stamina"] = (int)q["stamina"], ["battle_num"] = q["round"] != null ? (int)q["round"] : 1,
				["element"] = new JsonArray(0, 0, 0, 0, 0, 0), ["gil_min"] = (int)q["gil"] / 10, ["gil_max"] = (int)q["gil"] / 2,
				["text_op"] = q["detail_text"] != null ? (string)q["detail_text"] : string.Empty, ["text_ed"] = string.Empty, ["clear_num"] = 0,
				["clear_reward"] = new JsonArray(), ["drop_item"] = new JsonArray(),
			});
		}
		if (info.Count == 0) return Reply.Error(0);
		return new Reply().Set("info", info);
	}
}
