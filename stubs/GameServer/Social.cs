// The server stand-in's answers for friends, mail and gifts, the shop (gem packs, the age check and the monthly
// limit, transactions, scrip trades), the others menu (news, links, name, gem balance) and the rookie bonus
// (part menus-social). It keeps what the calls change in memory; the data comes from data/social.json.
// Handle gives the reply fields for a path it knows ("friend/index/get-friend"...), or null for any other path;
// a reply holding "returnCode" answers with that code instead of success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

public class SocialApi
{
	class User
	{
		public int id;
		public string name = "";
		public int rank;
		public int last_login;
		public string message = "";
		public Dictionary<string, object> chara = new Dictionary<string, object>();
		public List<Dictionary<string, object>> items = new List<Dictionary<string, object>>();
	}

	class Mail
	{
		public int id;
		public int from_id;
		public string from_name = "";
		public string title = "";
		public string body = "";
		public int state;
		public string reg_date = "";
		public bool request;
		public List<Dictionary<string, object>> gifts;	// c, i, q, f (and id)
		public bool deleted;
	}

	readonly Dictionary<int, User> users = new Dictionary<int, User>();
	readonly List<int> friends = new List<int>();
	readonly List<Mail> mails = new List<Mail>();
	readonly List<Dictionary<string, object>> shopItems = new List<Dictionary<string, object>>();
	readonly List<Dictionary<string, object>> scripCategories = new List<Dictionary<string, object>>();
	readonly List<Dictionary<string, object>> scripTrades = new List<Dictionary<string, object>>();
	readonly List<Dictionary<string, object>> news = new List<Dictionary<string, object>>();
	readonly List<Dictionary<string, object>> links = new List<Dictionary<string, object>>();
	readonly List<Dictionary<string, object>> rookieBonus = new List<Dictionary<string, object>>();
	readonly Dictionary<string, string> transactions = new Dictionary<string, string>();	// id -> product
	readonly HashSet<string> requested = new HashSet<string>();

	public int FriendMax = 50;
	/// <summary>The end of the gem sale on now, or empty when there is none.</summary>
	public string SaleLimit = "";
	public int FreeGem;
	public int PayGem;
	public int Age = -1;
	public int MonthSpent;
	public string UserName = "";
	public int Title;
	public readonly List<string> SentMails = new List<string>();
	int nextId = 100000;

	public SocialApi(string dataFile)
	{
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(dataFile)))
		{
			JsonElement root = doc.RootElement;
			foreach (JsonElement u in root.GetProperty("users").EnumerateArray())
			{
				User user = new User
				{
					id = u.GetProperty("id").GetInt32(), name = u.GetProperty("name").GetString(), rank = u.GetProperty("rank").GetInt32(),
					last_login = u.GetProperty("last_login").GetInt32(), message = u.GetProperty("message").GetString(),
					chara = ToDict(u.GetProperty("chara")),
				};
				foreach (JsonElement i in u.GetProperty("items").EnumerateArray()) user.items.Add(ToDict(i));
				users[user.id] = user;
			}
			foreach (JsonElement f in root.GetProperty("friends").EnumerateArray()) friends.Add(f.GetInt32());
			foreach (JsonElement m in root.GetProperty("mails").EnumerateArray())
			{
				Mail mail = new Mail
				{
					id = m.GetProperty("id").GetInt32(), from_id = m.GetProperty("from_id").GetInt32(), title = m.GetProperty("title").GetString(),
					body = m.GetProperty("body").GetString(), state = m.GetProperty("state").GetInt32(), reg_date = m.GetProperty("reg_date").GetString(),
					request = m.TryGetProperty("request", out JsonElement r) && r.GetBoolean(),
				};
				mail.from_name = users.TryGetValue(mail.from_id, out User from) ? from.name : "運営";
				if (m.TryGetProperty("gifts", out JsonElement g))
				{
					mail.gifts = new List<Dictionary<string, object>>();
					foreach (JsonElement gift in g.EnumerateArray()) mail.gifts.Add(ToDict(gift));
				}
				mails.Add(mail);
			}
			foreach (JsonElement i in root.GetProperty("shop_items").EnumerateArray()) shopItems.Add(ToDict(i));
			foreach (JsonElement i in root.GetProperty("scrip_categories").EnumerateArray()) scripCategories.Add(ToDict(i));
			foreach (JsonElement i in root.GetProperty("scrip_trades").EnumerateArray()) scripTrades.Add(ToDict(i));
			foreach (JsonElement i in root.GetProperty("news").EnumerateArray()) news.Add(ToDict(i));
			foreach (JsonElement i in root.GetProperty("links").EnumerateArray()) links.Add(ToDict(i));
			foreach (JsonElement i in root.GetProperty("rookie_bonus").EnumerateArray()) rookieBonus.Add(ToDict(i));
			FreeGem = root.GetProperty("free_gem").GetInt32();
			PayGem = root.GetProperty("pay_gem").GetInt32();
		}
	}

	static Dictionary<string, object> ToDict(JsonElement e)
	{
		Dictionary<string, object> d = new Dictionary<string, object>();
		foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = ToValue(p.Value);
		return d;
	}

	static object ToValue(JsonElement v)
	{
		switch (v.ValueKind)
		{
			case JsonValueKind.Number: return v.TryGetInt32(out int i) ? (object)i : v.GetDouble();
			case JsonValueKind.String: return v.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			case JsonValueKind.Object: return ToDict(v);
			case JsonValueKind.Array: return v.EnumerateArray().Select(ToValue).ToArray();
			default: return null;
		}
	}

	static int Int(IDictionary<string, string> form, string key, int fallback = 0)
	{
		return form.TryGetValue(key, out string s) && int.TryParse(s, out int v) ? v : fallback;
	}

	/// <summary>The month's limit of purchases in yen for an age (0: none): under 16, 5,000; under 20, 20,000.</summary>
	public static int MonthLimitFor(int age)
	{
		if (age < 0) return 0;
		if (age < 16) return 5000;
		if (age < 20) return 20000;
		return 0;
	}

	Dictionary<string, object> UserDict(User u)
	{
		return new Dictionary<string, object>
		{
			{ "id", u.id }, { "name", u.name }, { "rank", u.rank }, { "last_login", u.last_login }, { "message", u.message },
			{ "chara", u.chara }, { "items", u.items.ToArray() },
		};
	}

	Dictionary<string, object> MailDict(Mail m, bool withBody)
	{
		Dictionary<string, object> d = new Dictionary<string, object>
		{
			{ "id", m.id }, { "from_id", m.from_id }, { "from_name", m.from_name }, { "title", m.title }, { "state", m.state },
			{ "reg_date", m.reg_date },
			{ "gift_num", m.gifts == null ? 0 : m.gifts.Count(g => Convert.ToInt32(g["f"]) == 0) },
		};
		if (withBody) d["body"] = m.body;
		if (m.gifts != null) d["gift_script"] = JsonSerializer.Serialize(m.gifts);
		return d;
	}

	Mail FindMail(IDictionary<string, string> form)
	{
		int id = Int(form, "mail_id", -1);
		return mails.FirstOrDefault(m => m.id == id && !m.deleted);
	}

	/// <summary>The items a gift gives: weapons, abilities and materials as new items; gems counted.</summary>
	void Give(Dictionary<string, object> gift, List<Dictionary<string, object>> items, Dictionary<string, object> reply)
	{
		int c = Convert.ToInt32(gift["c"]), i = Convert.ToInt32(gift["i"]), q = Convert.ToInt32(gift["q"]);
		switch (c)
		{
			case 2: case 4: case 9:	// weapon, ability, material
				for (int n = 0; n < q; n++)
					items.Add(new Dictionary<string, object> { { "id", (nextId++).ToString() }, { "uid", 1 }, { "iid", i }, { "kind", c == 2 ? 0 : c == 4 ? 2 : 3 }, { "exp", 0 }, { "lv", 1 } });
				break;
			case 8:	// gem
				FreeGem += q;
				reply["gem"] = FreeGem + PayGem;
				break;
		}
	}

	public Dictionary<string, object> Handle(string path, IDictionary<string, string> form)
	{
		Dictionary<string, object> reply = new Dictionary<string, object>();
		switch (path)
		{
			// ---------------------------------------------------------------- friends
			case "friend/index/get-friend":
				reply["friend"] = friends.Where(users.ContainsKey).Select(id => UserDict(users[id])).ToArray();
				return reply;
			case "friend/index/delete-friend":
				friends.Remove(Int(form, "fid"));
				return reply;
			case "friend/index/get-request-mail":
				reply["request"] = mails.Where(m => m.request && !m.deleted && users.ContainsKey(m.from_id))
					.Select(m => new Dictionary<string, object> { { "user", UserDict(users[m.from_id]) }, { "mail", MailDict(m, true) } }).ToArray();
				return reply;
			case "friend/index/agree-friend":
			{
				Mail m = FindMail(form);
				if (friends.Count >= FriendMax) { reply["errorCode"] = 1; return reply; }
				int fid = Int(form, "fid");
				if (users.ContainsKey(fid) && !friends.Contains(fid)) friends.Add(fid);
				if (m != null) m.deleted = true;
				return reply;
			}
			case "friend/index/search":
			{
				int fid = Int(form, "fid", -1);
				if (!users.ContainsKey(fid)) { reply["errorCode"] = 1; return reply; }
				reply["user"] = UserDict(users[fid]);
				return reply;
			}
			case "friend/index/request-friend":
				if (!users.ContainsKey(Int(form, "fid", -1))) return new Dictionary<string, object> { { "returnCode", 0 } };
				requested.Add(form["fid"]);
				return reply;
			case "friend/index/get-invite-code":
				reply["rem_num"] = 5;
				reply["code"] = "INV" + (nextId % 100000).ToString("D5");
				reply["scheme_line"] = "line://msg/text/invite";
				reply["scheme_twitter"] = "twitter://post?message=invite";
				reply["scheme_mail"] = "mailto:?subject=invite";
				return reply;
			// ---------------------------------------------------------------- mail and gifts
			case "friend/mail/check-mail":
				// a new mail answers success, none an error with code 0
				return mails.Any(m => !m.deleted && !m.request && m.state == 0) ? reply : new Dictionary<string, object> { { "returnCode", 0 } };
			case "friend/mail/check-active-mail":
			{
				const int perPage = 20;
				List<Mail> list = mails.Where(m => !m.deleted && !m.request).ToList();
				int page = Math.Max(1, Int(form, "page", 1));
				reply["mail"] = list.Skip((page - 1) * perPage).Take(perPage).Select(m => MailDict(m, false)).ToArray();
				reply["page_max"] = Math.Max(1, (list.Count + perPage - 1) / perPage);
				return reply;
			}
			case "friend/mail/check-body":
			{
				Mail m = FindMail(form);
				if (m == null) return new Dictionary<string, object> { { "returnCode", 0 } };
				if (m.state < 2) m.state = (m.gifts != null && m.gifts.Any(g => Convert.ToInt32(g["f"]) == 0)) ? 2 : 3;
				reply["mail"] = MailDict(m, true);
				return reply;
			}
			case "friend/mail/set-delete":
			{
				Mail m = FindMail(form);
				if (m != null) m.deleted = true;
				return reply;
			}
			case "friend/mail/set-multi-delete":
				foreach (string id in (form.TryGetValue("mail_ids", out string ids) ? ids : "").Split(',', StringSplitOptions.RemoveEmptyEntries))
					mails.Where(m => m.id.ToString() == id).ToList().ForEach(m => m.deleted = true);
				return reply;
			case "friend/mail/post-mail":
				if (!friends.Contains(Int(form, "fid", -1))) return new Dictionary<string, object> { { "returnCode", 0 } };
				SentMails.Add(form["fid"] + ":" + (form.TryGetValue("title", out string t) ? t : ""));
				return reply;
			case "friend/mail/get-gift":
			case "friend/mail/get-gift-multi":
			{
				Mail m = FindMail(form);
				if (m == null || m.gifts == null) return new Dictionary<string, object> { { "returnCode", 0 } };
				HashSet<string> wanted = path.EndsWith("multi") ? new HashSet<string>(form["gift_ids"].Split(',')) : null;
				List<Dictionary<string, object>> items = new List<Dictionary<string, object>>();
				foreach (Dictionary<string, object> g in m.gifts)
				{
					if (Convert.ToInt32(g["f"]) != 0 || (wanted != null && !wanted.Contains(Convert.ToString(g["id"])))) continue;
					Give(g, items, reply);
					g["f"] = 1;
				}
				if (m.gifts.All(g => Convert.ToInt32(g["f"]) != 0)) m.state = 3;
				reply["item_data"] = items.ToArray();
				reply["mail"] = MailDict(m, true);
				return reply;
			}
			// ---------------------------------------------------------------- shop
			case "shop/index/get-sale-event":
				// no sale answers an error (code 0) that still carries the scrip categories
				reply["scrip"] = scripCategories.ToArray();
				if (string.IsNullOrEmpty(SaleLimit)) reply["returnCode"] = 0;
				else reply["salelimit"] = SaleLimit;
				return reply;
			case "shop/index/get-shop-item":
				reply["age_set"] = Age >= 0 ? 1 : 0;
				reply["month_limit"] = MonthLimitFor(Age);
				reply["month_spent"] = MonthSpent;
				reply["item"] = shopItems.ToArray();
				return reply;
			case "shop/index/set-birth":
				Age = Int(form, "age", -1);
				reply["month_limit"] = MonthLimitFor(Age);
				reply["month_spent"] = MonthSpent;
				return reply;
			case "shop/index/check-limit":
				reply["month_limit"] = MonthLimitFor(Age);
				reply["month_spent"] = MonthSpent;
				return reply;
			case "shop/index/make-transaction":
			{
				string product = form.TryGetValue("product_id", out string p) ? p : "";
				if (!shopItems.Any(i => Convert.ToString(i["product_id"]) == product)) return new Dictionary<string, object> { { "returnCode", 0 } };
				string id = "T" + (nextId++);
				transactions[id] = product;
				reply["transaction_id"] = id;
				return reply;
			}
			case "shop/index/cancel-transaction":
				transactions.Remove(form.TryGetValue("transaction_id", out string tid) ? tid : "");
				return reply;
			case "shop/iab/verify":
			case "shop/iap/verify":
			{
				string id = form.TryGetValue("transaction_id", out string t2) ? t2 : "";
				string receipt = form.TryGetValue("receipt", out string r) ? r : "";
				// the receipt must name this transaction's product and the transaction itself
				if (!transactions.TryGetValue(id, out string product) || receipt != "receipt:" + product + ":" + id) { reply["errorCode"] = 1; return reply; }
				transactions.Remove(id);
				Dictionary<string, object> item = shopItems.First(i => Convert.ToString(i["product_id"]) == product);
				PayGem += Convert.ToInt32(item["gem"]);
				MonthSpent += Convert.ToInt32(item["price"]);
				reply["gem"] = FreeGem + PayGem;
				reply["month_spent"] = MonthSpent;
				return reply;
			}
			case "shop/index/get-gem-remain":
				reply["free_gem"] = FreeGem;
				reply["pay_gem"] = PayGem;
				return reply;
			case "shop/mog-shop/catalog":
				reply["catalog"] = scripTrades.Where(t => Convert.ToInt32(t["category_no"]) == Int(form, "category_no", -1)).ToArray();
				return reply;
			case "shop/mog-shop/exchange":
			{
				Dictionary<string, object> trade = scripTrades.FirstOrDefault(t => Convert.ToInt32(t["id"]) == Int(form, "trade_id", -1));
				if (trade == null) { reply["errorCode"] = 1; return reply; }
				int limit = Convert.ToInt32(trade["trade_limit_num"]), done = Convert.ToInt32(trade["user_traded_num"]);
				if (limit > 0 && done >= limit) { reply["errorCode"] = 2; return reply; }
				trade["user_traded_num"] = done + 1;
				Give(new Dictionary<string, object> { { "c", trade["res_kind"] }, { "i", trade["res_id"] }, { "q", 1 } }, new List<Dictionary<string, object>>(), reply);
				return reply;
			}
			// ---------------------------------------------------------------- others
			case "master/news/fetch":
				reply["news"] = news.ToArray();
				return reply;
			case "master/other-link/get":
				reply["link"] = links.ToArray();
				return reply;
			case "user/info/set-name":
			{
				string name = form.TryGetValue("name", out string n) ? n : "";
				if (name.Length > 10) { reply["errorCode"] = 1; return reply; }
				if (name.Length > 0) UserName = name;
				Title = Int(form, "title");
				return reply;
			}
			case "master/rookie-bonus/fetch":
				reply["rookie_bonus"] = rookieBonus.ToArray();
				return reply;
		}
		return null;
	}
}
