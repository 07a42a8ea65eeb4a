/*
 * Sends a request to use one owned item, identified by its base id, and writes the server's reply
 * into the shared client-side user data. startUse shows the busy indicator and input mask, adds an
 * API_Access component and posts the id; the reply arrives at useSccess or useFailure. A reply
 * carrying errorCode only shows a dialog and lifts the mask. Any other reply updates points,
 * inventory limits, characters, items and stock in MenuCommon, removes the item from owned data,
 * notifies the calling window and destroys this GameObject. A failed request offers a retry, which
 * calls startUse again with the stored id and window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Item_usecommand : API_ActionBase
{
    private API_Access     apiAccessor;
    private Dictionary<string, object> postData;

    /// <summary>
    /// Kept so that retry can resend the same request and so that a successful reply can remove
    /// this entry from owned-item data.
    /// </summary>
    private string         baseItemID;

    // Result
    private ItemUseWindow  useWindow;
    
    // Method
    public void startUse( string base_id, ItemUseWindow window )
    {
        // Bar start
        startIndicator();
        // Blocks menu input while the request is pending. The error-code branch, cleanup and
        // useFailure each close it again.
        MainMenuScript.dispMenuInputMask();
        apiAccessor = gameObject.AddComponent<API_Access>();
        postData    = new Dictionary<string, object>();

        baseItemID = base_id;
        useWindow = window;
        // The base id is the only value posted.
        postData.Add("base_id", baseItemID);
        // A reply goes to useSccess and a failed request goes to useFailure.
        apiAccessor.StartAccess(DefineURL.Item_usecommand,
                                postData,
                                new DelegateSuccess(useSccess),
                                new DelegateFailure(useFailure),false,false);
    }

    private void useSccess(Dictionary<string, object> ret_data)
    {
        // If errorCode is present, nothing is applied to local state and this GameObject is not
        // destroyed here.
        if (ret_data.ContainsKey("errorCode"))
        {
            int ret_code = Convert.ToInt32(ret_data["errorCode"]);

            // Code 1 and every other code show the same OK dialog. Its button sends returnTop to
            // this GameObject.
            switch (ret_code)
            {
            case 1:
                MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK,
                                              MenuCommon.WindowTextDataDict[64],
                                              Vector2.zero,
                                              gameObject,
                                              "returnTop",
                                              "はい",
                                              null,
                                              null,
                                              "いいえ",
                                              false,
                                              "プレミアムメモリアを返喚する");
                break;
            default :
                MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK,
                                              MenuCommon.WindowTextDataDict[64],
                                              Vector2.zero,
                                              gameObject,
                                              "returnTop",
                                              "はい",
                                              null,
                                              null,
                                              "いいえ",
                                              false,
                                              "プレミアムメモリアを返喚する");
                break;
            }
            
            // The indicator and mask are ended here directly because cleanup is not called on this
            // path.
            endIndicator();
            MainMenuScript.closeMenuInputMask();
            return;
        }
        // The element array must hold at least six entries, or indexing throws. Entry i is
        // converted into Element[i], so "15" at index 2 sets Element[2] to 15.
        string[] element_array = (string[])ret_data["element"];
        for (int i = 0; i < 6; i++)
        {
            MenuCommon.UserPoint.Element[i] = System.Convert.ToInt32(element_array[i]);
        }

        // gem, ep and mog_nut are read without key checks, so each must be present in a reply that
        // has no errorCode.
        MenuCommon.UserPoint.Gem = Convert.ToInt32(ret_data["gem"]);
        MainMenuScript.MenuUINumUpdate = true;

        MenuCommon.UserPoint.FriendPoint = Convert.ToInt32(ret_data["ep"]);

        MenuCommon.UserPoint.MogNut = Convert.ToInt32(ret_data["mog_nut"]);
        
        // The inventory limits are overwritten only when the reply includes them. Otherwise the
        // current values stay.
        if (ret_data.ContainsKey("character_inventory_quest"))
        {
            MenuCommon.UserUnit.InventoryNum_Quest = System.Convert.ToInt32(ret_data["character_inventory_quest"]);
        }

        if (ret_data.ContainsKey("item_inventory_quest"))
        {
            MenuCommon.UserItem.InventoryNum_Quest = System.Convert.ToInt32(ret_data["item_inventory_quest"]);
        }
        
        if (ret_data.ContainsKey("char_data"))
        {
            Utility.Log(ret_data["char_data"].GetType());
            // Each returned character definition is passed on to getCharacterForLocal.
            Dictionary<string, object>[] tmp_data = (Dictionary<string, object>[])ret_data["char_data"];
            foreach (Dictionary<string, object> tmp_define in tmp_data)
            {
                MenuCommon.getCharacterForLocal(tmp_define);
            }
        }

        if (ret_data.ContainsKey("item_data"))
        {
            Utility.Log(ret_data["item_data"].GetType());
            Dictionary<string, object>[] tmp_data = (Dictionary<string, object>[])ret_data["item_data"];
            foreach (Dictionary<string, object> tmp_define in tmp_data)
            {
                // iid becomes the item id, and id is passed on as a string key.
                int id = Convert.ToInt32(tmp_define["iid"]);
                int kind = Convert.ToInt32(tmp_define["kind"]);
                Define.eItemType type = Define.eItemType.none;
                // Kind 0 maps to weapon, 2 to ability and 3 to material. Any other kind, including
                // 1, keeps eItemType.none.
                switch (kind)
                {
                case 0 : type = Define.eItemType.weapon;
                    break;
                case 2 : type = Define.eItemType.ability;
                    break;
                case 3 : type = Define.eItemType.material;
                    break;
                }

                // Each entry adds exactly one item, whatever its kind.
                ItemCommon.AddItemDefault(type, id, 1,Convert.ToString(tmp_define["id"]),string.Empty,0);
            }
        }
                
        if (ret_data.ContainsKey("stock_data"))
        {
            Dictionary<string, object>[] tmp_data = (Dictionary<string, object>[])ret_data["stock_data"];
            foreach (Dictionary<string, object> tmp_define in tmp_data)
            {
                // Each stock entry is handed to u_stock.setLocal.
                u_stock.setLocal(tmp_define);
            }
        }
  
        // Removal happens before finishUseItem, so the window sees owned data without the used
        // item.
        MenuCommon.UserItem.PossData.Remove(baseItemID);
        useWindow.finishUseItem();
        cleanup();
    }   

    /// <summary>
    /// The mask is lifted but this GameObject is kept alive, so that the dialog's retry message can
    /// still reach it.
    /// </summary>
    private void useFailure(Dictionary<string, object> ret_data)
    {
        MainMenuScript.closeMenuInputMask();
        Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
                                  MenuCommon.WindowTextDataDict[65],
                                  Vector2.zero,
                                  gameObject,
                                  "retry",
                                  "リトライ",
                                  null,
                                  null,
                                  "いいえ",
                                  false,
                                  "プレミアムメモリアを返喚する",
                                  true);
        endIndicator();   
    }

    /// <summary>
    /// Ends the indicator, mask and any utility dialog, then destroys this GameObject along with
    /// its API_Access component.
    /// </summary>
    private void cleanup()
    {
        // Bar finish
        endIndicator();
        MainMenuScript.closeMenuInputMask();
        Utility.HideUtilityWindow();
        Destroy(gameObject);
    }

    /// <summary>
    /// On click of retry from retry window.
    /// </summary>
    private void retry()
    {
        // Hides the failure dialog and restarts the whole request with the values stored by the
        // first call.
        SoundDrv.PlaySe("se1001");
        Utility.HideUtilityWindow();
        startUse( baseItemID ,useWindow);
    }
}
