/*
 * Confirmation window for unlocking a gil quest group. dispWindow reads the group's MapData from
 * MenuCommon.MapDataDict_Gil, shows the name, price, owned gil and duration, and enables buying
 * only when the gil covers the price. pushBuy posts the group id through a temporary API_Access
 * object. successBuy stores the new gil and quest, then opens the quest through Quest_getbgid;
 * failureBuy shows an error window. endAccess removes the indicator, the input mask and the
 * temporary object on both paths.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ギルクエストの開放ウィンドウ：ギルを払って一定時間クエストを開放する
/// </summary>
public class GilQuestWindow : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel priceLabel;
	public UILabel haveGilLabel;
	public UILabel timeLabel;
	public BoxCollider buyCollider;
	public ItemTemplateEnabledManager buyEnabled;

	/// <summary>
	/// Set by dispWindow and read by pushInfo and pushBuy, so dispWindow must run first.
	/// </summary>
	private int gid;
	private GameObject apiObject;

	/// <summary>
	/// 開放を確認するウィンドウを出す
	/// </summary>
	public void dispWindow(int group_id)
	{
		gid = group_id;
		// An unknown group gives a null map: price 0, empty title and time, and buying disabled.
		MapData map = MenuCommon.MapDataDict_Gil.ContainsKey(gid) ? MenuCommon.MapDataDict_Gil[gid] : null;
		int price = map != null ? map.Gil : 0;

		titleLabel.text = map != null ? map.MapName : string.Empty;
		priceLabel.text = string.Format("{0}ギル", price);
		haveGilLabel.text = string.Format("{0}ギル", MenuCommon.UserPoint.Gil);
		timeLabel.text = map != null ? string.Format("{0}分間", map.Minutes) : string.Empty;

		// Example: 500 owned and a price of 800 gives false, so both the collider and the button
		// look are disabled.
		bool canBuy = map != null && MenuCommon.UserPoint.Gil >= price;
		buyCollider.enabled = canBuy;
		buyEnabled.setEnabled(canBuy);

		gameObject.transform.localPosition = Vector3.zero;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// クエスト情報を閉じたとき
	/// </summary>
	public void reopen()
	{
		gameObject.SetActive(true);
	}

	public void pushClose()
	{
		SoundDrv.PlaySe("se1001");
		gameObject.SetActive(false);
	}

	private void pushInfo()
	{
		SoundDrv.PlaySe("se1001");
		// The window is hidden while the info is shown; reopen shows it again without refreshing
		// the labels.
		gameObject.SetActive(false);
		GameObject obj = new GameObject("quest_getgilquestinfo_apiobj");
		obj.AddComponent<Quest_getgilquestinfo>().startGet(gid);
	}

	private void pushBuy()
	{
		SoundDrv.PlaySe("se1001");
		Menu_DownloadingScript.startIndicator();
		MainMenuScript.dispMenuInputMask();

		Dictionary<string, object> post = new Dictionary<string, object>();
		post.Add("gid", gid);

		// Kept so endAccess can destroy it after either callback.
		apiObject = new GameObject("quest_buygilquest_apiobj");
		apiObject.AddComponent<API_Access>().StartAccess(DefineURL.GIL_QUEST_BUY, post, successBuy, failureBuy, false);
	}

	private void successBuy(Dictionary<string, object> ret_data)
	{
		endAccess();

		// Gil is replaced only when the reply carries it; "quest" must always be present.
		if (ret_data.ContainsKey("gil"))
		{
			MenuCommon.UserPoint.Gil = Convert.ToInt32(ret_data["gil"]);
		}
		u_quest_gil quest = new u_quest_gil((Dictionary<string, object>)ret_data["quest"]);
		// The indexer adds the quest or overwrites the entry for the same group.
		MenuCommon.UserCore.GilQuest[quest.Gid] = quest;

		gameObject.SetActive(false);

		// 開放したクエストを開く
		GameObject obj = new GameObject("quest_getbgid_apiobj");
		obj.AddComponent<Quest_getbgid>().startGet(Menu_QuestScript.MenuQuestScriptObject.GetComponent<Menu_QuestScript>(), true, quest.Gid);
	}

	private void failureBuy(Dictionary<string, object> ret_data)
	{
		endAccess();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "closeError", "OK");
	}

	private void closeError()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
	}

	private void endAccess()
	{
		Menu_DownloadingScript.endIndicator();
		MainMenuScript.closeMenuInputMask();
		if (apiObject != null)
		{
			Destroy(apiObject);
			apiObject = null;
		}
	}
}
