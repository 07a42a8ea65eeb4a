/*
 * Sends a friend request for a given fid and records the outcome in errorCode for callers to poll.
 * startSet posts the request. Success sets errorCode to 1 and destroys the object. Failure sets it
 * to 0 and shows a retry/cancel dialog, where retry resends with the stored fid and body, and
 * cancel sets 100 before destroying the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Friend_request : MasterFetchBase
{
    API_Access apiAccessor  = null;
    Dictionary<string, object> postData;
    int requestFid;
    string requestBody = "";

    // 0:失敗、1:成功
    public int errorCode;
    
    /// <summary>
    /// Empty: this class is started through startSet instead.
    /// </summary>
    public override void startFetch()
    {
    }

    public void startSet(int fid, string body = "")
    {
        // Kept so retry can resend the same request.
        requestFid = fid;
        requestBody = body;
        startIndicator();
        apiAccessor = gameObject.AddComponent<API_Access>();
        postData = new Dictionary<string, object>();

        // パケットを作る
        postData.Add(MenuCommon.DataName.fid, fid);
        postData.Add(MenuCommon.DataName.body, "test");

        errorCode = -1;

        apiAccessor.StartAccess(DefineURL.FRIEND_REQUEST, postData, 
                                new DelegateSuccess(this.fetchSccess), new DelegateFailure(this.fetchFailure));
    }

    private void fetchSccess(Dictionary<string, object> ret_data)
    {
        Utility.Log(ret_data);

        // 成功
        errorCode = 1;

        this.cleanup();
    }

    private void fetchFailure(Dictionary<string, object> ret_data)
    {
        Utility.Log("fetch failure");
        endIndicator();
        Utility.dispUtilityWindow (MenuCommon.WindowType.YES_NO, MenuCommon.WindowTextDataDict [65],
                                  Vector2.zero, gameObject,
                                  "retry", "リトライ",
                                  gameObject, "cancel",
                                  "キャンセル", false,
                                  "プレミアムメモリアを返喚する",
                                  true);

        // 失敗
        errorCode = 0;
    }

    void cleanup()
    {
        Utility.HideUtilityWindow();
        this.endIndicator();
        Destroy(gameObject);
    }

    void cancel()
    {
        Utility.HideUtilityWindow();

        errorCode = 100;
        
        cleanup();
    }

    void retry()
    {
        Utility.HideUtilityWindow();
        startSet(requestFid, requestBody);
    }
    
}
