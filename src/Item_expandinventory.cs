using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// アイテムの所持枠をジェムで広げる
/// </summary>
public class Item_expandinventory : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;

	public void startSet(int inventory_num)
	{
		postData = new Dictionary<string, object>();
		postData.Add("inventory_num", inventory_num);
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Item_expandinventory, postData, setSccess, setFailure);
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
		MenuCommon.UserItem.InventoryNum = Convert.ToInt32(ret_data["inventory_num"]);
		MenuCommon.getNumForLocal(ret_data);
		cleanup();
		Menu_QuestScript.finishExpand();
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
