// The game server's stand-in: the chocobo dungeon (top, floors, pickups, battles, items, equipment, the end) and
// the map test. It keeps each player's run (floor, place, what was taken, the bag, the party) and hands the client
// what it parses; the battles and the map rules are the client's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

public partial class GameServer
{
	public class ChocoboRun
	{
		public bool Playing;
		public bool FirstPlay = true;
		public int MaxFloor;
		public int Floor;
		public int TryNum;
		public int X, Y;
		public HashSet<string> Taken = new HashSet<string>();		// "x_y" of the objects taken on this floor
		public bool BossDefeated;
		public string[] Party = new string[5];
		public int Leader;
		public Dictionary<string, JsonObject> Memoria = new Dictionary<string, JsonObject>();	// by memoria id
		public string[,] Equip = new string[5, 5];
		public List<JsonObject> Bag = new List<JsonObject>();		// {id, iid, type, num}
		public Dictionary<int, int> Buff = new Dictionary<int, int>();
		public List<int> ClearMission = new List<int>();
		public List<int> NewMission = new List<int>();
		public int NextItem = 1;
		public int TestFloor;
	}

	public readonly Dictionary<string, ChocoboRun> Chocobo = new Dictionary<string, ChocoboRun>();	// by UUID

	ChocoboRun RunOf(Player p)
	{
		ChocoboRun run;
		if (!Chocobo.TryGetValue(p.Uuid, out run)) Chocobo[p.Uuid] = run = new ChocoboRun();
		return run;
	}

	static JsonNode Arr(IEnumerable<JsonNode> items) { return new JsonArray(items.ToArray()); }

	[Api("CHOCOBO_TOP")]
	Reply ChocoboTop(Request req)
	{
		JsonObject d = DataFile("chocobo.json").AsObject();
		ChocoboRun run = RunOf(req.Player);
		JsonObject master = new JsonObject
		{
			["m_unit_chocobo_lv"] = d["m_unit_chocobo_lv"].DeepClone(),
			["m_unit_chocobo_item"] = d["m_unit_chocobo_item"].DeepClone(),
			["m_unit_chocobo_item_buff"] = d["m_unit_chocobo_item_buff"].DeepClone(),
			["m_chocobo"] = d["m_chocobo"].DeepClone(),
			["m_chocobo_item"] = d["m_chocobo_item"].DeepClone(),
			["m_chocobo_option"] = d["m_chocobo_option"].DeepClone(),
			["m_chocobo_mission"] = d["m_chocobo_mission"].DeepClone(),
		};
		Reply r = new Reply()
			.Set("dungeon_memoria", d["dungeon_memoria"].DeepClone())
			.Set("first_play", run.FirstPlay ? 1 : 0)
			.Set("player_max_floor", run.MaxFloor)
			.Set("dungeon_floor_num", d["floors"].AsArray().Count)
			.Set("time_limit_day", (int)d["time_limit"]["day"])
			.Set("time_limit_hour", (int)d["time_limit"]["hour"])
			.Set("time_limit_minute", (int)d["time_limit"]["minute"])
			.Set("chocobo_master", master)
			.Set("shop_ep", new JsonArray());
		if (run.Playing) r.Set("playing", 1);
		if (run.ClearMission.Count > 0) r.Set("clear_mission", Arr(run.ClearMission.Select(m => (JsonNode)m.ToString())));
		if (run.Party.Any(s => !string.IsNullOrEmpty(s)))
			r.Set("before_party", Arr(run.Party.Select(s => (JsonNode)(s ?? string.Empty)))).Set("before_leader", run.Leader);
		return r;
	}

	[Api("CHOCOBO_CANCEL")]
	Reply ChocoboCancel(Request req)
	{
		ChocoboRun run = RunOf(req.Player);
		if (!run.Playing) return Reply.Error(0).Set("error", -1);
		run.Playing = false;
		return new Reply();
	}

	/// <summary>The run's first floor (with the party sent), the next floor ("next"), or the floor left off.</summary>
	[Api("DUNGEON_FLOOR_START")]
	Reply DungeonFloorStart(Request req)
	{
		JsonObject d = DataFile("chocobo.json").AsObject();
		ChocoboRun run = RunOf(req.Player);
		if (!run.Playing)
		{
			string[] party = JsonSerializer.Deserialize<string[]>(req.Get("party") ?? "[]");
			if (party.Length != 5 || party.All(string.IsNullOrEmpty)) return Reply.Error(0).Set("error", 1);
			StartRun(req.Player, run, d, party, int.Parse(req.Get("leader") ?? "0"));
		}
		else if (req.Get("next") == "1")
		{
			if (run.Floor >= d["floors"].AsArray().Count) return Reply.Error(0).Set("error", 2);
			EnterFloor(run, d, run.Floor + 1);
		}
		return new Reply().Set("map_data", MapData(run, d, run.Floor, true)).Set("chocobo_user_data", UserData(run))
			.Set("battle_master", d["battle_master"].DeepClone());
	}

	void StartRun(Player p, ChocoboRun run, JsonObject d, string[] party, int leader)
	{
		run.Playing = true;
		run.FirstPlay = false;
		run.TryNum++;
		run.Party = party;
		run.Leader = leader;
		run.BossDefeated = false;
		run.Bag.Clear();
		run.Buff.Clear();
		run.Equip = new string[5, 5];
		run.Memoria.Clear();
		foreach (string id in party.Where(s => !string.IsNullOrEmpty(s)))
		{
			JsonNode src = d["dungeon_memoria"].AsArray().FirstOrDefault(m => (string)m["id"] == id)
				?? p.Data["unit"].AsArray().FirstOrDefault(m => (string)m["id"] == id);
			if (src == null) continue;
			JsonObject m = src.DeepClone().AsObject();
			m["exp"] = 0;
			GainExp(m, 0, d);
			run.Memoria[id] = m;
		}
		EnterFloor(run, d, 1);
	}

	void EnterFloor(ChocoboRun run, JsonObject d, int floor)
	{
		run.Floor = floor;
		run.MaxFloor = Math.Max(run.MaxFloor, floor);
		run.Taken.Clear();
		JsonNode start = d["floors"][floor - 1]["objects"].AsArray().First(o => (string)o["type"] == "start");
		run.X = (int)start["x"];
		run.Y = (int)start["y"];
	}

	/// <summary>m_map (the chips, one byte a chip, row by row, in base64) and u_map (the place, the objects).</summary>
	static JsonObject MapData(ChocoboRun run, JsonObject d, int floor, bool withTaken)
	{
		JsonNode f = d["floors"][floor - 1];
		string[] rows = f["rows"].AsArray().Select(r => (string)r).ToArray();
		int w = rows[0].Length, h = rows.Length;
		byte[] chips = new byte[w * h];
		for (int y = 0; y < h; y++)
			for (int x = 0; x < w; x++) chips[w * y + x] = (byte)(int)d["chips"][rows[y][x].ToString()];
		JsonArray objects = new JsonArray();
		foreach (JsonNode o in f["objects"].AsArray()) objects.Add(o.DeepClone());
		JsonObject u = new JsonObject
		{
			["x"] = run.X, ["y"] = run.Y, ["all_open"] = 0, ["floor"] = floor,
			["eid"] = (int)d["m_chocobo"]["eid"], ["try_num"] = run.TryNum, ["object_data"] = objects,
		};
		JsonObject map = new JsonObject
		{
			["m_map"] = new JsonObject { ["mapdata"] = Convert.ToBase64String(chips), ["width"] = w, ["height"] = h },
			["u_map"] = u,
		};
		if (withTaken && run.Taken.Count > 0)
		{
			map["cap"] = Arr(run.Taken.Select(t =>
			{
				string[] xy = t.Split('_');
				JsonNode o = f["objects"].AsArray().First(x => (int)x["x"] == int.Parse(xy[0]) && (int)x["y"] == int.Parse(xy[1]));
				return (JsonNode)new JsonObject { ["x"] = int.Parse(xy[0]), ["y"] = int.Parse(xy[1]), ["obj_type"] = (string)o["type"] };
			}));
		}
		return map;
	}

	/// <summary>The party, its progress, equipment, the bag and the buffs, as ChocoboCommon.updateChocoboUserData reads them.</summary>
	static JsonObject UserData(ChocoboRun run)
	{
		JsonArray progress = new JsonArray(), party = new JsonArray(), partyItem = new JsonArray();
		foreach (JsonObject m in run.Memoria.Values)
		{
			JsonObject p = m.DeepClone().AsObject();
			foreach (string k in new[] { "js_play_cnt", "js_turn", "js_sing_extension", "js_quest", "pre_gauge_point", "pre_skill_cnt", "ls_cnt", "avoid_cnt", "abi_cnt_pow", "abi_cnt_wiz", "abi_cnt_pra", "abi_cnt_def" })
				p[k] = 0;
			progress.Add(p);
		}
		for (int i = 0; i < 5; i++)
		{
			if (string.IsNullOrEmpty(run.Party[i]) || !run.Memoria.ContainsKey(run.Party[i])) continue;
			party.Add(new JsonObject { ["slot"] = i, ["memoria_id"] = run.Party[i] });
			for (int s = 0; s < 5; s++)
				if (!string.IsNullOrEmpty(run.Equip[i, s])) partyItem.Add(new JsonObject { ["memoria_index"] = i, ["slot"] = s, ["item_id"] = run.Equip[i, s] });
		}
		JsonObject u = new JsonObject { ["memoria_progress"] = progress, ["party_memoria"] = party };
		if (partyItem.Count > 0) u["party_item"] = partyItem;
		if (run.Bag.Count > 0) u["item"] = Arr(run.Bag.Select(b => b.DeepClone()));
		if (run.Buff.Count > 0) u["item_buff"] = Arr(run.Buff.Select(b => (JsonNode)new JsonObject { ["iid"] = b.Key, ["num"] = b.Value }));
		return u;
	}

	static JsonNode FloorObject(JsonObject d, int floor, int x, int y)
	{
		return d["floors"][floor - 1]["objects"].AsArray().FirstOrDefault(o => (int)o["x"] == x && (int)o["y"] == y);
	}

	/// <summary>Picks up what the client took on its walk: the items and treasures at those places go into the bag
	/// (the bag holds 24 kinds), the gysahl greens into the buffs.</summary>
	[Api("CHOCOBO_GET_ITEM")]
	Reply ChocoboGetItem(Request req)
	{
		JsonObject d = DataFile("chocobo.json").AsObject();
		ChocoboRun run = RunOf(req.Player);
		if (!run.Playing) return Reply.Error(0).Set("errorCode", 1);
		run.X = int.Parse(req.Get("x"));
		run.Y = int.Parse(req.Get("y"));
		JsonArray taken = JsonNode.Parse(req.Get("objects") ?? "[]").AsArray();
		foreach (JsonNode t in taken)
		{
			int x = (int)t["x"], y = (int)t["y"];
			JsonNode o = FloorObject(d, run.Floor, x, y);
			if (o == null || run.Taken.Contains(x + "_" + y)) continue;
			string type = (string)o["type"];
			if (type != "item" && type != "treasure") continue;
			JsonNode item = d["m_chocobo_item"].AsArray().First(i => (int)i["id"] == (int)o["id"]);
			int kind = (int)item["kind"], iid = (int)item["item_id"];
			if (kind == (int)Define.eItemType.ChocoboBuff)
			{
				run.Buff[iid] = run.Buff.TryGetValue(iid, out int n) ? n + 1 : 1;
			}
			else
			{
				JsonObject have = run.Bag.FirstOrDefault(b => (int)b["type"] == kind && (int)b["iid"] == iid && kind == (int)Define.eItemType.ChocoboItem);
				if (have != null) have["num"] = (int)have["num"] + 1;
				else if (run.Bag.Count < Define.ChocoboBoxMax) run.Bag.Add(new JsonObject { ["id"] = "cb" + run.NextItem++, ["iid"] = iid, ["type"] = kind, ["num"] = 1 });
				else continue;
			}
			run.Taken.Add(x + "_" + y);
		}
		return new Reply().Set("chocobo_user_data", UserData(run));
	}

	[Api("DUNGEON_BATTLE_START")]
	Reply DungeonBattleStart(Request req)
	{
		JsonObject d = DataFile("chocobo.json").AsObject();
		ChocoboRun run = RunOf(req.Player);
		if (!run.Playing) return Reply.Error(0).Set("error", -1);
		int bid = int.Parse(req.Get("battle_id"));
		JsonNode b = d["battles"].AsArray().FirstOrDefault(x => (int)x["bid"] == bid);
		if (b == null) return Reply.Error(0).Set("error", 1);
		run.X = int.Parse(req.Get("pos_x"));
		run.Y = int.Parse(req.Get("pos_y"));
		JsonObject battle = new JsonObject { ["get_gil"] = (int)b["gil"] };
		for (int i = 0; i < 6; i++) battle["get_ele" + (i + 1)] = (int)b["element"][i];
		return new Reply().Set("battle_data", battle);
	}

	/// <summary>A won battle takes the enemy off the floor and gives its experience to the party (the levels from
	/// m_unit_chocobo_lv); a lost one ends the run (end_stat 1).</summary>
	[Api("DUNGEON_BATTLE_END")]
	Reply DungeonBattleEnd(Request req)
	{
		JsonObject d = DataFile("chocobo.json").AsObject();
		ChocoboRun run = RunOf(req.Player);
		if (!run.Playing) return Reply.Error(0).Set("error", -1);
		int state = int.Parse(req.Get("state"));
		int x = int.Parse(req.Get("pos_x")), y = int.Parse(req.Get("pos_y"));
		JsonArray beforeLv = new JsonArray(), beforeExp = new JsonArray();
		for (int i = 0; i < 5; i++)
		{
			JsonObject m = !string.IsNullOrEmpty(run.Party[i]) && run.Memoria.ContainsKey(run.Party[i]) ? run.Memoria[run.Party[i]] : null;
			beforeLv.Add(m != null ? (int)m["lv"] : 1);
			beforeExp.Add(m != null ? (int)m["exp"] : 0);
		}
		int getExp = 0;
		int endStat = 0;
		if (state == (int)Dungeon_battleend.eStat.eEnd)
		{
			JsonNode o = FloorObject(d, run.Floor, x, y);
			if (o != null && ((string)o["type"] == "enemy" || (string)o["type"] == "boss"))
			{
				run.Taken.Add(x + "_" + y);
				if ((string)o["type"] == "boss") run.BossDefeated = true;
				JsonNode b = d["battles"].AsArray().FirstOrDefault(bt => (int)bt["bid"] == (int)o["id"]);
				getExp = b != null ? (int)b["exp"] : 0;
				foreach (JsonObject m in run.Memoria.Values) GainExp(m, getExp, d);
			}
		}
		else if (state == (int)Dungeon_battleend.eStat.eGameOver)
		{
			run.Playing = false;
			endStat = 1;
		}
		return new Reply().Set("end_stat", endStat).Set("chocobo_user_data", UserData(run))
			.Set("party_before_lv", beforeLv).Set("party_before_exp", beforeExp).Set("get_exp", getExp);
	}

	/// <summary>The experience and the level it reaches, with that level's stats as the master's growth gives them
	/// (base + growth x (level - 1), as MenuCommon.calcMemoriaStatus).</summary>
	static void GainExp(JsonObject m, int exp, JsonObject d)
	{
		int total = (int)m["exp"] + exp;
		int lv = 1;
		foreach (JsonNode row in d["m_unit_chocobo_lv"].AsArray())
			if ((int)row["exp"] <= total) lv = Math.Max(lv, (int)row["lv"]);
		m["exp"] = total;
		m["lv"] = lv;
		JsonNode unit = DataFile("master.json")["UnitCharacterData"].AsArray().First(u => (int)u["cid"] == (int)m["cid"] && (int)u["rare"] == (int)m["rare"]);
		foreach (string k in new[] { "hp", "str", "agi", "int", "luk" })
			m[k] = (int)unit[k] + (int)((unit["up_" + k] == null ? 0f : (float)unit["up_" + k]) * (lv - 1));
	}

	/// <summary>A mission's reward credited to the player's points: gil or gems (Define.eItemType); others are not kept.</summary>
	static void Credit(JsonNode point, int category, int quantity)
	{
		string key = category == (int)Define.eItemType.gil ? "gil" : category == (int)Define.eItemType.gem ? "gem" : null;
		if (key != null) point[key] = (int)point[key] + quantity;
	}

	[Api("DUNGEON_USE")]
	Reply DungeonUse(Request req)
	{
		JsonObject d = DataFile("chocobo.json").AsObject();
		ChocoboRun run = RunOf(req.Player);
		if (!run.Playing) return Reply.Error(0).Set("error", -1);
		JsonObject item = run.Bag.FirstOrDefault(b => (string)b["id"] == req.Get("item_id"));
		if (item == null || (int)item["type"] != (int)Define.eItemType.ChocoboItem) return Reply.Error(0).Set("error", 1);
		int iid = (int)item["iid"];
		int type = (int)d["m_unit_chocobo_item"].AsArray().First(i => (int)i["id"] == iid)["type"];
		if (type == 3) return Reply.Error(0).Set("error", 1);
		item["num"] = (int)item["num"] - 1;
		if ((int)item["num"] <= 0) run.Bag.Remove(item);
		Reply r = new Reply().Set("use_kind", (int)Define.eItemType.ChocoboItem).Set("use_iid", iid);
		if (type == 1) r.Set("leave_dungeon", 1);
		if (type == 2)
		{
			int hp = int.Parse(req.Get("hp") ?? "0"), max = int.Parse(req.Get("max_hp") ?? "0");
			r.Set("battle_data", new JsonObject { ["hp"] = Math.Min(max, hp + 200), ["break_gauge"] = float.Parse(req.Get("break_gauge") ?? "0", System.Globalization.CultureInfo.InvariantCulture), ["remendy"] = 0 });
		}
		return r.Set("chocobo_user_data", UserData(run));
	}

	[Api("DUNGEON_EQUIP")]
	Reply DungeonEquip(Request req)
	{
		ChocoboRun run = RunOf(req.Player);
		if (!run.Playing) return Reply.Error(0).Set("error", -1);
		int index = int.Parse(req.Get("memoria_index")), slot = int.Parse(req.Get("slot"));
		string id = req.Get("item_id") ?? string.Empty;
		if (index < 0 || index >= 5 || slot < 0 || slot >= 5 || string.IsNullOrEmpty(run.Party[index])) return Reply.Error(0).Set("error", 1);
		if (id.Length > 0)
		{
			JsonObject item = run.Bag.FirstOrDefault(b => (string)b["id"] == id);
			int want = slot == 0 ? (int)Define.eItemType.weapon : (int)Define.eItemType.ability;
			if (item == null || (int)item["type"] != want) return Reply.Error(0).Set("error", 1);
			for (int i = 0; i < 5; i++) for (int s = 0; s < 5; s++) if (run.Equip[i, s] == id) run.Equip[i, s] = null;
		}
		run.Equip[index, slot] = id.Length > 0 ? id : null;
		return new Reply().Set("chocobo_user_data", UserData(run));
	}

	[Api("DUNGEON_DUMP")]
	Reply DungeonDump(Request req)
	{
		ChocoboRun run = RunOf(req.Player);
		if (!run.Playing) return Reply.Error(0).Set("error", -1);
		JsonObject item = run.Bag.FirstOrDefault(b => (string)b["id"] == req.Get("item_id"));
		if (item == null) return Reply.Error(0).Set("error", 1);
		run.Bag.Remove(item);
		for (int i = 0; i < 5; i++) for (int s = 0; s < 5; s++) if (run.Equip[i, s] == (string)item["id"]) run.Equip[i, s] = null;
		return new Reply().Set("chocobo_user_data", UserData(run));
	}

	/// <summary>The end of a run: the floor reached, what goes home (the bag's take_back items), the missions cleared now
	/// (their rewards credited).</summary>
	[Api("DUNGEON_CLEAR")]
	Reply DungeonClear(Request req)
	{
		JsonObject d = DataFile("chocobo.json").AsObject();
		ChocoboRun run = RunOf(req.Player);
		JsonArray takeBack = new JsonArray();
		foreach (JsonObject b in run.Bag)
		{
			bool home = d["m_chocobo_item"].AsArray().Any(i => (int)i["kind"] == (int)b["type"] && (int)i["item_id"] == (int)b["iid"] && (int)i["take_back"] == 1);
			if (home) takeBack.Add(new JsonObject { ["type"] = (int)b["type"], ["iid"] = (int)b["iid"], ["num"] = (int)b["num"] });
		}
		List<int> cleared = new List<int>();
		if (run.MaxFloor >= 2) cleared.Add(1);
		if (run.BossDefeated) cleared.Add(2);
		if (takeBack.Any(t => (int)t["iid"] == 4)) cleared.Add(3);
		List<int> now = cleared.Where(m => !run.ClearMission.Contains(m)).ToList();
		run.ClearMission.AddRange(now);
		// the rewards of the missions cleared now (gil, gems) go to the player
		foreach (JsonNode m in d["m_chocobo_mission"].AsArray().Where(m => now.Contains((int)m["id"])))
			Credit(req.Player.Data["point"], (int)m["reward_category"], (int)m["reward_quantity"]);
		int floor = run.Floor;
		run.Playing = false;
		run.Bag.Clear();
		Reply r = new Reply().Set("floor", floor);
		if (takeBack.Count > 0) r.Set("take_back", takeBack);
		if (now.Count > 0) r.Set("clear_mission", Arr(now.Select(m => (JsonNode)m.ToString())));
		return r;
	}

	/// <summary>The map test scene: the floors one after another, each a run of its own (no party) so that the
	/// pickups on it are taken, with the items of the dungeon.</summary>
	[Api("CHOCOBO_MAP_TEST")]
	Reply ChocoboMapTest(Request req)
	{
		JsonObject d = DataFile("chocobo.json").AsObject();
		ChocoboRun run = RunOf(req.Player);
		int floors = d["floors"].AsArray().Count;
		int floor = run.TestFloor % floors + 1;
		run.TestFloor++;
		run.Playing = true;
		run.TryNum = run.TestFloor;
		EnterFloor(run, d, floor);
		JsonObject map = MapData(run, d, floor, false);
		JsonObject ev = d["m_chocobo"].DeepClone().AsObject();
		JsonArray items = new JsonArray();
		foreach (JsonNode i in d["m_chocobo_item"].AsArray())
			items.Add(new JsonObject { ["id"] = i["id"].DeepClone(), ["name"] = i["name"].DeepClone(), ["kind"] = i["kind"].DeepClone(), ["type"] = i["type"].DeepClone(),
				["item_id"] = i["item_id"].DeepClone(), ["icon_id"] = i["icon_id"].DeepClone(), ["effect_id"] = i["effect_id"].DeepClone(), ["stock"] = i["stock"].DeepClone() });
		return new Reply().Set("returnData", new JsonObject { ["event"] = ev, ["m_map"] = map["m_map"].DeepClone(), ["u_map"] = map["u_map"].DeepClone(), ["item"] = items });
	}
}
