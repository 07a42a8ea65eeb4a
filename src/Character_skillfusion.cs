/*
 * Sends a skill fusion that passes a job skill from a material unit to a target, optionally using
 * a prism item. The skill id comes from the static Menu_PartyScript.FusionSkillID. It is read when
 * the post is built and again on success, so that value must not change while the request is
 * pending. Replies follow the shared pattern: errorCode leads to returnTop, failure leads to
 * retry. Success applies the server's outcome, consumes the materials, and reports success or
 * failure to the party menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// スキルフュージョン:素材のメモリアのジョブスキルを対象に継がせる(スキルプリズムで必ず成功)
/// </summary>
public class Character_skillfusion : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private string targetId;
	private string materialId;
	private string prismId;
	private Menu_PartyScript partyScript;

	public void startFusion(string target_id, string material_id, string prism_id, Menu_PartyScript party_script)
	{
		targetId = target_id;
		materialId = material_id;
		prismId = prism_id;
		partyScript = party_script;
		postData = new Dictionary<string, object>();
		postData.Add("character_id", target_id);
		postData.Add("material_id", material_id);
		// A null prism id is sent as an empty string.
		postData.Add("prism_id", prism_id ?? string.Empty);
		postData.Add("skill_id", Menu_PartyScript.FusionSkillID);
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Character_skillfusion, postData, setSccess, setFailure);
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
		// サーバーが判定した成否(返らなければ成功)
		bool success = !ret_data.ContainsKey("success") || Convert.ToInt32(ret_data["success"]) == 1;
		if (success)
		{
			target.SkillID = Menu_PartyScript.FusionSkillID;
		}
		// The material unit is consumed whether or not the skill was learned. The prism is removed
		// only when an id was given.
		MenuCommon.UserUnit.PossData.Remove(materialId);
		if (!string.IsNullOrEmpty(prismId)) MenuCommon.UserItem.PossData.Remove(prismId);
		Menu_PartyScript.FusionTarget = target;
		cleanup();
		// The outcome is passed on so the party menu can react to a failed inheritance.
		partyScript.finishSkillFusionServer(success);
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
