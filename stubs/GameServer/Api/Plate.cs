// The game server's stand-in: plates (the moogle search). A search costs what its type asks (gems as the master's
// gem table says; gil, moogle points, tickets or a mog nut from data/social.json "plate"), gives a character drawn from the master's characters
// with its plate (the master's pictlogica of the same id), and answers with the player's new totals. Type 10 only checks:
// it answers code 50 (gems enough) or 51 (not enough) with the gems needed. A chain gives ten.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

public partial class GameServer
{
	readonly Random plateRandom = new Random(7);

	JsonObject PlateSettings(Player p) { return SocialOf(p).Source["plate"].AsObject(); }

	[Api("Plate_checkmogbonus")]
	Reply PlateCheckMogBonus(Request req)
	{
		return new Reply().Set("limited", (string)PlateSettings(req.Player)["entrance_bonus_end"]);
	}

	[Api("Plate_information")]
	Reply PlateInformation(Request req)
	{
		JsonObject plate = PlateSettings(req.Player);
		JsonArray banners = new JsonArray();
		foreach (JsonNode id in plate["banner_id"].AsArray()) banners.Add(((int)id).ToString());
		return new Reply().Set("all_gold", 1).Set("bonus_info", plate["bonus_info"].DeepClone()).Set("banner_id", banners);
	}

	static int Point(Player p, string key) { JsonNode v = p.Data["point"][key]; return v == null ? 0 : (int)v; }
	static void SetPoint(Player p, string key, int value) { p.Data["point"][key] = value; }

	// A new character of the master's characters with its plate, kept in the player's data.
	JsonObject DrawCharacter(Player p, SocialState s, int listId)
	{
		JsonArray charas = DataFile("master.json")["UnitCharacterData"].AsArray();
		JsonArray picts = DataFile("master.json")["PictlogicaData"].AsArray();
		JsonNode m = charas[plateRandom.Next(charas.Count)];
		// the character's own plate: the client takes a plate's pictlogica id for its character's id
		JsonNode pict = picts.FirstOrDefault(x => (int)x["id"] == (int)m["cid"]) ?? picts[plateRandom.Next(picts.Count)];
		JsonObject chara = new JsonObject
		{
			["id"] = "p" + (s.NextId++), ["uid"] = p.NativeUserId, ["cid"] = (int)m["cid"], ["rare"] = (int)m["rare"], ["exp"] = 0, ["lv"] = 1,
			["hp"] = (int)m["hp"], ["str"] = (int)m["str"], ["agi"] = (int)m["agi"], ["int"] = (int)m["int"], ["luk"] = (int)m["luk"],
			["weapon_id"] = m["str_weapon"] != null && int.TryParse((string)m["str_weapon"], out int w) ? w : 0, ["listId"] = listId,
		};
		p.Data["unit"].AsArray().Add(chara.DeepClone());
		if (p.Data["plates"] == null) p.Data["plates"] = new JsonObject();
		p.Data["plates"][((int)pict["id"]).ToString()] = (int)m["cid"];
		return new JsonObject { ["character"] = chara, ["pictlogica"] = new JsonObject { ["pid"] = (int)pict["id"], ["clear"] = 0 } };
	}

	// The gems a moogle search (or chain) costs, as the master's gem table tells the client.
	static int GemCost(bool chain)
	{
		return (int)DataFile("master.json")["UseGemDefineData"][chain ? "plate_moogle_chain" : "plate_moogle_search"];
	}

	// What a search of this type costs: the point key and the amount; null when the type costs nothing.
	static KeyValuePair<string, int>? PlateCost(JsonObject plate, int type, bool chain)
	{
		switch (type)
		{
			case 0: return new KeyValuePair<string, int>("gil", chain ? (int)plate["gil_chain_cost"] : 0);
			case 1: return new KeyValuePair<string, int>("gem", GemCost(chain));
			case 2: return new KeyValuePair<string, int>("mog_point", (int)plate["mog_point_cost"]);
			case 3: return new KeyValuePair<string, int>("mog_gold_ticket", 1);
			case 4: return new KeyValuePair<string, int>("mog_silver_ticket", 1);
			case 5: return new KeyValuePair<string, int>("gil", (int)plate["gil_cost"]);
			case 6: return new KeyValuePair<string, int>("mog_nut", (int)plate["nut_cost"]);
		}
		return null;
	}

	static int ShortCode(string key)
	{
		switch (key)
		{
			case "gem": return (int)Plate_get.eResult.notEnoughGem;
			case "mog_point": return (int)Plate_get.eResult.notEnoughMogPoint;
			case "mog_gold_ticket": return (int)Plate_get.eResult.notEnoughMogGoldTicket;
			case "mog_silver_ticket": return (int)Plate_get.eResult.notEnoughMogSilverTicket;
			default: return (int)Plate_get.eResult.notEnoughGil;
		}
	}

	Reply PlateSearch(Request req, bool chain)
	{
		Player p = req.Player;
		SocialState s = SocialOf(p);
		JsonObject plate = PlateSettings(p);
		int type = DataInt(req, "type");
		// the moogle check: how many gems the search needs, and whether the player has them
		if (type == 10)
		{
			int need = GemCost(chain);
			return Reply.Error(Point(p, "gem") >= need ? (int)Plate_get.eResult.checkGemOk : (int)Plate_get.eResult.checkGemNg)
				.Set("needGem", need).Set("getMog", (int)plate["get_mog"]).Set("getMogID", 0);
		}
		if (chain && !(type == 0 || type == 1)) type = 1;
		if (chain && type == 0 && req.Get("isNormalChain") != "1") type = 1;
		KeyValuePair<string, int>? cost = PlateCost(plate, type, chain);
		if (cost == null) return Reply.Error(0);
		string key = cost.Value.Key;
		if (Point(p, key) < cost.Value.Value)
		{
			Reply shortReply = Reply.Error(ShortCode(key));
			if (key == "gem") shortReply.Set("gem", Point(p, "gem"));
			if (key == "mog_point") shortReply.Set("mog_point", Point(p, "mog_point"));
			if (key == "mog_gold_ticket") shortReply.Set("gold_ticket", Point(p, "mog_gold_ticket"));
			if (key == "mog_silver_ticket") shortReply.Set("silver_ticket", Point(p, "mog_silver_ticket"));
			return shortReply;
		}
		SetPoint(p, key, Point(p, key) - cost.Value.Value);
		int getMog = type == 1 ? (int)plate["get_mog"] * (chain ? 10 : 1) : 0;
		SetPoint(p, "mog_point", Point(p, "mog_point") + getMog);

		JsonObject data = new JsonObject
		{
			["gem"] = Point(p, "gem"), ["gil"] = Point(p, "gil"), ["mog_point"] = Point(p, "mog_point"), ["mog_nut"] = Point(p, "mog_nut"),
			["gold_ticket"] = Point(p, "mog_gold_ticket"), ["silver_ticket"] = Point(p, "mog_silver_ticket"), ["get_mog_point"] = getMog,
			["freeSearch"] = 0, ["dailyMoogle"] = 0,
		};
		if (chain)
		{
			JsonArray charas = new JsonArray(), picts = new JsonArray(), colors = new JsonArray();
			for (int i = 0; i < 10; i++)
			{
				JsonObject drawn = DrawCharacter(p, s, i);
				charas.Add(drawn["character"].DeepClone());
				picts.Add(drawn["pictlogica"].DeepClone());
				colors.Add(((int)drawn["character"]["rare"]).ToString());
			}
			data["character"] = charas;
			data["pictlogica"] = picts;
			data["color"] = colors;
		}
		else
		{
			JsonObject drawn = DrawCharacter(p, s, 0);
			data["character"] = drawn["character"].DeepClone();
			data["pictlogica"] = drawn["pictlogica"].DeepClone();
			data["color"] = (int)drawn["character"]["rare"];
		}
		return new Reply().Set("returnData", data);
	}

	// The player's plates (those drawn, by pictlogica id, with their character) and their results, as the login
	// registers them.
	[Api("Pictlogica_get")]
	Reply PictlogicaGet(Request req)
	{
		JsonArray list = new JsonArray();
		if (req.Player.Data["plates"] is JsonObject plates)
			foreach (KeyValuePair<string, JsonNode> kv in plates)
			{
				JsonObject plate = req.Player.Data["pictlogica"]?[kv.Key]?.DeepClone().AsObject() ?? new JsonObject();
				plate["pid"] = int.Parse(kv.Key);
				plate["cid"] = (int)kv.Value;
				list.Add(plate);
			}
		return new Reply().Set("returnData", new JsonObject { ["pictlogica"] = list });
	}

	[Api("Plate_get")]
	Reply PlateGet(Request req) { return PlateSearch(req, false); }

	[Api("Plate_chain")]
	Reply PlateChain(Request req) { return PlateSearch(req, true); }
}
