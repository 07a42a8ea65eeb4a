/*
 * Handles the flow between endless-mode battles. startBattleEnd posts a battle's result, and
 * successBattleEnd copies the reply into static Menu_Endless and QuestResData state. It then, by
 * server status, opens the retry prompt, marks a retire, stores drops for a block clear, or slides
 * in the next-battle panel. The panel and the yes/no prompts call startNextBattle with stat 1 (go
 * on or retry) or 2 (retire). successNextBattle either scrolls the floor map, with UI_Out then
 * setting NEXT_BATTLE, or sets RETRY or RETIRE, and outside code reads the outcome through
 * NextStatus. Update refreshes the eP cost label and funds display every frame, while isClick and
 * isNextUIMove block button input during requests and panel moves.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using JsonFx.Json;

/// <summary>
/// Menu_EndlessNextBattle クラス.
/// </summary>
public class Menu_EndlessNextBattle : MonoBehaviour
{

    /// <summary>
    /// Outcome exposed through NextStatus. It is NON after Start or InitNextStatus and
    /// BATTLE_END_ACCESS while the battle-end request is in flight; the server-reply handlers set
    /// the other values.
    /// </summary>
    public enum eNextStatus
    {
        NON,
        BATTLE_END_ACCESS,
        NEXT_BATTLE,
        BLOCK_CLEAR,
        RETIRE,
        RETRY,
    }

    private const float moveSpeed = 30;

    /// <summary>
    /// Static, lazily created by GetInstance, so every caller shares one panel object.
    /// </summary>
    static GameObject goMySelf = null;

    public API_Access apiAcs;
    public GameObject goNextBattle;
    public UILabel epNum;
    public UIButton goEnterBtn;
    public GameObject goEntryUI;
    public Menu_EndlessScrollFloorMap scrollFloorMap;

    public GameObject[] goItem;
    public UILabel[] ulItemName;
    public UISprite[] usEffectNum;

    /// <summary>
    /// Last stat value sent, kept so the restart handlers can resend the same request after a
    /// failed call.
    /// </summary>
    private int api_status;
    /// <summary>
    /// eP cost of the next step, compared with MenuCommon.UserPoint.FriendPoint in SetAllPrice and
    /// checkNextEp. It starts at epDefList[0].eP and is overridden by entry_ep when the reply has
    /// it.
    /// </summary>
    private int allPrice;
    /// <summary>
    /// Click lock. It is set when a request starts or the panel opens, and only UI_In clears it, so
    /// taps after ClickNextBattle or ClickReturn are ignored until the panel is shown again.
    /// </summary>
    private bool isClick;
    private eNextStatus nextStatus;
    private GameObject goItemWindow;
    /// <summary>
    /// The prompt currently shown. v2UtilWin, set in Start to (0, -220), is the offset every yes/no
    /// prompt here uses.
    /// </summary>
    private GameObject goUtilWin;
    private Vector2 v2UtilWin;
    /// <summary>
    /// Battle turn data kept alongside api_status so restartBattleEnd can resend the same log.
    /// </summary>
    private List<JalvodexUtility.BattleTurnData> bufbattleTurnDatList;
    public GameObject goAchieveCamera;
    /// <summary>
    /// Which window the funds display was last attached to. setFunds compares against it so the
    /// display is rebuilt only when the target changes.
    /// </summary>
    private enum eFundsLayer
    {
        non,
        nextBattle,
        epWindow,
        utilityWinndow,
    }
    private eFundsLayer fundsLayer;


    /// <summary>
    /// Static flag set while UI_In or UI_Out runs. The click handlers refuse input while it is
    /// true.
    /// </summary>
    public static bool isNextUIMove = false;
    private bool epWindowOpenFlg = false;
    /// <summary>
    /// Starting at -1 means the first setFunds call normally sees a change and resets fundsLayer.
    /// </summary>
    private int bef_gem_num = -1;
    private int bef_ep_num = -1;
    private float movOfsX;
    private Vector3 startVec_Map;
    private Vector3 startVec_UI;

    /// <summary>
    /// Loads the prefab only when no instance exists; Unity's null check is also true after the
    /// object is destroyed. Every call hides goNextBattle and goAchieveCamera, so a reused panel
    /// always starts hidden.
    /// </summary>
    public static GameObject GetInstance()
    {
        if (goMySelf == null)
        {
            goMySelf = Instantiate(Resources.Load("Prefab/Endless_NextBattle")) as GameObject;
        }

        goMySelf.GetComponent<Menu_EndlessNextBattle>().goNextBattle.SetActive(false);
        goMySelf.GetComponent<Menu_EndlessNextBattle>().goAchieveCamera.SetActive(false);
        return goMySelf;
    }


    public eNextStatus NextStatus
    {
        get
        {
            return nextStatus;
        }
    }

    // Use this for initialization
    void Start()
    {
        fundsLayer = eFundsLayer.non;
        // 最初の設定
        InitNextStatus();

        // Initial item window under this object on layer 14, hidden at once. Later prompts replace
        // goItemWindow with one parented to the prompt.
        goItemWindow = QuestItemWindow.GetInstance(gameObject, 14);
        v2UtilWin = new Vector2(0, -220);
        goItemWindow.SetActive(false);

        // 到達階層再設定
        Menu_Endless.isOmoteClear = false;
    }

    /// <summary>
    /// Per frame, the cost label and button state are refreshed first, then the funds display is
    /// placed on the topmost relevant window.
    /// </summary>
    void Update()
    {
        SetAllPrice();
        setFunds();
    }


    /// <summary>
    /// Lets outside code reset the outcome to NON after acting on it.
    /// </summary>
    public void InitNextStatus()
    {
        nextStatus = eNextStatus.NON;
    }

    /// <summary>
    /// Hides any prompt and shows the indicator, then marks BATTLE_END_ACCESS and posts stat, the
    /// frog total and a battle log. The reply goes to successBattleEnd or failureBattleEnd. status
    /// and the list are saved first so a retry resends exactly this request.
    /// </summary>
    public void startBattleEnd(int status, List<JalvodexUtility.BattleTurnData> battleTurnDatList = null)
    {
        Utility.HideUtilityWindow();
        goItemWindow.SetActive(false);

        Utility.startIndicator();

        nextStatus = Menu_EndlessNextBattle.eNextStatus.BATTLE_END_ACCESS;

        api_status = status;
        bufbattleTurnDatList = battleTurnDatList;

        Dictionary<string, object> ht = new Dictionary<string, object>();
        ht.Clear();
        ht.Add("stat", status);
        ht.Add("frog", QuestResData.frogTotal);

        // With no turn data the battlelog key is still sent, holding an empty string.
        string battleLog = string.Empty;
        if (battleTurnDatList != null)
        {
            battleLog = BattleLog.setEndlessBattleData(battleTurnDatList);
        }
        ht.Add("battlelog", battleLog);



        apiAcs.StartAccess(DefineURL.ENDLESS_BATTLE_END, ht, successBattleEnd, failureBattleEnd);
    }

    /// <summary>
    /// Copies the reply into shared state in a fixed order: eP balance, use items, achievements,
    /// entry cost, earned eP, friend floors, rewards, last floor and titles. Only then does it
    /// branch on status. The returnData, status, ep and quest.item keys are read without checks, so
    /// a missing one throws.
    /// </summary>
    void successBattleEnd(Dictionary<string, object> retDat)
    {

        Utility.endIndicator();

        Dictionary<string, object> dicData = (Dictionary<string, object>)retDat["returnData"];
        int status = int.Parse(dicData["status"].ToString());

        //通貨数変更(EPだけ)
        MenuCommon.UserPoint.FriendPoint = int.Parse(dicData["ep"].ToString());

        allPrice = Menu_Endless.epDefList[0].eP;

        Dictionary<string, object> dictTmp = (Dictionary<string, object>)dicData["quest"];
        string strItem = dictTmp["item"].ToString();
        // quest.item is itself a JSON string, deserialized here into an array; useitemList is
        // rebuilt from scratch each time.
        Dictionary<string, object>[] itemDicAry = (Dictionary<string, object>[])JsonReader.Deserialize(strItem);
        Menu_Endless.useitemList.Clear();
        Menu_Endless.UseItem useItem;
        foreach (Dictionary<string, object> itemDic in itemDicAry)
        {
            useItem = new Menu_Endless.UseItem();
            useItem.id = int.Parse(itemDic["id"].ToString());
            useItem.opt = int.Parse(itemDic["opt"].ToString());
            Menu_Endless.useitemList.Add(useItem);
        }

        Menu_Endless.SetAchiveData(dicData);

        if (dicData.ContainsKey("entry_ep"))
        {
            allPrice = Menu_Endless.entryEp = int.Parse(dicData["entry_ep"].ToString());
        }

        // Reset so a reply without get_ep does not carry over eP earned in an earlier battle.
        QuestResData.eP = 0;
        if (dicData.ContainsKey("get_ep"))
        {
            QuestResData.eP = int.Parse(dicData["get_ep"].ToString());
        }

        // フレンド階層データ取得
        Menu_Endless.floorMapFriendList.Clear();
        // The friend list was cleared above even when friend_floor is absent, so an older list
        // never lingers.
        Menu_Endless.FloorMapFriend floorMapFriend;
        if (dicData.ContainsKey("friend_floor"))
        {
            Dictionary<string, object>[] friend_floor_dicAry = (Dictionary<string, object>[])dicData["friend_floor"];

            foreach (Dictionary<string, object> dicTemp in friend_floor_dicAry)
            {
                floorMapFriend = new Menu_Endless.FloorMapFriend();
                floorMapFriend.name = dicTemp["name"].ToString();
                floorMapFriend.floor = int.Parse(dicTemp["floor"].ToString());
                floorMapFriend.cid = int.Parse(dicTemp["cid"].ToString());
                Menu_Endless.floorMapFriendList.Add(floorMapFriend);
            }
        }

        // 報酬データ取得
        Menu_Endless.notAchievedList.Clear();
        Menu_Endless.floorMapAchievedDic.Clear();
        int num;
        Menu_Endless.RewardDataList rewardList;
        Menu_Endless.RewardData rewardData;
        if (dicData.ContainsKey("reward_not_achived"))
        {
            Dictionary<string, object>[] reward_not_achived_dicAry = (Dictionary<string, object>[])dicData["reward_not_achived"];

            foreach (Dictionary<string, object> dicTemp in reward_not_achived_dicAry)
            {
                num = int.Parse(dicTemp["floor"].ToString());
                // Several entries for the same floor share one list instead of adding a duplicate
                // key.
                if (!Menu_Endless.floorMapAchievedDic.ContainsKey(num))
                {
                    rewardList = new Menu_Endless.RewardDataList();
                    Menu_Endless.floorMapAchievedDic.Add(num, rewardList);
                }
                // The reward_script key must exist. A null value means the reward is given in flat
                // fields; otherwise it is a JSON array using the short keys t, c, i and q. For
                // example, two floor-10 entries, one flat and one with a two-item script, give
                // floorMapAchievedDic[10] three rewards and add three to notAchievedList.
                if (dicTemp["reward_script"] == null)
                {
                    rewardData = new Menu_Endless.RewardData();
                    rewardData.reward_text = dicTemp["reward_text"].ToString();
                    rewardData.category = int.Parse(dicTemp["reward_category"].ToString());
                    rewardData.item_id = int.Parse(dicTemp["reward_item_id"].ToString());
                    rewardData.quantity = int.Parse(dicTemp["reward_quantity"].ToString());
                    Menu_Endless.notAchievedList.Add(rewardData);
                    Utility.Log("notAchievedList Add " + Menu_Endless.notAchievedList.Count);

                    Menu_Endless.floorMapAchievedDic[num].rewardList.Add(rewardData);
                }
                else
                {
                    Dictionary<string, object>[] reward_script_dicAry = JsonReader.Deserialize<Dictionary<string, object>[]>(dicTemp["reward_script"].ToString());
                    foreach (Dictionary<string, object> scriptTemp in reward_script_dicAry)
                    {
                        rewardData = new Menu_Endless.RewardData();
                        rewardData.reward_text = scriptTemp["t"].ToString();
                        rewardData.category = int.Parse(scriptTemp["c"].ToString());
                        rewardData.item_id = int.Parse(scriptTemp["i"].ToString());
                        rewardData.quantity = int.Parse(scriptTemp["q"].ToString());
                        Menu_Endless.notAchievedList.Add(rewardData);
                        Utility.Log("notAchievedList Add " + Menu_Endless.notAchievedList.Count);

                        Menu_Endless.floorMapAchievedDic[num].rewardList.Add(rewardData);
                    }
                }
            }
        }

        // ラス階層データ取得
        Menu_Endless.lastFloor = new Menu_Endless.LastFloor();
        // lastFloor is always replaced, and keeps its default fields when last_floor is absent.
        // The values are stored as strings.
        if (dicData.ContainsKey("last_floor"))
        {
            Dictionary<string, object> last_floorDic = (Dictionary<string, object>)dicData["last_floor"];
            Menu_Endless.lastFloor.floorNum = last_floorDic["n"].ToString();
            Menu_Endless.lastFloor.maxFloorNum = last_floorDic["m"].ToString();
        }


        // Forces setFunds to reattach the funds display on the next frame.
        fundsLayer = eFundsLayer.non;

        // Cleared here, and set again only by status 2 below.
        Menu_EndlessEnd.isReturn = false;


        // 称号
        int titleId;
        // A new title id goes into both the newly gained list and the player's owned titles.
        if (dicData.ContainsKey("get_title_id"))
        {
            titleId = Convert.ToInt32(dicData["get_title_id"]);
            MenuCommon.getTitleList.Add(titleId);
            MenuCommon.UserCore.PlayerTitle.Add(titleId);
        }
        if (dicData.ContainsKey("title_add_char"))
        {
            Dictionary<string,object>[] type1 = (Dictionary<string,object>[])dicData["title_add_char"];
            foreach(Dictionary<string,object> dic in type1)
            {
                MenuCommon.getCharacterForLocal (dic);
            }
        }
        if (dicData.ContainsKey("title_add_item"))
        {
            int item_id;
            int item_type;
            Define.eItemType itemCategory;
            Dictionary<string,object>[] type2 = (Dictionary<string,object>[])dicData["title_add_item"];
            foreach(Dictionary<string,object> dic in type2)
            {
                item_id = Convert.ToInt32(dic["iid"]);
                item_type = Convert.ToInt32(dic["kind"]);//種類0武器1？2ジェム3素材
                // Kind 1 and any unlisted kind leave the category as none. Each item is added with
                // quantity 1 and the reply's id as a string.
                itemCategory = Define.eItemType.none;
                switch(item_type){
                case 0:
                    itemCategory = Define.eItemType.weapon;
                    break;
                case 2:
                    itemCategory = Define.eItemType.ability;
                    break;
                case 3:
                    itemCategory = Define.eItemType.material;
                    break;
                }
                ItemCommon.AddItemDefault(itemCategory, item_id, 1, Convert.ToString( dic["id"]), string.Empty, 0);
            }
        }
        if (dicData.ContainsKey("title_add_stock"))
        {
            Dictionary<string,object>[] type3 = (Dictionary<string,object>[])dicData["title_add_stock"];
            foreach(Dictionary<string,object> dic in type3)
            {
                u_stock.setLocal (dic);
            }
        }



        // 1 opens the retry prompt, 2 marks a retire, and 3 stores drops and marks BLOCK_CLEAR. 4
        // slides in the next-battle panel, and 5 acts like 3 but also sets isOmoteClear. Any other
        // value leaves nextStatus at BATTLE_END_ACCESS.
        switch (status)
        {
            case 1:
                //リトライ選択表示
                openRetryWindow();
                break;

            case 2:
                //帰還の処理
                Menu_EndlessEnd.isReturn = true;
                nextStatus = Menu_EndlessNextBattle.eNextStatus.RETIRE;
                break;

            case 3:
                QuestResData.dropData.dropItem.Clear();
                Quest_clear.SetDropItem(dicData);
                nextStatus = Menu_EndlessNextBattle.eNextStatus.BLOCK_CLEAR;
                break;

            case 4:
                // 行く選択表示
                openNextWindow();
                break;

            case 5:
                QuestResData.dropData.dropItem.Clear();
                Quest_clear.SetDropItem(dicData);
                nextStatus = Menu_EndlessNextBattle.eNextStatus.BLOCK_CLEAR;
                Menu_Endless.isOmoteClear = true;
                break;
        }

    }

    /// <summary>
    /// errorMessage and errorCode are optional; without them the default text and code 0 are used.
    /// Code 101 offers only a button that leads to ReturnMenu, and every other code offers a retry
    /// through restartBattleEnd. Handlers are given as method-name strings that must match the
    /// methods here.
    /// </summary>
    void failureBattleEnd(Dictionary<string, object> retDat)
    {
        Utility.endIndicator();
        string msg = "通信に失敗しました";
        int errorCode = 0;

        Dictionary<string, object> dic = new Dictionary<string, object>();
        if (retDat.ContainsKey("returnData"))
        {
            dic = (Dictionary<string, object>)retDat["returnData"];
            if (dic.ContainsKey("errorMessage")) msg = dic["errorMessage"].ToString();
            if (dic.ContainsKey("errorCode")) errorCode = int.Parse(dic["errorCode"].ToString());
        }

        switch (errorCode)
        {
            //サーバーエラー
            case 101:
                Utility.dispUtilityWindow(MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject,
                    "ReturnMenu", "OK", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
                break;

            //その他
            default:
                Utility.dispUtilityWindow(MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject,
                    "restartBattleEnd", "リトライ", null, null,"いいえ", false, "プレミアムメモリアを返喚する");
                break;
        }
    }

    /// <summary>
    /// Resends the battle-end request with the saved stat and turn data.
    /// </summary>
    void restartBattleEnd()
    {
        JalvodexUtility.PlaySE_OK();
        startBattleEnd(api_status, bufbattleTurnDatList);
    }





    /// <summary>
    /// Also writes the floor from the reply. Its status mapping differs from successBattleEnd: 3
    /// opens the next window and 4 stores drops for BLOCK_CLEAR.
    /// </summary>
    void successDebugBattleEnd(Dictionary<string, object> retDat)
    {

        Utility.endIndicator();

        // テスト用に強制次ステータスを格納
        Dictionary<string, object> dicData = (Dictionary<string, object>)retDat["returnData"];
        int status = int.Parse(dicData["status"].ToString());
        Menu_Endless.statusData.n_floor = int.Parse(dicData["floor"].ToString());
        switch (status)
        {
            case 1:
                //リトライメニュー表示
                openRetryWindow();
                break;

            case 2:
                //強制帰還
                nextStatus = Menu_EndlessNextBattle.eNextStatus.RETIRE;
                break;

            case 3:
                openNextWindow();
                break;

            case 4:
                QuestResData.dropData.dropItem.Clear();
                Quest_clear.SetDropItem(dicData);
                nextStatus = Menu_EndlessNextBattle.eNextStatus.BLOCK_CLEAR;
                break;
        }


    }

    /// <summary>
    /// isClick is set before the panel slides in, and UI_In clears it once the panel is placed.
    /// </summary>
    void openNextWindow()
    {
        Utility.HideUtilityWindow();
        goItemWindow.SetActive(false);
        isClick = true;

        StartCoroutine("UI_In");
    }

    /// <summary>
    /// Drops the prompt and checks the eP cost again, which reopens the shop if eP is still short.
    /// </summary>
    void ResetNextWindow()
    {
        Utility.HideUtilityWindow();
        goItemWindow.SetActive(false);

        checkNextEp();
    }

    /// <summary>
    /// Polled every 0.1 s after checkNextEp opens the shop. Once the shop closes, polling stops. A
    /// startEp status leads to the return prompt; any other status rechecks the cost. For example,
    /// with allPrice 200 and 150 eP, closing the shop without buying reopens it.
    /// </summary>
    void check_epshop_end_nextwindow()
    {
        if (!MEnu_ExaEpWindow.IsOpen())
        {
            CancelInvoke("check_epshop_end_nextwindow");

            MEnu_ExaEpWindow.eStatus retStatus = MEnu_ExaEpWindow.Status;
            if (retStatus == MEnu_ExaEpWindow.eStatus.startEp)
            {
                goUtilWin = Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO, "帰還しますか？", v2UtilWin,
                                       gameObject, "yesReturn", "はい", gameObject, "noReturn", "いいえ", false);
                // The item window is re-created under the new prompt and placed above it at (0,
                // 130, -505). The same placement repeats for every prompt below.
                goItemWindow = QuestItemWindow.GetInstance(goUtilWin, goUtilWin.layer);
                goItemWindow.transform.localPosition = new Vector3(0, 130, -505);
            }
            else
            {
                // 購入してない場合は元に戻ってくる
                ResetNextWindow();
            }
        }
    }

    /// <summary>
    /// Second confirmation warning that drops are lost. Yes retires through yesRetire (stat 2); no
    /// returns to the next window.
    /// </summary>
    void yesReturn()
    {
        JalvodexUtility.PlaySE_OK();
        goUtilWin = Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO, "ドロップしたアイテムは入手出来ませんが\n帰還しますか？", v2UtilWin,
                               gameObject, "yesRetire", "はい", gameObject, "noReturn", "いいえ", false);
        goItemWindow = QuestItemWindow.GetInstance(goUtilWin, goUtilWin.layer);
        goItemWindow.transform.localPosition = new Vector3(0, 130, -505);
    }

    void noReturn()
    {
        JalvodexUtility.PlaySE_OK();
        ResetNextWindow();
    }

    /// <summary>
    /// Callers pass 1 to go on or retry and 2 to retire. The value is kept so restartNextBattle can
    /// resend it.
    /// </summary>
    void startNextBattle(int status)
    {
        Utility.HideUtilityWindow();
        goItemWindow.SetActive(false);

        Utility.startIndicator();

        api_status = status;

        Dictionary<string, object> ht = new Dictionary<string, object>();
        ht.Clear();
        ht.Add("stat", status);

        apiAcs.StartAccess(DefineURL.ENDLESS_NEXT_BATTLE, ht, successNextBattle, failureNextBattle);
    }

    /// <summary>
    /// e_stat.n_floor is required and updates the current floor. Status 1 scrolls the floor map,
    /// whose callback setUIOut runs UI_Out, which ends at NEXT_BATTLE. 2 hides the panel with
    /// RETRY, 3 sets isReturn with RETIRE, and any other status changes nothing.
    /// </summary>
    void successNextBattle(Dictionary<string, object> retDat)
    {
        Utility.endIndicator();
        goItemWindow.SetActive(false);
        goEntryUI.SetActive(false);

        Dictionary<string, object> dicData = (Dictionary<string, object>)retDat["returnData"];
        int status = int.Parse(dicData["status"].ToString());

        //通貨数変更(EPだけ)
        MenuCommon.UserPoint.FriendPoint = int.Parse(dicData["ep"].ToString());


        Dictionary<string, object> e_statDic = (Dictionary<string, object>)dicData["e_stat"];
        Menu_Endless.statusData.n_floor = int.Parse(e_statDic["n_floor"].ToString());

        Menu_Endless.SetAchiveData(dicData);

        // ラス階層データ取得
        Menu_Endless.lastFloor = new Menu_Endless.LastFloor();
        if (dicData.ContainsKey("last_floor"))
        {
            Dictionary<string, object> last_floorDic = (Dictionary<string, object>)dicData["last_floor"];
            Menu_Endless.lastFloor.floorNum = last_floorDic["n"].ToString();
            Menu_Endless.lastFloor.maxFloorNum = last_floorDic["m"].ToString();
        }
        // Cleared before the switch; only case 3 sets it back.
        Menu_EndlessEnd.isReturn = false;
        switch (status)
        {
            case 1:
                scrollFloorMap.startMoveFloorMap(gameObject, "setUIOut");
                break;

            case 2:
                //最初からリトライ
                Utility.HideUtilityWindow();
                goNextBattle.SetActive(false);

                nextStatus = Menu_EndlessNextBattle.eNextStatus.RETRY;
                break;

            case 3:
                //脅威につき帰還
                Menu_EndlessEnd.isReturn = true;
                Utility.HideUtilityWindow();
                goNextBattle.SetActive(false);

                nextStatus = Menu_EndlessNextBattle.eNextStatus.RETIRE;
                break;

            default:
                break;
        }
    }

    void setUIOut()
    {
        StartCoroutine("UI_Out");
    }

    void setNextStatus()
    {
        Utility.Log("setNextStatus");
        Utility.HideUtilityWindow();
        goNextBattle.SetActive(false);

        nextStatus = Menu_EndlessNextBattle.eNextStatus.NEXT_BATTLE;
    }

    /// <summary>
    /// Like failureBattleEnd, but code 111 means eP is short. It asks whether to top up with gems,
    /// and both answers end at the retry prompt.
    /// </summary>
    void failureNextBattle(Dictionary<string, object> retDat)
    {
        Utility.endIndicator();
        goItemWindow.SetActive(false);

        Utility.HideUtilityWindow();

        string msg = "通信に失敗しました";
        int errorCode = 0;

        Dictionary<string, object> dic;
        if (retDat.ContainsKey("returnData"))
        {
            dic = (Dictionary<string, object>)retDat["returnData"];
            if (dic.ContainsKey("errorMessage")) msg = dic["errorMessage"].ToString();
            if (dic.ContainsKey("errorCode")) errorCode = int.Parse(dic["errorCode"].ToString());
        }

        switch (errorCode)
        {
            //サーバーエラー
            case 101:
                Utility.dispUtilityWindow(MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject,
                    "ReturnMenu", "OK", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
                break;

            //EPが足りません.EP補填の確認
            case 111:
                Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO, "ePが足りません\nジェムを使って補填しますか？", Vector2.zero, gameObject,
                    "yesEp", "はい", gameObject, "noEp", "いいえ", false);
                break;

            //その他
            default:
                Utility.dispUtilityWindow(MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject,
                    "restartNextBattle", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
                break;
        }
    }

    /// <summary>
    /// Resends the next-battle request with the saved stat.
    /// </summary>
    void restartNextBattle()
    {
        JalvodexUtility.PlaySE_OK();
        startNextBattle(api_status);
    }

    /// <summary>
    /// Opens the eP shop in mode 1, then polls every 0.1 s for it to close.
    /// </summary>
    void yesEp()
    {
        JalvodexUtility.PlaySE_OK();
        Utility.HideUtilityWindow();
        goItemWindow.SetActive(false);

        MEnu_ExaEpWindow.InitEpWindow(1);

        InvokeRepeating("check_epshop_end", 0, 0.1f);
    }


    /// <summary>
    /// Returns to the retry prompt whether or not anything was bought, and stops its own polling.
    /// </summary>
    void check_epshop_end()
    {
        if (!MEnu_ExaEpWindow.IsOpen())
        {
            openRetryWindow();
            CancelInvoke("check_epshop_end");
        }
    }

    void noEp()
    {
        Utility.HideUtilityWindow();
        goItemWindow.SetActive(false);

        JalvodexUtility.PlaySE_OK();
        openRetryWindow();
    }


    /// <summary>
    /// The price shown comes from epDefList[1]; with eP 50 the prompt reads 50ePでリトライしますか？. Yes
    /// retries with stat 1, and no moves on to the retire confirmation.
    /// </summary>
    void openRetryWindow()
    {
        goUtilWin = Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO, Menu_Endless.epDefList[1].eP+ "ePでリトライしますか？" , v2UtilWin,
                               gameObject, "yesRetry", "はい", gameObject, "noRetry", "いいえ", false);
        goItemWindow = QuestItemWindow.GetInstance(goUtilWin, goUtilWin.layer);
        goItemWindow.transform.localPosition = new Vector3(0, 130, -505);
    }

    void yesRetry()
    {
        JalvodexUtility.PlaySE_OK();
        startNextBattle(1);
    }

    /// <summary>
    /// Retire confirmation. Yes sends stat 2, and no loops back to the retry prompt through
    /// noRetire, so the player keeps cycling until choosing one.
    /// </summary>
    void noRetry()
    {
        JalvodexUtility.PlaySE_OK();
        goUtilWin = Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO, "ドロップしたアイテムは入手出来ませんが\n帰還しますか？", v2UtilWin,
                               gameObject, "yesRetire", "はい", gameObject, "noRetire", "いいえ", false);
        goItemWindow = QuestItemWindow.GetInstance(goUtilWin, goUtilWin.layer);
        goItemWindow.transform.localPosition = new Vector3(0, 130, -505);
    }

    void yesRetire()
    {
        JalvodexUtility.PlaySE_OK();
        startNextBattle(2);
    }

    void noRetire()
    {
        JalvodexUtility.PlaySE_OK();
        openRetryWindow();
    }

    /// <summary>
    /// 次に進む
    /// </summary>
    void ClickNextBattle()
    {
        if (MEnu_ExaEpWindow.IsOpen())
        {
            return;
        }

        if (isClick)
        {
            return;
        }

        if (isNextUIMove)
        {
            return;
        }

        isClick = true;
        JalvodexUtility.PlaySE_OK();
        startNextBattle(1);
    }

    /// <summary>
    /// Unlike the other buttons, it does not set isClick, so the panel stays usable after the shop
    /// (mode 1) closes.
    /// </summary>
    void ClickBuyEp()
    {
        if (MEnu_ExaEpWindow.IsOpen())
        {
            return;
        }

        if (isClick)
        {
            return;
        }

        if (isNextUIMove)
        {
            return;
        }
        JalvodexUtility.PlaySE_OK();
        MEnu_ExaEpWindow.InitEpWindow(1);
    }

    /// <summary>
    /// Sends the retire request (stat 2) directly, with no confirmation prompt.
    /// </summary>
    void ClickReturn()
    {
        if (MEnu_ExaEpWindow.IsOpen())
        {
            return;
        }

        if (isClick)
        {
            return;
        }

        if (isNextUIMove)
        {
            return;
        }

        isClick = true;
        JalvodexUtility.PlaySE_OK();
        startNextBattle(2);
    }

    /// <summary>
    /// Any change in the shop's open state, the gem count or the eP count resets fundsLayer so the
    /// display is rebuilt. Targets are checked by priority: the eP shop menu, then an open utility
    /// window, then the next-battle panel. Each branch redraws only when the target differs from
    /// the last one. If the shop menu is open but its windowParent is inactive, fundsLayer stays
    /// unchanged and the attach is retried on the next frame.
    /// </summary>
    void setFunds()
    {
        if (goMySelf.activeSelf == true)
        {
            if (MEnu_ExaEpWindow.IsOpen() != epWindowOpenFlg
                || MenuCommon.UserPoint.Gem != bef_gem_num
                || MenuCommon.UserPoint.FriendPoint != bef_ep_num)
            {
                epWindowOpenFlg = MEnu_ExaEpWindow.IsOpen();
                bef_gem_num = MenuCommon.UserPoint.Gem;
                bef_ep_num = MenuCommon.UserPoint.FriendPoint;
                fundsLayer = eFundsLayer.non;
            }

            if (MEnu_ExaEpWindow.IsMenuOpen())
            {
                if (fundsLayer != eFundsLayer.epWindow)
                {
                    GameObject goTemp = MEnu_ExaEpWindow.GetInstance().GetComponent<MEnu_ExaEpWindow>().windowParent;
                    if (goTemp.activeSelf)
                    {
                        Menu_Funds.DispMenuFunds(goTemp, true,  MenuCommon.UserPoint.Gem, true,  
                            MenuCommon.UserPoint.FriendPoint, LayerMask.NameToLayer("UtilityWindow"));
                        fundsLayer = eFundsLayer.epWindow;
                        Utility.Log("setFunds epWindow");
                    }
                }
                return;
            }

            if (Utility.UtilWindow != null && Utility.UtilWindow.activeSelf)
            {
                if (fundsLayer != eFundsLayer.utilityWinndow)
                {
                    Menu_Funds.DispMenuFunds(Utility.UtilWindowActiveWindow, MEnu_ExaEpWindow.IsOpen(), MenuCommon.UserPoint.Gem, true,
                         MenuCommon.UserPoint.FriendPoint, LayerMask.NameToLayer("UtilityWindow"));
                    fundsLayer = eFundsLayer.utilityWinndow;
                    Utility.Log("setFunds UtilWindow");
                }
                return;
            }

            if ((fundsLayer != eFundsLayer.nextBattle) && goNextBattle.activeSelf)
            {
                Menu_Funds.DispMenuFunds(goNextBattle.transform.FindChild("EntryUI").gameObject, false, MenuCommon.UserPoint.Gem, true,
                     MenuCommon.UserPoint.FriendPoint, LayerMask.NameToLayer("EventAnnounce"));
                fundsLayer = eFundsLayer.nextBattle;
                Utility.Log("setFunds nextBattle");
            }
        }
        else
        {
            Menu_Funds.HideMenuFunds();
        }
    }

    /// <summary>
    /// Acts only when the cost exceeds the eP held. It then opens the shop in mode 0 and starts
    /// polling check_epshop_end_nextwindow.
    /// </summary>
    void checkNextEp()
    {
        if (allPrice > MenuCommon.UserPoint.FriendPoint)
        {
            MEnu_ExaEpWindow.InitEpWindow(0);
            InvokeRepeating("check_epshop_end_nextwindow", 0, 0.1f);
        }
    }



    /// <summary>
    /// The body contains no yield before yield break, so it runs entirely inside the StartCoroutine
    /// call. The panel is set to (400, 0, -10) and then shifted by -400, ending at (0, 0, -10).
    /// Each goItem is hidden and the floor map restarted, the eP shortfall check runs, and the
    /// click lock is released.
    /// </summary>
    IEnumerator UI_In()
    {
        isNextUIMove = true;

        goNextBattle.SetActive(true);
        goEntryUI.SetActive(true);


        foreach (GameObject item in goItem)
        {
            item.SetActive(false);
        }

        scrollFloorMap.gameObject.SetActive(true);
        scrollFloorMap.OnStart();

        startVec_UI = goEntryUI.transform.localPosition = new Vector3(400, 0, -10);

        movOfsX = 0;

        movOfsX = 400;


        Vector3 v3_ui = new Vector3(startVec_UI.x - movOfsX, startVec_UI.y, startVec_UI.z);
        goEntryUI.transform.localPosition = v3_ui;
        

        checkNextEp();

        isNextUIMove = false;
        isClick = false;

        yield break;
    }

    /// <summary>
    /// Like UI_In it finishes within the StartCoroutine call. The panel moves from (0, 0, -10) by
    /// +400 to (400, 0, -10) before it and the floor map are hidden, and setNextStatus then sets
    /// NEXT_BATTLE.
    /// </summary>
    IEnumerator UI_Out()
    {
        isNextUIMove = true;

        startVec_UI = goEntryUI.transform.localPosition = new Vector3(0, 0, -10);

        movOfsX = 0;


        // 地図が流れる分を計算
        movOfsX = 400;

        Vector3 v3_ui = new Vector3(startVec_UI.x + movOfsX, startVec_UI.y, startVec_UI.z);
        goEntryUI.transform.localPosition = v3_ui;


        goEntryUI.SetActive(false);
        scrollFloorMap.gameObject.SetActive(false);

        isNextUIMove = false;

        setNextStatus();

        yield break;
    }

    /// <summary>
    /// EPコスト書き換え.
    /// </summary>
    void SetAllPrice()
    {
        if (goNextBattle.activeSelf == false) return;
        if (allPrice > MenuCommon.UserPoint.FriendPoint)
        {
            epNum.text = "[ff0000]" + allPrice.ToString() + "eP";
            goEnterBtn.isEnabled = false;
        }
        else
        {
            epNum.text = "[ffffff]" + allPrice.ToString() + "eP";
            goEnterBtn.isEnabled = true;
        }
    }

    /// <summary>
    /// Called from the server-error dialog. It ends the quest save, restores the fixed party and
    /// starts loading the main menu, then closes the dialog.
    /// </summary>
    void ReturnMenu()
    {

        JalvodexUtility.PlaySE_OK();

        //進行状況リセット用
        QuestSave.EndSet();

        Menu_PartyScript.ReturnFixParty();

        //ロード画面へ移行
        SeqList.MainMenu.EntryLoading();

        Utility.HideUtilityWindow();
    }



}
