/*
 * Sends the quest-clear request to the server and applies the reply to local player state: exp and
 * rank, quest progress and missions, party level-ups and experience, drops and rewards,
 * currencies, titles, and items granted by missions or titles. startSet builds the post body from
 * the QuestResData battle totals, shows the connecting indicator and starts API_Access with
 * setSccess and setFailure as callbacks. setSccess fills shared static holders (QuestResData,
 * GameResData, QuestClearMain, plus this class's static rates and getMemoriaList) that the result
 * screen reads. It then sets QuestClearMain.questClearAPIFinished and destroys its own GameObject
 * through cleanup. On failure a window names "retry" as its callback, which reruns startSet; a
 * "code_empty" key defers completion to the "codeFailure" callback instead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;


/// <summary>
/// One instance serves one request: startSet must be called after the component is attached, and
/// cleanup destroys the whole GameObject once the reply has been applied.
/// </summary>
public class Quest_clear : API_ActionBase
{
	/// <summary>
	/// A new API_Access component is added on every startSet call, so each retry attaches another
	/// one to the same GameObject.
	/// </summary>
	API_Access apiAccessor;

	/// <summary>
	/// The request body is rebuilt on each startSet with the keys yakata, gilSteal, frog and
	/// battleTurn.
	/// </summary>
	Dictionary<string, object> postData;

	//受け取ったデータ
	public static int errorCode;

	/// <summary>
	/// These static multipliers are read by other code after the reply. material_get_rate and
	/// eP_get_rate are reset to 1 in startSet and overwritten from mat_get_rate and fp_get_rate.
	/// gil_get_rate comes from get_gil_bonus through Convert.ToInt32, so only whole-number values
	/// survive.
	/// </summary>
	public static float material_get_rate = 1;
	public static float eP_get_rate = 1;
	public static float gil_get_rate = 1;

	public static int weaponID;
	
	/// <summary>
	/// Holds the raw plate payloads collected by SetPlate. It is cleared at the start of the reward
	/// loop in SetQuestReward.
	/// </summary>
	public static List<Dictionary<string, object>> getMemoriaList = new List<Dictionary<string, object>>();
	/// <summary>
	/// Reset to false before each request and set to true only when the reply contains the "yakata"
	/// key.
	/// </summary>
	public static bool isYakata = false;

	/// <summary>
	/// Entry point. The caller attaches the component and calls this once; retry calls it again
	/// with the same state.
	/// </summary>
	public void startSet ()
	{
		apiAccessor = gameObject.AddComponent<API_Access>();

		postData = new Dictionary<string, object>();

		//戦闘記録
		StringBuilder strBuilder = new StringBuilder();

		// Joins the per-battle turn counts with commas, with no trailing comma: {3,5,2} becomes
		// "3,5,2", and an empty array sends "".
		for(int i = 0;i < QuestResData.resumeBattle.turnNum.Length;i ++)
		{
			strBuilder.Append(QuestResData.resumeBattle.turnNum[i]);
			if(i != QuestResData.resumeBattle.turnNum.Length - 1)
			{
				strBuilder.Append(",");
			}
		}
		// The boolean is sent as 1 or 0.
		postData.Add ("yakata", Menu_PartyScript.IsYakata ? 1 : 0);
		postData.Add ("gilSteal", QuestResData.gilStealTotal);
		postData.Add ("frog", QuestResData.frogTotal);
		postData.Add ("battleTurn", strBuilder.ToString());
		
		//接続中インジケータ表示
		startIndicator();
		//API通信
		errorCode = -1;
		// Results from a previous clear are reset before the call. errorCode stays -1 unless a
		// success reply sets it to 1, and setFailure leaves it at -1.
		material_get_rate = 1;
		eP_get_rate = 1;
		isYakata = false;
		// setSccess receives the parsed reply dictionary on success; setFailure runs when the
		// request fails.
		apiAccessor.StartAccess(DefineURL.Quest_clear, postData,
			new DelegateSuccess(setSccess),new DelegateFailure(setFailure),false,false);
	}
	/// <summary>
	/// Branches on the "yakata" key. Without it the reply is a full clear and most keys below are
	/// required; with it, only the display holders are reset.
	/// </summary>
	void setSccess(Dictionary<string, object> ret_data)
	{
		if (!ret_data.ContainsKey("yakata"))
		{
			errorCode = 1;
			
			//プレイヤー経験値・ランク更新
			MenuCommon.UserCore.Exp = Convert.ToInt32(ret_data["exp"]);
			// These direct indexers throw if the key is absent, so exp, rank, stamina_max, fp,
			// group_id, lv and clear_num must always be present in this branch.
			MenuCommon.UserCore.Rank = Convert.ToInt32(ret_data["rank"]);
			MenuCommon.UserCore.StaminaMax = Convert.ToInt32(ret_data["stamina_max"]);
			// FriendPoint is set again from user_ep further down, so that later value is the one
			// that remains.
			MenuCommon.UserPoint.FriendPoint = Convert.ToInt32(ret_data["fp"]);

			//クエストクリア情報更新(u_quest_progress)
			int groupId = Convert.ToInt32(ret_data["group_id"]);
			int lv = Convert.ToInt32(ret_data["lv"]);
			int clearNum = Convert.ToInt32(ret_data["clear_num"]);
			// A null result means this group and level combination has no record yet. A new record
			// is built here but is added to QuestProgress only after its missions are filled in.
			u_quest_progress progress = u_quest_progress.findQuestProgress(groupId, lv);
			bool isNewRecord = false;
			if (progress == null)
			{
				isNewRecord = true;
				progress = new u_quest_progress();
				progress.GroupID = groupId;
				progress.Lv = lv;
			}
			progress.ClearNum = clearNum;
			
			// The mission list is rebuilt from scratch, so it is empty when mission_list is
			// missing, and missions the server no longer lists are dropped.
			progress.Mission = new List<u_quest_progress.u_quest_mission>();
			if (ret_data.ContainsKey("mission_list"))
			{
				Dictionary<string, object>[] tables = (Dictionary<string, object>[])ret_data["mission_list"];
				foreach (Dictionary<string, object> table in tables)
				{
					u_quest_progress.u_quest_mission data = new u_quest_progress.u_quest_mission();
					data.MissionId = Convert.ToString(table["id"]);
					// Only the value 1 marks a mission as daily; any other value makes it
					// non-daily.
					data.IsDaily = Convert.ToInt32(table["daily"]) == 1;
					data.ClearDate = null;
					data.IsClear = false;
					// For each mission, the whole mission_clear_list is scanned for a matching
					// mission_id.
					if (ret_data.ContainsKey("mission_clear_list"))
					{
						Dictionary<string, object>[] tables2 = (Dictionary<string, object>[])ret_data["mission_clear_list"];
						foreach (Dictionary<string, object> table2 in tables2)
						{
							if(data.MissionId == Convert.ToString(table2["mission_id"]))
							{
								// A daily mission counts as cleared only when clear_date parses
								// and falls on today's local calendar date. A date from yesterday
								// is stored in ClearDate but leaves IsClear false.
								if(data.IsDaily)
								{
									DateTime date;
									if (DateTime.TryParse(Convert.ToString(table2["clear_date"]), out date))
									{
										data.ClearDate = date;
										if(data.ClearDate.Value.Year == DateTime.Today.Year &&
										   data.ClearDate.Value.Month == DateTime.Today.Month && 
										   data.ClearDate.Value.Day == DateTime.Today.Day)
										{
											data.IsClear = true;
										}
									}
									else
									{
										// An unparsable date leaves the daily mission with no
										// ClearDate and not cleared.
										data.ClearDate = null;
									}
								}
								else
								{
									// Any matching entry clears a non-daily mission, whatever its
									// date.
									data.IsClear = true;
								}
								// Only the first matching clear entry is used.
								break;
							}
						}
					}
					progress.Mission.Add(data);
				}
			}

			//クエスト進行状況
			if (isNewRecord)
			{
				MenuCommon.UserCore.QuestProgress.Add(progress);
			}

			DateTime outTime;
			// UpdDate falls back to the local current time when clear_date is missing from the
			// text or does not parse; the key itself must exist.
			if (DateTime.TryParse(Convert.ToString(ret_data["clear_date"]), out outTime))
			{
				progress.UpdDate = outTime;
			}
			else
			{
				progress.UpdDate = DateTime.Now;
			}
			
			//キャラクターレベルアップ
			if (ret_data.ContainsKey("lvup_data"))
			{
				//自分キャラパーティ数値さきに更新しちゃう
				u_user_party party = MenuCommon.UserUnit.getCurrentParty();

				Utility.Log(ret_data["lvup_data"].GetType());
				Dictionary<string, object> lvData = (Dictionary<string, object>)(ret_data["lvup_data"]);
				// Party slots 0 to 3. "chara"+i holds an int[][] with one row per level gained,
				// each row being [hp, str, int, agi, luk] gains. For example, two rows for chara1
				// mean two levels, and both rows are added to the slot 1 character's stats.
				for(int i = 0;i < 4;i ++)
				{
					List<LvUpData> lvUpData = new List<LvUpData>();
					if(lvData.ContainsKey ("chara" + i))
					{
						Utility.Log(lvData["chara" + i].GetType());
						int[][] lvUpList = (int[][])(lvData["chara" + i]);
						int upNum = lvUpList.Length;
						Utility.Log("char" + i + ":" + upNum + "up");
						for(int j = 0;j < upNum;j ++)
						{
							LvUpData data = new LvUpData();
							data.Hp = lvUpList[j][0];
							data.Str = lvUpList[j][1];
							data.Int = lvUpList[j][2];
							data.Agi = lvUpList[j][3];
							data.Luk = lvUpList[j][4];
							lvUpData.Add(data);

							// An empty slot still records lvUpData for display, but no owned
							// character is updated.
							if (!string.IsNullOrEmpty(party.chara[i]))
							{
								u_character targetChara = MenuCommon.UserUnit.PossData[party.chara[i]];
								targetChara.Hp += data.Hp;
								targetChara.Str += data.Str;
								targetChara.Int += data.Int;
								targetChara.Agi += data.Agi;
								targetChara.Luk += data.Luk;
							}
						}
					}
					// A slot with no "chara"+i key gets an empty array, so every one of the four
					// entries is overwritten.
					QuestResData.questClearData.charaParam[i].lvUpData = lvUpData.ToArray();
				}
			}
			else
			{
				for(int i = 0;i < 4;i ++)
				{
					// Without lvup_data all four slots are emptied, so level-ups from an earlier
					// clear are not shown again.
					QuestResData.questClearData.charaParam [i].lvUpData = new List<LvUpData>().ToArray();
				}
			}
			
			//キャラ経験値
			if (ret_data.ContainsKey("get_char_exp"))
			{
				// The same amount goes to each filled party slot below its unit's LimitLv. Lv is
				// then recalculated by calcLv from the new Exp total, with LimitLv as the cap;
				// characters already at the cap gain nothing.
				int friends_exp = Convert.ToInt32(ret_data["get_char_exp"]);
				foreach (string partyCharId in MenuCommon.UserUnit.getCurrentParty().chara)
				{
					if(!string.IsNullOrEmpty(partyCharId) && MenuCommon.UserUnit.PossData[partyCharId].Lv < MenuCommon.UserUnit.PossData[partyCharId].getUnitData().LimitLv)
					{
						//獲得経験値加算
						MenuCommon.UserUnit.PossData[partyCharId].Exp
							= MenuCommon.UserUnit.PossData[partyCharId].Exp + friends_exp;
						//レベル取得
						MenuCommon.UserUnit.PossData[partyCharId].Lv = 
							MenuCommon.calcLv(MenuCommon.UserUnit.PossData[partyCharId].getExpID()
							                  ,MenuCommon.UserUnit.PossData[partyCharId].Exp
							                  ,MenuCommon.UserUnit.PossData[partyCharId].getUnitData().LimitLv
							);
					}
				}
				QuestResData.dropData.exp = friends_exp;
			}
			// フレンドボーナス追加
			if (ret_data.ContainsKey("get_char_exp_bonus"))
			{
				// The array must hold at least four values, one per slot. Each value is stored for
				// display even when it is zero, but exp is only added for positive values on
				// filled slots below LimitLv.
				int[] bonus = (int[])ret_data["get_char_exp_bonus"];
				for (int i=0; i<4; ++i)
				{
					QuestResData.dropData.bonusExp[i] = bonus[i];
					if (QuestResData.dropData.bonusExp[i] > 0)
					{
						string charId = MenuCommon.UserUnit.getCurrentParty().getPartySlotCharacterID(i);
						if (!string.IsNullOrEmpty(charId) && MenuCommon.UserUnit.PossData[charId].Lv < MenuCommon.UserUnit.PossData[charId].getUnitData().LimitLv)
						{
							//獲得経験値加算
							MenuCommon.UserUnit.PossData[charId].Exp
								= MenuCommon.UserUnit.PossData[charId].Exp + QuestResData.dropData.bonusExp[i];
							//レベル取得
							MenuCommon.UserUnit.PossData[charId].Lv =
								MenuCommon.calcLv(MenuCommon.UserUnit.PossData[charId].getExpID()
							                  	,MenuCommon.UserUnit.PossData[charId].Exp
							                  	,MenuCommon.UserUnit.PossData[charId].getUnitData().LimitLv
							);
						}
					}
				}
			}
			
			//ゲイル
			if (ret_data.ContainsKey("get_gil"))
			{
				int gil = Convert.ToInt32(ret_data["get_gil"]);
				// Stores the display amount. Gil rewards handled in SetQuestReward add to it
				// afterwards.
				QuestResData.dropData.gil = gil;
			}
			// ゲイル獲得倍率
			if (ret_data.ContainsKey("get_gil_bonus"))
			{
				gil_get_rate = Convert.ToInt32(ret_data["get_gil_bonus"]);
			}
			
			if (ret_data.ContainsKey("max_chara_quest"))
			{
				// Updates the character and item inventory caps only when the server sends them.
				MenuCommon.UserUnit.InventoryNum_Quest = Convert.ToInt32(ret_data["max_chara_quest"]);
			}
			
			if (ret_data.ContainsKey("max_item_quest"))
			{
				MenuCommon.UserItem.InventoryNum_Quest = Convert.ToInt32(ret_data["max_item_quest"]);
			}
			
			//ドロップ情報
			QuestResData.dropData.dropItem.Clear();
			// The order matters. dropItem was just cleared; SetDropItem appends drops,
			// SetQuestReward appends rewards and may merge drop-type entries, and SetUserData
			// writes Gil and Elements from drop_element, which user_gil and user_element overwrite
			// further down.
			SetDropItem(ret_data);
			SetQuestReward(ret_data);
			SetUserData(ret_data);

			//スタミナ
			if (ret_data.ContainsKey("stamina"))
			{
				//減っているので更新
				MenuCommon.UserCore.Stamina = Convert.ToInt32(ret_data["stamina"]);
				// Clearing StaminaUseTime and cancelling the scheduled stamina notification follow
				// the new stamina value from the server.
				MenuCommon.UserCore.StaminaUseTime = null;
				if (MenuCommon.Option.PushNotification)
				{
					Notification.CancelScheduleNotification(UserData.Option.NotificationType.Stamina);
				}
			}

			// The bonus table is emptied before refilling. If any row fails to convert, or a
			// duplicate id makes Add throw, the loop stops: rows added so far stay and the error
			// is only logged.
			MasterData.UnitQuestBonusData.Clear();
			if (ret_data.ContainsKey("unit_bonus_data"))
			{
				try
				{
					Dictionary<string, object>[] tables = (Dictionary<string, object>[])ret_data["unit_bonus_data"];
					foreach (Dictionary<string, object> table in tables)
					{
						m_unit_quest_bonus data = new m_unit_quest_bonus();
						data.Id = Convert.ToInt32(table["id"]);
						data.QuestGid = Convert.ToInt32(table["quest_gid"]);
						data.QuestLv = Convert.ToInt32(table["quest_lv"]);
						data.UnitId = Convert.ToInt32(table["unit_id"]);
						data.ItemType = Convert.ToInt32(table["item_type"]);
						data.ItemId = Convert.ToInt32(table["item_id"]);
						data.DropRate = Convert.ToSingle(table["drop"]);
						data.GilRate = Convert.ToSingle(table["gil"]);
						data.ExpRate = Convert.ToSingle(table["exp"]);
						data.HpRate = Convert.ToSingle(table["hp"]);
						data.StrRate = Convert.ToSingle(table["str"]);
						data.IntrRate = Convert.ToSingle(table["intr"]);
						data.AgiRate = Convert.ToSingle(table["agi"]);
						data.LukRate = Convert.ToSingle(table["luk"]);
						data.DefRate = Convert.ToSingle(table["def"]);
						data.MdefRate = Convert.ToSingle(table["mdef"]);
						MasterData.UnitQuestBonusData.Add(data.Id, data);
					}
				}
				catch(Exception ex)
				{
					Utility.Log("Error:" + ex);
				}
			}
			
			if (ret_data.ContainsKey("mission_add_char"))
			{
				Dictionary<string, object>[] tables  = (Dictionary<string, object>[])ret_data["mission_add_char"];
				foreach (Dictionary<string, object> table in tables)
				{
					// Each entry is handed to getCharacterForLocal to create the character
					// locally.
					MenuCommon.getCharacterForLocal(table);
				}
			}
			if (ret_data.ContainsKey("mission_add_item"))
			{
				Dictionary<string, object>[] tables  = (Dictionary<string, object>[])ret_data["mission_add_item"];
				
				foreach (Dictionary<string, object> table in tables)
				{
					int IItemId = Convert.ToInt32(table["iid"]);
					int itemkind = Convert.ToInt32(table["kind"]);
					
					Define.eItemType type = Define.eItemType.none;
					
					// Only weapon, ability and material kinds are mapped; any other kind reaches
					// AddItemDefault as none. One unit is always added, with the server id as the
					// unique id.
					switch(itemkind)
					{
						case (int)Define.eItemType.weapon:
							type = Define.eItemType.weapon;
							break;
						case (int)Define.eItemType.ability:
							type = Define.eItemType.ability;
							break;
						case (int)Define.eItemType.material:
							type = Define.eItemType.material;
							break;
					}
					
					ItemCommon.AddItemDefault(type,IItemId,1,Convert.ToString(table["id"]));
				}
			}
			if (ret_data.ContainsKey("mission_add_stock"))
			{
				Dictionary<string, object>[] tables  = (Dictionary<string, object>[])ret_data["mission_add_stock"];
				foreach (Dictionary<string, object> table in tables)
				{
					// Each stock entry is applied through u_stock.setLocal.
					u_stock.setLocal(table);
				}
			}
			
			if (ret_data.ContainsKey("group_mission_clear"))
			{
				// Unlike the other mission keys, this one is a single dictionary rather than an
				// array.
				Dictionary<string, object> table = (Dictionary<string, object>)ret_data["group_mission_clear"];
				QuestClearMain.groupMissionKind = (Define.eItemType)Convert.ToInt32(table["kind"]);
				QuestClearMain.groupMissionId = Convert.ToInt32(table["id"]);
				QuestClearMain.groupMissionAmount = Convert.ToInt32(table["amount"]);
			}

			// Cleared missions are appended to QuestClearMain.clearQuestMission; the list is not
			// emptied here.
			if (ret_data.ContainsKey("clear_mission"))
			{
				Dictionary<string, object>[] tables  = (Dictionary<string, object>[])ret_data["clear_mission"];
				foreach (Dictionary<string, object> table in tables)
				{
					Menu_QuestScript.QuestMissionData data = new Menu_QuestScript.QuestMissionData();
					data.Id = Convert.ToString(table["id"]);
					data.Title = Convert.ToString(table["title"]);
					data.isDaily = Convert.ToInt32(table["daily"]) == 1;
					data.RewardType = (Define.eItemType)Convert.ToInt32(table["reward_kind"]);
					data.RewardID = Convert.ToInt32(table["reward_id"]);
					data.RewardAmount = Convert.ToInt32(table["reward_amount"]);
					data.isCleared = true;
					data.MissionIndex = Convert.ToInt32(table["index"]);
					QuestClearMain.clearQuestMission.Add(data);
				}
			}
			
			if (ret_data.ContainsKey("get_title"))
			{
				// Title ids arrive as strings and are converted to int before being added to both
				// the newly gained list and the player's titles.
				string[] tables = (string[])(ret_data["get_title"]);
				foreach (string titleId in tables)
				{
					int id = Convert.ToInt32(titleId);
					MenuCommon.getTitleList.Add(id);
					MenuCommon.UserCore.PlayerTitle.Add (id);
				}
			}
			
			if (ret_data.ContainsKey("title_add_char"))
			{
				Dictionary<string, object>[] tables = (Dictionary<string, object>[])(ret_data["title_add_char"]);
				foreach (Dictionary<string, object> table in tables)
				{
					MenuCommon.getCharacterForLocal(table);
				}
			}
			
			if (ret_data.ContainsKey("title_add_item"))
			{
				Dictionary<string, object>[] tables = (Dictionary<string, object>[])(ret_data["title_add_item"]);
				foreach (Dictionary<string, object> table in tables)
				{
					int IItemId = Convert.ToInt32(table["iid"]);
					int itemkind = Convert.ToInt32(table["kind"]);
					
					Define.eItemType type = Define.eItemType.none;
					
					// Uses the same kind mapping as mission_add_item: unmapped kinds become none,
					// and one unit is added.
					switch (itemkind)
					{
						case (int)Define.eItemType.weapon:
							type = Define.eItemType.weapon;
							break;
						case (int)Define.eItemType.ability:
							type = Define.eItemType.ability;
							break;
						case (int)Define.eItemType.material:
							type = Define.eItemType.material;
							break;
					}
					
					ItemCommon.AddItemDefault(type,IItemId,1,Convert.ToString(table["id"]));
				}
			}
			
			if (ret_data.ContainsKey("title_add_stock"))
			{
				Dictionary<string, object>[] tables = (Dictionary<string, object>[])(ret_data["title_add_stock"]);
				foreach (Dictionary<string, object> table in tables)
				{
					u_stock.setLocal(table);
				}
			}
			
			if (ret_data.ContainsKey("epilogue"))
			{
				// Only the presence of the key matters; its value is not read.
				QuestClearMain.dispEpilogue = true;
			}
			
			// user_gil, user_element, user_gem, user_ep, user_frog and fp_get_rate are required.
			// user_element must hold at least six strings, one per element slot, and these values
			// replace those written by SetUserData.
			MenuCommon.UserPoint.Gil = Convert.ToInt32(ret_data["user_gil"]);
			string[] userEl = (string[])(ret_data["user_element"]);
			for (int i = 0; i < 6; i++)
			{
				MenuCommon.UserPoint.Element [i] = Convert.ToInt32(userEl [i]);
			}
			MenuCommon.UserPoint.Gem = Convert.ToInt32(ret_data["user_gem"]);
			MenuCommon.UserPoint.FriendPoint = Convert.ToInt32(ret_data["user_ep"]);
			MenuCommon.UserPoint.Frog = Convert.ToInt32(ret_data["user_frog"]);
			eP_get_rate = Convert.ToSingle(ret_data["fp_get_rate"]);

			// Flags the menu to refresh its displayed numbers.
			MainMenuScript.MenuUINumUpdate = true;

			if (ret_data.ContainsKey("event_theme"))
			{
				// An empty string is written when the key is absent, so a previous event name does
				// not carry over; the same applies to the deer text below.
				QuestClearMain.serialEventName = Convert.ToString(ret_data["event_theme"]);
			}
			else
			{
				QuestClearMain.serialEventName = string.Empty;
			}
			if (ret_data.ContainsKey("deer"))
			{
				QuestClearMain.deerQuestClearText = Convert.ToString(ret_data["deer"]);
			}
			else
			{
				QuestClearMain.deerQuestClearText = string.Empty;
			}

			// オリジン経験値
			string[] originExp = ((string[])ret_data["gilgamesh_exp"]);
			// gilgamesh_exp is required and must hold four strings, one per party slot.
			for(int i = 0;i < 4;i ++)
			{
				//ギルガメッシュ武器熟練度
				QuestResData.questClearData.charaParam[i].weaponExp = Convert.ToInt32(originExp[i]);
			}

			// オリジナル武器情報更新(ExpとかのUIは使った時に更新してるので、ここではデータのみ更新)
			if (ret_data.ContainsKey("gilgamesh_update")) 
			{
				Dictionary<string, object>[] tables = (Dictionary<string, object>[])ret_data["gilgamesh_update"];

				foreach (Dictionary<string, object> data in tables)
				{
					string oId = Convert.ToString(data["id"]);		// オリジンユニットID
					int weapon = Convert.ToInt32(data["weapon"]);	// 武器ID
					int skill = Convert.ToInt32(data["skill"]);		// スキル段階
					int exp = Convert.ToInt32(data["exp"]);			// 経験値

					// Only existing mastery entries are updated; unknown unit ids or weapon ids
					// are ignored.
					if (MenuCommon.UserUnit.Mastery.ContainsKey(oId) && MenuCommon.UserUnit.Mastery[oId].ContainsKey(weapon))
					{
						MenuCommon.UserUnit.Mastery[oId][weapon].Skill = skill;
						MenuCommon.UserUnit.Mastery[oId][weapon].Exp = exp;
					}
				}
			}
			// With code_empty the indicator stays visible and completion waits for the window's
			// "codeFailure" callback, which performs the same finishing steps as the else branch.
			if (ret_data.ContainsKey("code_empty"))
			{
				Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[89], Vector2.zero, gameObject, "codeFailure", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
			}
			else
			{
				QuestClearMain.questClearAPIFinished = true;
				cleanup();
			}
		}
		else
		{
			// The yakata reply skips every progress, exp and currency update. It only resets the
			// display holders: empty level-ups, no drops, no event name and a zero-length
			// dropList.
			isYakata = true;
			errorCode = 1;
			
			for (int i = 0; i < 4; i++)
			{
				QuestResData.questClearData.charaParam[i].lvUpData =  new List<LvUpData>().ToArray();
			}
			//ドロップ情報
			QuestResData.dropData.dropItem.Clear();
			QuestClearMain.serialEventName = string.Empty;
			GameResData.questData.dropList = new GameResData.QuestDropList[0];
			QuestClearMain.questClearAPIFinished = true;
			cleanup();
		}
	}
	
	/// <summary>
	/// Hides the indicator and shows a window whose "retry" callback restarts the request.
	/// errorCode remains -1, and questClearAPIFinished is not set.
	/// </summary>
	void setFailure(Dictionary<string, object> ret_data)
	{
		endIndicator();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
	}

	/// <summary>
	/// Destroying the GameObject also removes this component and every API_Access component
	/// attached to it.
	/// </summary>
	void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();

		UnityEngine.Object.Destroy(gameObject);
	}
	private void retry()
	{
		// Hides the failure window before starting a fresh request through startSet.
		Utility.HideUtilityWindow();
		startSet();
	}

	/// <summary>
	/// ユーザーデータ部分を更新する
	/// </summary>
	void SetUserData(Dictionary<string, object> ret_data)
	{
		// Does nothing when drop_element is absent. Otherwise gil, all six el_ keys and
		// mat_get_rate are required.
		if (!ret_data.ContainsKey("drop_element"))
			return;
		
		Dictionary<string, object> user_data = (Dictionary<string, object>)ret_data["drop_element"];
		
		//ゲイル更新
		MenuCommon.UserPoint.Gil = Convert.ToInt32(user_data["gil"]);
		
		//属性ポイント情報更新
		MenuCommon.UserPoint.Element[0] = Convert.ToInt32(user_data["el_red"]);
		MenuCommon.UserPoint.Element[1] = Convert.ToInt32(user_data["el_blu"]);
		MenuCommon.UserPoint.Element[2] = Convert.ToInt32(user_data["el_yel"]);
		MenuCommon.UserPoint.Element[3] = Convert.ToInt32(user_data["el_gre"]);
		MenuCommon.UserPoint.Element[4] = Convert.ToInt32(user_data["el_whi"]);
		MenuCommon.UserPoint.Element[5] = Convert.ToInt32(user_data["el_bla"]);
		material_get_rate = Convert.ToSingle(user_data["mat_get_rate"]);
		
		MainMenuScript.MenuUINumUpdate = true;
	}
	
	/// <summary>
	/// ドロップアイテムをセットする
	/// </summary>
	public static void SetDropItem(Dictionary<string, object> ret_data)
	{
		// Static, so it relies only on its argument and the shared holders. A missing or null
		// drop_item leaves dropItem untouched.
		if (!ret_data.ContainsKey("drop_item"))
			return;
		
		Dictionary<string, object>[] drop = (Dictionary<string, object>[])ret_data["drop_item"];
		if (drop == null)
			return;
		
		foreach (Dictionary<string, object> item in drop)
		{
			// キャラクター情報が取得できなかったときに落ちてしまうので、
			// 一つ一つのドロップ品情報をチェックしながら入れるようにする
			int type = Convert.ToInt32(item["item_type"]);
			int id = Convert.ToInt32(item["item_id"]);
			// Defaults when keys are absent: count 1, sell flag 0, and an empty unique id.
			int num = !item.ContainsKey("item_num") ? 1 : Convert.ToInt32(item["item_num"]);
			int sell = 0;
			if (item.ContainsKey("sell_flg"))
			{
				sell = Convert.ToInt32(item["sell_flg"]);
			}
			string uni = string.Empty;
			if (item.ContainsKey("item_unique"))
			{
				uni = Convert.ToString(item["item_unique"]);
			}
			// A character drop is created through getCharacterForLocal, and its new Id becomes the
			// unique id. Only non-character drops go through AddItemDefault.
			if (item.ContainsKey("character"))
			{
				Dictionary<string, object> chara = (Dictionary<string, object>)item["character"];
				u_character data = MenuCommon.getCharacterForLocal(chara);
				uni = data.Id;
			}
			else
			{
				ItemCommon.AddItemDefault((Define.eItemType)type, id, num, uni);
			}
			// Each drop is listed for the result screen whether it was a character or an item.
			SetSellDropList(type, id, uni, sell, num);
		}
	}
	
	/// <summary>
	/// クエストクリア報酬
	/// </summary>
	void SetQuestReward(Dictionary<string, object> ret_data)
	{
		// Builds GameResData.questData.dropList either from reward.drop_array or, failing that,
		// from the single reward in reward itself. It then walks that list to grant each entry and
		// record it for display. The reward key is required.
		int iType = -1;
		int iID = -1;
		int sellFlg = 0;
		int item_num = 1;
		bool exclusive = false;
		Dictionary<string, object> reward = (Dictionary<string, object>)ret_data["reward"];
		
		//drop_arrayがあったらクエストドロップ
		if (reward.ContainsKey("drop_array"))
		{
			Dictionary<string, object>[] table = (Dictionary<string, object>[])reward["drop_array"];
			if (table == null)
				return;
			
			int drop_length = table.Length;
			List<GameResData.QuestDropList> dropList = new List<GameResData.QuestDropList>();
			
			for (int i = 0; i < drop_length; i++)
			{
				Dictionary<string, object> drop = table[i];
				iType = Convert.ToInt32(drop["item_type"]);
				iID = Convert.ToInt32(drop["item_id"]);
				sellFlg = 0;
				if (drop.ContainsKey("sell_flg"))
				{
					sellFlg = Convert.ToInt32(drop["sell_flg"]);
				}
				item_num = 1;
				if (drop.ContainsKey("item_num"))
				{
					item_num = Convert.ToInt32(drop["item_num"]);
				}
				if (drop.ContainsKey("exclusive"))
				{
					// exclusive is true only when the value is 1.
					exclusive = Convert.ToInt32(drop["exclusive"]) == 1;
				}
				
				GameResData.questData.itemType = iType;
				GameResData.questData.itemId = iID;
				// ステータス効果アイテムが連続で入っていたら、個数を増やして表示する。
				bool added = false;
				// Only drop-type entries merge: two entries for drop id 7 with counts 2 and 3
				// become one entry with itemNum 5. Other types keep one entry each, even when
				// repeated.
				if (iType == (int)Define.eItemType.drop)
				{
					for (int j = 0; j < dropList.Count; ++j)
					{
						if (dropList[j] != null && dropList[j].itemType == iType && dropList[j].itemId == iID)
						{
							added = true;
							dropList[j].itemNum += item_num;
							break;
						}
					}
				}
				if (!added)
				{
					GameResData.QuestDropList list = new GameResData.QuestDropList();
					list.itemType = iType;
					list.itemId = iID;
					list.sellFlg = sellFlg;
					list.itemNum = item_num;
					list.is_exclusive = exclusive;
					dropList.Add(list);
				}
			}
			// An empty drop_array leaves dropList null, so the single-reward path below runs
			// instead.
			GameResData.questData.dropList = null;
			if (dropList.Count > 0)
			{
				GameResData.questData.dropList = dropList.ToArray();
			}
		}
		
		//なかったらまとめて報酬取得
		if (GameResData.questData.dropList == null &&
		    reward != null)
		{
			//二連続ドロップとかする場合にnullになるので再度入れる
			iType = Convert.ToInt32(reward["item_type"]);
			// The single-reward path runs whenever dropList is null. item_num is not read from
			// reward here, so it keeps its initial 1.
			iID = Convert.ToInt32(reward["item_id"]);
			sellFlg = 0;
			if (reward.ContainsKey("sell_flg"))
			{
				sellFlg = Convert.ToInt32(reward["sell_flg"]);
			}
			if (reward.ContainsKey("exclusive"))
			{
				exclusive = Convert.ToInt32(reward["exclusive"]) == 1;
			}
			
			GameResData.questData.itemType = iType;
			GameResData.questData.itemId = iID;
			// The single reward becomes a one-element dropList so the loop below can handle both
			// forms the same way.
			GameResData.questData.dropList = new GameResData.QuestDropList[1];
			GameResData.questData.dropList [0] = new GameResData.QuestDropList();
			GameResData.questData.dropList [0].itemType = iType;
			GameResData.questData.dropList [0].itemId = iID;
			GameResData.questData.dropList [0].sellFlg = sellFlg;
			GameResData.questData.dropList [0].is_exclusive = exclusive;
			GameResData.questData.dropList [0].itemNum = item_num;
		}
		
		//報酬情報がない場合は終了
		if (GameResData.questData.dropList == null)
		{
			return;
		}

		Dictionary<string, object>[] tables = null;
		// reward_array entries are consumed in order by rewardArrayIndex. The index advances only
		// for plate and item entries that read from it.
		if (reward.ContainsKey("reward_array"))
			tables = (Dictionary<string, object>[])reward["reward_array"];
		
		getMemoriaList.Clear();
		int arrayLength = GameResData.questData.dropList.Length;
		int rewardArrayIndex = 0;	// apiで返したreward_arrayを辿るindex
		for (int i = 0; i < arrayLength; i++)
		{
			iType = GameResData.questData.dropList[i].itemType;
			iID = GameResData.questData.dropList[i].itemId;
			sellFlg = GameResData.questData.dropList[i].sellFlg;
			item_num = GameResData.questData.dropList[i].itemNum;
			exclusive = GameResData.questData.dropList[i].is_exclusive;
			switch ((Define.eItemType)iType)
			{
			case Define.eItemType.plate:
				// A reward carrying "data" is handled once and the method returns, so dropList
				// entries after it are not processed.
				if (reward.ContainsKey("data"))
				{
					SetPlate((Dictionary<string, object>)reward["data"]); // plate が入る
					string uni = null;
					if (reward.ContainsKey("unique_id"))
					{
						uni = Convert.ToString(reward["unique_id"]);
					}
					// Plates are always listed with sell flag 2.
					SetSellDropList(iType, iID, uni, 2, item_num, exclusive);
					return;
				}
				else if (tables != null)
				{
					// The plate payload comes from the current reward_array entry, and its
					// character id, if any, becomes the unique id.
					SetPlate(tables[rewardArrayIndex]); // plate が入る
					Dictionary<string, object> data = tables[rewardArrayIndex];
					string uni = null;
					if (data.ContainsKey("character"))
					{
						Dictionary<string, object> chara = (Dictionary<string, object>)data["character"];
						if (chara.ContainsKey("id"))
						{
							uni = Convert.ToString(chara["id"]);
						}
					}
					SetSellDropList(iType, iID, uni, 2, item_num, exclusive);
					rewardArrayIndex++;
				}
				break;
			case Define.eItemType.weapon:
			case Define.eItemType.equip:
			case Define.eItemType.ability:
			case Define.eItemType.material:
			case Define.eItemType.stock:
				if (reward.ContainsKey("data"))
				{
					// SetItemData grants one item from reward.data and lists it, then the method
					// returns.
					SetItemData((Define.eItemType)iType, reward, sellFlg, item_num);
					return;
				}
				else if (tables != null)
				{
					int IItemId = Convert.ToInt32(tables[rewardArrayIndex]["iid"]);
					// The concrete item id and unique id come from reward_array, not from the
					// dropList entry.
					ItemCommon.AddItemDefault((Define.eItemType)iType, IItemId, item_num, Convert.ToString(tables[rewardArrayIndex]["id"]));
					SetSellDropList(iType, IItemId, Convert.ToString(tables[rewardArrayIndex]["id"]), sellFlg, item_num, exclusive);
					rewardArrayIndex++;
				}
				break;
			case Define.eItemType.drop:
				// Drop items are added with their merged count; element rewards always add exactly
				// 1.
				ItemCommon.AddItemDefault((Define.eItemType)iType, iID, item_num);
				break;
			case Define.eItemType.element:
				ItemCommon.AddItemDefault((Define.eItemType)iType, iID, 1);
				break;
			case Define.eItemType.gil:
				// For gil, item_id is the amount: an item_id of 500 adds 500 to dropData.gil and
				// grants 500 through AddItemDefault with id 0.
				QuestResData.dropData.gil += iID;
				ItemCommon.AddItemDefault((Define.eItemType)iType, 0, iID);
				break;
			case Define.eItemType.gem:
				// Gems also use item_id as the amount, and that amount becomes the itemId passed
				// to SetSellDropList, where it forms the displayed name.
				ItemCommon.AddItemDefault((Define.eItemType)iType, 0, iID);
				SetSellDropList(iType, iID, null, 2, item_num, exclusive);
				break;
			}
		}
	}
	
	/// <summary>
	/// 武器防具等のアイテム情報をセットする
	/// </summary>
	void SetItemData(Define.eItemType itemType, Dictionary<string, object> table, int sell, int item_num)
	{
		// Grants exactly one item whatever item_num says; SetSellDropList also forces the listed
		// count to 1 for this type.
		Dictionary<string, object> table2 = (Dictionary<string, object>)table["data"];
		
		if (table2 == null) 
			return;
		
		int IItemId = Convert.ToInt32(table2["iid"]);
		ItemCommon.AddItemDefault(itemType, IItemId, 1, Convert.ToString(table2["id"]));
		SetSellDropList((int)itemType, IItemId, Convert.ToString(table2["id"]), sell, item_num);
	}
	
	/// <summary>
	/// プレートをセット
	/// </summary>
	void SetPlate(Dictionary<string, object> data)
	{
		// Only stores the payload; the result screen reads getMemoriaList.
		getMemoriaList.Add(data);
	}
	
	/// <summary>
	/// 失敗
	/// </summary>
	void codeFailure()
	{
		// Reached from the code_empty window and finishes the same way as a normal success.
		QuestClearMain.questClearAPIFinished = true;
		cleanup();
	}
	
	/// <summary>
	/// ドロップアイテムをリストに格納する
	/// </summary>
	static void SetSellDropList(int itemType, int itemId, string uniqueId, int sellFlg, int num = 1, bool exclusive = false)
	{
		//最後のドロップ品が同じだったら数だけ足す
		bool isSameItem = false;
		
		//入っているアイテムを使いまわすようになったので入っている数も足す
		if (itemType == (int)Define.eItemType.drop)
		{
			// A drop-type item matching an existing entry only has its count increased and its
			// name refreshed from UnitStockData.
			for(int i = 0;i < QuestResData.dropData.dropItem.Count;i ++)
			{
				int dItemId = QuestResData.dropData.dropItem[i].id;
				int dItemType = QuestResData.dropData.dropItem[i].type;
				
				if (dItemType == itemType && dItemId == itemId)
				{
					QuestResData.dropData.dropItem[i].num += num;
					QuestResData.dropData.dropItem[i].name = MasterData.UnitStockData[itemId].Name;
					isSameItem = true;
					break;
				}
			}
		} 
		else
		{
			// 同じものはありえないので、num をダブらないように直しておく 
			num = 1;
		}
		
		// Every type other than drop reaches this point with num forced to 1.
		if (!isSameItem)
		{
			QuestResData.DropItem item = new QuestResData.DropItem();
			
			// An id or type of -1 is skipped, so nothing is added.
			if (itemType != -1 && itemId != -1)
			{
				item.id = itemId;
				item.type = itemType;
				item.uniqueId = uniqueId;
				item.sellFlg = sellFlg;
				item.num = num;
				item.is_exclusive = exclusive;
				switch ((Define.eItemType)itemType)
				{
					case Define.eItemType.plate:
						item.name = MasterData.UnitCharacterData[itemId].Name;
						// Plates, gems and stock are always listed with sell flag 2, whatever was
						// passed in.
						item.sellFlg = 2;
						break;
					case Define.eItemType.weapon:
						item.name = MasterData.UnitWeaponData[itemId].Name;
						break;
					case Define.eItemType.ability:
						item.name = MasterData.UnitAbilityData[itemId].Name;
						break;
					case Define.eItemType.gem:
						item.name = itemId.ToString() + "ジェム";
						item.sellFlg = 2;
						break;
					case Define.eItemType.material:
						item.name = MasterData.UnitMaterialData[itemId].Name;
						break;
					case Define.eItemType.stock:
						item.name = MasterData.UnitStockData[itemId].Name;
						item.sellFlg = 2;
						break;
					// Types without a name case here, including drop items that match no existing
					// entry, element and gil, return without being added to dropItem.
					default:
						return;
				}
				QuestResData.dropData.dropItem.Add(item);
			}
		}
	}
}
