/*
 * Sends a world-creation request to the Bridge server with the saved UUID, a device type taken
 * from the OS string and the current native user ID, while an indicator is shown. The bridgeCode
 * in the reply decides the path. Success codes start a Login_create component on a fresh object,
 * error codes show a retry dialog, and any other code just ends. The object is destroyed only
 * after the success handler finishes. On failure it stays alive so retry can call startCreate
 * again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ワールド作成のBridge通信optionを作成する
/// </summary>
public class game_world_create : API_ActionBase
{

    /// <summary> API接続用クラス </summary>
    private API_Access apiAccessor;

    /// <summary> OAUTH要求サンプル（POST） </summary>
    private Dictionary<string, object> postData;

    /// <summary>
    /// ワールド作成開始
    /// </summary>
    public void startCreate()
    {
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
            // Any OS string without "iPhone" or "Android", such as a desktop editor, still sends
            // "1", so the request always carries a device type.
            Utility.Log("[people.create] os not support.");
            // デバッグ用にとりあえずiPhoneに
            postData.Add("deviceType", "1");
        }

        //現在のユーザに紐づくNativeIDを入力
        postData.Add("nativeUserId", MenuCommon.UserCore.NativeUserID);

        // ワールド作成開始
        apiAccessor.StartAccess(DefineURL.Bridge_game_world_ceate, postData, new DelegateSuccess(createSccess), new DelegateFailure(createFailure), false, false);
    }



    /// <summary>
    /// ワールド作成成功時のコールバック
    /// </summary>
    private void createSccess(Dictionary<string, object> ret_data)
    {
        // bridgeCode受領
        BridgeDefine.ResponseCode bridgeCode = (BridgeDefine.ResponseCode)Convert.ToInt32(ret_data["bridgeCode"]);
        // bridgeCode comes from the response body, so a call that reached the success callback can
        // still be a server-side failure.
        switch (bridgeCode)
        {
            case BridgeDefine.ResponseCode.BadRequest:
            case BridgeDefine.ResponseCode.Unauthrized:
            case BridgeDefine.ResponseCode.NotFound:
            case BridgeDefine.ResponseCode.MethodNotAllowed:
            case BridgeDefine.ResponseCode.InternalServerError:
            case BridgeDefine.ResponseCode.ServiceUnavailable:

                //ワールド作成に失敗しました
                Utility.Log(Convert.ToString(ret_data["returnData"]));
                // The return skips cleanup, so the object and its indicator stay alive for the
                // retry dialog.
                createFailure(ret_data);
                return;

            case BridgeDefine.ResponseCode.OK:
            case BridgeDefine.ResponseCode.Created:
            case BridgeDefine.ResponseCode.Accepted:
                Utility.Log("game.world.create success.");
                // Login_create goes on its own new object so that it outlives this one, which
                // cleanup destroys just below.
                GameObject loginCreateObj = new GameObject("login_create_apiobj");
                Login_create lapi = loginCreateObj.AddComponent<Login_create>();
                lapi.startCreate();
                break;

            // Codes outside both lists are neither reported nor retried. They only reach cleanup.
            default:
                break;
        }

        // クリーンアップ
        cleanup();
    }



    /// <summary>
    /// ワールド作成失敗時のコールバック
    /// </summary>
    private void createFailure(Dictionary<string, object> ret_data)
    {
        // This handler does not destroy the object. The dialog is handed this gameObject and the
        // method name "retry", which is how retry is reached.
        Utility.Log("create failure");
        //基本的な失敗
        Utility.dispUtilityWindow(MenuCommon.WindowType.OK, "ワールドの作成に失敗しました", Vector2.zero, this.gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
    }



    /// <summary>
    /// クリーンアップ
    /// </summary>
    private void cleanup()
    {
        // インジケータを非表示
        this.endIndicator();

        GameObject.Destroy(this.gameObject);
    }



    /// <summary>
    /// リトライボタンが押された時
    /// </summary>
    private void retry()
    {
        Utility.HideUtilityWindow();
        // Reruns the whole request from scratch: it rebuilds postData and adds another API_Access
        // component.
        startCreate();
    }
}
