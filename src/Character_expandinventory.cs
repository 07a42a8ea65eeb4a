/*
 * Expands the memoria inventory by ExtendNum slots for gems. startSet sends the new slot count and
 * the gem total left after the cost. On success, both sent values are written to local state, and
 * the quest menu is told the expansion has finished. An errorCode reply shows a message and cleans
 * up without updating anything. A connection failure offers a retry that resends the same data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// メモリアの所持枠をジェムで広げる
/// </summary>
public class Character_expandinventory : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;

	// 1回で広がる枠の数
	public const int ExtendNum = 5;

	/// <summary>
	/// 今の枠数から広げる(広げた枠数と払った後のジェムを送り、サーバーに保存させる)
	/// </summary>
	public void startSet(int inventory_num)
	{
		postData = new Dictionary<string, object>();
		// Example: 100 slots now posts 105.
		postData.Add("inventory_num", inventory_num + ExtendNum);
		postData.Add("gem", MenuCommon.UserPoint.Gem - Define.getUseGemNum(Define.eUseGemDefine.MEMORIA_EXTEND));
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Character_expandinventory, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		if (ret_data.ContainsKey("errorCode"))
		{
			// A rejection ends here, and Menu_QuestScript.finishExpand is not called.
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero);
			cleanup();
			return;
		}
		// The stored values come from postData, so the local count matches what was sent.
		MenuCommon.UserUnit.InventoryNum = Convert.ToInt32(postData["inventory_num"]);
		MenuCommon.UserPoint.Gem = Convert.ToInt32(postData["gem"]);
		MainMenuScript.MenuUINumUpdate = true;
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
