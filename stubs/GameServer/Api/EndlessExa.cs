// The server stand-in's answers for the endless tower ("endless/index/…") and the Exa battle ("exabattlia/exabattlia/…")
// (part modes-endless-exa). It keeps the player's eP and gems, the tower run (side, block, floor, what was reached) and
// the Exa match (the monster fought, its HP, the support items, helpers and their tokens, breaks and their rewards) in
// memory; the event, items, monsters, missions and rankings come from data/endless_exa.json. It holds no battle rules:
// it takes the results the client sends. eP and gems are the player's ("point": friend_point, gem).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

public partial class GameServer
{
	/// <summary>A player's tower run and Exa match.</summary>
	public class EndlessExa
	{
		// ---------------------------------------------------------------- the player
		Player player;
		readonly SocialState social;	// the users the guest list offers
		public int Ep
		{
			get { return (int)player.Data["point"]["friend_point"]; }
			set { player.Data["point"]["friend_point"] = value; }
		}
		public int Gem
		{
			get { return (int)player.Data["point"]["gem"]; }
			set { player.Data["point"]["gem"] = value; }
		}
		public int ExaStatus = 1;		// 1 開催中 2 祝祭
		public int BattleTime;			// 1回のバトルの制限時間（秒）

		// ---------------------------------------------------------------- the tower
		readonly Dictionary<string, object> endless;
		int blockFloor, entryEp;
		int[] epDef;
		bool endlessFirst = true;
		public int SideOpen;
		public readonly int[] MaxBlock = new int[2], MaxFloor = new int[2];
		public bool Entry;
		public int Side, Block, Floor, Kills;
		bool playing, lost;
		Dictionary<string, object> runParty;	// the run's fixed party and guest, as entry gave them
		string runGuest = "0";
		string questItems = "[]";
		readonly HashSet<int> endlessAchieved = new HashSet<int>();
		readonly List<Dictionary<string, object>> achieveUnshown = new List<Dictionary<string, object>>();	// 区画クリアの画面で見せるまで

		// ---------------------------------------------------------------- the Exa battle
		readonly Dictionary<string, object> exa;
		int[] useEp;
		bool exaFirst = true;
		public int MatchIndex;
		public int MatchStat;		// 0 未出撃 1 出撃中
		public int Times;
		public int[] Hp;
		int gravide, textbook, strong, assist;
		public long TotalDamage;
		public int BattleNum, BreakNum;
		readonly int[] plateBrk;
		readonly Dictionary<int, int> tokenStock = new Dictionary<int, int>();
		public readonly List<Dictionary<string, object>> BreakRewards = new List<Dictionary<string, object>>();
		readonly HashSet<int> exaAchieved = new HashSet<int>();
		int nextRewardId = 1;

		public EndlessExa(Player p, SocialState socialState)
		{
			player = p;
			social = socialState;
			using (JsonDocument doc = JsonDocument.Parse(DataFile("endless_exa.json").ToJsonString()))
			{
				Dictionary<string, object> root = ToDict(doc.RootElement);
				endless = (Dictionary<string, object>)root["endless"];
				exa = (Dictionary<string, object>)root["exa"];
			}
			BattleTime = (int)exa["battle_time"];
			blockFloor = (int)endless["block_floor"];
			entryEp = (int)endless["entry_ep"];
			epDef = List(endless, "ep_def").Select(d => (int)d["ep_num"]).ToArray();
			useEp = ((object[])exa["ep_def"]).Select(o => (int)o).ToArray();
			plateBrk = new int[(int)exa["plate_cells"]];
			foreach (Dictionary<string, object> s in List(exa, "token_stock")) tokenStock[(int)s["iid"]] = (int)s["num"];
			ResetMatch();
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

		static Dictionary<string, object>[] List(Dictionary<string, object> d, string key)
		{
			return ((object[])d[key]).Cast<Dictionary<string, object>>().ToArray();
		}

		static int Int(Request req, string key, int fallback = 0)
		{
			return req != null && int.TryParse(req.Get(key), out int v) ? v : fallback;
		}

		static string Str(Request req, string key, string fallback)
		{
			return req == null || req.Get(key) == null ? fallback : req.Get(key);
		}

		static Reply Ok(object returnData)
		{
			return new Reply().Set("returnData", returnData);
		}

		static Reply Error(int code, string message)
		{
			return Reply.Error((int)API_Access.AccessErrorCode.Error).Set("returnData", new Dictionary<string, object> { { "errorCode", code }, { "errorMessage", message } });
		}

		/// <summary>A refusal without reasons (nothing to show, already taken…).</summary>
		static Reply Refuse()
		{
			return Reply.Error((int)API_Access.AccessErrorCode.Error);
		}

		static Dictionary<string, object> Row(Dictionary<string, object> mission)
		{
			string[] keys = { "id", "title", "conditions_text", "reward_text", "description", "reward_category", "reward_item_id", "reward_quantity", "reward_script" };
			return keys.ToDictionary(k => k, k => mission[k]);
		}


		// ================================================================ the tower

		// 階は区画ごとに10階（クライアントの数え方、Menu_EndlessCheckPoint）
		int FloorNum(int block, int floor) { return block * 10 + floor; }

		/// <summary>The party the run is fixed to: the player's current party with its memoria and items, and the guest the
		/// client chose (its "guestinfo"), with the level, stats and items the guest list offers for that user.</summary>
		Dictionary<string, object> PartyOf(string guestInfo)
		{
			Dictionary<string, object> data;
			using (JsonDocument doc = JsonDocument.Parse(player.Data.ToJsonString())) data = ToDict(doc.RootElement);
			Dictionary<string, object>[] parties = List(data, "party");
			Dictionary<string, object> party = parties.FirstOrDefault(x => (int)x["pid"] == (int)data["current_party"]) ?? parties[0];
			Dictionary<string, object> setting = new Dictionary<string, object> { { "leader_index", party["l_index"] } };
			List<string> members = new List<string>(), equips = new List<string>();
			for (int i = 0; i < 4; i++)
			{
				setting["memoria" + i] = party["chara" + i];
				members.Add((string)party["chara" + i]);
				for (int j = 0; j < 5; j++)
				{
					string key = string.Format("memoria{0}_slot{1}", i, j);
					setting[key] = party[key];
					equips.Add((string)party[key]);
				}
			}
			Dictionary<string, object> guest, user = null;
			using (JsonDocument doc = JsonDocument.Parse(guestInfo)) guest = ToDict(doc.RootElement);
			JsonObject offered = SocialUser(social, Convert.ToInt32(guest.ContainsKey("uid") ? guest["uid"] : "0"));
			if (offered != null) using (JsonDocument doc = JsonDocument.Parse(offered.ToJsonString())) user = ToDict(doc.RootElement);
			string mid = guest.ContainsKey("mid") ? Convert.ToString(guest["mid"]) : "";
			return new Dictionary<string, object>
			{
				{ "u_party_setting", setting },
				{ "u_charas", List(data, "unit").Where(u => members.Contains((string)u["id"])).ToArray() },
				{ "u_items", List(data, "item").Where(it => equips.Contains((string)it["id"])).ToArray() },
				{ "g_charas", user != null ? new[] { (Dictionary<string, object>)user["chara"] } : new[] { new Dictionary<string, object>
				{
					{ "id", mid }, { "uid", guest.ContainsKey("uid") ? guest["uid"] : "0" }, { "cid", guest.ContainsKey("cid") ? guest["cid"] : 1 },
					{ "rare", guest.ContainsKey("rare") ? guest["rare"] : 1 }, { "skill_id", guest.ContainsKey("job") ? guest["job"] : 0 },
					{ "premium_skill_id", guest.ContainsKey("premium") ? guest["premium"] : 0 },
				} } },
				{ "g_items", user != null ? user["items"] : (guest.ContainsKey("items") ? (object[])guest["items"] : new object[0]).Cast<Dictionary<string, object>>().Select(it => new Dictionary<string, object>
				{
					{ "id", it["id"] }, { "uid", guest.ContainsKey("uid") ? guest["uid"] : "0" }, { "iid", it["iid"] }, { "kind", 0 }, { "exp", 0 }, { "lv", 1 },
					{ "owner_id", mid }, { "equip_slot", it["slot"] },
				}).ToArray() },
			};
		}

		Dictionary<string, object> EntryDict()
		{
			return new Dictionary<string, object>
			{
				{ "n_side", Side }, { "n_block", Block }, { "n_floor", Floor },
				{ "m_block_omote", MaxBlock[0] }, { "m_floor_omote", MaxFloor[0] }, { "m_block_ura", MaxBlock[1] }, { "m_floor_ura", MaxFloor[1] },
				{ "entry", Entry ? 1 : 0 }, { "side_open", SideOpen }, { "avoid_open", 1 }, { "skip_avoid_open", 1 },
			};
		}

		Dictionary<string, object> QuestDict()
		{
			return new Dictionary<string, object> { { "n_side", Side }, { "n_block", Block }, { "n_floor", Floor }, { "stat", lost ? 1 : 0 }, { "item", questItems } };
		}

		Dictionary<string, object> LastFloor()
		{
			return new Dictionary<string, object> { { "n", (FloorNum(Block, Floor) + 1).ToString() }, { "m", FloorNum(MaxBlock[Side], MaxFloor[Side]).ToString() } };
		}

		/// <summary>The current floor (or with won 1, the one after it) counted into the highest reached.</summary>
		void Reach(int won = 0)
		{
			if (FloorNum(Block, Floor + won) > FloorNum(MaxBlock[Side], MaxFloor[Side])) { MaxBlock[Side] = Block; MaxFloor[Side] = Floor + won; }
		}

		/// <summary>The missions reached and not yet shown, with those whose floor has now been reached for the first time
		/// (their rewards credited).</summary>
		Dictionary<string, object>[] NewAchieve()
		{
			achieveUnshown.AddRange(Reached(List(endless, "missions"), endlessAchieved, m => (int)m["floor"] <= FloorNum(Block, Floor) + 1));
			return achieveUnshown.ToArray();
		}

		/// <summary>The missions reached now for the first time (their rewards credited), of the tower or of Exa.</summary>
		List<Dictionary<string, object>> Reached(Dictionary<string, object>[] missions, HashSet<int> achieved, Func<Dictionary<string, object>, bool> reached)
		{
			List<Dictionary<string, object>> got = new List<Dictionary<string, object>>();
			foreach (Dictionary<string, object> m in missions)
				if (reached(m) && achieved.Add((int)m["id"]))
				{
					got.Add(Row(m));
					CreditMission(m);
				}
			return got;
		}

		/// <summary>A mission's reward (its category and quantity, or each of its script's) credited to the player's data.</summary>
		void CreditMission(Dictionary<string, object> m)
		{
			if (m["reward_script"] == null) Credit(player.Data["point"], (int)m["reward_category"], (int)m["reward_quantity"]);
			else
				using (JsonDocument doc = JsonDocument.Parse((string)m["reward_script"]))
					foreach (JsonElement e in doc.RootElement.EnumerateArray()) Credit(player.Data["point"], e.GetProperty("c").GetInt32(), e.GetProperty("q").GetInt32());
		}

		Dictionary<string, object>[] NotAchieved()
		{
			return List(endless, "missions").Where(m => !endlessAchieved.Contains((int)m["id"])).ToArray();
		}

		public Reply Endless(string action, Request form)
		{
			Dictionary<string, object> r = new Dictionary<string, object>();
			switch (action)
			{
				case "entrance":
				{
					r["stat"] = endless["stat"];
					r["entry"] = EntryDict();
					if (endlessFirst) { r["first"] = 1; endlessFirst = false; }
					r["shop_ep"] = exa["shop_ep"];
					r["item"] = endless["item"];
					r["ep_def"] = endless["ep_def"];
					r["entry_ep"] = entryEp;
					r["bg"] = endless["bg"];
					r["eP"] = Ep;
					if (playing) r["quest"] = QuestDict();
					if (Entry)
					{
						r["party"] = runParty;
						if (runGuest != "0") r["guest"] = runGuest;
						r["is_friend"] = social.Friends.Contains(Convert.ToInt32(runGuest)) ? 1 : 0;
					}
					if (Int(form, "get_monster") == 1) r["monsterData"] = endless["monsterData"];
					Dictionary<string, object>[] next = NotAchieved();
					if (next.Length > 0)
					{
						r["next_reward"] = next.Select(Row).ToArray();
						r["next_reward_open"] = 0;
						r["next_reward_condition_text"] = next[0]["conditions_text"];
					}
					r["quest_bonus_kind_a"] = Strs((object[])endless["quest_bonus_kind_a"]);
					r["quest_bonus_kind_b"] = Strs((object[])endless["quest_bonus_kind_b"]);
					return Ok(r);
				}
				case "get-event-info":
					r["ranking"] = endless["ranking"];
					r["reward"] = endless["reward"];
					return Ok(r);
				case "get-ranking-list":
					return Ok(endless["ranking"]);
				case "get-ranking-data":
				{
					bool kills = List(endless, "ranking").Any(k => (int)k["ranking_id"] == Int(form, "ranking_id") && (string)k["chk_column"] == "break_num");
					return Ok(Ranking(endless, kills ? Kills : FloorNum(MaxBlock[0], MaxFloor[0]), form));
				}
				case "get-mission-list":
					return Ok(endless["reward"]);
				case "get-mission-ranking-list":
					return Ok(List(endless, "ranking").Select(k => new Dictionary<string, object> { { "ranking_id", k["ranking_id"] }, { "name", k["name"] }, { "chk_column", k["chk_column"] } }).ToArray());
				case "get-mission-ranking-rank-list":
					return Ok(endless["ranking_ranks"]);
				case "get-mission-ranking-data":
					return Ok(List(endless, "missions").Select(Row).ToArray());
				case "get-mission-personal-data":
					r["reward"] = List(endless, "missions").Select(Row).ToArray();
					r["achieve"] = endlessAchieved.Select(id => new Dictionary<string, object> { { "achieve_id", id } }).ToArray();
					return Ok(r);
				case "entry":
					Entry = true;
					Side = Int(form, "side") == 1 && SideOpen > 0 ? 1 : 0;
					Block = 0; Floor = 0;
					playing = false; lost = false;
					r["entry"] = EntryDict();
					runGuest = Str(form, "guest", "0");
					if (runGuest != "0") r["guest"] = runGuest;
					r["party"] = runParty = PartyOf(Str(form, "guestinfo", "{}"));
					r["bg"] = endless["bg"];
					return Ok(r);
				case "block-start":
				{
					if (!Entry) return Error(101, "入場からやり直してください");
					List<int[]> items = new List<int[]>();
					using (JsonDocument doc = JsonDocument.Parse(Str(form, "items", "[]")))
						foreach (JsonElement e in doc.RootElement.EnumerateArray()) items.Add(new[] { e.GetProperty("id").GetInt32(), e.GetProperty("opt").GetInt32() });
					if (!playing)
					{
						// 入場料と持ち込みアイテム（Skipの書は飛ばす区画の数だけ）
						int cost = entryEp, skip = Math.Max(0, MaxBlock[Side] - Block);
						Dictionary<string, object>[] master = List(endless, "item");
						foreach (int[] it in items.Where(i => i[1] != -1))
							cost += (int)master[it[0]]["price"] * (it[0] == 1 ? skip : it[0] == 2 ? it[1] + 1 : 1);	// 育成スクロールはレベル分
						if (cost > Ep) return Error(222, "ePが足りません");
						Ep -= cost;
						if (items.Any(i => i[0] == 1 && i[1] != -1)) { Block = MaxBlock[Side]; Floor = 0; }
						questItems = Str(form, "items", "[]");
						playing = true; lost = false;
					}
					r["quest"] = QuestDict();
					r["entry"] = EntryDict();
					r["ep"] = Ep;
					r["upper_rate"] = new Dictionary<string, object> { { "id", Block + 1 }, { "hp", Block * 10 }, { "atk", Block * 5 } };
					Dictionary<string, object> quest = new Dictionary<string, object>((Dictionary<string, object>)endless["quest"]);
					quest["q_title"] = string.Format((string)quest["q_title"], Block + 1);
					r["questData"] = quest;
					Dictionary<string, object>[] battles = List(endless, "battle");
					r["battleData"] = battles.Select(b =>
					{
						Dictionary<string, object> d = new Dictionary<string, object> { { "bid", b["bid"] }, { "kind", b["kind"] }, { "bg", b["bg"] }, { "prize", b["prize"] }, { "bgm", b["bgm"] }, { "dsort_type", b["dsort_type"] } };
						object[] mon = (object[])b["monster"], pos = (object[])b["position"];
						for (int i = 0; i < 6; i++) { d["monster" + i] = mon[i]; d["position" + i] = pos[i]; }
						return d;
					}).ToArray();
					r["questRoot"] = battles.Select(b => b["bid"].ToString()).ToArray();
					r["dropData"] = battles.Select(b => new Dictionary<string, object>[0]).ToArray();
					r["gilData"] = battles.Select(b => 100 * (Block + 1)).ToArray();
					r["eleData"] = battles.Select(b => new int[6]).ToArray();
					return Ok(r);
				}
				case "battle-end":
				{
					if (!playing) return Error(101, "入場からやり直してください");
					int stat = Int(form, "stat");
					int status;
					r["get_ep"] = 0;
					if (stat == 3)
					{
						lost = false;
						Kills += ((object[])List(endless, "battle")[Floor]["monster"]).Count(m => (int)m != 0);
						if (Floor + 1 >= blockFloor)
						{
							// 区画クリア：次の区画の入口へ
							Block++; Floor = 0; playing = false;
							Reach();
							status = 3;
							if (Side == 0 && SideOpen == 0 && Block >= (int)endless["side_open_block"]) { SideOpen = 1; status = 5; }
						}
						else { Reach(1); status = 4; }
					}
					else if (stat == 2)
					{
						status = 2;
						Entry = false; playing = false;
					}
					else
					{
						status = 1;
						lost = true;
					}
					r["status"] = status;
					r["ep"] = Ep;
					r["quest"] = QuestDict();
					r["entry_ep"] = epDef[0];
					r["achieve"] = NewAchieve();
					if (status == 3 || status == 5) achieveUnshown.Clear();	// 区画クリアの画面が見せる
					r["friend_floor"] = endless["friend_floor"];
					r["reward_not_achived"] = NotAchieved().Select(m => { Dictionary<string, object> d = Row(m); d["floor"] = m["floor"]; return d; }).ToArray();
					r["last_floor"] = LastFloor();
					return Ok(r);
				}
				case "next-battle":
				{
					if (!Entry) return Error(101, "入場からやり直してください");
					if (Int(form, "stat") == 2)
					{
						r["status"] = 3;
						Entry = false; playing = false;
					}
					else
					{
						int cost = lost ? epDef[1] : epDef[0];
						if (cost > Ep) return Error(111, "ePが足りません");
						Ep -= cost;
						if (lost) { lost = false; r["status"] = 2; }
						else { Floor++; r["status"] = 1; }
					}
					r["ep"] = Ep;
					r["e_stat"] = new Dictionary<string, object> { { "n_floor", Floor } };
					r["achieve"] = achieveUnshown.ToArray();
					r["last_floor"] = LastFloor();
					return Ok(r);
				}
				case "return":
					r["last_floor"] = LastFloor();
					Entry = false; playing = false; lost = false;
					r["achieve"] = new Dictionary<string, object>[0];
					return Ok(r);
			}
			return Refuse();
		}

		/// <summary>A ranking page: the top page with parties and the slider's range, or a page (or the player's own) of rows.</summary>
		Dictionary<string, object> Ranking(Dictionary<string, object> src, int myData, Request form)
		{
			const int rowMax = 50;
			List<Dictionary<string, object>> users = List(src, "ranking_users").ToList();
			users.Add(new Dictionary<string, object> { { "uid", (int)player.NativeUserId }, { "name", player.Name }, { "data", myData }, { "party", "EMPTY" } });
			users = users.OrderByDescending(u => Convert.ToInt64(u["data"])).ToList();
			Dictionary<string, object> r = new Dictionary<string, object>
			{
				{ "rankDat", users.Select((u, i) => new Dictionary<string, object> { { "uid", u["uid"] }, { "data", u["data"] }, { "order_num", i + 1 } }).ToArray() },
				{ "name", users.Select(u => u["name"]).ToArray() },
				{ "makeday", "2026-12-10 05:00" },
			};
			if (Int(form, "top") == 1)
			{
				r["party"] = users.Select(u => u["party"]).ToArray();
				r["slide_max"] = rowMax * 2;
				r["row_max"] = rowMax;
			}
			else r["page"] = Math.Max(1, Int(form, "page", 1));
			return r;
		}

		// ================================================================ the Exa battle

		Dictionary<string, object> Monster { get { return List(exa, "monsters")[MatchIndex]; } }

		int[] BaseHp(int level) { return ((object[])Monster["hp"]).Select(h => (int)h * (1 + level)).ToArray(); }

		void ResetMatch()
		{
			MatchStat = 0; Times = 0; gravide = 0; textbook = 0; strong = 0; assist = 0;
			Hp = BaseHp(0);
		}

		/// <summary>A list of numbers as the client casts it (an array of texts, as the server sends them).</summary>
		static string[] Strs(IEnumerable<object> list) { return list.Select(o => Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture)).ToArray(); }

		static string Join(IEnumerable<object> list) { return string.Join(",", list.Select(o => Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture))); }

		Dictionary<string, object> MonsterDict()
		{
			Dictionary<string, object> m = Monster;
			return new Dictionary<string, object>
			{
				{ "id", m["id"] }, { "sid", m["sid"] }, { "stat", MatchStat }, { "fever", 0 }, { "assist_monster", assist }, { "plate", (int)m["plate"] * (1 + strong) },
				{ "times", Times }, { "limit_times", BattleTime }, { "lv", (int)m["lv"] + 5 * strong },
				{ "monster_id_list", Join(List(m, "dat").Select(d => d["id"])) }, { "hp_remain_list", Join(Hp.Cast<object>()) },
				{ "hp_max_list", Join(BaseHp(strong).Cast<object>()) }, { "position_list", Join((object[])m["pos"]) }, { "size_list", Join((object[])m["size"]) },
			};
		}

		Dictionary<string, object> MatchDict()
		{
			return new Dictionary<string, object>
			{
				{ "fever_col", 0 }, { "fever_time", 0 }, { "gravide", gravide }, { "textbook", textbook }, { "strong", strong },
				{ "assist_remain", assist > 0 ? 1 : 0 }, { "assist_monster", assist },
			};
		}

		Dictionary<string, object>[] PlateList()
		{
			int splitX = (int)((Dictionary<string, object>)exa["dat"])["plate_split_x"];
			return plateBrk.Select((b, i) => new Dictionary<string, object> { { "x", i % splitX }, { "y", i / splitX }, { "max_num", exa["plate_max"] }, { "brk_num", b } }).ToArray();
		}

		Dictionary<string, object>[] Missions(int turn)
		{
			return List(exa, "missions").Select(Row).ToArray();
		}

		/// <summary>The missions whose column (total damage or breaks) has now reached its value for the first time (their
		/// rewards credited).</summary>
		Dictionary<string, object>[] ExaAchieve()
		{
			return Reached(List(exa, "missions"), exaAchieved, m => ((string)m["chk_column"] == "damage" ? TotalDamage : BreakNum) >= (int)m["chk_value"]).ToArray();
		}

		public Reply Exa(string action, Request form)
		{
			Dictionary<string, object> r = new Dictionary<string, object>();
			switch (action)
			{
				case "get-top-info":
				{
					r["dat"] = exa["dat"];
					int recovered = plateBrk.Sum(b => Math.Min(b, (int)exa["plate_max"]));
					int all = plateBrk.Length * (int)exa["plate_max"];
					r["stat"] = new Dictionary<string, object>
					{
						{ "stat", ExaStatus == 2 ? 2 : 1 }, { "total_damage", TotalDamage }, { "total_battle_num", BattleNum }, { "recovered_plate", recovered },
						{ "remaining_plate", all - recovered }, { "total_collect_prate", plateBrk.Sum() }, { "pace", BreakNum > 2 ? 0 : BreakNum > 0 ? 1 : 2 },
					};
					r["plate"] = PlateList();
					r["remTime"] = exa["rem_time"];
					r["prosess"] = exa["prosess"];
					r["score"] = new Dictionary<string, object> { { "damage", TotalDamage }, { "break_num", BreakNum } };
					r["score_turn"] = new Dictionary<string, object> { { "damage", TotalDamage }, { "break_num", BreakNum } };
					if (exaFirst) { r["first"] = 1; exaFirst = false; }
					r["buy_ep"] = exa["buy_ep"];
					Dictionary<string, object> top = List(exa, "ranking")[0];
					Dictionary<string, object>[] rows = (Dictionary<string, object>[])Ranking(exa, (int)TotalDamage, null)["rankDat"];
					int order = (int)rows.First(x => (int)x["uid"] == (int)player.NativeUserId)["order_num"];
					r["my_ranking"] = new[] { new Dictionary<string, object>
					{
						{ "ranking_id", top["ranking_id"] }, { "name", top["name"] }, { "chk_column", top["chk_column"] }, { "unit", top["unit"] }, { "dif_text", "non" },
						{ "turn", top["turn"] }, { "data", TotalDamage }, { "order_num", order }, { "up_data", 0 }, { "up_order_num", 0 },
					} };
					r["ranking_manage"] = new Dictionary<string, object> { { "run_date", "2026-12-10 05:00:00" } };
					r["shop_ep"] = exa["shop_ep"];
					return Ok(r);
				}
				case "get-reward-list":
					return Ok(exa["reward"]);
				case "get-reward-data":
					r["rewardDat"] = Missions(-1);
					return Ok(r);
				case "get-personal-achieve-comp":
				{
					int turns = (int)((Dictionary<string, object>)exa["dat"])["turn_num"];
					List<Dictionary<string, object>> list = new List<Dictionary<string, object>>
					{
						new Dictionary<string, object> { { "turn", -1 }, { "r_num", Missions(-1).Length }, { "a_num", exaAchieved.Count } },
					};
					for (int t = 0; t < turns; t++) list.Add(new Dictionary<string, object> { { "turn", t }, { "r_num", Missions(t).Length }, { "a_num", t == 0 ? exaAchieved.Count : 0 } });
					return Ok(list.ToArray());
				}
				case "get-parsonal-reward-turn":
					r["reward"] = Missions(Int(form, "turn", -1));
					r["achieve"] = exaAchieved.Select(id => new Dictionary<string, object> { { "achieve_id", id } }).ToArray();
					return Ok(r);
				case "get-ranking-reward-list":
					return Ok(List(exa, "ranking").Select(k => new Dictionary<string, object> { { "ranking_id", k["ranking_id"] }, { "name", k["name"] }, { "chk_column", k["chk_column"] }, { "turn", k["turn"] } }).ToArray());
				case "get-ranking-reward-rank":
					return Ok(exa["ranking_ranks"]);
				case "get-ranking-reward":
					return Ok(Missions(Int(form, "turn", -1)));
				case "get-ranking-item":
					return Ok(exa["ranking"]).Set("middle", 1);
				case "get-ranking-data":
					return Ok(Ranking(exa, (int)TotalDamage, form));
				case "get-before-battle-data":
				{
					Dictionary<string, object>[] monsters = List(exa, "monsters");
					List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
					for (int i = 0; i < monsters.Length; i++)
					{
						if (i == MatchIndex) continue;
						Dictionary<string, object> m = monsters[i], dat = List(m, "dat")[0];
						int hp = ((object[])m["hp"]).Sum(h => (int)h);
						list.Add(new Dictionary<string, object>
						{
							{ "monster", new Dictionary<string, object> { { "id", m["id"] }, { "sid", m["sid"] }, { "mid", dat["id"] }, { "plate", m["plate"] }, { "hp", hp },
								{ "hp_max", hp }, { "size", ((object[])m["size"])[0] }, { "stat", 0 }, { "times", 0 }, { "limit_times", BattleTime },
								{ "last_match", "2026-12-10 12:00:00" }, { "next_match", "2026-12-10 13:00:00" } } },
							{ "monsterDat", dat },
						});
					}
					return list.Count > 0 ? Ok(list.ToArray()) : Refuse();
				}
				case "change-matching-monster":
				{
					Dictionary<string, object>[] monsters = List(exa, "monsters");
					int index = Array.FindIndex(monsters, m => (int)m["id"] == Int(form, "mid") && (int)m["sid"] == Int(form, "sid"));
					if (index < 0) return Refuse();
					MatchIndex = index;
					ResetMatch();
					return Ok(r);
				}
				case "get-break-reward-list":
					return BreakRewards.Count > 0 ? Ok(BreakRewards.ToArray()) : Refuse();
				case "get-break-reward":
				{
					Dictionary<string, object> got = BreakRewards.FirstOrDefault(b => Convert.ToString(((Dictionary<string, object>)b["reward"])["id"]) == Str(form, "rid", ""));
					if (got == null) return Refuse();
					BreakRewards.Remove(got);
					Gem += 5;
					return Ok(new[] { new Dictionary<string, object> { { "rewardName", "ジェム5個" } } });
				}
				case "entry":
					return Ok(EntryReply());
				case "battle-start":
				{
					int e = Int(form, "elixir"), g = Int(form, "gravide"), t = Int(form, "textbook"), s = Int(form, "strong"), a = Int(form, "assist", -1);
					Dictionary<string, object> helper = ((object[])exa["assist"]).SelectMany(l => ((object[])l).Cast<Dictionary<string, object>>()).FirstOrDefault(h => (int)h["id"] == a);
					Dictionary<string, object> stockUsed = null;
					if (MatchStat == 0)
					{
						int cost = useEp[1] + (e == 1 ? useEp[3] : 0) + (g == 1 ? useEp[4] : g == 2 ? useEp[7] : 0) + (t == 1 ? useEp[5] : 0) + (s == 1 ? useEp[6] : s == 2 ? useEp[8] : 0);
						int stockId = helper == null ? 0 : (int)helper["stock_id"];
						bool byToken = helper != null && tokenStock.TryGetValue(stockId, out int have) && have > 0;
						if (helper != null && !byToken) cost += (int)helper["eP"];
						if (cost > Ep) return Error(109, "ePが足りません");
						Ep -= cost;
						if (byToken)
						{
							tokenStock[stockId] = Math.Max(0, tokenStock[stockId] - (int)helper["token"]);
							stockUsed = new Dictionary<string, object> { { "iid", stockId }, { "num", tokenStock[stockId] } };
						}
						gravide = g; textbook = t; strong = s; assist = helper == null ? 0 : a;
						Hp = BaseHp(strong).Select(h => g == 1 ? h / 2 : g == 2 ? h / 4 : h).ToArray();
						MatchStat = 1;
					}
					r["fp"] = Ep;
					r["plate"] = (int)Monster["plate"] * (1 + strong);
					r["feverRem"] = 0;
					r["match"] = MatchDict();
					r["monster"] = MonsterDict();
					if (stockUsed != null) r["u_stock"] = stockUsed;
					return Ok(r);
				}
				case "set-result":
				{
					if (MatchStat != 1) return Error(99, "出撃していません");
					string[] damage = Str(form, "damage", "0").Split(',', StringSplitOptions.RemoveEmptyEntries);
					int[] left = Hp.Select((h, i) => i < damage.Length ? Math.Max(0, h - int.Parse(damage[i])) : h).ToArray();
					int cost = (int)((Dictionary<string, object>)exa["dat"])["retry_ep"];
					if (Int(form, "retry") == 1 && left.Any(h => h > 0) && cost > Ep) return Error(111, "ePが足りません");	// 断ったリトライは何も残さない
					Hp = left;
					TotalDamage += damage.Sum(x => long.Parse(x));
					BattleNum++;
					if (Hp.All(h => h <= 0))
					{
						// 撃破：プレートの欠片、撃破報酬、次のモンスターへ
						BreakNum++;
						int plate = (int)Monster["plate"] * (1 + strong);
						for (int i = 0; i < plate; i++) { int cell = Array.IndexOf(plateBrk, plateBrk.Min()); plateBrk[cell]++; }
						Dictionary<string, object> dat = List(Monster, "dat")[0];
						BreakRewards.Add(new Dictionary<string, object>
						{
							{ "reward", new Dictionary<string, object> { { "id", nextRewardId++ }, { "break_date", "2026-12-10 12:34:56" }, { "no", Monster["id"] + "" + Monster["sid"] } } },
							{ "monsterDat", dat },
						});
						Ep += 10;
						r["break"] = 1; r["bp"] = 100; r["add_ep"] = 10; r["fp"] = Ep;
						r["achieve"] = ExaAchieve();
						MatchIndex = (MatchIndex + 1) % List(exa, "monsters").Length;
						ResetMatch();
						return Ok(r);
					}
					if (Int(form, "retry") == 1)
					{
						Ep -= cost;
						Times++;
						r["monster"] = MonsterDict(); r["match"] = MatchDict(); r["monsterDats"] = List(Monster, "dat");
						r["gem"] = Gem; r["fp"] = Ep; r["fever"] = Strs((object[])exa["fever"]);
						return Ok(r);
					}
					r["break"] = 0; r["bp"] = 0; r["add_ep"] = 0; r["fp"] = Ep;
					r["achieve"] = ExaAchieve();
					return Ok(r);
				}
				case "buy-ep":
				{
					Dictionary<string, object> shop = List(exa, "shop_ep").FirstOrDefault(x => (int)x["id"] == Int(form, "id"));
					if (shop == null) return Error(100, "購入できません");
					if ((int)shop["price"] > Gem) return Error(1, "ジェムが足りません");
					Gem -= (int)shop["price"];
					Ep += (int)shop["ep"];
					r["gem"] = Gem; r["fp"] = Ep;
					return Ok(r);
				}
			}
			return Refuse();
		}

		Dictionary<string, object> EntryReply()
		{
			Dictionary<string, object> r = new Dictionary<string, object>();
			Dictionary<string, object> m = Monster;
			Dictionary<string, object>[] dats = List(m, "dat");
			r["monster"] = MonsterDict();
			r["match"] = MatchDict();
			r["monsterDats"] = dats;
			r["matchArray"] = Enumerable.Range(0, 3).Select(k => new Dictionary<string, object>
			{
				{ "lv", (int)m["lv"] + 5 * k }, { "lv_max", 0 }, { "plate", (int)m["plate"] * (1 + k) }, { "mon_id", Strs(dats.Select(x => x["id"])) },
				{ "hp", Strs((MatchStat == 1 ? Hp : BaseHp(k)).Cast<object>()) }, { "pos_id", Strs((object[])m["pos"]) }, { "size", Strs((object[])m["size"]) },
			}).ToArray();
			r["gem"] = Gem;
			r["remTime"] = exa["rem_time"];
			r["fever"] = Strs((object[])exa["fever"]);
			r["buy_ep"] = exa["buy_ep"];
			r["ep_def"] = useEp.Select((n, i) => new Dictionary<string, object> { { "id", i }, { "ep_num", n } }).ToArray();
			r["plate"] = PlateList();
			object[] lists = (object[])exa["assist"];
			Dictionary<string, object> helpers = new Dictionary<string, object>();
			for (int i = 0; i < lists.Length; i++) helpers["assist" + i] = ((object[])lists[i]).Cast<Dictionary<string, object>>().ToArray();
			r["AssistMonster"] = helpers;
			r["token_stock"] = tokenStock.Select(s => new Dictionary<string, object> { { "iid", s.Key }, { "num", s.Value } }).ToArray();
			return r;
		}
	}

	/// <summary>The Exa battle and the endless tower are held (the quest map shows their plates; --no-events on the command line, or a test's setting, closes both).</summary>
	public bool ExaOpen = true, EndlessOpen = true;
	public readonly Dictionary<string, EndlessExa> EndlessExaPlay = new Dictionary<string, EndlessExa>();	// by UUID

	EndlessExa EndlessExaOf(Player p)
	{
		EndlessExa e;
		if (!EndlessExaPlay.TryGetValue(p.Uuid, out e)) EndlessExaPlay[p.Uuid] = e = new EndlessExa(p, SocialOf(p));
		return e;
	}

	Reply EndlessCall(Request req) { return EndlessExaOf(req.Player).Endless(req.Path.Substring(req.Path.LastIndexOf('/') + 1), req); }
	Reply ExaCall(Request req) { return EndlessExaOf(req.Player).Exa(req.Path.Substring(req.Path.LastIndexOf('/') + 1), req); }

	[Api("ENDLESS_ENTRANCE")] Reply EndlessEntrance(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_GET_EVENTINFO")] Reply EndlessEventInfo(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_GET_RANKING_LIST")] Reply EndlessRankingList(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_GET_RANKING_DATA")] Reply EndlessRankingData(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_GET_MISSION_LIST")] Reply EndlessMissionList(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_GET_MISSION_RANKING_LIST")] Reply EndlessMissionRankingList(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_GET_MISSION_RANKING_RANK_LIST")] Reply EndlessMissionRankingRankList(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_GET_MISSION_RANKING_DATA")] Reply EndlessMissionRankingData(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_GET_MISSION_PERSONAL_DATA")] Reply EndlessMissionPersonalData(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_ENTRY")] Reply EndlessEntry(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_BLOCK_START")] Reply EndlessBlockStart(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_BATTLE_END")] Reply EndlessBattleEnd(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_NEXT_BATTLE")] Reply EndlessNextBattle(Request req) { return EndlessCall(req); }
	[Api("ENDLESS_RETURN")] Reply EndlessReturn(Request req) { return EndlessCall(req); }

	[Api("EXABATTLIA_GET_TOP_INFO")] Reply ExaTopInfo(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_REWARD_LIST")] Reply ExaRewardList(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_REWARD_DATA")] Reply ExaRewardData(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_PERSONAL_ACHIEVE_COMP")] Reply ExaPersonalAchieveComp(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_PARSONAL_REWARD")] Reply ExaParsonalReward(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_RANKING_REWARD_LIST")] Reply ExaRankingRewardList(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_RANKING_REWARD_RANK")] Reply ExaRankingRewardRank(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_RANKING_REWARD")] Reply ExaRankingReward(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_RANKING_ITEM")] Reply ExaRankingItem(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_RANKING_DATA")] Reply ExaRankingData(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_MONSTER_LIST")] Reply ExaMonsterList(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_CHANGE_MATCHING_MONSTER")] Reply ExaChangeMonster(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_BREAK_REWARD_LIST")] Reply ExaBreakRewardList(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_GET_BREAK_REWARD")] Reply ExaBreakReward(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_ENTRY")] Reply ExaEntry(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_BATTLE_START")] Reply ExaBattleStart(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_SET_RESULT")] Reply ExaSetResult(Request req) { return ExaCall(req); }
	[Api("EXABATTLIA_BUY_EP")] Reply ExaBuyEp(Request req) { return ExaCall(req); }
}
