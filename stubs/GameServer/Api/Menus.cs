// The game server's stand-in: the main menu's calls (event open states, quest map and quest details, the party,
// equipment, fusion and alchemy, selling, inventory and stamina). It keeps what the client sends in the player's
// data; the results (levels, stats, gil) are the client's own computation, as the client sends them.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	// ---------------------------------------------------------------- helpers

	static JsonObject FindById(JsonNode list, string id)
	{
		return list?.AsArray().OfType<JsonObject>().FirstOrDefault(o => (string)o["id"] == id);
	}

	static void RemoveIds(JsonNode list, string csv)
	{
		if (list == null || string.IsNullOrEmpty(csv)) return;
		HashSet<string> ids = new HashSet<string>(csv.Split(','));
		JsonArray array = list.AsArray();
		foreach (JsonNode o in array.ToList())
			if (ids.Contains((string)o["id"])) array.Remove(o);
	}

	static int Int(string s) { int n; return int.TryParse(s, out n) ? n : 0; }

	// The party preset pid, made when it does not exist yet (4 members with 5 slots each).
	static JsonObject Party(Player p, int pid)
	{
		JsonArray parties = p.Data["party"] as JsonArray;
		if (parties == null) { parties = new JsonArray(); p.Data["party"] = parties; }
		JsonObject party = parties.OfType<JsonObject>().FirstOrDefault(o => (int)o["pid"] == pid);
		if (party != null) return party;
		party = new JsonObject { ["pid"] = pid, ["l_index"] = 0 };
		for (int i = 0; i < 4; i++)
		{
			party["chara" + i] = string.Empty;
			for (int j = 0; j < 5; j++) party["memoria" + i + "_slot" + j] = string.Empty;
		}
		for (int i = 0; i < 5; i++) party["support" + i] = string.Empty;
		parties.Add(party);
		return party;
	}

	// ---------------------------------------------------------------- the menu's start and the quest map

	// The chocobo dungeon is open; the Exa battle and the endless tower when the server opens them.
	[Api("EXABATTLIA_CHECK_OPEN")]
	Reply ExabattliaCheckOpen(Request req)
	{
		return new Reply().Set("exa_stat", ExaOpen ? 1 : 0).Set("mystic_stat", EndlessOpen ? 1 : 0).Set("chocobo_stat", 1);
	}

	// The footer's check of the link the app was opened with: it is never opened through a link; a collaboration
	// reward taken on its page comes with it.
	[Api("EventParam_checkurl")]
	Reply EventParamCheckUrl(Request req)
	{
		return CollaborationReward(req, new Reply());
	}

	// The member list's call for the memoria achievements; the client reads nothing from the reply.
	[Api("Info_memoriaachieve")]
	Reply MemoriaAchieve(Request req)
	{
		return new Reply();
	}

	// The area's background and its boss quests (the last level of the area).
	[Api("Quest_getbgid")]
	Reply QuestGetBgId(Request req)
	{
		int gid = Int(req.Get("group"));
		int last = 0;
		for (int lv = 1; FindQuest(false, gid, lv) != null; lv++) last = lv;
		return new Reply().Set("bg_no", gid).Set("boss", new JsonArray(last));
	}

	// A quest's details, from its master row and the player's clear count.
	[Api("Quest_getinfomation")]
	Reply QuestGetInfomation(Request req)
	{
		int gid = Int(req.Get("group")), lv = Int(req.Get("lv"));
		JsonObject q = FindQuest(false, gid, lv);
		if (q == null) return new Reply().Set("errorCode", 1);
		JsonObject progress = (req.Player.Data["quest_progress"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
			.FirstOrDefault(o => (int)o["group_id"] == gid && (int)o["lv"] == lv);
		return new Reply()
			.Set("quest_name", (string)q["q_title"])
			.Set("difficult", (int?)q["difficulty"] ?? 1)
			.Set("stamina", (int?)q["stamina"] ?? 0)
			.Set("battle_num", (int?)q["round"] ?? 1)
			.Set("element", new JsonArray(0, 0, 0, 0, 0, 0))
			.Set("element_up", 1)
			.Set("gil_min", 0)
			.Set("gil_max", 0)
			.Set("gil_up", 1)
			.Set("text_op", (string)q["detail_text"] ?? string.Empty)
			.Set("text_ed", string.Empty)
			.Set("drop_up", 1)
			.Set("stamina_rate", 1)
			.Set("clear_num", progress != null ? (int)progress["clear_num"] : 0)
			.Set("clear_reward", new JsonArray())
			.Set("drop_item", new JsonArray())
			.Set("bg_no", gid);
	}

	// ---------------------------------------------------------------- the party

	[Api("Party_setcharacter")]
	Reply PartySetCharacter(Request req)
	{
		JsonObject party = Party(req.Player, Int(req.Get("party_no")));
		string slot = req.Get("slot"), id = req.Get("character_id") ?? string.Empty;
		string before = (string)party["chara" + slot];
		// A member already in another slot changes places with the one it replaces.
		for (int i = 0; i < 4; i++)
			if (id.Length > 0 && i.ToString() != slot && (string)party["chara" + i] == id) party["chara" + i] = before;
		party["chara" + slot] = id;
		// each slot holds the equipment of its member
		for (int i = 0; i < 4; i++)
			for (int j = 0; j < 5; j++)
			{
				string chara = (string)party["chara" + i];
				JsonObject item = (req.Player.Data["item"] as JsonArray).OfType<JsonObject>()
					.FirstOrDefault(o => chara.Length > 0 && (string)o["owner_id"] == chara && ((int?)o["equip_slot"] ?? 0) == j);
				party["memoria" + i + "_slot" + j] = item != null ? (string)item["id"] : string.Empty;
			}
		return new Reply();
	}

	[Api("Party_setsupport")]
	Reply PartySetSupport(Request req)
	{
		JsonObject party = Party(req.Player, Int(req.Get("party_no")));
		string slot = req.Get("slot"), id = req.Get("character_id") ?? string.Empty;
		string before = (string)party["support" + slot];
		for (int i = 0; i < 5; i++)
			if (id.Length > 0 && i.ToString() != slot && (string)party["support" + i] == id) party["support" + i] = before;
		party["support" + slot] = id;
		return new Reply();
	}

	[Api("Party_setleader")]
	Reply PartySetLeader(Request req)
	{
		req.Player.Data["leader_memoria"] = req.Get("character_id");
		JsonObject leader = Party(req.Player, Define.LEADER_PID);
		leader["chara0"] = req.Get("character_id");
		leader["memoria0_slot0"] = req.Get("weapon_id");
		for (int i = 1; i <= 4; i++) leader["memoria0_slot" + i] = req.Get("slot" + i + "_id") ?? string.Empty;
		req.Player.Data["leader_memoria_item"] = new JsonArray(Enumerable.Range(0, 5).Select(i => (string)leader["memoria0_slot" + i])
			.Where((id, i) => i == 0 || !string.IsNullOrEmpty(id)).Select(id => (JsonNode)id).ToArray());
		return new Reply();
	}

	[Api("Party_switchparty")]
	Reply PartySwitchParty(Request req)
	{
		int pid = Int(req.Get("party_no"));
		Party(req.Player, pid);
		req.Player.Data["current_party"] = pid;
		return new Reply();
	}

	// Equips an item in a member's slot (an empty item id takes off what is there).
	[Api("Item_setequip")]
	Reply ItemSetEquip(Request req)
	{
		string itemId = req.Get("item_id") ?? string.Empty, chara = req.Get("character_id"), slot = req.Get("slot");
		foreach (JsonObject item in (req.Player.Data["item"] as JsonArray).OfType<JsonObject>())
		{
			bool wasHere = (string)item["owner_id"] == chara && ((int?)item["equip_slot"] ?? 0).ToString() == slot;
			if (wasHere || (string)item["id"] == itemId) { item["owner_id"] = string.Empty; item["equip_slot"] = 0; }
			if (itemId.Length > 0 && (string)item["id"] == itemId) { item["owner_id"] = chara; item["equip_slot"] = Int(slot); }
		}
		foreach (JsonObject party in (req.Player.Data["party"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 5; j++)
					if (itemId.Length > 0 && (string)party["memoria" + i + "_slot" + j] == itemId) party["memoria" + i + "_slot" + j] = string.Empty;
				if ((string)party["chara" + i] == chara) party["memoria" + i + "_slot" + slot] = itemId;
			}
		// the leader's items are the ones the leader memoria has on now, as Party_setleader keeps them
		string leaderId = (string)req.Player.Data["leader_memoria"];
		if (!string.IsNullOrEmpty(leaderId))
			req.Player.Data["leader_memoria_item"] = new JsonArray((req.Player.Data["item"] as JsonArray).OfType<JsonObject>()
				.Where(item => (string)item["owner_id"] == leaderId).Select(item => (JsonNode)(string)item["id"]).ToArray());
		return new Reply();
	}

	// ---------------------------------------------------------------- fusion and alchemy (results as the client sends them)

	[Api("Character_fusion")]
	Reply CharacterFusion(Request req)
	{
		JsonObject c = FindById(req.Player.Data["unit"], req.Get("character_id"));
		if (c == null) return new Reply().Set("errorCode", 1);
		foreach (string key in new[] { "exp", "lv", "hp", "str", "agi", "int", "luk", "def", "mdef" }) c[key] = Int(req.Get(key));
		RemoveIds(req.Player.Data["unit"], req.Get("material_id"));
		req.Player.Data["point"]["gil"] = Int(req.Get("gil"));
		return new Reply();
	}

	[Api("Character_exfusion")]
	Reply CharacterExFusion(Request req)
	{
		JsonObject c = FindById(req.Player.Data["unit"], req.Get("character_id"));
		if (c == null) return new Reply().Set("errorCode", 1);
		// The memoria made is the result's master (its character and rarity) from level 1.
		JsonObject made = (DataFile("master.json")["UnitCharacterData"] as JsonArray).OfType<JsonObject>().FirstOrDefault(o => (int)o["id"] == Int(req.Get("result_id")));
		if (made == null) return new Reply().Set("errorCode", 1);
		foreach (string key in new[] { "cid", "rare", "hp", "str", "agi", "int", "luk" }) c[key] = made[key].DeepClone();
		c["lv"] = 1;
		c["exp"] = 0;
		RemoveIds(req.Player.Data["unit"], req.Get("material_character_id"));
		RemoveIds(req.Player.Data["item"], req.Get("material_item_id"));
		req.Player.Data["point"]["gil"] = Int(req.Get("gil"));
		return new Reply();
	}

	// The limit break: the same memoria as material raises the break count.
	[Api("Character_overfusion")]
	Reply CharacterOverFusion(Request req)
	{
		JsonObject c = FindById(req.Player.Data["unit"], req.Get("character_id"));
		if (c == null || FindById(req.Player.Data["unit"], req.Get("material_id")) == null) return new Reply().Set("errorCode", 1);
		c["over_fusion_num"] = Int(req.Get("over_fusion_num"));
		RemoveIds(req.Player.Data["unit"], req.Get("material_id"));
		RemoveIds(req.Player.Data["item"], req.Get("material_item_id"));
		req.Player.Data["point"]["gil"] = Int(req.Get("gil"));
		return new Reply();
	}

	[Api("Character_skillfusion")]
	Reply CharacterSkillFusion(Request req)
	{
		JsonObject c = FindById(req.Player.Data["unit"], req.Get("character_id"));
		if (c == null) return new Reply().Set("errorCode", 1);
		c["skill_id"] = Int(req.Get("skill_id"));
		RemoveIds(req.Player.Data["unit"], req.Get("material_id"));
		RemoveIds(req.Player.Data["item"], req.Get("prism_id"));
		return new Reply().Set("success", 1);
	}

	[Api("Character_premiumskillfusion")]
	Reply CharacterPremiumSkillFusion(Request req)
	{
		JsonObject c = FindById(req.Player.Data["unit"], req.Get("character_id"));
		if (c == null) return new Reply().Set("errorCode", 1);
		c["premium_skill_id"] = Int(req.Get("skill_id"));
		RemoveIds(req.Player.Data["item"], req.Get("material_item_id"));
		return new Reply();
	}

	[Api("Character_plusfusion")]
	Reply CharacterPlusFusion(Request req)
	{
		if (FindById(req.Player.Data["unit"], req.Get("character_id")) == null) return new Reply().Set("errorCode", 1);
		RemoveIds(req.Player.Data["unit"], req.Get("material_id"));
		return new Reply();
	}

	[Api("Character_plusoverlimit")]
	Reply CharacterPlusOverLimit(Request req)
	{
		JsonObject c = FindById(req.Player.Data["unit"], req.Get("character_id"));
		if (c == null) return new Reply().Set("errorCode", 1);
		c["plus_over_limit"] = ((int?)c["plus_over_limit"] ?? 0) + 1;
		RemoveIds(req.Player.Data["unit"], req.Get("material_id"));
		return new Reply();
	}

	[Api("Item_alchemy")]
	Reply ItemAlchemy(Request req)
	{
		JsonObject i = FindById(req.Player.Data["item"], req.Get("item_id"));
		if (i == null) return new Reply().Set("errorCode", 1);
		i["exp"] = Int(req.Get("exp"));
		i["lv"] = Int(req.Get("lv"));
		RemoveIds(req.Player.Data["item"], req.Get("material_id"));
		return new Reply();
	}

	// A recipe's item, made with a new id the client then holds.
	[Api("Item_spalchemy")]
	Reply ItemSpAlchemy(Request req)
	{
		// a recipe the master lacks, or a target or material the player does not hold, is refused
		JsonObject recipe = (DataFile("master.json")["RecipeAlchemyData"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
			.FirstOrDefault(r => (int)r["id"] == Int(req.Get("recipe_id")));
		if (recipe == null) return new Reply().Set("errorCode", 1);
		foreach (string key in new[] { "material_character_id", "material_item_id", "target_id" })
			foreach (string id in (req.Get(key) ?? string.Empty).Split(',', System.StringSplitOptions.RemoveEmptyEntries))
				if (FindById(req.Player.Data[key == "material_character_id" ? "unit" : "item"], id) == null && (key != "target_id" || req.Get("is_item") == "1"))
					return new Reply().Set("errorCode", 1);
		RemoveIds(req.Player.Data["unit"], req.Get("material_character_id"));
		RemoveIds(req.Player.Data["item"], req.Get("material_item_id"));
		if (req.Get("is_item") == "1") RemoveIds(req.Player.Data["item"], req.Get("target_id"));
		// the made item (weapon, ability or material) is the player's under a new id
		int kind = (int)recipe["res_kind"] == 2 ? 0 : (int)recipe["res_kind"] == 4 ? 2 : (int)recipe["res_kind"] == 9 ? 3 : -1;
		if (kind < 0) return new Reply();
		JsonObject item = new JsonObject { ["id"] = "a" + (alchemyItemSeq++), ["uid"] = req.Player.NativeUserId, ["iid"] = (int)recipe["res_id"], ["kind"] = kind, ["exp"] = 0, ["lv"] = 1 };
		req.Player.Data["item"].AsArray().Add(item.DeepClone());
		return new Reply().Set("item", item);
	}
	int alchemyItemSeq = 1;

	[Api("Item_removeadditional")]
	Reply ItemRemoveAdditional(Request req)
	{
		JsonObject i = FindById(req.Player.Data["item"], req.Get("item_id"));
		if (i == null) return new Reply().Set("errorCode", 1);
		i["learning_additional"] = string.Empty;
		RemoveIds(req.Player.Data["item"], req.Get("material_id"));
		return new Reply();
	}

	// ---------------------------------------------------------------- selling, inventory, stamina

	// The weapon mastery (learning rate, then mastery points) of a memoria for a weapon kind; the weapons given are
	// used up.
	[Api("Character_gilgameshweaponlerning")]
	Reply CharacterGilgameshWeaponLerning(Request req) { return SetMastery(req); }

	[Api("Character_gilgameshweaponskill")]
	Reply CharacterGilgameshWeaponSkill(Request req) { return SetMastery(req); }

	Reply SetMastery(Request req)
	{
		string id = req.Get("character_id");
		if (FindById(req.Player.Data["unit"], id) == null) return new Reply().Set("errorCode", 1);
		JsonArray list = req.Player.Data["gilgamesh"] as JsonArray;
		if (list == null) { list = new JsonArray(); req.Player.Data["gilgamesh"] = list; }
		int weapon = Int(req.Get("weapon"));
		JsonObject m = list.OfType<JsonObject>().FirstOrDefault(o => (string)o["id"] == id && (int)o["weapon"] == weapon);
		if (m == null) { m = new JsonObject { ["id"] = id, ["weapon"] = weapon }; list.Add(m); }
		foreach (string key in new[] { "lerning", "skill", "exp" }) m[key] = Int(req.Get(key));
		RemoveIds(req.Player.Data["item"], req.Get("material_id"));
		return new Reply();
	}

	[Api("Character_sell")]
	Reply CharacterSell(Request req)
	{
		RemoveIds(req.Player.Data["unit"], req.Get("character_id"));
		// the sold memoria's equipment is free
		string[] ids = (req.Get("character_id") ?? string.Empty).Split(',');
		foreach (JsonObject item in (req.Player.Data["item"] as JsonArray).OfType<JsonObject>())
			if (ids.Contains((string)item["owner_id"])) { item["owner_id"] = string.Empty; item["equip_slot"] = 0; }
		req.Player.Data["point"]["gil"] = Int(req.Get("gil"));
		req.Player.Data["point"]["mog_point"] = Int(req.Get("mog_point"));
		return new Reply().Set("gil", Int(req.Get("gil"))).Set("mog_point", Int(req.Get("mog_point")));
	}

	[Api("Item_sell")]
	Reply ItemSell(Request req)
	{
		RemoveIds(req.Player.Data["item"], req.Get("item_id"));
		req.Player.Data["point"]["gil"] = Int(req.Get("gil"));
		return new Reply().Set("gil", Int(req.Get("gil")));
	}

	[Api("Character_expandinventory")]
	Reply CharacterExpandInventory(Request req)
	{
		req.Player.Data["character_inventory"] = Int(req.Get("inventory_num"));
		req.Player.Data["point"]["gem"] = Int(req.Get("gem"));
		return new Reply();
	}

	[Api("Item_expandinventory")]
	Reply ItemExpandInventory(Request req)
	{
		req.Player.Data["item_inventory"] = Int(req.Get("inventory_num"));
		req.Player.Data["point"]["gem"] = Int(req.Get("gem"));
		return new Reply();
	}

	[Api("Param_staminarecovery")]
	Reply ParamStaminaRecovery(Request req)
	{
		req.Player.Data["core"]["stamina"] = Int(req.Get("stamina"));
		req.Player.Data["point"]["gem"] = Int(req.Get("gem"));
		return new Reply();
	}
}
