/*
 * Logs a device in to the Bridge server with its saved UUID and OS-derived device type, then
 * routes the app based on the reply. Both the success and the failure callbacks first copy
 * optional feature flags into MenuCommon, then branch on bridgeCode. A success stores the native
 * user ID, session ID, user name and tips in MenuCommon.UserCore. It then either continues the
 * download menu flow or hands back to the TitleScript given to startCreate. The stored titleScript
 * picks which of those two flows every later step follows. retry passes it back in, so a repeated
 * attempt keeps the same flow.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ログインのBridge通信optionを作成する
/// </summary>
public class people_login_create : API_ActionBase
{
    /// <summary> API接続用クラス </summary>
    private API_Access apiAccessor;

    /// <summary> OAUTH要求サンプル（POST） </summary>
    private Dictionary<string, object> postData;

    /// <summary> タイトルスクリプト </summary>
    private TitleScript titleScript;

    /// <summary>
    /// ログイン開始
    /// </summary>
    public void startCreate(TitleScript title = null)
    {
        // インジケータを表示
        startIndicator();
        
        // TitleScript保持
        titleScript = title;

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
            // An unrecognized OS string falls back to "1", the same value as iPhone.
            Utility.Log("[people.create] os not support.");
            // デバッグ用にとりあえずiPhoneに
            postData.Add("deviceType", "1");
        }

        // ログイン作成開始
        apiAccessor.StartAccess(DefineURL.Bridge_people_login_create, postData, new DelegateSuccess(loginSccess), new DelegateFailure(loginFailure), true, false);
    }


    /// <summary>
    /// ログイン作成成功時のコールバック
    /// </summary>
    private void loginSccess(Dictionary<string, object> ret_data)
    {
        //メニュー開放が来ていたら格納
        if (ret_data.ContainsKey("serialcode")) {
            // Each flag is true only when its value converts to 1. A 0 or any other number clears
            // it, and a missing key leaves the previous value in MenuCommon untouched.
            MenuCommon.funcSerialcode = Convert.ToInt32(ret_data["serialcode"]) == 1;
        }

        if (ret_data.ContainsKey("friendinvite"))
        {
            MenuCommon.funcFriendInvite = Convert.ToInt32(ret_data["friendinvite"]) == 1;
        }

        if (ret_data.ContainsKey("gilquest"))
        {
            MenuCommon.funcGilQuest = Convert.ToInt32(ret_data["gilquest"]) == 1;
        }

        if (ret_data.ContainsKey("support"))
        {
            MenuCommon.isSupportMemoriaEnabled = Convert.ToInt32(ret_data["support"]) == 1;
        }
        
        // bridgeCode受領
        BridgeDefine.ResponseCode bridgeCode = (BridgeDefine.ResponseCode)Convert.ToInt32(ret_data["bridgeCode"]);
        // The outcome is read from bridgeCode, not from the transport. The error group here
        // forwards the whole reply to loginFailure, which handles it as a failed request.
        switch (bridgeCode)
        {
            case BridgeDefine.ResponseCode.BadRequest:
            case BridgeDefine.ResponseCode.Unauthrized:
            case BridgeDefine.ResponseCode.NotFound:
            case BridgeDefine.ResponseCode.MethodNotAllowed:
            case BridgeDefine.ResponseCode.InternalServerError:
            case BridgeDefine.ResponseCode.ServiceUnavailable:

                //ログインに失敗しました
                Utility.Log(Convert.ToString(ret_data["returnData"]));
                // The return skips cleanup because loginFailure either cleans up itself (NotFound)
                // or needs the object alive for the retry dialog.
                loginFailure(ret_data);
                return;

            case BridgeDefine.ResponseCode.OK:
            case BridgeDefine.ResponseCode.Created:
            case BridgeDefine.ResponseCode.Accepted:
                // These keys are read without checks, so a success reply must carry nativeUserId,
                // session_id and user_name.
                MenuCommon.UserCore.NativeUserID = Convert.ToUInt32(ret_data["nativeUserId"]);
                MenuCommon.UserCore.SessionID = ret_data["session_id"].ToString();
                MenuCommon.UserCore.UserName = ret_data["user_name"].ToString();
                string[] tips;
                try{
                    // The explicit cast throws if tips is not a string array, for example a single
                    // string. The catch turns that into null, so the else branch stores the value
                    // as one tip instead.
                    tips = (string[])ret_data["tips"];
                }catch(Exception){
                    tips = null;
                }
                if(tips != null){
                    // Copies exactly five entries, so an array tips value needs at least five
                    // elements, and only the first five are kept.
                    for (int i = 0; i < 5; i++){
                        MenuCommon.UserCore.Tips[i] = tips[i].ToString();
                    }
                }else{
                    MenuCommon.UserCore.Tips[0] = ret_data["tips"].ToString();
                }

                Utility.Log("Bridge Auto Login Sccess.");
                if (titleScript == null)//通常起動時は人名入力かマスタダウンロードへ
                {
                    // A null or empty user name sends the flow to name input. Otherwise the save
                    // file is written first and the master download follows.
                    if(string.IsNullOrEmpty(MenuCommon.UserCore.UserName)){
                        Menu_DownloadingScript.FlowPhase = Menu_DownloadingScript.DLMenuPhase.NameInput;
                        Menu_DownloadingScript.DownloadingScriptObject.GetComponent<Menu_DownloadingScript>().dispNameInput();
                    }else{
                        //セーブファイル更新
                        SaveLoadUtility.SaveBinary<UserData.Save>(UserData.SaveDataFileName, MenuCommon.UserSave, UserData.SaveDataCryptoKey);
                        Menu_DownloadingScript.FlowPhase = Menu_DownloadingScript.DLMenuPhase.DLMaster;
                        Menu_DownloadingScript.DownloadingScriptObject.GetComponent<Menu_DownloadingScript>().dispDLMaster();
                    }
                }
                else//引き継ぎダウンロード後にタイトルシーンに戻っている場合
                {
                    TitleScript.IsNewPictlogicker = false;
                    // True when UserName is null or empty, false otherwise.
                    TitleScript.GoNameEntry = string.IsNullOrEmpty(MenuCommon.UserCore.UserName) ? true : false;
                    titleScript.finishLogin();
                }
                break;

            // Unlisted codes skip all the state updates above and only clean up.
            default:
                break;
        }

        // クリーンアップ
        cleanup();
    }


    /// <summary>
    /// ログイン作成失敗時のコールバック
    /// </summary>
    private void loginFailure(Dictionary<string, object> ret_data)
    {
        //メニュー開放が来ていたら格納
        if (ret_data.ContainsKey("serialcode")) {
            MenuCommon.funcSerialcode = Convert.ToInt32(ret_data["serialcode"]) == 1;
        }
        if (ret_data.ContainsKey("friendinvite"))
        {
            MenuCommon.funcFriendInvite = Convert.ToInt32(ret_data["friendinvite"]) == 1;
        }
        if (ret_data.ContainsKey("gilquest"))
        {
            MenuCommon.funcGilQuest = Convert.ToInt32(ret_data["gilquest"]) == 1;
        }

        if (ret_data.ContainsKey("support"))
        {
            MenuCommon.isSupportMemoriaEnabled = Convert.ToInt32(ret_data["support"]) == 1;
        }
        
        // Without a bridgeCode key, only the generic retry dialog is shown.
        if (ret_data.ContainsKey("bridgeCode"))
        {
            // bridgeCode受領
            BridgeDefine.ResponseCode bridgeCode = (BridgeDefine.ResponseCode)Convert.ToInt32(ret_data["bridgeCode"]);
            switch (bridgeCode)
            {
                // NotFound is the only failure that ends this object. With no TitleScript, the
                // download menu moves to its ContinueLogin phase. Otherwise IsNewPictlogicker is
                // set true before finishLogin is called.
                case BridgeDefine.ResponseCode.NotFound:
                    if (titleScript == null)
                    {
                        //ログインを続けるか確認へ
                        Menu_DownloadingScript.FlowPhase = Menu_DownloadingScript.DLMenuPhase.ContinueLogin;
                        Menu_DownloadingScript.DownloadingScriptObject.GetComponent<Menu_DownloadingScript>().dispContinueLogin();
                    }
                    else
                    {
                        TitleScript.IsNewPictlogicker = true;
                        titleScript.finishLogin();
                    }

                    // クリーンアップ
                    cleanup();
                    break;

                case BridgeDefine.ResponseCode.BadRequest:
                case BridgeDefine.ResponseCode.Unauthrized:
                case BridgeDefine.ResponseCode.MethodNotAllowed:
                case BridgeDefine.ResponseCode.InternalServerError:
                case BridgeDefine.ResponseCode.ServiceUnavailable:
                    // Neither dialog branch cleans up, so the indicator stays and the object
                    // survives for the dialog's "retry" callback to reach it.
                    Utility.dispUtilityWindow(
                        MenuCommon.WindowType.OK,
                        "ログインに失敗しました",
                        Vector2.zero,
                        this.gameObject,
                        "retry",
                        "リトライ",
                        null,
                        null,
                        "いいえ",
                        false,
                        "プレミアムメモリアを返喚する",
                        true);
                    break;

                default:
                    // This is the same dialog as the error group, so any unlisted code is also
                    // offered a retry.
                    Utility.dispUtilityWindow(
                        MenuCommon.WindowType.OK,
                        "ログインに失敗しました",
                        Vector2.zero,
                        this.gameObject,
                        "retry",
                        "リトライ",
                        null,
                        null,
                        "いいえ",
                        false,
                        "プレミアムメモリアを返喚する",
                        true);
                    break;
            }
        }
        else
        {
            Utility.dispUtilityWindow(
                MenuCommon.WindowType.OK,
                "ログインに失敗しました",
                Vector2.zero,
                this.gameObject,
                "retry",
                "リトライ",
                null,
                null,
                "いいえ",
                false,
                "プレミアムメモリアを返喚する",
                true);
        }
    }
    


    /// <summary>
    /// クリーンアップ
    /// </summary>
    private void cleanup()
    {
        // インジケータを非表示
        this.endIndicator();

        // Destroying the gameObject also removes the API_Access component added in startCreate.
        GameObject.Destroy(this.gameObject);
    }



    /// <summary>
    /// リトライボタンが押された時
    /// </summary>
    private void retry() {
        Utility.HideUtilityWindow();
        // Passing titleScript back keeps the retry on the same flow, title or download menu, as
        // the first attempt.
        startCreate(titleScript);
    }
}
