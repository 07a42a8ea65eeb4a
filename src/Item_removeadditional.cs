/*
 * Removes every learned additional effect from one item by spending one material item.
 * startAdditional stores the ids and the calling Menu_PartyScript, and send posts them. On a reply
 * without errorCode, the item's LearningAdditional list is emptied and the material is dropped
 * from PossData before finishMysticRecycle is called on that script. A transport failure keeps the
 * object and shows a retry window, whose retry resends the same postData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 覚醒した武器の追加効果を素材を使って外す(再封印)
/// </summary>
public class Item_removeadditional : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private string itemId;
	private string materialId;
	private Menu_PartyScript partyScript;

	public void startAdditional(string item_id, string material_id, Menu_PartyScript party_script)
	{
		itemId = item_id;
		materialId = material_id;
		partyScript = party_script;
		postData = new Dictionary<string, object>();
		postData.Add("item_id", item_id);
		postData.Add("material_id", material_id);
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Item_removeadditional, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		if (ret_data.ContainsKey("errorCode"))
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero);
			cleanup();
			return;
		}
		MenuCommon.UserItem.PossData[itemId].LearningAdditional.Clear();
		MenuCommon.UserItem.PossData.Remove(materialId);
		cleanup();
		// The errorCode path returns before this call, so the party script is only called back
		// after a successful removal.
		partyScript.finishMysticRecycle();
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
