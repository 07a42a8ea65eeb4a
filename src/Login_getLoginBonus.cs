/*
 * Fetches the login bonus with an empty request. When the reply's bonus value equals 1, it fills
 * the static fields of Menu_DailyBonusScript and sets MenuCommon.DispDailyBonus. Any other value
 * only clears that flag and leaves the fields untouched. The object destroys itself after a reply
 * and stays alive on failure so retry can restart the request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ログインボーナスを取得する。今日の分があればデイリー報酬画面(Menu_DailyBonus)の表示内容を設定して表示を予約する。
/// 品物はサーバー側で付与済み(この後のユーザーデータに入っている)
/// </summary>
public class Login_getLoginBonus : API_ActionBase
{
	API_Access apiAccessor = null;

	public void startGetLoginBonus()
	{
		startIndicator();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.LOGINBONUS_GET, new Dictionary<string, object>(),
			new DelegateSuccess(this.setSccess), new DelegateFailure(this.setFailure), false, false);
	}

	void setSccess(Dictionary<string, object> ret_data)
	{
		endIndicator();
		Dictionary<string, object> data = (Dictionary<string, object>)ret_data["returnData"];
		MenuCommon.DispDailyBonus = Convert.ToInt32(data["bonus"]) == 1;
		if (MenuCommon.DispDailyBonus)
		{
			Menu_DailyBonusScript.BonusType = (Define.eItemType)Convert.ToInt32(data["type"]);
			Menu_DailyBonusScript.BonusID = Convert.ToInt32(data["id"]);
			Menu_DailyBonusScript.BonusAmount = Convert.ToInt32(data["amount"]);
			Menu_DailyBonusScript.LoginCount = Convert.ToInt32(data["login_count"]);
			Menu_DailyBonusScript.LoginNum = Convert.ToInt32(data["login_num"]);
			Menu_DailyBonusScript.PrizeDataSet = new List<Menu_DailyBonusScript.PrizeData>();
			// prize must arrive as an array of dictionaries. Each entry becomes one PrizeData with
			// type, id and amount, kept in reply order.
			foreach (Dictionary<string, object> prize in (Dictionary<string, object>[])data["prize"])
			{
				Menu_DailyBonusScript.PrizeData p = new Menu_DailyBonusScript.PrizeData();
				p.type = (Define.eItemType)Convert.ToInt32(prize["type"]);
				p.id = Convert.ToInt32(prize["id"]);
				p.amount = Convert.ToInt32(prize["amount"]);
				Menu_DailyBonusScript.PrizeDataSet.Add(p);
			}
			// 特別ボーナス・フレンドのEPボーナスはない
			Menu_DailyBonusScript.BonusType_Special = new List<Define.eItemType>();
			// The special and friend lists are replaced with new empty ones and both IsNoFriend
			// flags are set, so no entries from an earlier fill remain.
			Menu_DailyBonusScript.BonusID_Special = new List<int>();
			Menu_DailyBonusScript.BonusAmount_Special = new List<int>();
			Menu_DailyBonusScript.LoginCount_Special = new List<int>();
			Menu_DailyBonusScript.PrizeDataSet_Special = new List<List<Menu_DailyBonusScript.PrizeData>>();
			Menu_DailyBonusScript.CardID_Special = new List<int>();
			Menu_DailyBonusScript.IsRookie_Special = new List<bool>();
			Menu_DailyBonusScript.RookieDay_Special = new List<int>();
			Menu_DailyBonusScript.IsNoFriend = true;
			Menu_DailyBonusScript.IsNoFriendEndless = true;
		}
		Destroy(gameObject);
	}

	void setFailure(Dictionary<string, object> ret_data)
	{
		endIndicator();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
	}

	void retry()
	{
		Utility.HideUtilityWindow();
		startGetLoginBonus();
	}
}
