/*
 * Queries the review-check endpoint and copies feature switches from the reply into MenuCommon:
 * smartbeat, serial code, friend invite and support memoria. When started as part of initial
 * processing, success resumes the downloading screen through reviewContinueButton and failure
 * repeats the request at once. Otherwise failure just destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Review_check : API_ActionBase {
    API_Access apiAccessor                                    = null;
    bool isInitProc;
    
    public void startCheck(bool is_init_proc) {
        isInitProc = is_init_proc;
        apiAccessor = gameObject.AddComponent<API_Access>();
        apiAccessor.StartAccess(DefineURL.Info_reviewcheck, null, new DelegateSuccess(cleanup), new DelegateFailure(accessFailure), false, true);
    }
    private void cleanup(Dictionary<string, object> ret_data){
        // When present, smartbeat is overwritten either way; as with the other switches, a missing
        // key keeps the old value and only 1 counts as on.
        if(ret_data.ContainsKey("smartbeat"))
        {
            if (Convert.ToInt32(ret_data["smartbeat"]) == 1)
            {
                MenuCommon.smartbeat = true;
            }
            else {
                MenuCommon.smartbeat = false;
            }
        }
        if(ret_data.ContainsKey(MenuCommon.DataName.serialcode))
        {
            MenuCommon.funcSerialcode = Convert.ToInt32(ret_data[MenuCommon.DataName.serialcode]) == 1;
        }
        if (ret_data.ContainsKey(MenuCommon.DataName.friendinvite))
        {
            MenuCommon.funcFriendInvite = Convert.ToInt32(ret_data[MenuCommon.DataName.friendinvite]) == 1;
        }
		if (ret_data.ContainsKey(MenuCommon.DataName.support)) {
            MenuCommon.isSupportMemoriaEnabled = Convert.ToInt32(ret_data[MenuCommon.DataName.support]) == 1;
		}
        
        if(isInitProc){
            Menu_DownloadingScript.DownloadingScriptObject.GetComponent<Menu_DownloadingScript>().reviewContinueButton();
        }
        
        Destroy (gameObject);
    }
    private void accessFailure(Dictionary<string, object> ret_data)
    {
        if(isInitProc) {
            // Retries with no dialog or delay, so during initial processing the request repeats
            // until it succeeds.
            startCheck(isInitProc);
        } else {
            Destroy (gameObject);
        }
    }
    private void retry() {
        SoundDrv.PlaySe ("se1001");
        Utility.HideUtilityWindow ();
        startCheck (isInitProc);
    }
}
