/*
 * Sends an equip change for one party member and slot inside the dungeon. start saves the UI,
 * item, memoria index and slot, then posts them through a new API_Access. sccess applies the
 * returned user data, updates the battle parameters and refreshes the equip views, then cleanup
 * destroys this object. Failures keep the object alive for retry, which resends the same values,
 * or for back to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ダンジョン内の装備変更通信（item_idが空なら外す）
/// </summary>
public class Dungeon_equip : API_ActionBase
{
	API_Access				apiAccessor		= null;
	private ChocoboUI		chocoboUI		= null;
	private string			itemId			= null;
	private int				memoriaIndex;
	private int				slotIndex;

	public void start(ChocoboUI chocobo, string item_id, int memoria_index, int slot_index)
	{
		startIndicator();
		chocoboUI = chocobo;
		itemId = item_id;
		memoriaIndex = memoria_index;
		slotIndex = slot_index;

		this.apiAccessor = gameObject.AddComponent<API_Access>();

		Dictionary<string, object> postData = new Dictionary<string, object>();
		postData.Add("item_id", this.itemId);				// 装備するアイテムのID（空は外す）
		postData.Add("memoria_index", this.memoriaIndex);	// パーティの位置
		postData.Add("slot", this.slotIndex);				// 装備スロット
		this.apiAccessor.StartAccess(DefineURL.DUNGEON_EQUIP, postData, new DelegateSuccess(sccess), new DelegateFailure(failure), false, false);
	}

	private void sccess(Dictionary<string, object> ret_data)
	{
		if (ret_data.ContainsKey("chocobo_user_data"))
		{
			ChocoboCommon.updateChocoboUserData((Dictionary<string, object>)ret_data["chocobo_user_data"]);
		}

		// 戦闘用のパラメータも装備に合わせる
		ChocoboCommon.chocoboAbilityEquip(this.memoriaIndex, this.slotIndex);

		this.chocoboUI.leaveEquip();
		this.chocoboUI.updateItemBox();
		// The status panel refreshes only when that party slot holds a member. The other refreshes
		// run regardless.
		if (ChocoboCommon.PartyData[this.memoriaIndex] != null)
		{
			this.chocoboUI.memoriaStatus.updateEquip(ChocoboCommon.PartyData[this.memoriaIndex].convertToMemoriaSet());
		}
		this.chocoboUI.updateShortcut();
		this.chocoboUI.updateBagIcon();

		cleanup();
	}

	private void failure(Dictionary<string, object> ret_data)
	{
		// Error -1 leads to back and the main menu. Other errors offer retry.
		if (ret_data.ContainsKey("error") && System.Convert.ToInt32(ret_data["error"]) == -1)
		{
			Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[119], Vector2.zero, this.gameObject, "back", "OK", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
		}
		else
		{
			Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, this.gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
		}
		endIndicator();
	}

	private void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		start(chocoboUI, this.itemId, this.memoriaIndex, this.slotIndex);
	}

	private void back()
	{
		SoundDrv.PlaySe("se1001");
		SeqList.MainMenu.EntryLoading();	//メインメニューにもどる
		cleanup();
	}

	private void cleanup()
	{
		// Removes every chocobo UI mask, the indicator and any window, then destroys this object,
		// so this must be the last call.
		chocoboUI.removeUI(ChocoboUI.UIType.AllUIMask);
		endIndicator();
		Utility.HideUtilityWindow();
		Destroy(gameObject);
	}
}
