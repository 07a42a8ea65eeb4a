/*
 * Queries the maintenance-check endpoint at title time and copies three feature switches from the
 * reply into MenuCommon: serial code, friend invite and gil quest. The success handler, named
 * cleanup, also tells TitleScript that the check finished and destroys this object. On failure a
 * retry dialog re-runs startCheck.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Maintenance_check : API_ActionBase {
    API_Access apiAccessor                                    = null;
    
    public void startCheck() {
        apiAccessor = gameObject.AddComponent<API_Access>();
        apiAccessor.StartAccess(DefineURL.Info_maintenancecheck, null, new DelegateSuccess(cleanup), new DelegateFailure(accessFailure));
    }
    /// <summary>
    /// Each switch becomes true only when its value converts to 1; a missing key leaves the
    /// previous setting untouched.
    /// </summary>
    private void cleanup(Dictionary<string, object> ret_data){
        if(ret_data.ContainsKey(MenuCommon.DataName.serialcode))
        {
            MenuCommon.funcSerialcode = Convert.ToInt32(ret_data[MenuCommon.DataName.serialcode]) == 1;
        }
        if(ret_data.ContainsKey(MenuCommon.DataName.friendinvite)){
            MenuCommon.funcFriendInvite = Convert.ToInt32(ret_data[MenuCommon.DataName.friendinvite]) == 1;
        }
        if (ret_data.ContainsKey(MenuCommon.DataName.gilquest))
        {
            MenuCommon.funcGilQuest = Convert.ToInt32(ret_data[MenuCommon.DataName.gilquest]) == 1;
        }

        TitleScript.finishMaintenanceCheck();
        Destroy (gameObject);

    }
    private void accessFailure(Dictionary<string, object> ret_data)
    {
        // Unlike the success path, this object stays alive so retry can reuse it.
        Utility.dispUtilityWindow (MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict [65],
                                   Vector2.zero, gameObject,
                                   "retry", "リトライ",
                                   null, null,
                                   "いいえ", false,
                                   "プレミアムメモリアを返喚する",
                                   true);
    }
    private void retry() {
        SoundDrv.PlaySe ("se1001");
        Utility.HideUtilityWindow ();
        startCheck ();
    }
}
