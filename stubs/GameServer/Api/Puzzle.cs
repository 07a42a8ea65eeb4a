// The game server's stand-in: the Pictlogica results and the harvest of cleared plates. A plate's reward (the master's
// gil and elements, more for a perfect clear) comes with a clear, or with a harvest, at most once in the player's
// harvest interval. The player's plates (clear, perfect, best record, last reward) are kept by pictlogica id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	static JsonObject PictMaster(int pid)
	{
		foreach (JsonNode m in DataFile("master.json")["PictlogicaData"].AsArray())
			if ((int)m["id"] == pid) return m.AsObject();
		return null;
	}

	static JsonObject PictProgress(Player p, int pid)
	{
		if (p.Data["pictlogica"] == null) p.Data["pictlogica"] = new JsonObject();
		JsonObject all = p.Data["pictlogica"].AsObject();
		if (all[pid.ToString()] == null) all[pid.ToString()] = new JsonObject { ["clear"] = 0, ["perfect"] = 0, ["record"] = -1, ["last_play"] = "" };
		return all[pid.ToString()].AsObject();
	}

	// A cleared plate whose last reward is a harvest interval old (or that has none yet) gives its reward.
	static bool GiveDueReward(Player p, int pid, JsonObject progress)
	{
		JsonObject m = PictMaster(pid);
		string last = (string)progress["last_play"];
		int interval = (int)p.Data["core"]["harvest_interval"];
		if (m == null || (int)progress["clear"] != 1) return false;
		if (last != "" && DateTime.Parse(last, CultureInfo.InvariantCulture).AddSeconds(interval) > DateTime.Now) return false;
		bool perfect = (int)progress["perfect"] == 1;
		SetPoint(p, "gil", Point(p, "gil") + (int)m[perfect ? "perfect_gil_num" : "gil_num"]);
		string element = "element" + (int)m["element_id"];
		SetPoint(p, element, Point(p, element) + (int)m[perfect ? "perfect_element_num" : "element_num"]);
		progress["last_play"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		return true;
	}

	static Reply WithPoints(Reply r, Player p)
	{
		r.Set("gil", Point(p, "gil"));
		for (int i = 0; i < 6; i++) r.Set("element" + i, Point(p, "element" + i));
		return r;
	}

	[Api("Pictlogica_update")]
	Reply PictlogicaUpdate(Request req)
	{
		int pid = DataInt(req, "pid");
		if (PictMaster(pid) == null) return Reply.Error(0);
		JsonObject progress = PictProgress(req.Player, pid);
		bool reward = false;
		if (DataInt(req, "clear") == 1)
		{
			int record = DataInt(req, "record", -1);
			progress["clear"] = 1;
			if (DataInt(req, "perfect") == 1) progress["perfect"] = 1;
			if ((int)progress["record"] < 0 || (record >= 0 && record < (int)progress["record"])) progress["record"] = record;
			reward = GiveDueReward(req.Player, pid, progress);
		}
		return WithPoints(new Reply().Set("reward", reward ? 1 : 0), req.Player);
	}

	[Api("Pictlogica_collect")]
	Reply PictlogicaCollect(Request req)
	{
		foreach (string pid in (req.Get("pids") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
			GiveDueReward(req.Player, int.Parse(pid), PictProgress(req.Player, int.Parse(pid)));
		return WithPoints(new Reply(), req.Player);
	}

	[Api("Pictlogica_collectall")]
	Reply PictlogicaCollectAll(Request req)
	{
		JsonObject all = req.Player.Data["pictlogica"] as JsonObject;
		foreach (string pid in all == null ? new List<string>() : all.Select(kv => kv.Key).ToList())
			GiveDueReward(req.Player, int.Parse(pid), PictProgress(req.Player, int.Parse(pid)));
		return WithPoints(new Reply(), req.Player);
	}
}
