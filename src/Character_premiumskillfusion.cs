/*
 * Teaches a premium skill to a target unit by consuming material items, then updates local data.
 * The skill id, target id and item list are stored, and the post is built once so retry can resend
 * it. Replies follow the same three paths as the other fusion actions: errorCode leads to
 * returnTop, failure leads to retry, and success applies the change and hands off to the party
 * menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// プレミアムスキルの習得:素材のアイテムを使って対象にプレミアムスキルを覚えさせる
/// </summary>
public class Character_premiumskillfusion : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private int skillId;
	private string targetId;
	private List<string> materialItemIds;
	private Menu_PartyScript partyScript;

	public void startFusion(int skill_id, string target_id, List<string> material_item_ids, Menu_PartyScript party_script)
	{
		skillId = skill_id;
		targetId = target_id;
		materialItemIds = material_item_ids;
		partyScript = party_script;
		postData = new Dictionary<string, object>();
		// The skill id goes out as an int; the item ids are joined with commas like the other
		// fusion posts.
		postData.Add("skill_id", skill_id);
		postData.Add("character_id", target_id);
		postData.Add("material_item_id", string.Join(",", material_item_ids.ToArray()));
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Character_premiumskillfusion, postData, setSccess, setFailure);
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
		// Overwrites any premium skill the unit already had.
		target.PremiumSkillID = skillId;
		// Materials here are items, so they are removed from the item table rather than the unit
		// table.
		foreach (string id in materialItemIds) MenuCommon.UserItem.PossData.Remove(id);
		Menu_PartyScript.FusionTarget = target;
		cleanup();
		// Runs after cleanup; Destroy only takes effect at frame end.
		partyScript.finishPremiumSkillFusionServer();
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
