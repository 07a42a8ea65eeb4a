/*
 * Reports the end of a dungeon battle to the server and records the result. start sends the end
 * state, the target position and the saved battle data. On success, the static result is set, the
 * user data and the party's pre-battle levels and experience are stored, the status panel is
 * refreshed and the object destroys itself. On failure, a retry dialog resends with the same end
 * state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// バトル終了情報取得通信。
/// </summary>
public class Dungeon_battleend : API_ActionBase
{
	/// <summary>
	/// Each state is sent as its integer value: eEnd is 0, eGameOver is 1 and eEscape is 2.
	/// </summary>
	public enum eStat
	{
		eEnd,
		eGameOver,
		eEscape,
		max
	}

	private API_Access apiAccessor;
	/// <summary>
	/// It is 0 while the request is pending or after a failure, 1 after a success with any end_stat
	/// other than 1, and 2 when end_stat is 1.
	/// </summary>
	public static int result;
	/// <summary>
	/// Stored as an int so that retry can cast it back and resend the same state.
	/// </summary>
	private int mBattleEndStat;

	//**********************************************************************
	/// <summary>
	/// 開始
	/// </summary>
	//**********************************************************************
	public void start(eStat stat)
	{
		//通信開始処理
		startIndicator();
		
		result = 0;		// 初期化
		mBattleEndStat = (int)stat;
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		
		//通信用データ作成
		sendData.Add("state", mBattleEndStat);
		// The position is cast to int, which truncates toward zero, so 3.7 is sent as 3.
		sendData.Add("pos_x", (int)GameResData.chocoboData.targetPos.x);
		sendData.Add("pos_y", (int)GameResData.chocoboData.targetPos.y);
		// The object type is sent as the name of the enum member, enemy, not as its number.
		sendData.Add("type", System.Enum.GetName(typeof(MapFormat.MapObjectType), MapFormat.MapObjectType.enemy));
		
		// The dictionary returned by SaveBattleData replaces sendData and is what gets sent.
		sendData = ChocoboCommon.SaveBattleData(sendData);
		
		//apiAccessorクラスの取得と、APIへのアクセスを開始。
		apiAccessor = this.gameObject.AddComponent<API_Access> ();
		apiAccessor.StartAccess (DefineURL.DUNGEON_BATTLE_END, sendData, sccess, failure, false, false);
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
		// end_stat is required; a missing key throws before result is set.
		int End_Stat = Convert.ToInt32(ret_data["end_stat"]);
		if(End_Stat == 1)
		{
			result = 2;
		}
		else
		{
			result = 1;
		}
		
		// EP や メモリアのデータを更新する
		if(ret_data.ContainsKey("chocobo_user_data"))
		{
			ChocoboCommon.updateChocoboUserData((Dictionary<string, object>)ret_data["chocobo_user_data"]);
		}
		
		int[] tmp_before_lv = null;				// tmp
		if(ret_data.ContainsKey("party_before_lv"))
		{
			tmp_before_lv = (int[])ret_data["party_before_lv"];
			// Each of these arrays must have at least five entries, one per party slot.
			for(int i=0; i<5; i++)
			{
				// 更新前レベルを保存
				GameResData.chocoboData.baseLv[i] = tmp_before_lv[i];
			}
		}
		int[] tmp_before_exp = null;			// tmp
		if(ret_data.ContainsKey("party_before_exp"))
		{
			tmp_before_exp = (int[])ret_data["party_before_exp"];
			for(int i=0; i<5; i++)
			{
				// 更新前経験値を保存
				GameResData.chocoboData.baseExp[i] = tmp_before_exp[i];
			}
		}
		if(ret_data.ContainsKey("get_exp"))
		{
			int _get_exp = Convert.ToInt32(ret_data["get_exp"]);
			GameResData.chocoboData.getExp = _get_exp;
		}
		
		// ChocoboStatusPanel を更新
		ChocoboCommon.chocoboStatusUpdate( (int)ChocoboCommon.ChocoboSelectType.eParty );
		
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
		// result stays 0. Only the indicator is ended here, because this request never shows the
		// input mask.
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
		start((eStat)mBattleEndStat);
	}

	//**********************************************************************
	/// <summary>
	/// クリアアップ
	/// </summary>
	//**********************************************************************
	private void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();
		Destroy( this.gameObject );
	}

}
