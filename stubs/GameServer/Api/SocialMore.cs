// The game server's stand-in: the guests offered for a quest (friends first marked as friends, then the other
// users), favourites, a mystic weapon's added effect, the first memoria (rookie bonus), collaboration rewards and
// the daily missions. What the calls change is kept in the player's data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	// Every user of social.json is offered; a friend is marked and gets the first-use bonus.
	[Api("GUEST_GET_LIST")]
	Reply GuestGetList(Request req)
	{
		SocialState s = SocialOf(req.Player);
		JsonArray info = new JsonArray(), names = new JsonArray(), charas = new JsonArray(), items = new JsonArray(), mastery = new JsonArray(), title = new JsonArray();
		foreach (JsonNode u in s.Source["users"].AsArray())
		{
			bool friend = s.Friends.Contains((int)u["id"]);
			info.Add(new JsonObject
			{
				["rank"] = (int)u["rank"], ["upd_date"] = DateTime.Now.AddDays(-(int)u["last_login"]).ToString("yyyy-MM-dd HH:mm:ss"),
				["enable"] = 1, ["first"] = friend ? 1 : 0, ["first_endless"] = 0, ["friend"] = friend ? 1 : 0,
			});
			names.Add(new JsonObject { ["id"] = (int)u["id"], ["name"] = (string)u["name"] });
			charas.Add(u["chara"].DeepClone());
			items.Add(u["items"].DeepClone());
			mastery.Add("0");
			title.Add("0");
		}
		if (names.Count == 0) return new Reply().Set("errorCode", 1);
		JsonObject data = new JsonObject { ["guestinfo"] = info, ["names"] = names, ["charas"] = charas, ["items"] = items, ["mastery"] = mastery, ["title"] = title, ["enableDay"] = 1 };
		return new Reply().Set("returnDat", data);
	}

	static JsonNode FindById(JsonArray list, string id)
	{
		return list.FirstOrDefault(n => (string)n["id"] == id);
	}

	[Api("Item_setfavorite")]
	Reply ItemSetFavorite(Request req)
	{
		JsonNode item = FindById(req.Player.Data["item"].AsArray(), req.Get("id"));
		if (item == null) return Reply.Error(0);
		item["favorite"] = DataInt(req, "favorite");
		return new Reply();
	}

	[Api("Character_setfavorite")]
	Reply CharacterSetFavorite(Request req)
	{
		JsonNode chara = FindById(req.Player.Data["unit"].AsArray(), req.Get("id"));
		if (chara == null) return Reply.Error(0);
		chara["favorite"] = DataInt(req, "favorite");
		return new Reply();
	}

	// The weapon learns the effect; the materials are used up.
	[Api("Item_setadditional")]
	Reply ItemSetAdditional(Request req)
	{
		JsonArray items = req.Player.Data["item"].AsArray();
		JsonNode weapon = FindById(items, req.Get("base_id"));
		if (weapon == null) return Reply.Error(0);
		foreach (string id in (req.Get("material_ids") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			JsonNode m = FindById(items, id);
			if (m != null) items.Remove(m);
		}
		string learned = weapon["learning_additional"] == null ? string.Empty : (string)weapon["learning_additional"];
		weapon["learning_additional"] = string.IsNullOrEmpty(learned) ? req.Get("additional_id") : learned + "," + req.Get("additional_id");
		return new Reply().Set("item_data", weapon.DeepClone());
	}

	// The rookie bonus of the series chosen: its memoria and weapon.
	[Api("Character_initcharacter")]
	Reply CharacterInit(Request req)
	{
		SocialState s = SocialOf(req.Player);
		JsonNode bonus = s.Source["rookie_bonus"].AsArray().FirstOrDefault(b => (int)b["series"] == DataInt(req, "series"));
		if (bonus == null) return Reply.Error(0);
		JsonNode m = DataFile("master.json")["UnitCharacterData"].AsArray().FirstOrDefault(c => (int)c["cid"] == (int)bonus["memoria_id"])
			?? DataFile("master.json")["UnitCharacterData"].AsArray()[0];
		Player p = req.Player;
		JsonObject chara = new JsonObject
		{
			["id"] = "r" + (s.NextId++), ["uid"] = p.NativeUserId, ["cid"] = (int)m["cid"], ["rare"] = (int)m["rare"], ["exp"] = 0, ["lv"] = 1,
			["hp"] = (int)m["hp"], ["str"] = (int)m["str"], ["agi"] = (int)m["agi"], ["int"] = (int)m["int"], ["luk"] = (int)m["luk"],
			["premium_skill_id"] = (int)bonus["premium_skill_id"],
		};
		JsonObject weapon = new JsonObject { ["id"] = "r" + (s.NextId++), ["uid"] = p.NativeUserId, ["iid"] = (int)bonus["weapon"], ["kind"] = 0, ["exp"] = 0, ["lv"] = 1 };
		p.Data["unit"].AsArray().Add(chara.DeepClone());
		p.Data["item"].AsArray().Add(weapon.DeepClone());
		return new Reply().Set("char_data", new JsonArray(chara)).Set("item_data", new JsonArray(weapon));
	}
}
