/*
 * Requests the detailed info for one quest, chosen by special flag, group and level, and stores it
 * as a QuestInfomaton in the given Menu_QuestScript's InfoData. The clear bonuses are stored with
 * it, along with the background number when asked. Parsing follows the gil quest info request but
 * reads from the reply's top level and adds bonus rates and a stamina flag. On success the menu
 * windows close and the body menu switches to Menu_Quest with dispQuestInfomation, which receives
 * setBG. On failure the object stays alive so that retry can resend with the stored arguments.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Quest_getinfomation : API_ActionBase
{
	private API_Access apiAccessor = null;
	private Dictionary<string, object> postData = null;
	private bool isSpecial;
	private int groupID;
	private int questLv;
	/// <summary>
	/// Decides whether bg_no is read from the reply, and is also forwarded to dispQuestInfomation.
	/// </summary>
	private bool setBG;
	private Menu_QuestScript questScriptObject;

	
	public Quest_getinfomation()
	{
	}
	
	public void startGet(Menu_QuestScript q_obj, bool is_special, int group_id, int lv, bool set_bg = false)
	{
		startIndicator ();
		
		questScriptObject = q_obj;
		isSpecial = is_special;
		groupID = group_id;
		questLv = lv;
		setBG = set_bg;
		apiAccessor = gameObject.AddComponent<API_Access>();
		postData = new Dictionary<string, object>();
		// Sent as 1 or 0.
		if(is_special)
		{
			postData.Add("special", 1);
		}
		else
		{
			postData.Add("special", 0);
		}
		postData.Add("group", group_id);
		postData.Add("lv", lv);
		
		MainMenuScript.dispMenuInputMask();
		
		//クエストのイベント情報を取得
		apiAccessor.StartAccess(DefineURL.Quest_getinfomation, postData, new DelegateSuccess(getSccess), new DelegateFailure(getFailure), false);
	}
	
	
	private void getSccess(Dictionary<string, object> ret_data)
	{
		Menu_QuestScript.QuestInfomaton questInfo = new Menu_QuestScript.QuestInfomaton();
		// The presence of the key alone marks the quest as new.
		if(ret_data.ContainsKey("is_new") == true)
		{
			questInfo.IsNew = true;
		}
		else
		{
			questInfo.IsNew = false;
		}
		
		questInfo.QuestName = Convert.ToString(ret_data["quest_name"]);
		questInfo.Difficult = Convert.ToInt32(ret_data["difficult"]);
		questInfo.Stamina = Convert.ToInt32(ret_data["stamina"]);
		questInfo.BattleNum = Convert.ToInt32(ret_data["battle_num"]);
		// element must arrive as an int[], and the cast fails on any other type.
		questInfo.Element = (int[])ret_data["element"];
		// The element, gil and drop bonus rates are read as decimals, so a value such as 1.5 stays
		// exact.
		questInfo.UpElement = Convert.ToDecimal(ret_data["element_up"]);
		questInfo.GilMin = Convert.ToInt32(ret_data["gil_min"]);
		questInfo.GilMax = Convert.ToInt32(ret_data["gil_max"]);
		questInfo.UpGil = Convert.ToDecimal(ret_data["gil_up"]);
		questInfo.QuestOP = Convert.ToString(ret_data["text_op"]);
		questInfo.QuestED = Convert.ToString(ret_data["text_ed"]);
		questInfo.UpDrop = Convert.ToDecimal(ret_data["drop_up"]);
		// MitStamina is true whenever the rate differs from exactly 1, so 0.5 and 2 both set it
		// and 1 clears it.
		if(Convert.ToDecimal(ret_data["stamina_rate"]) != 1.0M)
		{
			questInfo.MitStamina = true;
		}
		else
		{
			questInfo.MitStamina = false;
		}
		questInfo.ClearNum = Convert.ToInt32(ret_data["clear_num"]);
		
		//報酬入力
		questInfo.QuestReward = new List<Menu_QuestScript.QuestRewardInfo>();
		// A reward list that is not a dictionary array ends parsing quietly, and entries added
		// before a failing entry remain.
		try
		{
			Dictionary<string, object>[] rewards = (Dictionary<string, object>[])ret_data["clear_reward"];
			foreach(Dictionary<string, object> reward in rewards)
			{
				Menu_QuestScript.QuestRewardInfo rewardInfo = new Menu_QuestScript.QuestRewardInfo();
				
				//データ取り出し
				rewardInfo.Type = (Define.eItemType)Convert.ToInt32(reward["type"]);
				rewardInfo.Id = Convert.ToInt32(reward["id"]);
				rewardInfo.Num = Convert.ToInt32(reward["num"]);
				// Any nonzero first or getted value counts as true.
				if(Convert.ToInt32(reward["first"]) == 0)
				{
					rewardInfo.IsFirstClearReward = false;
				}
				else
				{
					rewardInfo.IsFirstClearReward = true;
				}
				rewardInfo.Limit = Convert.ToInt32(reward["limit"]);
				
				//入手済みか
				if(Convert.ToInt32(reward["getted"]) == 0)
				{
					rewardInfo.IsAlreadyGetted = false;
				}
				else
				{
					rewardInfo.IsAlreadyGetted = true;
				}
				
				if(reward.ContainsKey("info") == true)
				{
					rewardInfo.Info = Convert.ToString(reward["info"]);
				}

				if(reward.ContainsKey("getnum") == true)
				{
					rewardInfo.GetNum = Convert.ToInt32(reward["getnum"]);
				}
				
				// Clear rewards carry no rarity; only the drops below get one.
				rewardInfo.Rare = 0;
				//リストにセット
				questInfo.QuestReward.Add(rewardInfo);
			}
		}
		catch(InvalidCastException) {}
		
		//ドロップ報酬入力
		questInfo.QuestDrop = new List<Menu_QuestScript.QuestRewardInfo>();
		try
		{
			Dictionary<string, object>[] rewards = (Dictionary<string, object>[])ret_data["drop_item"];
			foreach(Dictionary<string, object> reward in rewards)
			{
				Menu_QuestScript.QuestRewardInfo rewardInfo = new Menu_QuestScript.QuestRewardInfo();
				
				//データ取り出し
				rewardInfo.Type = (Define.eItemType)Convert.ToInt32(reward["type"]);
				rewardInfo.Id = Convert.ToInt32(reward["id"]);
				
				//入手済みか
				if(Convert.ToInt32(reward["getted"]) == 0)
				{
					rewardInfo.IsAlreadyGetted = false;
				}
				else
				{
					rewardInfo.IsAlreadyGetted = true;
				}
				
				//レアリティ取り出し
				if(rewardInfo.Type == Define.eItemType.plate)
				{
					m_unit_character cMaster = MasterData.UnitCharacterData[rewardInfo.Id];
					rewardInfo.Rare = cMaster.Rare;
				}
				else if(rewardInfo.Type == Define.eItemType.weapon)
				{
					m_unit_weapon wMaster = MasterData.UnitWeaponData[rewardInfo.Id];
					rewardInfo.Rare = wMaster.Rare;
				}
				else if(rewardInfo.Type == Define.eItemType.ability)
				{
					m_unit_ability aMaster = MasterData.UnitAbilityData[rewardInfo.Id];
					rewardInfo.Rare = aMaster.Rare;
				}
				else if(rewardInfo.Type == Define.eItemType.material)
				{
					m_unit_material mMaster = MasterData.UnitMaterialData[rewardInfo.Id];
					rewardInfo.Rare = mMaster.Rare;
				}
				else
				{
					rewardInfo.Rare = 0;
				}
				//リストにセット
				questInfo.QuestDrop.Add(rewardInfo);
			}
		}
		catch(InvalidCastException) {}
		
		questScriptObject.InfoData = questInfo;
		
		// bg_no is required only when setBG is set. A negative value is clamped to 0, so -3
		// becomes 0.
		if(setBG)
		{
			questScriptObject.BgNumber = Convert.ToInt32(ret_data["bg_no"]);
			if(questScriptObject.BgNumber < 0)
			{
				questScriptObject.BgNumber = 0;
			}
		}

		//ミッション初期化
		{
			// Missions whose id is in mission_clear_list are marked cleared, and without the key
			// none are.
			List<string> clearIDList = new List<string>();

			if(ret_data.ContainsKey("mission_clear_list"))
			{
				string[] cl = (string[])ret_data["mission_clear_list"];
				foreach(string id in cl)
				{
					clearIDList.Add(id);
				}
			}

			questInfo.QuestMission = new List<Menu_QuestScript.QuestMissionData>();
			if( ret_data.ContainsKey( "mission_list" ) )
			{
				Dictionary<string, object>[] missions = (Dictionary<string, object>[])ret_data["mission_list"];
				
				foreach(Dictionary<string, object> mission in missions)
				{
					//ミッションデータ取り出し
					Menu_QuestScript.QuestMissionData data = new Menu_QuestScript.QuestMissionData();
					data.Id = Convert.ToString(mission["id"]);
					data.Title = Convert.ToString(mission["title"]);
					// Only the value 1 marks a mission daily.
					data.isDaily = (Convert.ToInt32(mission["daily"]) == 1);
					data.RewardType = (Define.eItemType)Convert.ToInt32(mission["reward_kind"]);
					data.RewardID = Convert.ToInt32(mission["reward_id"]);
					data.RewardAmount = Convert.ToInt32(mission["reward_amount"]);
					data.isCleared = clearIDList.Contains(data.Id);
					data.MissionIndex = Convert.ToInt32(mission["index"]);
					data.TargetClearNum = Convert.ToInt32(mission["target_clear_num"]);
					data.ClearNum = Convert.ToInt32(mission["clear_num"]);

					questInfo.QuestMission.Add(data);
				}
			}
		}

		{
			// The menu's existing bonus list is reused and emptied, so bonuses from a previously
			// shown quest do not carry over. A missing clear_bonus leaves the list empty.
			if(questScriptObject.QuestClearBonusData == null)
			{
				questScriptObject.QuestClearBonusData = new List<Menu_QuestScript.QuestClearBonus>();
			}
			questScriptObject.QuestClearBonusData.Clear();
			
			if(ret_data.ContainsKey("clear_bonus"))
			{
				Dictionary<string, object>[] bonuses = (Dictionary<string, object>[])ret_data["clear_bonus"];
				
				foreach(Dictionary<string, object> bonus in bonuses)
				{
					Menu_QuestScript.QuestClearBonus data = new Menu_QuestScript.QuestClearBonus();
					data.Type = (Define.eItemType)Convert.ToInt32(bonus["kind"]);
					data.Id = Convert.ToInt32(bonus["iid"]);
					// Numerator and denominator are kept as two integers without dividing them.
					data.Numerator = Convert.ToInt32(bonus["numerator"]);
					data.Denominator = Convert.ToInt32(bonus["denominator"]);
					questScriptObject.QuestClearBonusData.Add(data);
				}
			}
		}

		// Closes the input mask, the menu window and the utility window, then switches the body
		// menu. cleanup repeats the mask and window hiding before destroying the object.
		MainMenuScript.closeMenuInputMask();
		MainMenuScript.closeMenuWindow();
		Utility.HideUtilityWindow();
		MainMenuScript.changeBodyMenu("Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "dispQuestInfomation", setBG);
		cleanup();
	}
	
	
	private void getFailure(Dictionary<string, object> ret_data)
	{
		// The indicator and mask are removed, and the window's "retry", which matches the private
		// method below, resends with the stored arguments.
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
		                          MenuCommon.WindowTextDataDict[65],
		                          new Vector2(0.0f, 0.0f),
		                          gameObject,
		                          "retry",
		                          "リトライ",
		                          null,
		                          null,
		                          "いいえ");
	}
	
	
	/// <summary>
	/// Reached only after success, so the object survives failures until a retry succeeds.
	/// </summary>
	private void cleanup()
	{
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Utility.HideUtilityWindow();
		Destroy (gameObject);
	}
	
	private void retry()
	{
		Utility.HideUtilityWindow();
		startGet(questScriptObject, isSpecial, groupID, questLv, setBG);
	}

}
