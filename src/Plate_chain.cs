/*
 * Requests ten draw results from the server and stores them, together with related flags, in
 * static fields that other menu code reads. startSet saves its arguments in static fields, posts
 * them with several menu-state values, and waits for fetchSccess or fetchFailure. fetchSccess
 * fills the static chainData slots from three parallel reply arrays and updates gems, gil, bonus
 * lists and Menu_PlateScript flags. fetchFailure maps returnCode onto eResult. Known codes store
 * extra values and clean up, while any other code shows a retry/cancel dialog. retry resends the
 * last arguments; cancel sets errorNext and destroys the GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Plate_chain : MasterFetchBase
{
    private API_Access     apiAccessor;
    private Dictionary<string, object> postData;

    /// <summary>
    /// Set to none when a request starts, to success after a good reply, and to the server's
    /// returnCode after a failure.
    /// </summary>
    public eResult         errorCode;
    /// <summary>
    /// Reset to 0 by each startSet. Only cancel sets it to 1.
    /// </summary>
    public static int      errorNext = 0;

    public static int weaponID;

    /// <summary>
    /// The last arguments to startSet, kept so that retry can send an identical request.
    /// </summary>
    private int            mType;
    public static bool mIsNormalChain;
    public static bool mIsGoldAll;
    public static bool mIsChaos;
    public static int mMog;
    public static int mMogId;

    /// <summary>
    /// One draw result per slot, filled field by field in fetchSccess.
    /// </summary>
    public struct ChainData
    {
        public int id;
        public int listId;
        public int color;
        public int weaponId;
        public int rare;
        public bool isNew;

        /// <summary>
        /// The local character record returned by getCharacterForLocal for this slot.
        /// </summary>
        public u_character getChatData;
    }

    /// <summary>
    /// Ten fixed slots, matching the loop bound in fetchSccess. Because the array is static, every
    /// success overwrites it for all readers.
    /// </summary>
    public static ChainData[] chainData = new ChainData[10];

    /// <summary>
    /// Mirrors the server's returnCode values. The unassigned members continue from chara = 12, so
    /// charaNumError is 13, and so on up to eventStart at 19. max is 101.
    /// </summary>
    public enum eResult
    {
        none = -1,
        success = 1,
        remainingTime = 11,
        notEnoughGem = 10,
        chara = 12,
        charaNumError,
        notEnoughMogPoint,
        notEnoughMogGoldTicket,
        notEnoughMogSilverTicket,
        notFesta,
        notEvent,
        festaStart,
        eventStart,
        notEnoughGil = 31,
        checkGemOk=50,
        checkGemNg=51,
        updateMogPoint = 100,

        max
    }

    /// <summary>
    /// Methods
    /// </summary>
    public override void startFetch()
    {
    }

    /// <summary>
    /// Every parameter is posted, with each bool sent as 1 or 0.
    /// </summary>
    public void startSet( int type, bool isNormalChain=false, bool isGoldAll = false, int mog = 0, bool isChaos = false, int mog_id = 0 )
    {
        // Bar start
        startIndicator();
        apiAccessor = gameObject.AddComponent<API_Access>();
        postData = new Dictionary<string, object>();

        postData.Add( "type", type );
        // isFesta is 1 when either the ExabattliaStatus or the EndlessStatus equals 2, and 0
        // otherwise.
        postData.Add( "isFesta", (MainMenuScript.ExabattliaStatus == 2 || MainMenuScript.EndlessStatus == 2 ) ? 1 : 0 );
        // Posts the current number of owned characters.
        postData.Add( "charaNum", MenuCommon.UserUnit.PossData.Count );

        postData.Add("eventParam",MenuCommon.EventParameter.PlateFlag);
        // Posts the value that a previous reply may have updated from limitedMoogle.
        postData.Add("isLimited",MainMenuScript.mogChainState);
        postData.Add("isNormalChain", isNormalChain ? 1 : 0);
        postData.Add("isGoldAll", isGoldAll ? 1 : 0);
        postData.Add("isChaos", isChaos ? 1 : 0);
        postData.Add("mog", mog);

        postData.Add("mog_id", mog_id);

        // These values are stored before the request is sent, so that retry after a failure reuses
        // them unchanged.
        mIsNormalChain = isNormalChain;
        mIsGoldAll = isGoldAll;
        mIsChaos = isChaos;
        mMog = mog;
        mType = type;
        mMogId = mog_id;
        errorNext = 0;
        errorCode = eResult.none;

        startIndicator();
        apiAccessor.StartAccess(DefineURL.Plate_chain,
                                postData,
                                new DelegateSuccess(fetchSccess),
                                new DelegateFailure(fetchFailure),false,false);
    }

    /// <summary>
    /// Fetch event finish. OK.
    /// </summary>
    /// <param name="ret_data">Ret_data.</param>
    private void fetchSccess(Dictionary<string, object> ret_data)
    {
        Utility.Log(ret_data);
        // The payload is nested under returnData. The character, pictlogica and color arrays are
        // read by the same index and must each have ten or more entries.
        Dictionary<string, object> returnData = (Dictionary<string, object>)ret_data["returnData"];
        
        Dictionary<string, object>[] charData = (Dictionary<string, object>[])returnData["character"];
        Dictionary<string, object>[] pictData = (Dictionary<string, object>[])returnData["pictlogica"];
        
        string[] colorData = (string[])returnData["color"];

        // For each slot, isNew is true unless some PlateDataDict entry has the same PictId. For
        // example, cid 305 with no matching entry is marked new.
        for (int i = 0; i < 10; i++)
        {
            chainData[i].id = Convert.ToInt32(charData[i]["cid"]);
            chainData[i].listId = Convert.ToInt32(charData[i]["listId"]);
            chainData[i].color = Convert.ToInt32(colorData[i]);
            chainData[i].weaponId = Convert.ToInt32(charData[i]["weapon_id"]);
            chainData[i].rare = Convert.ToInt32(charData[i]["rare"]);
            
            int cid = Convert.ToInt32(charData[i]["cid"]);
            bool cid_new = true;
            foreach (KeyValuePair<int,PlateData> tmp_kvp in MenuCommon.PlateDataDict)
            {
                if (tmp_kvp.Value.PictId == cid)
                {
                    cid_new = false;
                    break;
                }
            }
            chainData[i].isNew = cid_new;

            // The character and pictlogica entries of the same slot are wrapped into one
            // dictionary for getCharacterForLocal.
            chainData[i].getChatData = MenuCommon.getCharacterForLocal(new Dictionary<string, object>()
            {
                {"character",charData[i]},
                {"pictlogica",pictData[i]}
            });
        }

        // Success is recorded before the optional fields are read.
        errorCode = eResult.success;

        if (returnData.ContainsKey("limitedMoogle"))
        {
            // Stored so that the next startSet posts it as isLimited.
            MainMenuScript.mogChainState = Convert.ToInt32(returnData["limitedMoogle"]);
        }

        Utility.Log("Gem : "+MenuCommon.UserPoint.Gem+" -> "+ Convert.ToInt32(returnData["gem"]));
        // gem is read without a key check, so it must be present.
        MenuCommon.UserPoint.Gem = Convert.ToInt32(returnData["gem"]);


        if (returnData.ContainsKey("gil"))
        {
            MenuCommon.UserPoint.Gil = System.Convert.ToInt32(returnData["gil"]);
        }
        
        // The bonus list is cleared on every success. bonus_char, bonus_item and bonus_scrip are
        // processed only when bonus is present.
        MenuCommon.addPlateBonus.Clear();
        if (returnData.ContainsKey("bonus"))
        {
            Dictionary<string, object>[] bonusData = (Dictionary<string, object>[])returnData["bonus"];
            foreach(Dictionary<string, object> tmp_bonus in bonusData)
            {
                // Each bonus gets its type cast to eItemType, an id and an amount, and a flag that
                // is true only when adv equals 1.
                MenuCommon.ItemData_plate tmpBonus = new MenuCommon.ItemData_plate((Define.eItemType)System.Convert.ToInt32(tmp_bonus["type"]),
                                                                     System.Convert.ToInt32(tmp_bonus["id"]),
                                                                     System.Convert.ToInt32(tmp_bonus["amount"]),
                                                                     System.Convert.ToInt32(tmp_bonus["adv"]) == 1);

                MenuCommon.addPlateBonus.Add(tmpBonus);
            }
            
            if (returnData.ContainsKey("bonus_char"))
            {
                Dictionary<string, object>[] tmp_data = (Dictionary<string, object>[])returnData["bonus_char"];
                foreach (Dictionary<string, object> tmp_define in tmp_data)
                {
                    MenuCommon.getCharacterForLocal(tmp_define);
                }
            }
            
            if (returnData.ContainsKey("bonus_item"))
            {
                Dictionary<string, object>[] tmp_data = (Dictionary<string, object>[])returnData["bonus_item"];
                foreach (Dictionary<string, object> tmp_define in tmp_data)
                {
                    MenuCommon.getItemForLocal(tmp_define);
                }
            }
            
            if (returnData.ContainsKey("bonus_scrip"))
            {
                Dictionary<string, object>[] tmp_data = (Dictionary<string, object>[])returnData["bonus_scrip"];
                foreach (Dictionary<string, object> tmp_define in tmp_data)
                {
                    MenuCommon.getScripForLocal(tmp_define);
                }
            }
        }

        // Defaults to false. When all_gold is present, the value 1 gives false and any other value
        // gives true, so all_gold 0 enables it.
        Menu_PlateScript.IsGoldAllEnable = false;
        if (returnData.ContainsKey("all_gold"))
        {
            bool isEnable;
            if(Convert.ToInt32(returnData["all_gold"]) == 1)
            {
                isEnable = false;
            }
            else
            {
                isEnable = true;
            }
            Menu_PlateScript.IsGoldAllEnable = isEnable;
        }

        // Depends only on whether the chaos key is present, not on its value.
        Menu_PlateScript.IsChaosEnable = returnData.ContainsKey("chaos");


        MenuCommon.timerUpdate = false;

        cleanup();
    }
    
    /// <summary>
    /// Fetch event finish. NG.
    /// </summary>
    /// <param name="ret_data">Ret_data.</param>
    private void fetchFailure(Dictionary<string, object> ret_data)
    {
        Utility.Log("fetch failure");
        // A returnCode of 17, for example, becomes notFesta.
        errorCode = (eResult)((int)ret_data["returnCode"]);
        endIndicator();

        // These are cleared on every failure, so only a checkGem reply can leave nonzero values.
        Menu_PlateScript.getMogPoint = 0;
        Menu_PlateScript.getMogPointID = 0;

        switch (errorCode)
        {
        // These four codes clean up without a dialog.
        case eResult.notFesta:
        case eResult.notEvent:
        case eResult.festaStart:
        case eResult.eventStart:
            MenuCommon.timerUpdate = false;
            cleanup();
            break;
        // needGem becomes -1 when absent. The mog values are set only if supplied, and timerUpdate
        // is left unchanged.
        case eResult.checkGemOk:
        case eResult.checkGemNg:
            if (ret_data.ContainsKey ("needGem")) {
                Menu_PlateScript.needGem = System.Convert.ToInt32 (ret_data ["needGem"]);
            } else {
                Menu_PlateScript.needGem = -1;
            }
            if (ret_data.ContainsKey("getMog"))
            {
                Menu_PlateScript.getMogPoint = System.Convert.ToInt32(ret_data["getMog"]);
            }
            if (ret_data.ContainsKey("getMogID"))
            {
                Menu_PlateScript.getMogPointID = System.Convert.ToInt32(ret_data["getMogID"]);
            }

            cleanup();
            break;
        case eResult.updateMogPoint:
            MenuCommon.timerUpdate = false;
            cleanup();
            break;
        case eResult.notEnoughGem:
            {
                // The client's gem count is synced to the server's value before cleaning up.
                int gem = (int)(ret_data["gem"]);
                MenuCommon.UserPoint.Gem = gem;
                MainMenuScript.MenuUINumUpdate = true;
                
                MenuCommon.timerUpdate = false;
                cleanup();                
                break;
            }
            // This object stays alive, so the YES_NO dialog can call retry or cancel on it. The
            // indicator is already ended.
            default:
                MenuCommon.timerUpdate = false;
                Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO,
                                          MenuCommon.WindowTextDataDict[65],
                                          Vector2.zero,
                                          gameObject,
                                          "retry",
                                          "リトライ",
                                          gameObject,
                                          "cancel",
                                          "キャンセル",
                                          false,
                                          "プレミアムメモリアを返喚する",
                                          true);
            
            break;
        }
    }

    /// <summary>
    /// Hides any dialog, ends the indicator and destroys this GameObject.
    /// </summary>
    private void cleanup()
    {
        // Bar finish
        Utility.HideUtilityWindow();
        endIndicator();
        Destroy(gameObject);
    }   

    // NO button
    private void cancel()
    {
        // Tells other code that the user gave up after a failure.
        errorNext = 1;
        MainMenuScript.closeMenuInputMask();
        Utility.HideUtilityWindow();
        cleanup();
    }

    /// <summary>
    /// On click of retry from retry window.
    /// </summary>
    private void retry()
    {
        Utility.HideUtilityWindow();
        // Resends the stored arguments from the last startSet.
        startSet( mType ,mIsNormalChain, mIsGoldAll, mMog, mIsChaos, mMogId);
    }
}
