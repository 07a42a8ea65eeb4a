/*
 * Sends the leader character, its weapon and four slot items to the server. On success it writes
 * them into local state: the user's LeaderID, slot 0 of the party stored under Define.LEADER_PID,
 * and the LeaderItemID list. startSet stores the ids and builds the post data, send shows the
 * indicator and mask and starts API_Access, and the callbacks finish the exchange. Failure shows a
 * window whose retry resends the same post data; cleanup hides the indicator and mask and destroys
 * the GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// リーダーメモリア(リーダー用の編成)とその装備を設定する
/// </summary>
public class Party_setleader : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private string characterId;
	private string weaponId;
	private List<string> slotItemIds;

	public void startSet(string chara_id, string weapon_id, string slot1_id, string slot2_id, string slot3_id, string slot4_id)
	{
		characterId = chara_id;
		weaponId = weapon_id;
		// Order matters: index i is posted as slot(i+1)_id and stored in leader.equip[0][i+1].
		slotItemIds = new List<string> { slot1_id, slot2_id, slot3_id, slot4_id };
		postData = new Dictionary<string, object>();
		postData.Add("character_id", chara_id);
		postData.Add("weapon_id", weapon_id);
		for (int i = 0; i < 4; i++)
		{
			// Keys are 1-based: i = 0 gives slot1_id and i = 3 gives slot4_id.
			postData.Add("slot" + (i + 1) + "_id", slotItemIds[i]);
		}
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Party_setleader, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		// An error reply shows the error window and leaves every local value unchanged.
		if (ret_data.ContainsKey("errorCode"))
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero);
			cleanup();
			return;
		}
		MenuCommon.UserUnit.LeaderID = characterId;
		// リーダー用の編成にも同じ内容を置く
		u_user_party leader = MenuCommon.UserUnit.getParty(Define.LEADER_PID);
		leader.chara[0] = characterId;
		// The leader is always written into slot 0, so the leader index points there.
		leader.LeaderIndex = 0;
		// Position 0 of the equip list holds the weapon, so slot items are shifted by one:
		// slotItemIds[2] lands in equip[0][3]. The list must have at least five entries.
		leader.equip[0][0] = weaponId;
		for (int i = 0; i < 4; i++)
		{
			leader.equip[0][i + 1] = slotItemIds[i];
		}
		// Rebuilt from scratch. The weapon id comes first even when empty, then only the non-empty
		// slot ids, so with two filled slots the list holds three ids.
		MenuCommon.UserItem.LeaderItemID = new List<string>();
		MenuCommon.UserItem.LeaderItemID.Add(weaponId);
		foreach (string id in slotItemIds)
		{
			if (!string.IsNullOrEmpty(id)) MenuCommon.UserItem.LeaderItemID.Add(id);
		}
		// The leader selection flag is cleared before returning to the previous screen.
		Menu_PartyScript.IsLeaderSelect = false;
		cleanup();
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButtonNoSE();
	}

	private void setFailure(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
	}

	private void retry()
	{
		Utility.HideUtilityWindow();
		send();
	}

	private void cleanup()
	{
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
