// The game server's stand-in: the quest API (start, clear, continue, give up, resume). It keeps the quest a player
// has started (its battles and drops) in memory; the battle itself is computed by the client.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	readonly Random dropRandom = new Random(11);	// the drops' rolls, the same for each server started
	/// <summary>The quest a player is in: group, level and the battle ids of its route.</summary>
	public class QuestPlay
	{
		public int Group;
		public int Lv;
		public bool Special;
		public int[] Battles = new int[0];
		public List<int> Drops = new List<int>();	// the material ids the monsters dropped (rolled at the start)
	}
	int questItemSeq = 700000;
	public readonly Dictionary<string, QuestPlay> Quests = new Dictionary<string, QuestPlay>();	// by UUID

	// The quest table of the master, with the rows the --master-add file adds.
	IEnumerable<JsonNode> QuestTable(bool special)
	{
		string table = special ? "QuestSData" : "QuestRData";
		return new[] { "master.json", MasterAddFile }.Where(f => f != null).SelectMany(f => DataFile(f)[table] as JsonArray ?? new JsonArray());
	}

	// A quest is found by its group and level, as the client finds it (Utility.getQuestStageData: the flag's table
	// first, then the other); the menu sends special=1 for every category but events.
	JsonObject FindQuest(bool special, int group, int lv)
	{
		foreach (bool table in new[] { special, !special })
			foreach (JsonNode q in QuestTable(table))
				if ((int)q["gid"] == group && (int)q["lv"] == lv) return q.AsObject();
		return null;
	}

	// The battles of a quest, in route order, from the quest's battle table; a quest without a route there (one that
	// --master-add adds) gets its round's count of the table's battles, in order.
	static int[] QuestBattles(JsonObject quest, int group, int lv)
	{
		JsonNode data = DataFile("quest_battle.json");
		JsonNode ids = data["QuestRoute"][group + "_" + lv];
		return ids == null ? data["QuestBattleData"].AsArray().Take(Int(quest["round"])).Select(b => (int)b["bid"]).ToArray() : ids.AsArray().Select(n => (int)n).ToArray();
	}

	// The battle master that the client reads at the start (battles, monsters, their behaviour).
	static JsonObject BattleMaster()
	{
		JsonObject data = DataFile("quest_battle.json").AsObject();
		JsonObject ret = new JsonObject();
		foreach (string key in new[] { "QuestBattleData", "UnitMonsterData", "UnitMonsterOperationData" })
			ret[key] = data[key].DeepClone();
		return ret;
	}

	static JsonObject BattleRow(int bid)
	{
		foreach (JsonNode b in DataFile("quest_battle.json")["QuestBattleData"].AsArray())
			if ((int)b["bid"] == bid) return b.AsObject();
		return null;
	}

	static JsonObject MonsterRow(int id)
	{
		foreach (JsonNode m in DataFile("quest_battle.json")["UnitMonsterData"].AsArray())
			if ((int)m["id"] == id) return m.AsObject();
		return null;
	}

	static int Int(JsonNode n) { return n == null ? 0 : (int)n; }

	// Starts a quest: spends the stamina and rolls the drops of each battle's monsters.
	[Api("Quest_start")]
	Reply QuestStart(Request req)
	{
		bool special = req.Get("special") == "1";
		int group = Convert.ToInt32(req.Get("group"));
		int lv = Convert.ToInt32(req.Get("lv"));
		JsonObject quest = FindQuest(special, group, lv);
		if (quest == null) return new Reply().Set("errorCode", 1);
		JsonObject core = req.Player.Data["core"].AsObject();
		int stamina = (int)core["stamina"] - (int)quest["stamina"];
		if (stamina < 0) return new Reply().Set("errorCode", 1);
		core["stamina"] = stamina;

		int[] battles = QuestBattles(quest, group, lv);
		Quests[req.Player.Uuid] = new QuestPlay { Group = group, Lv = lv, Special = special, Battles = battles };

		Random rnd = dropRandom;
		JsonArray drops = new JsonArray();
		JsonArray gil = new JsonArray();
		JsonArray ele = new JsonArray();
		foreach (int bid in battles)
		{
			JsonObject battle = BattleRow(bid);
			JsonArray battleDrops = new JsonArray();
			for (int i = 0; i < 6; i++)
			{
				JsonObject monster = MonsterRow(Int(battle["monster" + i]));
				int dropId = monster == null ? 0 : Int(monster["drop_id"]);
				int rate = monster == null ? 0 : Int(monster["drop_rate"]);
				bool drop = dropId > 0 && rnd.Next(100) < rate;
				if (drop) Quests[req.Player.Uuid].Drops.Add(dropId);
				battleDrops.Add(new JsonObject { ["drop_item_id"] = dropId, ["drop_item_type"] = (int)(dropId > 0 ? Define.eItemType.material : Define.eItemType.none), ["drop_item_num"] = 1, ["drop_drop"] = drop });
			}
			drops.Add(battleDrops);
			gil.Add(Int(battle["get_gil"]));
			JsonArray e = new JsonArray();
			for (int i = 1; i <= 6; i++) e.Add(Int(battle["get_ele" + i]).ToString());
			ele.Add(e);
		}
		JsonObject dropData = new JsonObject
		{
			["questRoot"] = new JsonArray(battles.Select(b => (JsonNode)b.ToString()).ToArray()),
			["dropData"] = drops,
			["gilData"] = gil,
			["eleData"] = ele,
		};
		return new Reply()
			.Set("battle_master", BattleMaster())
			.Set("dropData", dropData)
			.Set("stamina", stamina)
			.Set("use_time", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"))
			.Set("get_fp", 0);
	}

	// Clears the quest: the experience, gil and drops of the quest go to the player; the rank goes up with the
	// experience (every 100); the quest's missions are cleared the first time.
	[Api("Quest_clear")]
	Reply QuestClear(Request req)
	{
		if (req.Get("yakata") == "1") return YakataClear(req);		// a mansion quest (Api/Yakata.cs)
		QuestPlay play;
		if (!Quests.TryGetValue(req.Player.Uuid, out play)) return Reply.Error(2);
		Quests.Remove(req.Player.Uuid);
		JsonObject quest = FindQuest(play.Special, play.Group, play.Lv);
		JsonObject core = req.Player.Data["core"].AsObject();
		JsonObject point = req.Player.Data["point"].AsObject();
		int userExp = Int(quest["user_exp"]);
		int exp = (int)core["exp"] + userExp;
		core["exp"] = exp;
		int rank = Math.Max((int)core["rank"], 1 + exp / 100);
		if (rank > (int)core["rank"])
		{
			core["rank"] = rank;
			core["stamina_max"] = (int)core["stamina_max"] + 1;
		}
		int gil = (int)point["gil"];
		int getGil = 0;
		int charaExp = 0;
		foreach (int bid in play.Battles)
		{
			JsonObject battle = BattleRow(bid);
			getGil += Int(battle["get_gil"]);
			for (int i = 0; i < 6; i++)
			{
				JsonObject monster = MonsterRow(Int(battle["monster" + i]));
				if (monster != null) { charaExp += Int(monster["exp"]); getGil += Int(monster["gil"]); }
				int element = monster == null ? -1 : Int(monster["element_id"]);
				if (element >= 0 && element < 6) point["element" + element] = Int(point["element" + element]) + Int(monster["element_num"]);
			}
		}
		gil += getGil;
		point["gil"] = gil;
		JsonArray elements = new JsonArray();
		for (int i = 0; i < 6; i++) elements.Add(((int)point["element" + i]).ToString());

		// the drops go to the player's items (materials)
		JsonArray dropItems = new JsonArray();
		foreach (int id in play.Drops)
		{
			string uid = "q" + (questItemSeq++);
			req.Player.Data["item"].AsArray().Add(new JsonObject { ["id"] = uid, ["uid"] = req.Player.NativeUserId, ["iid"] = id, ["kind"] = 3, ["exp"] = 0, ["lv"] = 1, ["owner_id"] = "", ["equip_slot"] = 0 });
			dropItems.Add(new JsonObject { ["item_type"] = (int)Define.eItemType.material, ["item_id"] = id, ["item_num"] = 1, ["item_unique"] = uid });
		}

		// the quest's progress, as the restore reads it; its missions (cleared by a clear) are cleared the first time
		string date = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
		JsonArray progressList = req.Player.Data["quest_progress"] as JsonArray;
		if (progressList == null) req.Player.Data["quest_progress"] = progressList = new JsonArray();
		JsonObject progress = progressList.OfType<JsonObject>().FirstOrDefault(o => (int)o["group_id"] == play.Group && (int)o["lv"] == play.Lv);
		if (progress == null) progressList.Add(progress = new JsonObject { ["group_id"] = play.Group, ["lv"] = play.Lv, ["clear_num"] = 0, ["mission_list"] = new JsonArray(), ["mission_clear_list"] = new JsonArray() });
		int clearNum = (int)progress["clear_num"] + 1;
		progress["clear_num"] = clearNum;
		progress["upd_date"] = date;
		JsonArray cleared = new JsonArray();
		JsonArray missions = DataFile("quest_battle.json")["QuestMission"]?[play.Group + "_" + play.Lv]?.AsArray() ?? new JsonArray();
		progress["mission_list"] = new JsonArray(missions.Select(m => (JsonNode)new JsonObject { ["id"] = (string)m["id"], ["daily"] = (int)m["daily"] }).ToArray());
		foreach (JsonNode m in missions)
		{
			if (progress["mission_clear_list"].AsArray().Any(c => (string)c["mission_id"] == (string)m["id"])) continue;
			progress["mission_clear_list"].AsArray().Add(new JsonObject { ["mission_id"] = (string)m["id"], ["clear_date"] = date });
			cleared.Add(m.DeepClone());
			if ((int)m["reward_kind"] == (int)Define.eItemType.gil) gil += (int)m["reward_amount"];
		}
		point["gil"] = gil;

		return new Reply()
			.Set("exp", exp).Set("rank", (int)core["rank"]).Set("stamina_max", (int)core["stamina_max"])
			.Set("fp", (int)point["friend_point"])
			.Set("group_id", play.Group).Set("lv", play.Lv).Set("clear_num", clearNum)
			.Set("user_gil", gil).Set("user_element", elements).Set("user_gem", (int)point["gem"])
			.Set("user_ep", (int)point["friend_point"]).Set("user_frog", (int)point["frog"])
			.Set("fp_get_rate", 1).Set("gilgamesh_exp", new JsonArray("0", "0", "0", "0"))
			.Set("clear_date", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss")).Set("reward", new JsonObject { ["item_type"] = Int(quest["item_type"]), ["item_id"] = Int(quest["item_id"]) })
			.Set("get_char_exp", charaExp).Set("get_gil", getGil)
			.Set("drop_item", dropItems).Set("mission_list", progress["mission_list"].DeepClone())
			.Set("mission_clear_list", progress["mission_clear_list"].DeepClone()).Set("clear_mission", cleared);
	}

	// Continues after the party fell: spends the gems a continue costs (UseGemDefineData quest_retry).
	[Api("Quest_continue")]
	Reply QuestContinue(Request req)
	{
		JsonObject point = req.Player.Data["point"].AsObject();
		int cost = (int)DataFile("master.json")["UseGemDefineData"]["quest_retry"];
		int gem = (int)point["gem"];
		if (gem < cost) return Reply.Error(2);
		point["gem"] = gem - cost;
		return new Reply().Set("returnData", gem - cost);
	}

	// Gives the quest up: it is dropped and the stamina is not given back.
	[Api("Quest_tonzura")]
	Reply QuestGiveUp(Request req)
	{
		Quests.Remove(req.Player.Uuid);
		return new Reply().Set("stamina", (int)req.Player.Data["core"]["stamina"]);
	}

	// Checks that the quest the client left off is still open here (errorCode 1), else 2: the client drops its save.
	[Api("Quest_checkresume")]
	Reply QuestCheckResume(Request req)
	{
		return new Reply().Set("errorCode", Quests.ContainsKey(req.Player.Uuid) ? 1 : 2);
	}

	// At the start: the quest left off, with the battle master and its leader (the party's first unit), or nothing.
	[Api("Quest_getresumequest")]
	Reply QuestGetResume(Request req)
	{
		QuestPlay play;
		if (!Quests.TryGetValue(req.Player.Uuid, out play)) return new Reply();
		JsonObject leader = new JsonObject();
		JsonArray units = req.Player.Data["unit"].AsArray();
		if (units.Count > 0) leader["memoria"] = units[0].DeepClone();
		return new Reply().Set("battle_master", BattleMaster()).Set("leader", leader).Set("continue_num", 0);
	}
}
