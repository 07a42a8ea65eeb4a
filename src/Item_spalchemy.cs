/*
 * Runs a recipe alchemy. startSpAlchemy posts the recipe, the target and the comma-joined material
 * character and item ids, and setSccess applies the outcome locally. Materials and the target are
 * taken out of the local data first. Whatever the reply holds under item, character or stock is
 * then added through MenuCommon. Control returns to the mystic menu or to the party menu depending
 * on Menu_PartyScript.IsCreateMystic.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// レシピの錬金:素材を使ってレシピの品を作る(対象は素材として消える)
/// </summary>
public class Item_spalchemy : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private int recipeId;
	private string targetId;
	private List<string> materialCharacterIds;
	private List<string> materialItemIds;
	private bool isItem;

	/// <summary>
	/// is_item:対象が所持アイテム(false ならストック品)
	/// </summary>
	public void startSpAlchemy(int recipe_id, string target_id, List<string> material_character_ids, List<string> material_item_ids, bool is_item)
	{
		recipeId = recipe_id;
		targetId = target_id;
		materialCharacterIds = material_character_ids;
		materialItemIds = material_item_ids;
		isItem = is_item;
		postData = new Dictionary<string, object>();
		postData.Add("recipe_id", recipe_id);
		postData.Add("target_id", target_id);
		// is_item decides which store loses the target: an owned item is removed outright, while a
		// stock entry only has its count reduced by one.
		postData.Add("is_item", is_item ? 1 : 0);
		postData.Add("material_character_id", string.Join(",", material_character_ids.ToArray()));
		postData.Add("material_item_id", string.Join(",", material_item_ids.ToArray()));
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Item_spalchemy, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		if (ret_data.ContainsKey("errorCode"))
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero);
			Menu_PartyScript.failureAlchemyServer();
			cleanup();
			return;
		}
		m_recipe_alchemy recipe = MasterData.RecipeAlchemyData[recipeId];
		foreach (string id in materialCharacterIds) MenuCommon.UserUnit.PossData.Remove(id);
		foreach (string id in materialItemIds) MenuCommon.UserItem.PossData.Remove(id);
		if (isItem)
		{
			MenuCommon.UserItem.PossData.Remove(targetId);
		}
		else if (MenuCommon.UserItem.Stock.ContainsKey(targetId) && MenuCommon.UserItem.Stock[targetId].Num > 0)
		{
			// A stock count is decremented only while it is above zero, so it never goes negative,
			// and an unknown stock id is ignored.
			MenuCommon.UserItem.Stock[targetId].Num--;
		}
		// 作った品はサーバーが付けたIDで所持に加える
		if (ret_data.ContainsKey("item"))
		{
			// AlchemyTarget changes only when the reply carries an item; otherwise it keeps
			// whatever it held before.
			Menu_PartyScript.AlchemyTarget = MenuCommon.getItemForLocal((Dictionary<string, object>)ret_data["item"]);
		}
		if (ret_data.ContainsKey("character"))
		{
			MenuCommon.getCharacterForLocal((Dictionary<string, object>)ret_data["character"]);
		}
		if (ret_data.ContainsKey("stock"))
		{
			MenuCommon.getScripForLocal(ret_data);
		}
		// cleanup comes before either finish call, so the indicator and mask are closed first.
		cleanup();
		// ミスティック作成(ロゼッタ石の封印解除)はミスティックの画面へ戻って演出する
		if (Menu_PartyScript.IsCreateMystic)
		{
			Menu_Mystic.MenuMysticScriptObject.GetComponent<Menu_Mystic>().finishCreateMystic();
			return;
		}
		Menu_PartyScript.MenuPartyScriptObject.GetComponent<Menu_PartyScript>().finishAlchemyServer(false);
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
