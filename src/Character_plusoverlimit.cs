/*
 * Sends a request to raise the plus-up limit stage of one target unit using a single material
 * unit. The flow matches the other fusion actions. startFusion builds the post data once, and send
 * can be repeated through retry. A reply with errorCode leads to returnTop. A failure offers
 * retry. On success the local table is updated before the party menu is told.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// プラスアップの上限解放:素材のメモリアを使って解放段階を上げる
/// </summary>
public class Character_plusoverlimit : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private string targetId;
	private string materialId;
	private Menu_PartyScript partyScript;

	public void startFusion(string target_id, string material_id, Menu_PartyScript party_script)
	{
		targetId = target_id;
		materialId = material_id;
		partyScript = party_script;
		postData = new Dictionary<string, object>();
		postData.Add("character_id", target_id);
		// The single material id is sent as-is, not joined.
		postData.Add("material_id", material_id);
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Character_plusoverlimit, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		if (ret_data.ContainsKey("errorCode"))
		{
			// 断られた:メッセージのOKでパーティーのトップに戻る
			endIndicator();
			MainMenuScript.closeMenuInputMask();
			MainMenuScript.closeMenuWindow();
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero, gameObject, "returnTop");
			return;
		}
		u_character target = MenuCommon.UserUnit.PossData[targetId];
		// Each accepted request raises the stage by exactly one, whatever else the reply holds.
		target.PlusOverLimit += 1;
		// The consumed material leaves the local owned-unit table so menus stop listing it.
		MenuCommon.UserUnit.PossData.Remove(materialId);
		Menu_PartyScript.FusionTarget = target;
		MainMenuScript.MenuUINumUpdate = true;
		cleanup();
		// Called after cleanup; the deferred Destroy lets the party menu callback run this frame.
		partyScript.finishPlusFusionOverLimitServer();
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

	private void returnTop()
	{
		Menu_PartyScript.failureFusionServer();
		Destroy(gameObject);
	}

	private void cleanup()
	{
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
