/*
 * Asks the server to discard one dungeon item and refreshes the chocobo screens when it succeeds.
 * start shows the indicator, adds an API_Access to this object and posts item_id. sccess applies
 * any returned user data and refreshes the item detail, box, shortcut and bag icon, then cleanup
 * hides the windows and destroys this object. On failure the object stays alive so the window's
 * back or retry handler can run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ダンジョン内でアイテムを捨てる通信
/// </summary>
public class Dungeon_dump : API_ActionBase
{
	API_Access				apiAccessor		= null;
	private ChocoboUI		chocoboUI		= null;
	private string			itemId			= null;

	public void start(ChocoboUI chocobo, string item_id)
	{
		startIndicator();
		chocoboUI = chocobo;
		itemId = item_id;

		this.apiAccessor = gameObject.AddComponent<API_Access>();

		Dictionary<string, object> postData = new Dictionary<string, object>();
		postData.Add("item_id", this.itemId);			// 捨てるアイテムのID
		this.apiAccessor.StartAccess(DefineURL.DUNGEON_DUMP, postData, new DelegateSuccess(sccess), new DelegateFailure(failure), false, false);
	}

	private void sccess(Dictionary<string, object> ret_data)
	{
		// User data is replaced only when the response includes it; the UI refreshes either way.
		if (ret_data.ContainsKey("chocobo_user_data"))
		{
			ChocoboCommon.updateChocoboUserData((Dictionary<string, object>)ret_data["chocobo_user_data"]);
		}

		this.chocoboUI.closeItemDetail();
		this.chocoboUI.updateItemBox();
		this.chocoboUI.updateShortcut();
		this.chocoboUI.updateBagIcon();

		cleanup();
	}

	private void failure(Dictionary<string, object> ret_data)
	{
		// Error -1 offers only a return to the main menu through back. Any other failure offers
		// retry.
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
		// Retry runs start again with the saved UI and item, which shows the indicator anew.
		start(chocoboUI, this.itemId);
	}

	private void back()
	{
		SoundDrv.PlaySe("se1001");
		SeqList.MainMenu.EntryLoading();	//メインメニューにもどる
		cleanup();
	}

	private void cleanup()
	{
		chocoboUI.removeUI(ChocoboUI.UIType.AllUIMask);
		endIndicator();
		Utility.HideUtilityWindow();
		Destroy(gameObject);
	}
}
