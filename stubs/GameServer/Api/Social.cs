// The game server's stand-in: friends (list, requests and their answer, search, invite code), mail and gifts, the
// shop (gem packs with the age check and the month's limit, transactions and their receipts, the gem balance, scrip
// trades), news, links, the name and title, the rookie bonus, serial codes. Each player's friends, mail and shop state
// are kept in memory, first read from data/social.json; gems go to the player's point data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

public partial class GameServer
{
	/// <summary>A player's friends, mail and shop state.</summary>
	public class SocialState
	{
		public JsonObject Source;							// social.json as read for this player
		public List<int> Friends = new List<int>();
		public List<JsonObject> Mails = new List<JsonObject>();
		public int FriendMax = 50;
		public int Age = -1;
		public int MonthSpent;
		public int PayGem;
		public string SaleLimit = string.Empty;			// the end of the gem sale on now, empty when none
		public readonly Dictionary<string, string> Transactions = new Dictionary<string, string>();	// id -> product
		public readonly List<string> Requests = new List<string>();	// user ids a request went to
		public readonly List<string> SentMails = new List<string>();	// "fid:title"
		public int NextId = 500000;
	}
	public readonly Dictionary<string, SocialState> Socials = new Dictionary<string, SocialState>();	// by UUID

	public SocialState SocialOf(Player p)
	{
		if (!Socials.TryGetValue(p.Uuid, out SocialState s))
		{
			s = new SocialState { Source = DataFile("social.json").AsObject() };
			s.Friends = s.Source["friends"].AsArray().Select(n => (int)n).ToList();
			s.Mails = s.Source["mails"].AsArray().Select(n => n.AsObject()).ToList();
			Socials[p.Uuid] = s;
		}
		return s;
	}

	/// <summary>The month's limit of purchases in yen for an age (0: none): under 16, 5,000 yen; under 20, 20,000.</summary>
	public static int MonthLimitFor(int age)
	{
		if (age < 0) return 0;
		if (age < 16) return 5000;
		if (age < 20) return 20000;
		return 0;
	}

	static int DataInt(Request req, string key, int fallback = 0)
	{
		return int.TryParse(req.Get(key), out int v) ? v : fallback;
	}

	static JsonObject SocialUser(SocialState s, int id)
	{
		return s.Source["users"].AsArray().Select(n => n.AsObject()).FirstOrDefault(u => (int)u["id"] == id);
	}

	static JsonObject UserReply(JsonObject u)
	{
		return u.DeepClone().AsObject();
	}

	static JsonObject MailReply(SocialState s, JsonObject m, bool withBody)
	{
		JsonObject from = SocialUser(s, (int)m["from_id"]);
		JsonObject d = new JsonObject
		{
			["id"] = (int)m["id"], ["from_id"] = (int)m["from_id"], ["from_name"] = from != null ? (string)from["name"] : "運営",
			["title"] = (string)m["title"], ["state"] = (int)m["state"], ["reg_date"] = (string)m["reg_date"],
		};
		JsonArray gifts = m["gifts"] as JsonArray;
		d["gift_num"] = gifts == null ? 0 : gifts.Count(g => (int)g["f"] == 0);
		if (withBody) d["body"] = (string)m["body"];
		if (gifts != null) d["gift_script"] = gifts.ToJsonString();
		return d;
	}

	static bool IsDeleted(JsonObject m) { return m["deleted"] != null && (bool)m["deleted"]; }
	static bool IsRequest(JsonObject m) { return m["request"] != null && (bool)m["request"]; }

	JsonObject FindMail(SocialState s, Request req)
	{
		int id = DataInt(req, "mail_id", -1);
		return s.Mails.FirstOrDefault(m => (int)m["id"] == id && !IsDeleted(m));
	}

	static void AddGem(Player p, int n)
	{
		p.Data["point"]["gem"] = (int)p.Data["point"]["gem"] + n;
	}

	/// <summary>What one gift (c: Define.eItemType, i: id, q: quantity) gives: weapons, abilities and materials as new
	/// items (kept in the player's data), gil and gems counted.</summary>
	void Give(Player p, SocialState s, JsonNode gift, JsonArray items)
	{
		int c = (int)gift["c"], i = (int)gift["i"], q = (int)gift["q"];
		switch ((Define.eItemType)c)
		{
			case Define.eItemType.weapon:
			case Define.eItemType.ability:
			case Define.eItemType.material:
				for (int n = 0; n < q; n++)
				{
					int kind = c == (int)Define.eItemType.weapon ? 0 : c == (int)Define.eItemType.ability ? 2 : 3;
					JsonObject item = new JsonObject { ["id"] = "g" + (s.NextId++), ["uid"] = p.NativeUserId, ["iid"] = i, ["kind"] = kind, ["exp"] = 0, ["lv"] = 1 };
					p.Data["item"].AsArray().Add(item.DeepClone());
					items.Add(item);
				}
				break;
			case Define.eItemType.gil:
				p.Data["point"]["gil"] = (int)p.Data["point"]["gil"] + q;
				break;
			case Define.eItemType.gem:
				AddGem(p, q);
				break;
		}
	}

	static Reply WithPoint(Reply r, Player p)
	{
		return r.Set("gil", (int)p.Data["point"]["gil"]).Set("gem", (int)p.Data["point"]["gem"]);
	}

	// ---------------------------------------------------------------- friends

	[Api("FRIEND_GET_LIST")]
	Reply FriendGetList(Request req)
	{
		SocialState s = SocialOf(req.Player);
		JsonArray list = new JsonArray();
		foreach (int id in s.Friends) { JsonObject u = SocialUser(s, id); if (u != null) list.Add(UserReply(u)); }
		return new Reply().Set("friend", list);
	}

	[Api("FRIEND_DELETE")]
	Reply FriendDelete(Request req)
	{
		SocialOf(req.Player).Friends.Remove(DataInt(req, MenuCommon.DataName.fid));
		return new Reply();
	}

	[Api("FRIEND_GET_REQUEST_MAIL")]
	Reply FriendGetRequestMail(Request req)
	{
		SocialState s = SocialOf(req.Player);
		JsonArray list = new JsonArray();
		foreach (JsonObject m in s.Mails.Where(m => IsRequest(m) && !IsDeleted(m)))
		{
			JsonObject u = SocialUser(s, (int)m["from_id"]);
			if (u != null) list.Add(new JsonObject { ["user"] = UserReply(u), ["mail"] = MailReply(s, m, true) });
		}
		return new Reply().Set("request", list);
	}

	// A request answered: the sender becomes a friend (errorCode 1 when the friend list is full) and the request mail goes.
	[Api("FRIEND_AGREE")]
	Reply FriendAgree(Request req)
	{
		SocialState s = SocialOf(req.Player);
		if (s.Friends.Count >= s.FriendMax) return new Reply().Set("errorCode", 1);
		int fid = DataInt(req, MenuCommon.DataName.fid, -1);
		if (SocialUser(s, fid) != null && !s.Friends.Contains(fid)) s.Friends.Add(fid);
		JsonObject m = FindMail(s, req);
		if (m != null) m["deleted"] = true;
		return new Reply();
	}

	[Api("FRIEND_SEARCH")]
	Reply FriendSearch(Request req)
	{
		JsonObject u = SocialUser(SocialOf(req.Player), DataInt(req, MenuCommon.DataName.fid, -1));
		return u == null ? new Reply().Set("errorCode", 1) : new Reply().Set("user", UserReply(u));
	}

	[Api("FRIEND_REQUEST")]
	Reply FriendRequest(Request req)
	{
		SocialState s = SocialOf(req.Player);
		if (SocialUser(s, DataInt(req, MenuCommon.DataName.fid, -1)) == null) return Reply.Error(0);
		s.Requests.Add(req.Get(MenuCommon.DataName.fid));
		return new Reply();
	}

	[Api("FRIEND_GET_INVITE_CODE")]
	Reply FriendGetInviteCode(Request req)
	{
		return new Reply().Set("rem_num", 5).Set("code", "INV" + req.Player.NativeUserId)
			.Set("scheme_line", "line://msg/text/invite").Set("scheme_twitter", "twitter://post?message=invite").Set("scheme_mail", "mailto:?subject=invite");
	}

	// ---------------------------------------------------------------- mail and gifts

	// New mail answers success; none answers an error with code 0, which the client reads as "no mail".
	[Api("MAIL_CHECK")]
	Reply MailCheck(Request req)
	{
		bool any = SocialOf(req.Player).Mails.Any(m => !IsDeleted(m) && !IsRequest(m) && (int)m["state"] == 0);
		return any ? new Reply() : Reply.Error(0);
	}

	[Api("MAIL_GET_ACTIVE_MAIL")]
	Reply MailGetActive(Request req)
	{
		const int perPage = 20;
		SocialState s = SocialOf(req.Player);
		List<JsonObject> list = s.Mails.Where(m => !IsDeleted(m) && !IsRequest(m)).ToList();
		int page = Math.Max(1, DataInt(req, "page", 1));
		JsonArray mails = new JsonArray();
		foreach (JsonObject m in list.Skip((page - 1) * perPage).Take(perPage)) mails.Add(MailReply(s, m, false));
		return new Reply().Set("mail", mails).Set("page_max", Math.Max(1, (list.Count + perPage - 1) / perPage));
	}

	// Reading a mail marks it read: 2 while it holds gifts not taken, else 3.
	[Api("MAIL_GET_BODY")]
	Reply MailGetBody(Request req)
	{
		SocialState s = SocialOf(req.Player);
		JsonObject m = FindMail(s, req);
		if (m == null) return Reply.Error(0);
		JsonArray gifts = m["gifts"] as JsonArray;
		if ((int)m["state"] < 2) m["state"] = gifts != null && gifts.Any(g => (int)g["f"] == 0) ? 2 : 3;
		return new Reply().Set("mail", MailReply(s, m, true));
	}

	[Api("MAIL_SET_DELETE")]
	Reply MailSetDelete(Request req)
	{
		JsonObject m = FindMail(SocialOf(req.Player), req);
		if (m != null) m["deleted"] = true;
		return new Reply();
	}

	[Api("MAIL_DELETE_MULTI")]
	Reply MailDeleteMulti(Request req)
	{
		SocialState s = SocialOf(req.Player);
		foreach (string id in (req.Get("mail_ids") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
			foreach (JsonObject m in s.Mails.Where(m => ((int)m["id"]).ToString() == id)) m["deleted"] = true;
		return new Reply();
	}

	[Api("MAIL_POST")]
	Reply MailPost(Request req)
	{
		SocialState s = SocialOf(req.Player);
		if (!s.Friends.Contains(DataInt(req, MenuCommon.DataName.fid, -1))) return Reply.Error(0);
		s.SentMails.Add(req.Get(MenuCommon.DataName.fid) + ":" + req.Get("title"));
		return new Reply();
	}

	[Api("MAIL_GET_GIFT")]
	Reply MailGetGift(Request req) { return TakeGifts(req, null); }

	[Api("MAIL_GET_GIFT_MULTI")]
	Reply MailGetGiftMulti(Request req) { return TakeGifts(req, new HashSet<string>((req.Get("gift_ids") ?? string.Empty).Split(','))); }

	Reply TakeGifts(Request req, HashSet<string> wanted)
	{
		SocialState s = SocialOf(req.Player);
		JsonObject m = FindMail(s, req);
		JsonArray gifts = m == null ? null : m["gifts"] as JsonArray;
		if (gifts == null) return Reply.Error(0);
		JsonArray items = new JsonArray();
		foreach (JsonNode g in gifts)
		{
			if ((int)g["f"] != 0 || (wanted != null && !wanted.Contains(((int)g["id"]).ToString()))) continue;
			Give(req.Player, s, g, items);
			g["f"] = 1;
		}
		if (gifts.All(g => (int)g["f"] != 0)) m["state"] = 3;
		return WithPoint(new Reply().Set("item_data", items).Set("mail", MailReply(s, m, true)), req.Player);
	}

	// ---------------------------------------------------------------- shop

	// No sale answers an error (code 0) that still carries the scrip categories.
	[Api("SHOP_GET_SALE_EVENT")]
	Reply ShopGetSaleEvent(Request req)
	{
		SocialState s = SocialOf(req.Player);
		JsonNode scrip = s.Source["scrip_categories"].DeepClone();
		if (string.IsNullOrEmpty(s.SaleLimit)) return Reply.Error(0).Set("scrip", scrip);
		return new Reply().Set("scrip", scrip).Set("salelimit", s.SaleLimit);
	}

	[Api("SHOP_GET_ITEM_DAT")]
	Reply ShopGetItem(Request req)
	{
		SocialState s = SocialOf(req.Player);
		return new Reply().Set("age_set", s.Age >= 0 ? 1 : 0).Set("month_limit", MonthLimitFor(s.Age)).Set("month_spent", s.MonthSpent)
			.Set("item", s.Source["shop_items"].DeepClone());
	}

	[Api("SHOP_SET_BIRTH")]
	Reply ShopSetBirth(Request req)
	{
		SocialState s = SocialOf(req.Player);
		s.Age = DataInt(req, "age", -1);
		return new Reply().Set("month_limit", MonthLimitFor(s.Age)).Set("month_spent", s.MonthSpent);
	}

	[Api("SHOP_CHECK_LIMIT")]
	Reply ShopCheckLimit(Request req)
	{
		SocialState s = SocialOf(req.Player);
		return new Reply().Set("month_limit", MonthLimitFor(s.Age)).Set("month_spent", s.MonthSpent);
	}

	static JsonObject ShopItem(SocialState s, string product)
	{
		return s.Source["shop_items"].AsArray().Select(n => n.AsObject()).FirstOrDefault(i => (string)i["product_id"] == product);
	}

	[Api("SHOP_MAKE_TRANSACTION")]
	Reply ShopMakeTransaction(Request req)
	{
		SocialState s = SocialOf(req.Player);
		string product = req.Get("product_id") ?? string.Empty;
		if (ShopItem(s, product) == null) return Reply.Error(0);
		string id = "T" + (s.NextId++);
		s.Transactions[id] = product;
		return new Reply().Set("transaction_id", id);
	}

	[Api("SHOP_CANCEL_TRANSACTION")]
	Reply ShopCancelTransaction(Request req)
	{
		SocialOf(req.Player).Transactions.Remove(req.Get("transaction_id") ?? string.Empty);
		return new Reply();
	}

	// The receipt must name this transaction's product and the transaction (as the store gives it); then the pack's
	// gems are the player's and its price counts to the month.
	[Api("SHOP_IAB_VERIFY")]
	Reply ShopVerify(Request req)
	{
		SocialState s = SocialOf(req.Player);
		string id = req.Get("transaction_id") ?? string.Empty;
		if (!s.Transactions.TryGetValue(id, out string product) || req.Get("receipt") != "receipt:" + product + ":" + id)
			return new Reply().Set("errorCode", 1);
		s.Transactions.Remove(id);
		JsonObject item = ShopItem(s, product);
		s.PayGem += (int)item["gem"];
		AddGem(req.Player, (int)item["gem"]);
		s.MonthSpent += (int)item["price"];
		return new Reply().Set("gem", (int)req.Player.Data["point"]["gem"]).Set("month_spent", s.MonthSpent);
	}

	[Api("SHOP_GET_GEM_REMAIN")]
	Reply ShopGetGemRemain(Request req)
	{
		SocialState s = SocialOf(req.Player);
		int all = (int)req.Player.Data["point"]["gem"];
		return new Reply().Set("free_gem", all - s.PayGem).Set("pay_gem", s.PayGem);
	}

	[Api("MOGSHOP_GET_CATALOG")]
	Reply ScripCatalog(Request req)
	{
		SocialState s = SocialOf(req.Player);
		int category = DataInt(req, "category_no", -1);
		JsonArray list = new JsonArray();
		foreach (JsonNode t in s.Source["scrip_trades"].AsArray().Where(t => (int)t["category_no"] == category)) list.Add(t.DeepClone());
		return new Reply().Set("catalog", list);
	}

	// A trade: errorCode 1 for no such trade, 2 when its limit is used up, 3 when the material is short; else the material
	// is paid, the count goes up and the goods are given.
	[Api("MOGSHOP_ITEM_EXCHANGE")]
	Reply ScripExchange(Request req)
	{
		SocialState s = SocialOf(req.Player);
		JsonNode trade = s.Source["scrip_trades"].AsArray().FirstOrDefault(t => (int)t["id"] == DataInt(req, "trade_id", -1));
		if (trade == null) return new Reply().Set("errorCode", 1);
		int limit = (int)trade["trade_limit_num"], done = (int)trade["user_traded_num"];
		if (limit > 0 && done >= limit) return new Reply().Set("errorCode", 2);
		// the material is paid from the player's stock (errorCode 3 when it is short)
		int mat = (int)trade["mat_id"], pay = (int)trade["mat_amount"];
		JsonArray stocks = req.Player.Data["stock"] as JsonArray ?? new JsonArray();
		if (stocks.Where(x => (int)x["iid"] == mat).Sum(x => (int)x["num"]) < pay) return new Reply().Set("errorCode", 3);
		JsonArray paid = new JsonArray();
		foreach (JsonNode st in stocks.Where(x => (int)x["iid"] == mat && (int)x["num"] > 0))
		{
			int take = Math.Min(pay, (int)st["num"]);
			st["num"] = (int)st["num"] - take;
			pay -= take;
			paid.Add(st.DeepClone());
			if (pay == 0) break;
		}
		trade["user_traded_num"] = done + 1;
		JsonArray items = new JsonArray();
		Give(req.Player, s, new JsonObject { ["c"] = (int)trade["res_kind"], ["i"] = (int)trade["res_id"], ["q"] = 1 }, items);
		return WithPoint(new Reply().Set("item_data", items).Set("stock_data", paid), req.Player);
	}

	// ---------------------------------------------------------------- others

	[Api("News_fetch")]
	Reply NewsFetch(Request req) { return new Reply().Set("news", SocialOf(req.Player).Source["news"].DeepClone()); }

	[Api("MenuOther_link")]
	Reply OtherLink(Request req) { return new Reply().Set("link", SocialOf(req.Player).Source["links"].DeepClone()); }

	[Api("RoonkieBonus_fetch")]
	Reply RookieBonusFetch(Request req) { return new Reply().Set("rookie_bonus", SocialOf(req.Player).Source["rookie_bonus"].DeepClone()); }

	// A serial code of social.json "serial_codes" gives its prizes (as a mail's gifts) once; an unknown or used code is
	// refused with bridgeCode 404.
	[Api("BridgeNoLogin_game_serialcode_update")]
	Reply SerialcodeUpdate(Request req)
	{
		SocialState s = SocialOf(req.Player);
		JsonObject codes = s.Source["serial_codes"].AsObject();
		string code = req.Get("serialCode") ?? string.Empty;
		if (!codes.TryGetPropertyValue(code, out JsonNode gifts)) return new Reply().Set("bridgeCode", 404).Set("returnData", "no such serial code");
		codes.Remove(code);
		JsonArray prizes = new JsonArray();
		foreach (JsonNode g in gifts.AsArray())
		{
			JsonArray items = new JsonArray();
			Give(req.Player, s, g, items);
			foreach (JsonNode item in items)
			{
				foreach (string k in new[] { "equip_slot", "hp", "str", "agi", "inte", "luk", "def" }) item[k] = 0;
				prizes.Add(new JsonObject { ["prize_kind"] = (int)g["c"], ["prize_id"] = (int)g["i"], ["prize_amount"] = 1, ["prize_data"] = item.DeepClone() });
			}
			if (items.Count == 0) prizes.Add(new JsonObject { ["prize_kind"] = (int)g["c"], ["prize_id"] = (int)g["i"], ["prize_amount"] = (int)g["q"] });
		}
		return new Reply().Set("bridgeCode", 200).Set("prize_array", prizes);
	}
}
