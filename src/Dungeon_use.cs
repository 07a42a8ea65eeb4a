/*
 * Sends an item-use request carrying the item id, current and max HP and break rate, then applies
 * the reply to the chocobo UI and map. On success, sccess refreshes the user data, the bag and the
 * shortcut UI, records whether a teleport was used, plays the map effect and raises evItemUse for
 * battle data, then cleanup tears everything down. On failure a dialog offers retry, which re-runs
 * start with the stored chocoboUI and itemId, or back.
 */
using UnityEngine;
using System.Collections.Generic;

public class Dungeon_use : API_ActionBase
{
    API_Access				apiAccessor						= null;
    private ChocoboUI		chocoboUI				= null;
	private string			itemId					= null;
	
	// アイテム使用時のイベントハンドラ
    public static event System.Action<int, float, int> evItemUse;
	
    public void start(ChocoboUI chocobo, string item_id)
    {
        startIndicator();
        chocoboUI = chocobo;
		itemId = item_id;
		
		// API 通信オブジェクトを作成
		this.apiAccessor = gameObject.AddComponent<API_Access>();
       
		// API 通信を開始
		Dictionary<string, object> postData = new Dictionary<string, object>();
		postData.Add("item_id", this.itemId);						// 使用するアイテムのID
		postData.Add("hp", HpController.GetNowHp());				// 現在のHP
		postData.Add("max_hp", HpController.GetMaxHp());			// 上限HP
		postData.Add("break_gauge", BreakGauge.GetBreakRate());		// 現在のブレイクゲージ
		this.apiAccessor.StartAccess(DefineURL.DUNGEON_USE, postData, new DelegateSuccess(sccess), new DelegateFailure(failure), false, false);
    }
    
    private void sccess(Dictionary<string, object> ret_data)
    {
        //蓄積分の取得
        if (ret_data.ContainsKey("chocobo_user_data"))
        {
            ChocoboCommon.updateChocoboUserData((Dictionary<string, object>)ret_data["chocobo_user_data"]);
        }

		// バッグ UI を閉じる
		this.chocoboUI.closeBag();
		
		// ショートカット UI を更新する
		this.chocoboUI.updateShortcut();
		
		// バッグ UI を更新する
		this.chocoboUI.updateBagIcon();
		
		// テレポートアイテムの使用有無をChocoboCommonに保持する
		if (ret_data.ContainsKey("leave_dungeon")) {
			// Set when the reply has the leave_dungeon key at all, whatever its value; any other
			// reply resets it, so an earlier teleport does not carry over.
			ChocoboCommon.IsUseTeleport = true;
		}
		else {
			ChocoboCommon.IsUseTeleport = false;
		}
		
		// アイテム使用時の演出
		int use_kind = System.Convert.ToInt32(ret_data["use_kind"]);
		// use_kind and use_iid are read without a key check, so a successful reply must carry both
		// or this throws.
		int use_iid = System.Convert.ToInt32(ret_data["use_iid"]);
		ChocoboMap.GetInstance().ItemUse(use_kind, use_iid);
		
		// 戦闘系アイテム使用時の演出
		if (ret_data.ContainsKey("battle_data")) {
			Dictionary<string, object> battle_data = (Dictionary<string, object>)ret_data["battle_data"];
			if (evItemUse != null) {
				evItemUse(
					/* hp = */ System.Convert.ToInt32(battle_data["hp"]),
					/* break_gauge = */ System.Convert.ToSingle(battle_data["break_gauge"]),
					/* remendy = */ System.Convert.ToInt32(battle_data["remendy"])
					);
			}
		}
		
		// 通信オブジェクトを廃棄
		cleanup();
	}
    
	private void failure(Dictionary<string, object> ret_data)
    {
			if (ret_data.ContainsKey("error"))
			{
				// 通信エラー
				int errorCode = System.Convert.ToInt32(ret_data["error"]);
				switch(errorCode)
				{
				// Error -1 offers only the back button, which leaves for the main menu; every
				// other code, and a reply with no error key, offers retry instead.
				case -1:
					Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[119],
											  Vector2.zero, this.gameObject,
											  "back", "OK",
											  null, null,
											  "いいえ", false,
											  "プレミアムメモリアを返喚する",
											  true);
					break;
				    
				default:
					// API 通信エラー
					Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65],
											  Vector2.zero, this.gameObject,
											  "retry", "リトライ",
											  null, null,
											  "いいえ", false,
											  "プレミアムメモリアを返喚する",
											  true);
					break;
				}
			}
			else
			{	
				// API 通信エラー
				Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65],
										  Vector2.zero, this.gameObject,
										  "retry", "リトライ",
										  null, null,
										  "いいえ", false,
										  "プレミアムメモリアを返喚する",
										  true);
			}
			
            // Only the indicator ends here; the object and its UI stay until retry or back is
            // chosen.
            endIndicator();
    }
    
    private void retry()
    {
        SoundDrv.PlaySe("se1001");
        Utility.HideUtilityWindow();
       start(chocoboUI, this.itemId);
    }
    private void back()
    {
        SoundDrv.PlaySe("se1001");
        SeqList.MainMenu.EntryLoading();	//メインメニューにもどる
		cleanup();
    }
    /// <summary>
    /// Ends both the success and back paths: it removes all chocobo UI, hides any dialog and
    /// destroys this object, so nothing may run on it afterwards.
    /// </summary>
    private void cleanup()
    {
        chocoboUI.removeUI(ChocoboUI.UIType.AllUIMask);
        endIndicator();
        Utility.HideUtilityWindow();
        Destroy(gameObject);
    }
}
