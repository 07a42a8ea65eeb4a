/*
 * Asks the server to start a dungeon battle and stores the drops it returns. start sends the
 * chocobo's position, the battle id and the saved battle data. On success, the gil and six element
 * drops go into QuestResData.battleDropTmp, the static result becomes 1 and the object destroys
 * itself. A failure shows a retry dialog that sends the request again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 戦闘開始情報取得通信。
/// </summary>
public class Dungeon_battlestart : API_ActionBase
{
	private API_Access apiAccessor;
	/// <summary>
	/// Reset to 0 by each start and set to 1 only after a success, so a failed request leaves it at
	/// 0.
	/// </summary>
	public static int result;

	//**********************************************************************
	/// <summary>
	/// 開始
	/// </summary>
	//**********************************************************************
	public void start()
	{
		//通信開始処理
		startIndicator();
		result = 0;		// 初期化
		// The request body holds the position truncated to int (5.9 is sent as 5) and the battle
		// id, and is then replaced by whatever SaveBattleData returns.
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		
		//通信用データ作成
		sendData.Add("pos_x", (int)GameResData.chocoboData.chocoboPos.x);
		sendData.Add("pos_y", (int)GameResData.chocoboData.chocoboPos.y);
		sendData.Add("battle_id", GameResData.chocoboData.bid);
		
		sendData = ChocoboCommon.SaveBattleData(sendData);
		
		//apiAccessorクラスの取得と、APIへのアクセスを開始。
		apiAccessor = this.gameObject.AddComponent<API_Access> ();
		apiAccessor.StartAccess (DefineURL.DUNGEON_BATTLE_START, sendData, sccess, failure, false, false);
	}

	//**********************************************************************
	/// <summary>
	/// 取得成功時コールバック
	/// </summary>
	/// <param name="ret_data">
	/// 受け取ったレスポンス。
	/// </param>
	//**********************************************************************
	private void sccess(Dictionary<string, object> ret_data)
	{
		// battle_data is required and must contain get_gil and get_ele1 through get_ele6; a
		// missing key throws and result stays 0.
		Dictionary<string, object> battleData = (Dictionary<string, object>)ret_data["battle_data"];
		// get_ele1 through get_ele6 fill slots 0 to 5 of element, which therefore needs at least
		// six slots.
		QuestResData.battleDropTmp.gil = Convert.ToInt32(battleData["get_gil"]);
		// サーバー側でDefine.eElement で定義された値を返しているので、直接代入している
		QuestResData.battleDropTmp.element[0] = (Define.eElement)Convert.ToInt32(battleData["get_ele1"]);
		QuestResData.battleDropTmp.element[1] = (Define.eElement)Convert.ToInt32(battleData["get_ele2"]);
		QuestResData.battleDropTmp.element[2] = (Define.eElement)Convert.ToInt32(battleData["get_ele3"]);
		QuestResData.battleDropTmp.element[3] = (Define.eElement)Convert.ToInt32(battleData["get_ele4"]);
		QuestResData.battleDropTmp.element[4] = (Define.eElement)Convert.ToInt32(battleData["get_ele5"]);
		QuestResData.battleDropTmp.element[5] = (Define.eElement)Convert.ToInt32(battleData["get_ele6"]);
		
		// result is set only after every drop field has been stored.
		result = 1;		// データ来たよ
		//通信終了処理
		cleanup();
	}

	//**********************************************************************
	/// <summary>
	/// 取得失敗時コールバック
	/// </summary>
	/// <param name="ret_data">
	/// 受け取ったレスポンス
	/// </param>
	//**********************************************************************
	private void failure(Dictionary<string, object> ret_data)
	{
		//リトライ確認ダイアログを呼び出して通信を開始する
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
		endIndicator();
	}

	//**********************************************************************
	/// <summary>
	/// リトライボタン時コールバック
	/// </summary>
	//**********************************************************************
	private void retry()
	{
		SoundDrv.PlaySe( "se1001" );
		Utility.HideUtilityWindow();
		// A retry resets result to 0 and resends, reading the position and battle id from
		// GameResData again.
		start();
	}

	//**********************************************************************
	/// <summary>
	/// クリアアップ。
	/// </summary>
	//**********************************************************************
	private void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();
		// Destroying the gameObject also removes the API_Access component that start added.
		Destroy( this.gameObject );
	}
}
