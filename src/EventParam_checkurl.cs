/*
 * Sends the launch URL to the server, applies any collaboration reward in the reply, and then
 * tells the menu that started the check. Either startGet overload stores its caller and runs
 * getFunc. getFunc adds an API_Access component, shows the indicator and input mask, copies the
 * URL scheme, and posts it under "url" only when it is non-empty. On success a "collabo" block
 * fills the static reward list, stores memoria and items locally, and applies "num_data". Then the
 * stored menu is notified and the GameObject is destroyed. On failure, retry re-enters through the
 * overload that matches the stored caller.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// URLのチェック
/// </summary>
public class EventParam_checkurl : API_ActionBase
{
    // id/PW回収のためのアクセサ
    private API_Access apiAccessor;

    // フッターメニュー
    private FooterMenuScript footerMenu;

    /// <summary>
    /// This is set only by the MainMenuScript overload; getSccess and retry test footerMenu first,
    /// so the footer wins if both are set.
    /// </summary>
    private MainMenuScript mainMenu;


    /// <summary>
    /// 開始
    /// </summary>
    /// <param name="footer">完了を通知するフッターメニュー</param>
    public void startGet(FooterMenuScript footer)
    {
        footerMenu = footer;
        getFunc();
    }

    public void startGet(MainMenuScript mainmenu)
    {
        mainMenu = mainmenu;
        getFunc();
    }

    void getFunc()
    {
        apiAccessor = gameObject.AddComponent<API_Access>();
        startIndicator();

        MainMenuScript.dispMenuInputMaskAlpha();

        // URLスキームの取得
        PictlogicaPlugins.copyUrlScheme();

        // パラメータ作成
        var postData = new Dictionary<string, object>();
        postData.Clear();

        // 招待リンク経由で起動
        if (!string.IsNullOrEmpty(PictlogicaPlugins.Url))
        {
            // URLスキームの取得
            postData.Add("url", PictlogicaPlugins.Url);
        }

        // APIアクセス
        apiAccessor.StartAccess(DefineURL.EventParam_checkurl, postData, new DelegateSuccess(getSccess), new DelegateFailure(getFailure), false, false);
    }


    /// <summary>
    /// 完了～ URLチェック完了時
    /// </summary>
    private void getSccess(Dictionary<string, object> ret_data)
    {

        // コラボ報酬を受け取る
        if (ret_data.ContainsKey("collabo"))
        {
            var collaboData = (Dictionary<string, object>)ret_data["collabo"];

            // 報酬リストの取得
            Menu_CollaboRewardScript.RewardList = new List<Menu_CollaboRewardScript.RewardData>();

            // "reward_list" and "num_data" are read without a key check, so a "collabo" block
            // lacking either throws before any menu is notified.
            var rewardList = (Dictionary<string, object>[])collaboData["reward_list"];
            foreach (var rewardData in rewardList)
            {
                var rewardInfo = new Menu_CollaboRewardScript.RewardData();
                // The server integer is cast straight to the enum, with no range check.
                rewardInfo.type = (Define.eItemType)System.Convert.ToInt32(rewardData["item_type"]);
                rewardInfo.id = System.Convert.ToInt32(rewardData["item_id"]);
                rewardInfo.amount = System.Convert.ToInt32(rewardData["item_amount"]);
                rewardInfo.message = System.Convert.ToString(rewardData["message"]);
                if (rewardData.ContainsKey("message2"))
                {
                    rewardInfo.message2 = System.Convert.ToString(rewardData["message2"]);
                }
                else
                {
                    // A missing "message2" is stored as null, not as an empty string.
                    rewardInfo.message2 = null;
                }

                Menu_CollaboRewardScript.RewardList.Add(rewardInfo);
            }

            // メモリア情報
            if (collaboData.ContainsKey("reward_memoria"))
            {
                var charaDataList = (Dictionary<string, object>[])collaboData["reward_memoria"];
                foreach (var charaData in charaDataList)
                {
                    MenuCommon.getCharacterForLocal(charaData);
                }
            }

            // アイテム情報
            if (collaboData.ContainsKey("reward_item"))
            {
                var itemDataList = (Dictionary<string, object>[])collaboData["reward_item"];
                foreach (var itemData in itemDataList)
                {
                    var iid = System.Convert.ToInt32(itemData["iid"]);
                    var kind = System.Convert.ToInt32(itemData["kind"]);
                    var type = Define.eItemType.none;

                    // Kind 0 maps to weapon, 2 to ability and 3 to material; kind 1 or any other
                    // value leaves type as none, and the item is still added.
                    switch (kind)
                    {
                        case 0:
                            type = Define.eItemType.weapon;
                            break;
                        case 2:
                            type = Define.eItemType.ability;
                            break;
                        case 3:
                            type = Define.eItemType.material;
                            break;
                    }

                    // Each entry adds a single unit, passing the entry's "id" as a string.
                    ItemCommon.AddItemDefault(type, iid, 1, System.Convert.ToString(itemData["id"]), string.Empty, 0);
                }
            }

            {
                var numData = (Dictionary<string, object>)collaboData["num_data"];
                MenuCommon.getNumForLocal(numData);

                // URLスキームの削除
                PictlogicaPlugins.deleteUrlScheme();
            }
        }

        // If neither menu was set, nothing is notified and only cleanup runs.
        if (footerMenu != null)
            footerMenu.finishCheckUrl();
        else if (mainMenu != null)
            mainMenu.finishUrlCheck();
        cleanup();
    }


    /// <summary>
    /// 失敗～ URLチェック失敗時
    /// </summary>
    private void getFailure(Dictionary<string, object> ret_data)
    {
        // 閉じる？
        MainMenuScript.closeMenuInputMaskAlpha();

        // The input mask is closed here, but the indicator stays up until a later success reaches
        // cleanup.
        Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65],
            Vector2.zero, this.gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
    }



    /// <summary>
    /// 掃除
    /// </summary>
    private void cleanup()
    {
        // 閉じる？
        MainMenuScript.closeMenuInputMaskAlpha();

        endIndicator();

        Destroy(gameObject);
    }


    /// <summary>
    /// リトライ
    /// </summary>
    private void retry()
    {
        // ウィンドウを閉じる
        Utility.HideUtilityWindow();

        // 終わったらリトライ
        if (footerMenu != null)
            startGet(footerMenu);
        else if (mainMenu != null)
            startGet(mainMenu);
    }
}
