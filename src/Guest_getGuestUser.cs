/*
 * Requests guest candidates for a quest party and hands them to the guest select screen in order.
 * startGetGuest stores its arguments for retry, posts a "tutorial" value and attaches an
 * API_Access component. On success, the response's parallel arrays are joined by index into
 * GuestInfo objects, split into official, followed and remaining groups, sorted, and passed to the
 * screen. An "errorCode" shows a message window instead. Both paths destroy the GameObject, while
 * a transport failure offers a retry with the stored arguments.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ゲストを新規に取得するAPI
/// </summary>
public class Guest_getGuestUser : API_ActionBase
{
	// id/PW回収のためのアクセサ
	private API_Access apiAccessor;

	// ゲストセレクト画面
	private Menu_GuestSelectScript guestSelect;
	// 送信用パラメータ
	private Dictionary<string, object> postData;
	// クエストのグループID
	private int groupId;
	// クエストのランク
	private int questLv;
	// チュートリアルかどうか
	private bool isTutorial;

	/// <summary>
	/// 開始
	/// </summary>
	/// <param name="menu">ゲストセレクト画面</param>
	public void startGetGuest( Menu_GuestSelectScript menu, int group_id, int lv, bool tutorial )
	{
		guestSelect = menu;
		groupId = group_id;
		questLv = lv;
		isTutorial = tutorial;

		// ===== APIアクセス

		// パラメータ作成
		postData = new Dictionary<string, object>();

		// Outside stages 2 and 3 of the new tutorial group, for example lv 1, the value stays 0.
		postData.Add("tutorial", 0);

		// 新規チュートリアルならパラメータを調整する
		if(tutorial && group_id == Define.NEW_TUTORIAL_GID)
		{
			// 2話：火属性のボス
			if(lv == 2)
			{
				postData["tutorial"] = 1;
			}
			// 3話：風(+地)属性のボス
			else if(lv == 3)
			{
				postData["tutorial"] = 2;
			}
		}

		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess( DefineURL.GUEST_GET_LIST, postData, new DelegateSuccess( setSccess ), new DelegateFailure( setFailure ), false, false );

	}

	/// <summary>
	/// ゲストの取得完了時
	/// </summary>
	private void setSccess(Dictionary<string, object> ret_data)
	{
		Utility.Log("----------------- 1 ----------------");
		bool isError = false;
		int errorCode = 0;
		if(ret_data.ContainsKey("errorCode"))
		{
			// The value is parsed through ConvertObjectToInt, so text such as "1.0" still reads as
			// 1.
			errorCode = ConvertObjectToInt(ret_data["errorCode"]);
			isError = true;
		}

		Utility.Log("----------------- 2 ----------------");
		if (isError)
		{
			string message;
			// Code 1 means no usable guest, and every other code shows a generic error; only the
			// input mask is closed, not the download indicator.
			switch (errorCode)
			{
				case 1:
					message = "有効なゲストが存在しませんでした";
					MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, message);
					break;
				default:
					message = "エラーが発生しました";
					MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, message);
					break;
			}
			MainMenuScript.closeMenuInputMask ();
		}
		else
		{
			Utility.Log("----------------- 3 ----------------");
			// 一度全部Dictionaryで覆っていたからそこから開けていく
			Dictionary<string, object> apiDatas = (Dictionary<string, object>)ret_data["returnDat"];

			// guestinfoの配列取得
			Dictionary<string, object>[] guestInfoDatas = (Dictionary<string, object>[])apiDatas["guestinfo"];

			// namesの配列取得
			Dictionary<string, object>[] nameDatas = (Dictionary<string, object>[])apiDatas["names"];


			// charasの配列取得
			Dictionary<string, object>[] charaDatas = (Dictionary<string, object>[])apiDatas["charas"];

			// itemsの配列取得
			Dictionary<string, object>[][] itemDatas = (Dictionary<string, object>[][])apiDatas["items"];

			// masteryの配列取得
			string[] masteryDatas = (string[])apiDatas["mastery"];

			// titleの配列取得
			string[] titleDatas = (string[])apiDatas["title"];


			Utility.Log("----------------- 4 ----------------");
			// 名前リストからゲスト一覧を作成
			var guestList = new List<GuestInfo>();

			// The guest count comes from "names". "guestinfo", "charas", "items", "mastery" and
			// "title" are read at the same index, so each must be at least as long, or indexing
			// throws.
			for(int i = 0; i < nameDatas.Length; ++i)
			{
				var tmpData = nameDatas[i];
				var tmpGI = new GuestInfo();

				tmpGI.uid = Convert.ToUInt32(tmpData["id"]);
				tmpGI.name = tmpData["name"].ToString();

				guestList.Add(tmpGI);
			}

			Utility.Log("----------------- 5 ----------------");

			// ゲストへの追加情報をセット
			for(int i = 0; i < guestList.Count; ++i)
			{
				guestList[i].rank = Convert.ToInt32(guestInfoDatas[i]["rank"]);
				guestList[i].date = Convert.ToDateTime(guestInfoDatas[i]["upd_date"]);
				// Any nonzero "enable" counts as enabled, whereas the first-bonus flags require
				// exactly 1.
				if(Convert.ToInt32(guestInfoDatas[i]["enable"]) == 0)
					guestList[i].is_enable = false;
				else
					guestList[i].is_enable = true;
				guestList[i].is_first_bonus = (Convert.ToInt32(guestInfoDatas[i]["first"]) == 1);
				guestList[i].is_first_bonus_endless = (Convert.ToInt32(guestInfoDatas[i]["first_endless"]) == 1);
				// The mere presence of "endless" marks the guest usable there; a "side" of 1 sets
				// is_endless_ura.
				if(guestInfoDatas[i].ContainsKey("endless"))
				{
					guestList[i].is_enable_endless = true;
					var endlessData = (Dictionary<string, object>)guestInfoDatas[i]["endless"];
					guestList[i].is_endless_ura = (Convert.ToInt32(endlessData["side"]) == 1);
					guestList[i].endless_floor = Convert.ToInt32(endlessData["floor"]);
				}
				else
				{
					guestList[i].is_enable_endless = false;
				}
				if(guestInfoDatas[i].ContainsKey("official"))
					guestList[i].is_official = (Convert.ToInt32(guestInfoDatas[i]["official"]) == 1);
				else
					guestList[i].is_official = false;

				if(guestInfoDatas[i].ContainsKey("friend"))
					guestList[i].is_friend = (Convert.ToInt32(guestInfoDatas[i]["friend"]) == 1);
				else
					guestList[i].is_friend = false;
			}


			Utility.Log("----------------- 6 ----------------");
			// ゲスト情報のセットアップ
			for(int i = 0; i < guestList.Count; ++i)
			{
				// キャラ情報
				u_character tmpData = new u_character( charaDatas[i] );
				guestList[i].reader = tmpData;

				// 装備情報
				var tmpItems = new List<u_item>();
				for(int j = 0; j < itemDatas[i].Length; ++j)
				{
					u_item item = new u_item(itemDatas[i][j]);
					tmpItems.Add(item);
				}
				guestList[i].items = tmpItems;

				// マスタリー情報
				guestList[i].gilgamesh_skill = Convert.ToInt32(masteryDatas[i]);

				// 称号情報
				guestList[i].title_id = Convert.ToInt32(titleDatas[i]);
			}

			// フレンド、ゲスト登録者を振り分ける
			var officialList = new List<GuestInfo>();
			var followList = new List<GuestInfo>();
			var friendList = new List<GuestInfo>();
			foreach(var guest in guestList)
			{
				// Official takes precedence; guests with is_friend go to followList, and everyone
				// else goes to friendList.
				if(guest.is_official)
					officialList.Add(guest);
				else if(guest.is_friend)
					followList.Add(guest);
				else
					friendList.Add(guest);
			}

			// 日付順に並び替え
			var comp = new DateComparer();
			// DateComparer puts the most recently updated guests first; officialList is left
			// unsorted.
			followList.Sort(comp);
			friendList.Sort(comp);


			// 有効のボーナスの有無で並び替え
			if (!Menu_PartyScript.IsEndless)
			{
				// Enabled guests come before disabled ones, and among enabled guests those with
				// the first bonus come first; friendList gets no such ordering.
				followList.Sort((x, y) =>
				{
					if (x.is_enable && y.is_enable)
					{
						if (x.is_first_bonus && y.is_first_bonus)
							return 0;
						else if (x.is_first_bonus)
							return -1;
						else if (y.is_first_bonus)
							return 1;
					}
					else if (x.is_enable)
						return -1;
					else if (y.is_enable)
						return 1;
					return 0;
				});
			}
			else
			{
				// This variant ranks by is_first_bonus_endless instead, chosen by
				// Menu_PartyScript.IsEndless.
				followList.Sort((x, y) =>
				{
					if (x.is_enable && y.is_enable)
					{
						if (x.is_first_bonus_endless && y.is_first_bonus_endless)
							return 0;
						else if (x.is_first_bonus_endless)
							return -1;
						else if (y.is_first_bonus_endless)
							return 1;
					}
					else if (x.is_enable)
						return -1;
					else if (y.is_enable)
						return 1;
					return 0;
				});
			}

			// officialList itself becomes the result, giving the order official, then followed,
			// then the rest.
			guestList = officialList;
			guestList.AddRange(followList);
			guestList.AddRange(friendList);

			// リストを渡す
			guestSelect.SetGuestList(guestList);

			// 元の位置に戻す
			guestSelect.dragPanel.transform.localPosition = Vector3.zero;
			guestSelect.dragPanel.clippingReset();

			// "enableDay" is required, and a missing key throws before loading is marked complete.
			Menu_GuestSelectScript.GuestEnableDay = Convert.ToInt32(apiDatas["enableDay"]);

			// ロード完了
			Menu_GuestSelectScript.IsAlreadyLoadedGuest = true;

			MainMenuScript.closeMenuInputMask ();
			Menu_DownloadingScript.endIndicator();
		}

		cleanup();
	}

	/// <summary>
	/// Objectをintに変換する
	/// </summary>
	private int ConvertObjectToInt( object obj )
	{
		try
		{
			// int.Parse rejects text such as "1.5"; the fallback parses it as a float and
			// truncates toward zero, giving 1. Text that neither parser accepts throws out of the
			// catch block.
			return int.Parse( obj.ToString() );
		}
		catch
		{
			var num = float.Parse( obj.ToString() );
			return (int)num;
		}
	}

	/// <summary>
	/// ゲストの取得失敗時
	/// </summary>
	private void setFailure(Dictionary<string, object> ret_data)
	{
		Utility.dispUtilityWindow( MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[ 65 ], Vector2.zero, this.gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true );
	}

	/// <summary>
	/// 掃除
	/// </summary>
	private void cleanup()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// リトライ
	/// </summary>
	private void retry()
	{
		// ウィンドウを閉じる
		Utility.HideUtilityWindow();
		// 終わったらリトライ
		startGetGuest( guestSelect, groupId, questLv, isTutorial );
	}
}

/// <summary>
/// Sorts by date, newest first: a later date compares as smaller, so Sort places it earlier.
/// </summary>
public class DateComparer : IComparer<GuestInfo>
{
	public int Compare(GuestInfo x, GuestInfo y)
    {
		if(x.date < y.date) return 1;
		else if(x.date > y.date) return -1;
		else return 0;
    }
}
