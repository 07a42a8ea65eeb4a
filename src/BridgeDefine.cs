using UnityEngine;

public class BridgeDefine
{
    /// <summary>
    /// Values match HTTP status numbers, so the server's bridgeCode int casts straight in. Unlisted
    /// numbers still cast but match no name.
    /// </summary>
    public enum ResponseCode {
        OK = 200,                   //	OK
        Created = 201,              //	作成された
        Accepted = 202,             //	受理された

        BadRequest = 400,           //	不正リクエスト
        Unauthrized = 401,          //	認証エラー
        NotFound = 404,             //	not found
        MethodNotAllowed = 405,     //	許可されていないリクエストメソッド

        InternalServerError = 500,  //	サーバ内部エラー
        ServiceUnavailable = 503,	//	サービス利用不可
    }

    /// <summary> ブリッジで使用するゲームID </summary>
    public static int BridgeGameID = 19;
}
