/*
 * Requests details for the gil quest group identified by gid and turns each entry of the reply's
 * "info" array into a QuestInfomaton with its clear rewards, drops, missions and clear bonuses.
 * Two parallel lists are built in reply order, one of quest infos and one of bonus lists, and both
 * are passed with the gid to the main menu's GilQuestInfomationManager.Initialize. The gid is kept
 * in checkGid so that retry from the failure window can repeat the request. The object destroys
 * itself only after success.
 */
using UnityEngine;


using System;
using System.Collections.Generic;

public class Quest_getgilquestinfo : API_ActionBase
{
	private API_Access apiAccessor = null;
	private Dictionary<string, object> postData = null;
	/// <summary>
	/// The requested gid, which retry reuses and Initialize receives.
	/// </summary>
	private int checkGid;
	
	public Quest_getgilquestinfo()
	{
	}
	
	public void startGet(int gid)
	{
		checkGid = gid;
		startIndicator();
		
		MainMenuScript.dispMenuInputMask();

		postData = new Dictionary<string, object>();
		postData.Add("gid", checkGid);

		apiAccessor = gameObject.AddComponent<API_Access>();
		//クエストのイベント情報を取得
		apiAccessor.StartAccess(DefineURL.GIL_QUEST_INFO, postData, new DelegateSuccess(getSccess), new DelegateFailure(getFailure), false);
	}
	
	
	private void getSccess(Dictionary<string, object> ret_data)
	{
		// The reply must carry "info" as an array of dictionaries, and each element yields one
		// quest.
		Dictionary<string, object>[] infos = (Dictionary<string, object>[])ret_data["info"];
		
		List<Menu_QuestScript.QuestInfomaton> gilQuestInfoList = new List<Menu_QuestScript.QuestInfomaton>();
		List<List<Menu_QuestScript.QuestClearBonus>> gilClearBonusList = new List<List<Menu_QuestScript.QuestClearBonus>>();
		
		foreach(Dictionary<string, object> info in infos)
		{
			Menu_QuestScript.QuestInfomaton questInfo = new Menu_QuestScript.QuestInfomaton();

			// Only the presence of "is_new" matters; its value is never read.
			if(info.ContainsKey("is_new") == true)
			{
				questInfo.IsNew = true;
			}
			else
			{
				questInfo.IsNew = false;
			}
			
			questInfo.QuestName = Convert.ToString(info["quest_name"]);
			questInfo.Difficult = Convert.ToInt32(info["difficult"]);
			questInfo.Stamina = Convert.ToInt32(info["stamina"]);
			questInfo.BattleNum = Convert.ToInt32(info["battle_num"]);
			questInfo.Element = (int[])info["element"];
			questInfo.GilMin = Convert.ToInt32(info["gil_min"]);
			questInfo.GilMax = Convert.ToInt32(info["gil_max"]);
			questInfo.QuestOP = Convert.ToString(info["text_op"]);
			questInfo.QuestED = Convert.ToString(info["text_ed"]);
			questInfo.ClearNum = Convert.ToInt32(info["clear_num"]);
			
			//報酬入力
			questInfo.QuestReward = new List<Menu_QuestScript.QuestRewardInfo>();
			// Only a cast failure is caught here. If clear_reward is not a dictionary array, the
			// reward list stays empty, and rewards added before a failing entry are kept.
			try
			{
				Dictionary<string, object>[] rewards = (Dictionary<string, object>[])info["clear_reward"];
				foreach(Dictionary<string, object> reward in rewards)
				{
					Menu_QuestScript.QuestRewardInfo rewardInfo = new Menu_QuestScript.QuestRewardInfo();
					
					//データ取り出し
					rewardInfo.Type = (Define.eItemType)Convert.ToInt32(reward["type"]);
					rewardInfo.Id = Convert.ToInt32(reward["id"]);
					rewardInfo.Num = Convert.ToInt32(reward["num"]);
					// Any nonzero value counts as true, so 2 marks a first-clear reward just as 1
					// does.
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

					// Clear rewards carry no rarity; only drops look it up below.
					rewardInfo.Rare = 0;

					if(reward.ContainsKey("info") == true)
					{
						rewardInfo.Info = Convert.ToString(reward["info"]);
					}

					if(reward.ContainsKey("getnum") == true)
					{
						rewardInfo.GetNum = Convert.ToInt32(reward["getnum"]);
					}

					//リストにセット
					questInfo.QuestReward.Add(rewardInfo);
				}
			}
			catch(InvalidCastException) {}
			
			//ドロップ報酬入力
			questInfo.QuestDrop = new List<Menu_QuestScript.QuestRewardInfo>();
			try
			{
				// Drops follow the same pattern as clear rewards but have no count, limit or extra
				// info.
				Dictionary<string, object>[] rewards = (Dictionary<string, object>[])info["drop_item"];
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

			gilQuestInfoList.Add(questInfo);

			//ミッション初期化
			{
				// Holds the IDs of missions already cleared, and each mission below is marked
				// cleared when its id appears here. Without the key, no mission is cleared.
				List<string> clearIDList = new List<string>();
				
				if(info.ContainsKey("mission_clear_list"))
				{
					string[] cl = (string[])info["mission_clear_list"];
					foreach(string id in cl)
					{
						clearIDList.Add(id);
					}
				}
				
				questInfo.QuestMission = new List<Menu_QuestScript.QuestMissionData>();
				if( info.ContainsKey( "mission_list" ) )
				{
					Dictionary<string, object>[] missions = (Dictionary<string, object>[])info["mission_list"];
					
					foreach(Dictionary<string, object> mission in missions)
					{
						//ミッションデータ取り出し
						Menu_QuestScript.QuestMissionData data = new Menu_QuestScript.QuestMissionData();
						data.Id = Convert.ToString(mission["id"]);
						data.Title = Convert.ToString(mission["title"]);
						// Only the value 1 makes a mission daily.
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
				// A list is added for every quest even when "clear_bonus" is absent, so index i of
				// gilClearBonusList matches index i of gilQuestInfoList.
				List<Menu_QuestScript.QuestClearBonus> clearBonusList = new List<Menu_QuestScript.QuestClearBonus>();
				if( info.ContainsKey( "clear_bonus" ) )
				{
					Dictionary<string, object>[] bonuses = (Dictionary<string, object>[])info["clear_bonus"];
					
					foreach(Dictionary<string, object> bonus in bonuses)
					{
						Menu_QuestScript.QuestClearBonus data2 = new Menu_QuestScript.QuestClearBonus();
						data2.Type = (Define.eItemType)Convert.ToInt32(bonus["kind"]);
						data2.Id = Convert.ToInt32(bonus["iid"]);
						// The pair is stored as two separate integers, and nothing here divides
						// them.
						data2.Numerator = Convert.ToInt32(bonus["numerator"]);
						data2.Denominator = Convert.ToInt32(bonus["denominator"]);
						clearBonusList.Add(data2);
					}
				}
				gilClearBonusList.Add(clearBonusList);
			}
		}
		
		// Hands over the gid with both lists. cleanup afterwards removes the mask and indicator
		// and then this object.
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript> ().GilQuestInfomationManager.Initialize (checkGid, gilQuestInfoList, gilClearBonusList);
		cleanup ();
	}
	
	
	private void getFailure(Dictionary<string, object> ret_data)
	{
		// The indicator and input mask are removed after the window is shown. The object stays
		// alive so that the window's "retry", which matches the private method below, can call
		// startGet again with checkGid.
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
		                          MenuCommon.WindowTextDataDict[65],
		                          new Vector2(0.0f, 0.0f),
		                          gameObject,
		                          "retry",
		                          "リトライ",
		                          null,
		                          null,
		                          "いいえ");
		
		MainMenuScript.closeMenuInputMask();
		
		endIndicator();
	}
	
	private void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		startGet(checkGid);
	}
	
	private void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		Destroy (gameObject);
	}
}
