/*
 * Requests a full stamina refill paid with gems, sending the new stamina and gem totals worked out
 * on the client. startSet builds the post data once, so a retry resends the same values, and on
 * success those same values are written to the local user data. cleanup ends the indicator and
 * input mask and destroys the GameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ジェムでスタミナを全回復する
/// </summary>
public class Param_staminarecovery : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private bool isMulti;
	private int groupId;
	private int questLv;

	public void startSet(bool is_multi, int group_id, int lv)
	{
		isMulti = is_multi;
		groupId = group_id;
		questLv = lv;
		postData = new Dictionary<string, object>();
		postData.Add("multi", is_multi ? 1 : 0);
		postData.Add("group", group_id);
		postData.Add("lv", lv);
		postData.Add("stamina", MenuCommon.UserCore.StaminaMax);
		// Example: with 100 gems and a cost of 5, 95 is sent and later stored as the new gem
		// count.
		postData.Add("gem", MenuCommon.UserPoint.Gem - Define.getUseGemNum(Define.eUseGemDefine.STAMINA_RECOVERY));
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Param_staminarecovery, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		// An error reply leaves local stamina and gems untouched.
		if (ret_data.ContainsKey("errorCode"))
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero);
			cleanup();
			return;
		}
		MenuCommon.UserCore.Stamina = Convert.ToInt32(postData["stamina"]);
		MenuCommon.UserPoint.Gem = Convert.ToInt32(postData["gem"]);
		MenuCommon.UserCore.StaminaUseTime = null;
		MainMenuScript.MenuUINumUpdate = true;
		cleanup();
	}

	private void setFailure(Dictionary<string, object> ret_data)
	{
		// The object is kept on failure so the retry window's message can reach retry.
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
