/*
 * Raises a memoria's over fusion stage by using a matching memoria and items as materials.
 * startFusion posts the target, the materials, the stage number from
 * Menu_PartyScript.OverFusionExecNum, and the gil left after calcGil. On success, the target's
 * stats before the change are recorded for the result screen, the stage is raised up to its limit,
 * the materials are removed, gil is updated, and the given party script is notified. A rejection
 * returns to the party top, and a failure offers a retry with the same data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// オーバーフュージョン(限界突破):同じメモリアを素材にして突破段階を上げる
/// </summary>
public class Character_overfusion : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private string targetId;
	private string materialId;
	private List<string> materialItemIds;
	/// <summary>
	/// Passed in by the caller and used only to report success; the rejection path uses the static
	/// failureFusionServer instead.
	/// </summary>
	private Menu_PartyScript partyScript;

	public void startFusion(string target_id, string material_id, List<string> material_item_ids, Menu_PartyScript party_script)
	{
		targetId = target_id;
		materialId = material_id;
		materialItemIds = material_item_ids;
		partyScript = party_script;
		postData = new Dictionary<string, object>();
		postData.Add("character_id", target_id);
		postData.Add("material_id", material_id);
		postData.Add("material_item_id", string.Join(",", material_item_ids.ToArray()));
		postData.Add("over_fusion_num", Menu_PartyScript.OverFusionExecNum);
		postData.Add("gil", MenuCommon.UserPoint.Gil - calcGil(material_id));
		send();
	}

	/// <summary>
	/// 必要なギル(素材の突破数加算があるときはいらない)
	/// </summary>
	public static int calcGil(string material_id)
	{
		// A material whose unit data has a positive PlusOverFusion costs nothing.
		if (MenuCommon.UserUnit.PossData[material_id].getUnitData().PlusOverFusion > 0)
		{
			return 0;
		}
		// OverFusionExecNum is treated as 1-based, so stage 1 reads entry 0 of the master table.
		return MasterData.UnitOverFusionData[Menu_PartyScript.OverFusionExecNum - 1].Gil;
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Character_overfusion, postData, setSccess, setFailure);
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
		// 結果画面の「前」
		FAResult_Script.ResultBeforeLv = target.OverFusionNum;
		// Recorded before OverFusionNum changes, so the result screen can compare before and
		// after; Def and Mdef are read as plain fields rather than through getStatus.
		FAResult_Script.ResultBeforeHP = target.getStatus(u_character.Status.HP, u_character.GetArea.ALL);
		FAResult_Script.ResultBeforeStr = target.getStatus(u_character.Status.STR, u_character.GetArea.ALL);
		FAResult_Script.ResultBeforeInt = target.getStatus(u_character.Status.INT, u_character.GetArea.ALL);
		FAResult_Script.ResultBeforeAgi = target.getStatus(u_character.Status.AGI, u_character.GetArea.ALL);
		FAResult_Script.ResultBeforeLuk = target.getStatus(u_character.Status.LUK, u_character.GetArea.ALL);
		FAResult_Script.ResultBeforeDef = target.Def;
		FAResult_Script.ResultBeforeMdef = target.Mdef;
		// Example: with ExecNum 3 and OverFusionLimit 2, the stage is set to 2.
		target.OverFusionNum = Mathf.Min(Menu_PartyScript.OverFusionExecNum, target.OverFusionLimit);
		MenuCommon.UserPoint.Gil = Convert.ToInt32(postData["gil"]);
		MenuCommon.UserUnit.PossData.Remove(materialId);
		foreach (string id in materialItemIds) MenuCommon.UserItem.PossData.Remove(id);
		Menu_PartyScript.FusionTarget = target;
		MainMenuScript.MenuUINumUpdate = true;
		cleanup();
		// Called on the stored script after cleanup has queued this object for destruction.
		partyScript.finishOverFusionServer();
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
