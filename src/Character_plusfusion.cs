/*
 * Sends a plus-up fusion request for one target unit and a list of material units, then mirrors
 * the accepted result in the local owned-unit table. startFusion stores the ids and builds the
 * post data once, so retry can call send again without rebuilding it. Each send attaches a new
 * API_Access component, and both reply handlers destroy it first. A reply carrying errorCode shows
 * a message whose OK calls returnTop. A transport failure offers retry. On success the materials'
 * plus values are added to the target, the materials are removed, and control goes back to the
 * party menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// プラスアップ:素材のメモリアのプラス値を対象に加える
/// </summary>
public class Character_plusfusion : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private string targetId;
	private List<string> materialIds;
	private Menu_PartyScript partyScript;

	public void startFusion(string target_id, List<string> material_ids, Menu_PartyScript party_script)
	{
		targetId = target_id;
		materialIds = material_ids;
		partyScript = party_script;
		postData = new Dictionary<string, object>();
		postData.Add("character_id", target_id);
		// Material ids are sent as one comma-separated string, e.g. ["a","b"] becomes "a,b"; an
		// empty list sends an empty string.
		postData.Add("material_id", string.Join(",", material_ids.ToArray()));
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		// A new accessor per attempt; the previous one was destroyed in whichever handler ran, so
		// retries do not stack components.
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Character_plusfusion, postData, setSccess, setFailure);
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
		foreach (string id in materialIds)
		{
			// Each material's values are read before that material is removed in the same pass.
			// Example: target PlusHp 3 with materials of 2 and 5 ends at 10.
			m_unit_character mat = MenuCommon.UserUnit.PossData[id].getUnitData();
			target.PlusHp += mat.PlusHp;
			target.PlusStr += mat.PlusStr;
			target.PlusAgi += mat.PlusAgi;
			target.PlusInt += mat.PlusInt;
			target.PlusLuk += mat.PlusLuk;
			MenuCommon.UserUnit.PossData.Remove(id);
		}
		// Publishes the updated unit for the party menu, and flags a count refresh because units
		// were removed.
		Menu_PartyScript.FusionTarget = target;
		MainMenuScript.MenuUINumUpdate = true;
		cleanup();
		// Runs after cleanup because Unity defers Destroy until the end of the frame, so this call
		// still executes.
		partyScript.finishPlusFusionServer();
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
