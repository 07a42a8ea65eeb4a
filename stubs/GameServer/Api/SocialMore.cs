// The game server's stand-in: the guests offered for a quest (friends first marked as friends, then the other
// users), favourites, a mystic weapon's added effect, the first memoria (rookie bonus), collaboration rewards and
// the daily missions, the festa bonus. What the calls change is kept in the player's data.
using System;
using System.Collections.Generic;
using System.Globalization;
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

	// The mystic top's call for the item achievements; the client reads nothing from the reply.
	[Api("Info_itemachieve")]
	Reply ItemAchieve(Request req)
	{
		return new Reply();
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
		JsonObject weapon = new JsonObject { ["id"] = "r" + (s.NextId++), ["uid"] = p.NativeUserId, ["iid"] = (int)bonus["weapon"], ["kind"] = 0, ["exp"] = 0, ["lv"] = 1,
			["owner_id"] = (string)chara["id"], ["equip_slot"] = 0 };
		p.Data["unit"].AsArray().Add(chara.DeepClone());
		p.Data["item"].AsArray().Add(weapon.DeepClone());
		// the memoria leads the current party with its weapon (the tutorial's first quest goes with it)
		JsonObject party = Party(p, p.Data["current_party"] == null ? 0 : (int)p.Data["current_party"]);
		party["chara0"] = (string)chara["id"];
		party["memoria0_slot0"] = (string)weapon["id"];
		party["l_index"] = 0;
		return new Reply().Set("char_data", new JsonArray(chara)).Set("item_data", new JsonArray(weapon)).Set("party", party.DeepClone());
	}
}

public partial class GameServer
{
	// ---------------------------------------------------------------- collaboration, daily missions, announcements

	// The reward screen of the collaboration on now (errorCode 1 for another event id).
	[Api("COLLABORATION_INFO")]
	Reply CollaborationInfo(Request req)
	{
		JsonObject c = SocialOf(req.Player).Source["collaboration"].AsObject();
		if (DataInt(req, "event_id", -1) != (int)c["event_id"]) return new Reply().Set("errorCode", (int)Collaboration_information.CollaboErrorCode.NoEvent);
		Reply r = new Reply();
		foreach (string key in new[] { "category", "footer", "title", "sub_title", "info", "info2", "trade_date", "tab1", "tab2", "button2_text", "url", "play_store", "app_store" })
			r.Set(key, (string)c[key]);
		bool cleared = c["mission"].AsArray().Any(m => (int)m["clear"] == 1);
		return r.Set("mission", c["mission"].DeepClone()).Set("target_mission", c["target_mission"].DeepClone())
			.Set("asset_id", (int)c["asset_id"]).Set("accept", cleared ? 1 : 0);
	}

	// Accepting: the page to take the reward on and the message for it.
	[Api("COLLABORATION_ACCEPT_REWARD")]
	Reply CollaborationAccept(Request req)
	{
		JsonObject c = SocialOf(req.Player).Source["collaboration"].AsObject();
		if (DataInt(req, "event_id", -1) != (int)c["event_id"]) return new Reply().Set("errorCode", (int)Collaboration_information.CollaboErrorCode.NoEvent);
		// the reward page (outside the game) hands the reward over: it comes with the next link check
		if (req.Player.Data["collabo_reward"] == null) req.Player.Data["collabo_reward"] = 1;
		return new Reply().Set("url", (string)c["reward_url"]).Set("message", (string)c["reward_message"]);
	}

	// The collaboration's banner on the special quests while it is held (its id and its banner's bundle id).
	[Api("COLLABORATION_CHECK")]
	Reply CollaborationCheck(Request req)
	{
		if (!Collaboration) return new Reply();
		JsonObject c = SocialOf(req.Player).Source["collaboration"].AsObject();
		return new Reply().Set("collabo_list", new JsonArray(((int)c["event_id"]).ToString()))
			.Set("asset_list", new JsonArray(((int)c["asset_id"]).ToString()));
	}

	// The link check after the reward page: the collaboration's rewards, given once ("collabo" of EventParam_checkurl).
	Reply CollaborationReward(Request req, Reply r)
	{
		Player p = req.Player;
		if (p.Data["collabo_reward"] == null || (int)p.Data["collabo_reward"] != 1) return r;
		p.Data["collabo_reward"] = 2;
		JsonArray list = new JsonArray(), items = new JsonArray();
		foreach (JsonNode w in SocialOf(p).Source["collaboration"]["reward"].AsArray())
		{
			Give(p, SocialOf(p), new JsonObject { ["c"] = (int)w["type"], ["i"] = (int)w["id"], ["q"] = (int)w["amount"] }, items);
			list.Add(new JsonObject { ["item_type"] = (int)w["type"], ["item_id"] = (int)w["id"], ["item_amount"] = (int)w["amount"], ["message"] = (string)w["message"] });
		}
		JsonObject num = new JsonObject { ["gil"] = (int)p.Data["point"]["gil"], ["gem"] = (int)p.Data["point"]["gem"] };
		return r.Set("collabo", new JsonObject { ["reward_list"] = list, ["reward_item"] = items, ["num_data"] = num });
	}

	// The daily missions the player holds (none are issued unless the player's data has some).
	[Api("DAILYMISSION_CHECK")]
	Reply DailyMissionCheck(Request req)
	{
		JsonArray missions = req.Player.Data["daily_mission"] as JsonArray ?? new JsonArray();
		return new Reply().Set("mission", missions.DeepClone());
	}

	// The player's daily missions (the ones DAILYMISSION_CHECK hands out).
	static JsonObject DailyMission(Player p, int difficulty)
	{
		JsonArray missions = p.Data["daily_mission"] as JsonArray ?? new JsonArray();
		return missions.Select(n => n.AsObject()).FirstOrDefault(m => (int)m["difficulty"] == difficulty);
	}

	// Only a mission on offer (state 1) can be accepted.
	[Api("DAILYMISSION_ACCEPT")]
	Reply DailyMissionAccept(Request req)
	{
		JsonObject m = DailyMission(req.Player, DataInt(req, "difficulty", -1));
		if (m == null || (int)m["state"] != (int)u_daily_mission.Status.Issue) return Reply.Error(0);
		m["state"] = (int)u_daily_mission.Status.Accept;
		return new Reply();
	}

	// Only a cleared mission (state 3) gives its reward; then it is done.
	[Api("DAILYMISSION_REWARD")]
	Reply DailyMissionReward(Request req)
	{
		Player p = req.Player;
		JsonObject m = DailyMission(p, DataInt(req, "difficulty", -1));
		if (m == null || (int)m["state"] != (int)u_daily_mission.Status.Clear) return Reply.Error(0);
		m["state"] = (int)u_daily_mission.Status.Done;
		JsonObject reward = m["reward"].AsObject();
		JsonArray items = new JsonArray();
		p.Data["point"]["gil"] = (int)p.Data["point"]["gil"] + (int)reward["gil"];
		for (int i = 0; reward["item" + i + "_type"] != null; i++)
			Give(p, SocialOf(p), new JsonObject { ["c"] = (int)reward["item" + i + "_type"], ["i"] = (int)reward["item" + i + "_id"], ["q"] = (int)reward["item" + i + "_amount"] }, items);
		return WithPoint(new Reply().Set("item_data", items), p);
	}

	// The login bonus (while LoginBonus is on): the first call of a day gives the day's prize of data/social.json
	// "login_bonus" (the prizes go round) and answers bonus 1 with the day and the table; later calls that day bonus 0.
	[Api("LOGINBONUS_GET")]
	Reply LoginBonusGet(Request req)
	{
		Player p = req.Player;
		string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		if (p.Data["login_bonus"] == null) p.Data["login_bonus"] = new JsonObject { ["last"] = "", ["num"] = 0 };
		JsonNode state = p.Data["login_bonus"];
		if (!LoginBonus || (string)state["last"] == today) return new Reply().Set("returnData", new JsonObject { ["bonus"] = 0 });
		JsonArray prizes = SocialOf(p).Source["login_bonus"].AsArray();
		int num = (int)state["num"] + 1, count = (num - 1) % prizes.Count;
		state["last"] = today;
		state["num"] = num;
		JsonNode prize = prizes[count];
		Give(p, SocialOf(p), new JsonObject { ["c"] = (int)prize["type"], ["i"] = (int)prize["id"], ["q"] = (int)prize["amount"] }, new JsonArray());
		return new Reply().Set("returnData", new JsonObject
		{
			["bonus"] = 1, ["login_num"] = num, ["login_count"] = count, ["type"] = (int)prize["type"], ["id"] = (int)prize["id"],
			["amount"] = (int)prize["amount"], ["prize"] = prizes.DeepClone(),
		});
	}

	public bool Festa;	// the Exa festa is running (the event parameters' "festa"): its bonus is handed out

	// The festa bonus (while Festa is on): the first call of a day gives data/social.json "festa_bonus" gems; a later
	// call that day answers an errorCode.
	[Api("FESTABONUS_GET")]
	Reply FestaBonusGet(Request req)
	{
		Player p = req.Player;
		string today = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		if (!Festa || (string)p.Data["festa_bonus"] == today) return new Reply().Set("errorCode", 1);
		p.Data["festa_bonus"] = today;
		int gem = (int)SocialOf(p).Source["festa_bonus"];
		p.Data["point"]["gem"] = (int)p.Data["point"]["gem"] + gem;
		return new Reply().Set("getGem", gem).Set("gem", (int)p.Data["point"]["gem"]);
	}

	[Api("EVENT_ANNOUNCE_GET")]
	Reply EventAnnounceGet(Request req)
	{
		return new Reply().Set("returnData", Announce ? SocialOf(req.Player).Source["announce"].DeepClone() : new JsonArray());
	}

	// The plate and plate-puzzle notices and the scrip trade notice.
	[Api("Info_platenotification")]
	Reply PlateNotification(Request req)
	{
		SocialState s = SocialOf(req.Player);
		bool scrip = s.Source["scrip_categories"].AsArray().Any(c => (int)c["notification"] == 1);
		return new Reply().Set("plate", 0).Set("pictlogica", 0).Set("scrip_trade", scrip ? 1 : 0);
	}
}
