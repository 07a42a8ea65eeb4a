/*
 * Sends a cancel request for the dungeon run to the server and reports the result to a
 * ChocoboEntrance. start shows the indicator and input mask and begins the request. On success the
 * entrance is told and the object tears itself down. On failure a dialog offers either a retry,
 * which calls start again with the stored entrance, or a return to the quest menu through back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// プレミアムメモリア返喚処理
/// </summary>
public class Chocobo_cancel : API_ActionBase
{
	private API_Access apiAccessor;
	/// <summary>
	/// Kept from start so that retry can resend with the same entrance and success can notify it.
	/// </summary>
	private ChocoboEntrance entranceObj;

	//**********************************************************************
	/// <summary>
	/// 開始
	/// </summary>
	//**********************************************************************
	public void start(ChocoboEntrance entrance)
	{
		//通信開始
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		this.entranceObj = entrance;
		// Each call, including each retry, adds a new API_Access component to this object;
		// destroying the gameObject in cleanup removes them.
		this.apiAccessor = this.gameObject.AddComponent<API_Access>();
		this.apiAccessor.StartAccess(DefineURL.CHOCOBO_CANCEL,null,sccess,failure,false, false);
	}

	//**********************************************************************
	/// <summary>
	/// 取得成功時コールバック
	/// </summary>
	/// <param name="ret_data">
	/// 受け取ったレスポンス
	/// </param>
	//**********************************************************************
	private void sccess(Dictionary<string, object> ret_data)
	{
        // The entrance is notified first; then the indicator, dialog and mask are cleared and this
        // object is destroyed.
        entranceObj.finishCancel();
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
		if(ret_data.ContainsKey("error"))
		{
			int errorNumber = Convert.ToInt32(ret_data["error"]);
			switch(errorNumber)
			{
			// Error -1 shows message 119 with an OK button wired to back. Any other error code, or
			// a response with no error key, shows message 65 with a retry button.
			case -1:
				Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[119], Vector2.zero, gameObject, "back", "OK");
				break;
			default:
				Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
				break;
			}
		}
		else
		{
			//リトライ確認ダイアログを呼び出して通信を開始する
			Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
		}
		
		// The mask and indicator are lifted so the dialog can take input; start sets them again if
		// retry is chosen.
		MainMenuScript.closeMenuInputMask();
		endIndicator();
	}

	//**********************************************************************
	/// <summary>
	/// リトライボタン時コールバック
	/// </summary>
	//**********************************************************************
	private void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		start(entranceObj);
	}

	//**********************************************************************
	/// <summary>
	/// インエリアメニューOKボタン時コールバック
	/// </summary>
	//**********************************************************************
	private void back()
	{
		SoundDrv.PlaySe("se1001");
		FooterMenuScript.footerFunc(MenuCommon.MenuType.Quest);
		cleanup();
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
		MainMenuScript.closeMenuInputMask();
		Destroy(this.gameObject);
	}

}
