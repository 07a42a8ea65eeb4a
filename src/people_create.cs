/*
 * Registers a new user with the server and stores what it returns. startCreate shows an indicator
 * and posts the saved UUID and a device type. On success it records the user and session IDs, tips
 * and optional feature flags, saves the user data and moves the download flow to name entry. It
 * then ends the indicator and destroys the object. On failure a retry window is shown, and retry
 * replaces the UUID with a fresh GUID before starting again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 人作成のBridge通信optionを作成する
/// </summary>
public class people_create : API_ActionBase
{
    /// <summary> API接続用クラス </summary>
    private API_Access apiAccessor;

    /// <summary> OAUTH要求サンプル（POST） </summary>
    private Dictionary<string, object> postData;


    /// <summary>
    /// 人作成開始
    /// </summary>
    public void startCreate() {
        // インジケータを表示
        startIndicator();

        // API通信クラスの生成
        apiAccessor = gameObject.AddComponent<API_Access>();
        
        // POSTデータ生成
        postData = new Dictionary<string, object>();

        // UUIDをセット
        postData.Add("UUID", MenuCommon.UserSave.Uuid);

        // デバイスタイプをセット
        if (SystemInfo.operatingSystem.Contains("iPhone"))
        {
            // iPhoneの場合
            postData.Add("deviceType", "1");
        }
        else if (SystemInfo.operatingSystem.Contains("Android"))
        {
            // Androidの場合
            postData.Add("deviceType", "2");
        }
        else
        {
            // Device type comes from substrings of SystemInfo.operatingSystem: "iPhone" gives "1",
            // "Android" gives "2", and any other OS is logged and sent as "1".
            Utility.Log("[people.create] os not support.");
            // デバッグ用にとりあえずiPhoneに
            postData.Add("deviceType", "1");
        }

        // 人作成開始
        apiAccessor.StartAccess(DefineURL.Bridge_people_create, postData, new DelegateSuccess(createSccess), new DelegateFailure(createFailure), true, false);
    }


    /// <summary>
    /// 人作成成功時のコールバック
    /// </summary>
    private void createSccess(Dictionary<string, object> ret_data)
    {
        // nativeUserId and session_id are required; a missing key throws here before anything is
        // saved.
        MenuCommon.UserCore.NativeUserID = Convert.ToUInt32(ret_data["nativeUserId"]);
        MenuCommon.UserCore.SessionID = ret_data["session_id"].ToString();
        string[] tips;
        // tips may arrive as a string array or as a single value; a failed cast is caught and
        // leaves tips null.
        try{
            tips = (string[])ret_data["tips"];
        }catch(Exception){
            tips = null;
        }
        if(tips != null){
            // The array form is expected to hold at least five entries, since exactly the first
            // five are copied.
            for (int i = 0; i < 5; i++){
                MenuCommon.UserCore.Tips[i] = tips[i].ToString();
            }
        }else{
            // For the non-array form, the whole value goes into Tips[0] and the other slots are
            // left unchanged.
            MenuCommon.UserCore.Tips[0] = ret_data["tips"].ToString();
        }
        // Each flag is optional: a value of 1 sets true, any other value sets false, and a missing
        // key keeps the current setting.
        if (ret_data.ContainsKey("serialcode"))
        {
            MenuCommon.funcSerialcode = Convert.ToInt32(ret_data["serialcode"]) == 1;
        }
        if (ret_data.ContainsKey("friendinvite"))
        {
            MenuCommon.funcFriendInvite = Convert.ToInt32(ret_data["friendinvite"]) == 1;
        }
        if (ret_data.ContainsKey("support"))
        {
            MenuCommon.isSupportMemoriaEnabled = Convert.ToInt32(ret_data["support"]) == 1;
        }

        //人作成成功直後のセーブファイル更新
        SaveLoadUtility.SaveBinary<UserData.Save>(UserData.SaveDataFileName, MenuCommon.UserSave, UserData.SaveDataCryptoKey);

        //人名入力
        Menu_DownloadingScript.FlowPhase = Menu_DownloadingScript.DLMenuPhase.NameInput;
        // FlowPhase is set before the name input is shown.
        Menu_DownloadingScript.DownloadingScriptObject.GetComponent<Menu_DownloadingScript>().dispNameInput();

        // クリーンアップ
        cleanup();
    }
    


    /// <summary>
    /// 人作成失敗時のコールバック
    /// </summary>
    private void createFailure(Dictionary<string, object> ret_data)
    {
        Utility.Log("people create error");
        //基本的な失敗
        Utility.dispUtilityWindow(MenuCommon.WindowType.OK, "ユーザーの作成に失敗しました", Vector2.zero, this.gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
    }
    

    
    /// <summary>
    /// クリーンアップ
    /// </summary>
    private void cleanup() {
        // インジケータを非表示
        this.endIndicator();

        // Destroying the GameObject also removes the API_Access component added in startCreate.
        GameObject.Destroy(this.gameObject);
    }



    /// <summary>
    /// リトライボタンが押された時
    /// </summary>
    private void retry()
    {
        Utility.HideUtilityWindow();
        // A new random GUID in its 36-character hyphenated form replaces the saved UUID, so the
        // retried request is sent with a different UUID; it is only written to disk once a
        // creation succeeds.
        Guid u = System.Guid.NewGuid();
        MenuCommon.UserSave.Uuid = u.ToString();
        startCreate();
    }
}
