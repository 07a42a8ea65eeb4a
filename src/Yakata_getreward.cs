/*
 * Claims the reward of one yakata entry by id and applies what the server returns to the local
 * player state. startGet turns on the indicator and mask and posts the yakata id, platform, UUID
 * and device type. getSccess writes any updated point totals, adds the granted memoria and items,
 * and copies any new quest inventory limits and intervals. It then raises
 * MainMenuScript.MenuUINumUpdate, calls finishGetReward on the Menu_YakataQuest that was passed in
 * and destroys itself. A failure shows a retry window, and retry repeats the claim with the same
 * id and menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class Yakata_getreward : API_ActionBase
{
	private API_Access apiAccessor   = null;
	private Dictionary<string,  object> postData    = null;
    private Menu_YakataQuest menuYakataQuest;

    /// <summary>
    /// Stored so that retry can send the claim for the same entry again.
    /// </summary>
    private int yakataId = 0;

    //==========================================================================================

    public void startGet(int yakata_id, Menu_YakataQuest argObject)
    {
        this.startIndicator();

        MainMenuScript.dispMenuInputMask();

        this.menuYakataQuest = argObject;

        this.yakataId = yakata_id;

        apiAccessor = gameObject.AddComponent<API_Access>();
        postData = new Dictionary<string, object>();
        postData.Add("yakata_id", this.yakataId);
        postData.Add("platform", 2);
        postData.Add("UUID", MenuCommon.UserSave.Uuid);
        // Device type: "1" for iPhone, "2" for Android, and "1" for any other OS after a log line.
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

        apiAccessor.StartAccess(DefineURL.YAKATA_GETREWARD, postData, new DelegateSuccess(this.getSccess), new DelegateFailure(this.getFailure), false, false);
    }
	
	//==========================================================================================

    private void getSccess(Dictionary<string, object> ret_data)
	{
        if (ret_data.ContainsKey("upd_gil"))
        {
            // The "upd_" values are assigned, not added, so the server's figure becomes the new
            // total.
            MenuCommon.UserPoint.Gil = System.Convert.ToInt32(ret_data["upd_gil"]);
        }
        if (ret_data.ContainsKey("upd_gem"))
        {
            MenuCommon.UserPoint.Gem = System.Convert.ToInt32(ret_data["upd_gem"]);
        }
        if (ret_data.ContainsKey("upd_ele"))
        {
            // Cast to int[] and read at indexes 0 to 5; an array with fewer than six values
            // throws.
            int[] ret_point = (int[])ret_data["upd_ele"];
            for (int i = 0; i < 6; i++)
            {
                MenuCommon.UserPoint.Element[i] = ret_point[i];
            }
        }
        if (ret_data.ContainsKey("upd_ep"))
        {
            MenuCommon.UserPoint.FriendPoint = System.Convert.ToInt32(ret_data["upd_ep"]);
        }
        if (ret_data.ContainsKey("upd_nut"))
        {
            MenuCommon.UserPoint.MogNut = System.Convert.ToInt32(ret_data["upd_nut"]);
        }

        if (ret_data.ContainsKey("add_memoria"))
        {
            Dictionary<string, object>[] get_character = (Dictionary<string, object>[])ret_data["add_memoria"];
            foreach (Dictionary<string, object> get_json in get_character)
            {
                // Each granted memoria's JSON is passed unchanged to getCharacterForLocal.
                MenuCommon.getCharacterForLocal(get_json);
            }
        }

        if (ret_data.ContainsKey("add_item"))
        {
            Dictionary<string, object>[] get_item = (Dictionary<string, object>[])ret_data["add_item"];
            foreach (Dictionary<string, object> get_json in get_item)
            {
                int item_id = System.Convert.ToInt32(get_json["iid"]);
                int item_type_id = System.Convert.ToInt32(get_json["kind"]);
                // 武器：0
                // バリアブル：1
                // アビリティ：2
                // マテリアル：3
                Define.eItemType item_type = Define.eItemType.none;
                // Kind 0 maps to weapon, 2 to ability and 3 to material. Kind 1 (listed as
                // variable above) and any other number leave the type as none, which is still
                // passed on.
                switch (item_type_id)
                {
                    case 0:
                        item_type = Define.eItemType.weapon;
                        break;
                    case 2:
                        item_type = Define.eItemType.ability;
                        break;
                    case 3:
                        item_type = Define.eItemType.material;
                        break;
                }

                // Each entry adds exactly one item, tagged with the server-side id string from
                // "id".
                ItemCommon.AddItemDefault(item_type, item_id, 1, System.Convert.ToString(get_json["id"]));
            }
        }

		if(ret_data.ContainsKey("max_chara_quest"))
		{
			MenuCommon.UserUnit.InventoryNum_Quest = System.Convert.ToInt32(ret_data["max_chara_quest"]);
		}
		
		if(ret_data.ContainsKey("max_item_quest"))
		{
			MenuCommon.UserItem.InventoryNum_Quest = System.Convert.ToInt32(ret_data["max_item_quest"]);
		}

		if(ret_data.ContainsKey("stamina_interval"))
		{
			MenuCommon.UserCore.StaminaInterval = System.Convert.ToInt32(ret_data["stamina_interval"]);
		}
		
		if(ret_data.ContainsKey("harvest_interval"))
		{
			MenuCommon.UserCore.HarvestInterval = System.Convert.ToInt32(ret_data["harvest_interval"]);
		}

        // Set only after every point and inventory field above has been written.
        MainMenuScript.MenuUINumUpdate = true;

        // The menu is told before cleanup, while the mask and indicator are still shown.
        this.menuYakataQuest.finishGetReward();

		cleanup();
	}
	
	//----------------------------------
	
	private void getFailure(Dictionary<string, object> ret_data)
	{
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, 
		                          MenuCommon.WindowTextDataDict[65],
		                          new Vector2(0f, 0f),
		                          gameObject, "retry", "リトライ", null, null, "いいえ");
		
		// The object is kept alive after a failure so the window's "retry" message can reach
		// retry.
		MainMenuScript.closeMenuInputMask();
		
        this.endIndicator();
	}
	
	// リトライ確定
	void retry()
	{
		// Plays the confirm sound, closes the window and resends the claim for the same yakataId.
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
        this.startGet(this.yakataId, this.menuYakataQuest);
	}
	
	//----------------------------------
	
	private void cleanup()
	{
        this.endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		GameObject.Destroy(gameObject);
    }
}
