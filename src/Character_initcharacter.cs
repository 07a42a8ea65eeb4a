/*
 * Creates the first memoria bonus for the chosen series during the tutorial. startCreate stores
 * its arguments and posts kind, series and a debug flag. On success, the returned characters,
 * items and party are loaded into local state, counters are updated, and the opening sequence
 * starts. A failure shows a retry window, and retry calls startCreate again with the stored
 * arguments.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//*****************************************************************************
// 最初のメモリア(見習いボーナス)の作成. チュートリアルのキャラ選択で呼ばれる
//*****************************************************************************
public class Character_initcharacter : API_ActionBase
{
	API_Access apiAccessor = null;
	int createKind;
	int createSeries;
	bool isDebug;

	/// <summary>series のシリーズの見習いボーナス(メモリアと武器)をもらう</summary>
	public void startCreate(int kind, int series, bool debug)
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		createKind = kind;
		createSeries = series;
		isDebug = debug;
		var post = new Dictionary<string, object>();
		post.Add("kind", kind);
		post.Add("series", series);
		// The flag is sent as 1 or 0.
		post.Add("debug", debug ? 1 : 0);
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Character_initcharacter, post, createSccess, createFailure, false, false);
	}

	void createSccess(Dictionary<string, object> ret_data)
	{
		if (ret_data.ContainsKey("char_data"))
		{
			// The reply value is expected to be an array of dictionaries; each entry is passed to
			// MenuCommon to be stored locally.
			foreach (Dictionary<string, object> c in (Dictionary<string, object>[])ret_data["char_data"])
			{
				MenuCommon.getCharacterForLocal(c);
			}
		}
		if (ret_data.ContainsKey("item_data"))
		{
			foreach (Dictionary<string, object> i in (Dictionary<string, object>[])ret_data["item_data"])
			{
				MenuCommon.getItemForLocal(i);
			}
		}
		// メモリアが入ったパーティー(チュートリアルのクエストはこのパーティーで出撃する)
		if (ret_data.ContainsKey("party"))
		{
			Dictionary<string, object> p = (Dictionary<string, object>)ret_data["party"];
			u_user_party party = MenuCommon.UserUnit.getParty(Convert.ToInt32(p["pid"]));
			// Fixed layout of four members, each with five equipment slots, read from keys such as
			// "chara0" and "memoria0_slot0".
			for (int i = 0; i < 4; i++)
			{
				party.chara[i] = Convert.ToString(p["chara" + i]);
				for (int j = 0; j < 5; j++) party.equip[i][j] = Convert.ToString(p["memoria" + i + "_slot" + j]);
			}
			party.LeaderIndex = Convert.ToInt32(p["l_index"]);
		}
		// Runs after the units and party are stored, so the counters come from the same reply.
		MenuCommon.getNumForLocal(ret_data);
		cleanup();

		// キャラ選択が済んだのでオープニングへ(その終わりでチュートリアルはクエスト選択へ進む)
		SeqList.TitleOP.EntryLoading();
	}

	void createFailure(Dictionary<string, object> ret_data)
	{
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
			MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry",
			"リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
		MainMenuScript.closeMenuInputMask();
		endIndicator();
	}

	void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		// The arguments saved by the first call are reused, so the retry repeats the same request.
		startCreate(createKind, createSeries, isDebug);
	}

	void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
