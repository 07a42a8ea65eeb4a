/*
 * Sends an EX fusion request that turns a target memoria into the recipe's result, using up
 * material memoria and items. startExFusion builds the post data, including the gil left after the
 * recipe cost, and send shows the indicator and input mask before calling the API. On success, the
 * local state is updated from the values this class sent: the new memoria replaces the target, the
 * materials are removed, and gil is set. An errorCode reply shows a message and returns to the
 * party top. A connection failure offers a retry that resends the same post data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// EXフュージョン:レシピで対象のメモリアを別のメモリアに作り変える(素材のメモリア・アイテムを使う)
/// </summary>
public class Character_exfusion : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private int recipeId;
	private string targetId;
	private List<string> materialCharacterIds;
	private List<string> materialItemIds;

	public void startExFusion(int recipe_id, string target_id, List<string> material_character_ids, List<string> material_item_ids)
	{
		recipeId = recipe_id;
		targetId = target_id;
		materialCharacterIds = material_character_ids;
		materialItemIds = material_item_ids;
		m_recipe_fusion recipe = MasterData.RecipeFusionData[recipe_id];
		postData = new Dictionary<string, object>();
		postData.Add("recipe_id", recipe_id);
		postData.Add("character_id", target_id);
		postData.Add("material_character_id", string.Join(",", material_character_ids.ToArray()));
		postData.Add("material_item_id", string.Join(",", material_item_ids.ToArray()));
		postData.Add("result_id", recipe.ResID);
		// The remaining gil is worked out here and sent to the server, and the same value is
		// written back locally on success.
		postData.Add("gil", MenuCommon.UserPoint.Gil - recipe.Cost);
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Character_exfusion, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		// An errorCode counts as a rejection; nothing is changed locally, and returnTop runs when
		// the message is closed.
		if (ret_data.ContainsKey("errorCode"))
		{
			// 断られた:メッセージのOKでパーティーのトップに戻る
			endIndicator();
			MainMenuScript.closeMenuInputMask();
			MainMenuScript.closeMenuWindow();
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero, gameObject, "returnTop");
			return;
		}
		m_recipe_fusion recipe = MasterData.RecipeFusionData[recipeId];
		u_character target = MenuCommon.UserUnit.PossData[targetId];
		// 作り変えたメモリアはレベル1から
		u_character made = MenuCommon.calcMemoriaStatus(recipe.ResID, 1);
		made.Id = target.Id;
		made.Uid = target.Uid;
		made.Favorite = target.Favorite;
		MenuCommon.UserUnit.PossData[targetId] = made;
		foreach (string id in materialCharacterIds) MenuCommon.UserUnit.PossData.Remove(id);
		foreach (string id in materialItemIds) MenuCommon.UserItem.PossData.Remove(id);
		// Uses the gil value that was sent, not anything from the reply.
		MenuCommon.UserPoint.Gil = Convert.ToInt32(postData["gil"]);
		MainMenuScript.MenuUINumUpdate = true;
		Menu_PartyScript.FusionTarget = made;
		cleanup();
		// Called after cleanup has queued this object for destruction; the party menu takes over
		// from FusionTarget.
		Menu_PartyScript.MenuPartyScriptObject.GetComponent<Menu_PartyScript>().finishFusionServer();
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
