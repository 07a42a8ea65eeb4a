/*
 * Redeems a serial code with a server request and applies the prizes it returns to the local
 * player data. startUpdate stores the code, adds an API_Access component, shows the input mask and
 * posts the code with two callbacks. On success the bridgeCode picks either an error dialog or the
 * prize loop, which updates MenuCommon state and passes a summary list to Menu_OthersScript. Both
 * callbacks re-enable the serial code button, close the mask and destroy this GameObject. The one
 * exception is a failure without bridgeCode: it keeps the object alive and offers a retry that
 * starts the whole sequence again with the stored code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// シリアルコード利用のBridge通信optionを作成する
/// </summary>
public class game_serialcode_update : API_ActionBase
{
    /// <summary> API接続用クラス </summary>
    private API_Access apiAccessor;

    /// <summary> OAUTH要求サンプル（POST） </summary>
    private Dictionary<string, object> postData;

    /// <summary> 入力されたシリアルコード </summary>
    private string serialcode;

    /// <summary>
    /// シリアルコード更新開始
    /// </summary>
    public void startUpdate(string code) {
        // シリアルコード保持
        serialcode = code;

        // API通信クラスの生成
        apiAccessor = gameObject.AddComponent<API_Access>();
        
        // POSTデータ生成
        postData = new Dictionary<string, object>();

        // インジケータを表示
        MainMenuScript.dispMenuInputMaskAlpha();

        // シリアルコードをセット
        postData.Add("serialCode", serialcode);

        // シリアルコード更新開始
        apiAccessor.StartAccess(DefineURL.BridgeNoLogin_game_serialcode_update, postData, new DelegateSuccess(updateSccess), new DelegateFailure(updateFailure), false, false);
    }

    /// <summary>
    /// シリアルコード更新成功時のコールバック
    /// </summary>
    private void updateSccess(Dictionary<string, object> ret_data)
    {
        // Convert.ToInt32 accepts a boxed number or a numeric string; an integer that is not a
        // named member still casts and falls to the default branch.
        BridgeDefine.ResponseCode bridgeCode = (BridgeDefine.ResponseCode)Convert.ToInt32(ret_data["bridgeCode"]);
        switch (bridgeCode)
        {
            // These error codes arrive through the success callback, so the server's returnData
            // message is logged and the failure dialog is shown, and no prizes are applied.
            case BridgeDefine.ResponseCode.BadRequest:
            case BridgeDefine.ResponseCode.Unauthrized:
            case BridgeDefine.ResponseCode.NotFound:
            case BridgeDefine.ResponseCode.MethodNotAllowed:
            case BridgeDefine.ResponseCode.InternalServerError:
            case BridgeDefine.ResponseCode.ServiceUnavailable:
                //シリアルコードの利用に失敗しました
                Utility.Log(Convert.ToString(ret_data["returnData"]));
                MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[57], Vector2.zero, null, null, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
                break;

            // Any 2xx code is treated as success.
            case BridgeDefine.ResponseCode.OK:
            case BridgeDefine.ResponseCode.Created:
            case BridgeDefine.ResponseCode.Accepted:
                //シリアルリストの作成
                List<Menu_OthersScript.SerialcodeItemData> itemList = new List<Menu_OthersScript.SerialcodeItemData>();

                //取得成功時処理
                Dictionary<string, object>[] rprize = (Dictionary<string, object>[])ret_data["prize_array"];

                // prize_array must be exactly a Dictionary<string, object>[] or the cast throws;
                // each entry is applied to local state and then added to the summary list in array
                // order.
                foreach (Dictionary<string, object> prize in rprize) {
                    // kind, id and amount are read for every prize even where a case only uses
                    // prize_data, so each entry needs all three keys.
                    Define.eItemType kind = (Define.eItemType)Convert.ToInt32(prize["prize_kind"]);
                    int id = Convert.ToInt32(prize["prize_id"]);
                    int amount = Convert.ToInt32(prize["prize_amount"]);
                    string imageName = string.Empty;

                    // plate and stock entries hand prize_data to helpers; weapon, ability and
                    // material entries build an item from prize_data; point kinds add amount to a
                    // counter.
                    switch (kind) {
                        case Define.eItemType.plate:
                            Dictionary<string, object> pData = (Dictionary<string, object>)prize["prize_data"];
                            MenuCommon.getCharacterForLocal(pData);
                            break;
                        case Define.eItemType.weapon:
                            Dictionary<string, object> weaponData = (Dictionary<string, object>)prize["prize_data"];
                            u_item weapon = new u_item();
                            weapon.Id = Convert.ToString(weaponData["id"]);
                            weapon.Uid = Convert.ToUInt32(weaponData["uid"]);
                            weapon.Iid = Convert.ToInt32(weaponData["iid"]);
                            weapon.Kind = Convert.ToInt32(weaponData["kind"]);
                            weapon.Exp = Convert.ToInt32(weaponData["exp"]);
                            weapon.Lv = Convert.ToInt32(weaponData["lv"]);
                            // OwnerId is set empty rather than read from the payload, and RegDate
                            // below is the local clock at the time the prize is applied.
                            weapon.OwnerId = string.Empty;
                            weapon.EquipSlot = Convert.ToInt32(weaponData["equip_slot"]);
                            weapon.Hp = Convert.ToInt32(weaponData["hp"]);
                            weapon.Str = Convert.ToInt32(weaponData["str"]);
                            weapon.Agi = Convert.ToInt32(weaponData["agi"]);
                            weapon.Int = Convert.ToInt32(weaponData["inte"]);//int
                            weapon.Luk = Convert.ToInt32(weaponData["luk"]);
                            weapon.Def = Convert.ToInt32(weaponData["def"]);
                            weapon.RegDate = DateTime.Now;
                            // The new item is stored under its Id string from prize_data.
                            MenuCommon.UserItem.PossData.Add(weapon.Id,weapon);
                            break;
                        case Define.eItemType.ability:
                            Dictionary<string, object> abilityData = (Dictionary<string, object>)prize["prize_data"];
                            u_item ability = new u_item();
                            ability.Id = Convert.ToString(abilityData["id"]);
                            ability.Uid = Convert.ToUInt32(abilityData["uid"]);
                            ability.Iid = Convert.ToInt32(abilityData["iid"]);
                            ability.Kind = Convert.ToInt32(abilityData["kind"]);
                            ability.Exp = Convert.ToInt32(abilityData["exp"]);
                            ability.Lv = Convert.ToInt32(abilityData["lv"]);
                            ability.OwnerId = string.Empty;
                            ability.EquipSlot = Convert.ToInt32(abilityData["equip_slot"]);
                            ability.Hp = Convert.ToInt32(abilityData["hp"]);
                            ability.Str = Convert.ToInt32(abilityData["str"]);
                            ability.Agi = Convert.ToInt32(abilityData["agi"]);
                            ability.Int = Convert.ToInt32(abilityData["inte"]);//int
                            ability.Luk = Convert.ToInt32(abilityData["luk"]);
                            ability.Def = Convert.ToInt32(abilityData["def"]);
                            ability.RegDate = DateTime.Now;
                            MenuCommon.UserItem.PossData.Add(ability.Id, ability);
                            break;
                        case Define.eItemType.element:
                            // Here id selects which element counter receives the amount, e.g. id 3
                            // and amount 10 adds 10 to Element[3].
                            MenuCommon.UserPoint.Element[id] += amount;
                            break;
                        case Define.eItemType.gil:
                            MenuCommon.UserPoint.Gil += amount;
                            break;
                        case Define.eItemType.gem:
                            MenuCommon.UserPoint.Gem += amount;
                            break;
                        case Define.eItemType.material:
                            Dictionary<string, object> mateData = (Dictionary<string, object>)prize["prize_data"];
                            u_item attr = new u_item();
                            attr.Id = Convert.ToString(mateData["id"]);
                            attr.Uid = Convert.ToUInt32(mateData["uid"]);
                            attr.Iid = Convert.ToInt32(mateData["iid"]);
                            attr.Kind = Convert.ToInt32(mateData["kind"]);
                            attr.Exp = Convert.ToInt32(mateData["exp"]);
                            attr.Lv = Convert.ToInt32(mateData["lv"]);
                            attr.OwnerId = string.Empty;
                            attr.EquipSlot = Convert.ToInt32(mateData["equip_slot"]);
                            attr.Hp = Convert.ToInt32(mateData["hp"]);
                            attr.Str = Convert.ToInt32(mateData["str"]);
                            attr.Agi = Convert.ToInt32(mateData["agi"]);
                            attr.Int = Convert.ToInt32(mateData["inte"]);//int
                            attr.Luk = Convert.ToInt32(mateData["luk"]);
                            attr.Def = Convert.ToInt32(mateData["def"]);
                            // Sets the same local time as the weapon and ability cases, written as
                            // an explicit nullable DateTime.
                            attr.RegDate = new DateTime?(DateTime.Now);
                            MenuCommon.UserItem.PossData.Add(attr.Id, attr);
                            break;
                        case Define.eItemType.eP:
                            MenuCommon.UserPoint.FriendPoint += amount;
                            break;
                        case Define.eItemType.mogNut:
                            MenuCommon.UserPoint.MogNut += amount;
                            break;
                        case Define.eItemType.stock:
                            Dictionary<string, object> stockData = (Dictionary<string, object>)prize["prize_data"];
                            u_stock.setLocal(stockData);
                            break;
                        // An unknown kind skips the list-add below, so it is neither applied nor
                        // shown to the player.
                        default:
                            continue;
                    }

                    // Only kind, id and amount reach the summary list; the item details from
                    // prize_data stay in MenuCommon.
                    Menu_OthersScript.SerialcodeItemData data = default(Menu_OthersScript.SerialcodeItemData);
                    data.kind = (int)kind;
                    data.id = id;
                    data.amount = amount;
                    itemList.Add(data);
                }

                // The summary list is passed to the Menu_OthersScript component for display.
                Menu_OthersScript.MenuOtherScriptObject.GetComponent<Menu_OthersScript>().finishSerialCodeUpdate(itemList);
                break;

            // Codes outside both groups show the same dialog as the error codes but log nothing.
            default:
                MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[57], Vector2.zero, null, null, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
                break;
        }

        // Runs after every branch of the switch, restoring the button and closing the mask that
        // startUpdate opened, before the object is destroyed.
        Menu_OthersScript.SerialCodeButton.isEnabled = true;
        MainMenuScript.closeMenuInputMaskAlpha();

        // クリーンアップ
        cleanup();
    }
    

    /// <summary>
    /// 更新失敗時のコールバック
    /// </summary>
    private void updateFailure(Dictionary<string, object> ret_data)
    {
        // bridgeCodeが登録されていれば
        if (ret_data.ContainsKey("bridgeCode"))
        {
            // bridgeCode受領
            BridgeDefine.ResponseCode bridgeCode = (BridgeDefine.ResponseCode)Convert.ToInt32(ret_data["bridgeCode"]);
            // Only reached when the response has bridgeCode; without it the else branch shows a
            // retry window that names this GameObject and the method "retry", skips cleanup so the
            // object survives for that call, and leaves the mask open.
            switch (bridgeCode)
            {
                case BridgeDefine.ResponseCode.BadRequest:
                case BridgeDefine.ResponseCode.Unauthrized:
                case BridgeDefine.ResponseCode.NotFound:
                case BridgeDefine.ResponseCode.MethodNotAllowed:
                case BridgeDefine.ResponseCode.InternalServerError:
                case BridgeDefine.ResponseCode.ServiceUnavailable:
                    // The named error codes and any other code show the same dialog text; only the
                    // named ones log returnData.
                    MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[57], Vector2.zero, null, null, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
                    Utility.Log(Convert.ToString(ret_data["returnData"]));
                    break;
                default:
                    MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[57], Vector2.zero, null, null, "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
                    break;
            }

            // Same teardown as the success callback, so a failure that carries a bridgeCode ends
            // the attempt with no retry.
            Menu_OthersScript.SerialCodeButton.isEnabled = true;
            MainMenuScript.closeMenuInputMaskAlpha();

            // クリーンアップ
            cleanup();
        }
        else
        {
            //基本的な失敗
            Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, this.gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
        }
    }

    /// <summary>
    /// クリーンアップ
    /// </summary>
    private void cleanup()
    {
        // Destroys the whole GameObject, which removes this component together with the API_Access
        // component added in startUpdate.
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// リトライボタンが押された時
    /// </summary>
    private void retry()
    {
        // The retry window is hidden first, then the request is rebuilt from the stored code: a
        // new API_Access and new post data, and the mask is shown again.
        Utility.HideUtilityWindow();
        startUpdate(serialcode);
    }
}
