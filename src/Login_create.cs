/*
 * Registers login data for a new user, using the device UUID and the native user id. It then
 * stores the returned session id, writes the save file and moves on to the master download screen.
 * Failure shows a retry window whose retry calls startCreate again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ゲームのログイン情報作成(新規ユーザーのワールド作成の後)。成功でマスターのダウンロードへ
/// </summary>
public class Login_create : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;

	public void startCreate()
	{
		startIndicator();
		apiAccessor = gameObject.AddComponent<API_Access>();
		postData = new Dictionary<string, object>();
		postData.Add("UUID", MenuCommon.UserSave.Uuid);
		postData.Add("nativeUserId", MenuCommon.UserCore.NativeUserID);
		apiAccessor.StartAccess(DefineURL.Login_create, postData, new DelegateSuccess(createSccess), new DelegateFailure(createFailure), false, false);
	}

	private void createSccess(Dictionary<string, object> ret_data)
	{
		// A reply without session_id leaves the current SessionID as it is, and the save file is
		// written either way.
		if (ret_data.ContainsKey("session_id"))
		{
			MenuCommon.UserCore.SessionID = Convert.ToString(ret_data["session_id"]);
		}
		// 作成直後のセーブファイル更新
		SaveLoadUtility.SaveBinary<UserData.Save>(UserData.SaveDataFileName, MenuCommon.UserSave, UserData.SaveDataCryptoKey);

		Menu_DownloadingScript.DownloadingScriptObject.GetComponent<Menu_DownloadingScript>().dispDLMaster();
		// cleanup runs after dispDLMaster, ending the indicator and destroying this object.
		cleanup();
	}

	private void createFailure(Dictionary<string, object> ret_data)
	{
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, "ログイン情報の作成に失敗しました", Vector2.zero, this.gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
	}

	private void cleanup()
	{
		endIndicator();
		GameObject.Destroy(this.gameObject);
	}

	private void retry()
	{
		Utility.HideUtilityWindow();
		startCreate();
	}
}
