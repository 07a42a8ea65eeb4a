/*
 * Fetches the list of yakata entries from the server and rebuilds MasterData.YakataData from it.
 * startGet turns on the indicator and input mask, then posts platform 2, the saved UUID and a
 * device type taken from the OS string. getSccess first builds a temporary id-to-memoria
 * dictionary from "yakata_memoria". It then parses "yakata_data" and links each entry's member ids
 * to that dictionary, so the memoria section has to be read first. Afterwards it calls finishCheck
 * on the Menu_Yakata that was passed in and destroys itself. A failure releases the mask and
 * indicator and offers a retry that repeats startGet with the same menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Yakata_getlist : API_ActionBase
{
	private API_Access apiAccessor   = null;
	private Dictionary<string,  object> postData    = null;

    /// <summary>
    /// Kept so that getSccess can report completion and retry can rerun startGet with the same
    /// menu.
    /// </summary>
    private Menu_Yakata menuYakata;

	//==========================================================================================

    public void startGet(Menu_Yakata argObject)
	{
        // The indicator and input mask stay on until cleanup or getFailure turns them off.
        this.startIndicator();
		
		MainMenuScript.dispMenuInputMask();

        this.menuYakata = argObject;

		postData = new Dictionary<string, object>();
		postData.Add("platform"  , 2);
		postData.Add("UUID"      , MenuCommon.UserSave.Uuid);
        // The device type is the string "1" for iPhone and "2" for Android; any other OS is logged
        // and sent as "1", while platform is sent as the integer 2.
        if (SystemInfo.operatingSystem.Contains("iPhone"))
        {
			postData.Add("deviceType", "1");
        }
        else if (SystemInfo.operatingSystem.Contains("Android"))
        {
			postData.Add("deviceType", "2");
        }
        else
        {
			Utility.Log("[people.create] os not support.");
			postData.Add("deviceType", "1");
        }

		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.YAKATA_GETLIST, postData, new DelegateSuccess(this.getSccess), new DelegateFailure(this.getFailure), false, false);
	}
	
	//==========================================================================================
	
	private void getSccess(Dictionary<string, object> ret_data)
	{
        // メモリア辞書
        Dictionary<int, m_yakata_memoria> yakata_memoria_dict = new Dictionary<int, m_yakata_memoria>();
        if (ret_data.ContainsKey("yakata_memoria"))
        {
            Dictionary<string, object>[] temp_list = (Dictionary<string, object>[])ret_data["yakata_memoria"];
            foreach (Dictionary<string, object> temp in temp_list)
            {
                m_yakata_memoria yaka_mem = new m_yakata_memoria();
                yaka_mem.Id = System.Convert.ToInt32(temp["id"]);
                int memoria_id = System.Convert.ToInt32(temp["memoria_id"]);
                int lv = System.Convert.ToInt32(temp["lv"]);
                // calcMemoriaStatus builds the stats from id and level, and the two skill ids from
                // the response then overwrite SkillID and PremiumSkillID on the returned object.
                yaka_mem.MemoriaData = MenuCommon.calcMemoriaStatus(memoria_id, lv);
                yaka_mem.MemoriaData.SkillID = System.Convert.ToInt32(temp["job_skill"]);
                yaka_mem.MemoriaData.PremiumSkillID = System.Convert.ToInt32(temp["premium_skill"]);

                // 武器
                int weapon_id = System.Convert.ToInt32(temp["weapon"]);
                int weapon_lv = System.Convert.ToInt32(temp["weapon_lv"]);
                // Item kind 0 is looked up for the weapon, which takes equip slot 0; a null result
                // is skipped, so Equip can end up with fewer than five items.
                u_item item = MenuCommon.calcItemStatus(0, weapon_id, weapon_lv);
                if (item != null)
                {
                    item.EquipSlot = 0;
                    yaka_mem.Equip.Add(item);
                }

                // アビリティ
                for (int i = 0; i < 4; i++)
                {
                    // Reads four ability slots, slot0 to slot3, as item kind 2, and gives them
                    // EquipSlot i + 1 so they follow the weapon. For example, "slot2_id" lands in
                    // EquipSlot 3.
                    int ability_id = System.Convert.ToInt32(temp["slot" + i.ToString() + "_id"]);
                    int ability_lv = System.Convert.ToInt32(temp["slot" + i.ToString() + "_lv"]);
                    u_item ability = MenuCommon.calcItemStatus(2, ability_id, ability_lv);
                    if (ability != null)
                    {
                        ability.EquipSlot = (i + 1);
                        yaka_mem.Equip.Add(ability);
                    }
                }

                // Keyed by the yakata memoria id that the member fields below refer to; a repeated
                // id throws at Add.
                yakata_memoria_dict.Add(yaka_mem.Id, yaka_mem);
            }
        }

        // 館データ
        if (MasterData.YakataData == null)
        {
            MasterData.YakataData = new Dictionary<int, m_yakata>();
        }

        // Cleared even when "yakata_data" is absent, which leaves the master list empty.
        MasterData.YakataData.Clear();
        if (ret_data.ContainsKey("yakata_data"))
        {
            Dictionary<string, object>[] temp_list = (Dictionary<string, object>[])ret_data["yakata_data"];
            foreach (Dictionary<string, object> temp in temp_list)
            {
                m_yakata yaka = new m_yakata();
                yaka.Id = System.Convert.ToInt32(temp["id"]);
                yaka.SortId = System.Convert.ToInt32(temp["sort_id"]);
                yaka.Title = System.Convert.ToString(temp["title"]);
                yaka.Info = System.Convert.ToString(temp["info"]);
                yaka.InfoPicId = System.Convert.ToInt32(temp["pic_id"]);
                yaka.Difficulty = System.Convert.ToInt32(temp["difficulty"]);
                yaka.PicDifficulty = System.Convert.ToInt32(temp["pic_diff"]);
                yaka.MissionAdventType = System.Convert.ToInt32(temp["mission_advent_type"]);
                yaka.MissionAdventParam1 = System.Convert.ToInt32(temp["mission_advent_param1"]);
                yaka.MissionAdventParam2 = System.Convert.ToInt32(temp["mission_advent_param2"]);
                yaka.MissionAchieveType = System.Convert.ToInt32(temp["mission_achieve_type"]);
                yaka.MissionAchieveParam1 = System.Convert.ToInt32(temp["mission_achieve_param1"]);
                yaka.MissionAchieveParam2 = System.Convert.ToInt32(temp["mission_achieve_param2"]);
                yaka.Script = System.Convert.ToString(temp["script"]);
                yaka.Bgm = System.Convert.ToInt32(temp["bgm"]);

                // メモリア
                for (int i = 0; i < 5; i++)
                {
                    // Member keys are one-based, member1 to member5, and fill Memoria[0..4], so
                    // "member3" goes into Memoria[2]. An id missing from the dictionary leaves
                    // that slot as the m_yakata constructor set it.
                    int member_id = System.Convert.ToInt32(temp["member" + (i + 1).ToString()]);
                    if (yakata_memoria_dict.ContainsKey(member_id))
                    {
                        yaka.Memoria[i] = yakata_memoria_dict[member_id];    
                    }
                }

                // 報酬
                yaka.RewardName = System.Convert.ToString(temp["reward_name"]);
                yaka.RewardGil = System.Convert.ToInt32(temp["reward_gil"]);
                yaka.RewardGem = System.Convert.ToInt32(temp["reward_gem"]);
                for (int i = 0; i < 6; i++)
                {
                    // reward_type1 to reward_type6 and reward_id1 to reward_id6 fill indexes 0 to
                    // 5, so RewardType[k] and RewardId[k] describe the same reward.
                    yaka.RewardType[i] = System.Convert.ToInt32(temp["reward_type" + (i + 1).ToString()]);
                    yaka.RewardId[i] = System.Convert.ToInt32(temp["reward_id" + (i + 1).ToString()]);
                }
                // 報酬属性
                for (int i = 0; i < 6; i++)
                {
                    // Element rewards use the keys ele1 to ele6 for indexes 0 to 5.
                    yaka.RewardElement[i] = System.Convert.ToInt32(temp["ele" + (i + 1).ToString()]);
                }

                // ステータス
                yaka.Stat = (m_yakata.Status)System.Convert.ToInt32(temp["state"]);

                // 手記NEW
                yaka.IsNew = System.Convert.ToInt32(temp["new"]) == 1;

                // Keyed by yakata id; a duplicate id throws at Add and leaves the list partly
                // filled.
                MasterData.YakataData.Add(yaka.Id, yaka);
            }
        }

        if (ret_data.ContainsKey("evolve"))
        {
            // The static flag becomes true only when "evolve" is 1; when the key is absent, the
            // previous value is kept.
            Menu_YakataQuest.IsYakataBouken = System.Convert.ToInt32(ret_data["evolve"]) == 1;
        }

        // The menu is told before cleanup, so it reads the rebuilt YakataData while the mask and
        // indicator are still up.
        this.menuYakata.finishCheck();

		cleanup();

	}
	
	//----------------------------------
	
	private void getFailure(Dictionary<string, object> ret_data)
	{
		// The object stays alive after a failure so that the "retry" button can call retry; the
		// mask and indicator are released so the window can be used.
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, 
		                          MenuCommon.WindowTextDataDict[65],
		                          new Vector2(0f, 0f),
		                          gameObject, "retry", "リトライ", null, null, "いいえ");
		
		MainMenuScript.closeMenuInputMask();
        this.endIndicator();
	}
	
	// リトライ確定
	void retry()
	{
		// Plays the confirm sound, hides the error window and sends the whole request again.
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
        this.startGet(this.menuYakata);
	}
	
	//----------------------------------
	
	private void cleanup()
	{
        // Also hides the utility window, in case a retry window was still open when a later
        // request succeeded.
        this.endIndicator();
		Utility.HideUtilityWindow();
        MainMenuScript.closeMenuInputMask();
		GameObject.Destroy(gameObject);
	}

}
