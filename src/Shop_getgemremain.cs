/*
 * Fetches the free and paid gem counts from the server while an indicator and an input mask are
 * shown. It stores their sum as the player's gem total and passes both counts to the other-menu
 * screen. On failure it offers a retry that restarts the same request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//*****************************************************************************
// 所持ジェム(無償・有償)の取得.
//*****************************************************************************
public class Shop_getgemremain : API_ActionBase
{
	API_Access apiAccessor = null;
	Menu_OthersScript otherMenu;

	public void startGet(Menu_OthersScript other)
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		otherMenu = other;
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.SHOP_GET_GEM_REMAIN, new Dictionary<string, object>(), getSccess, getFailure, false, false);
	}

	void getSccess(Dictionary<string, object> ret_data)
	{
		int free = Convert.ToInt32(ret_data["free_gem"]);
		int pay = Convert.ToInt32(ret_data["pay_gem"]);
		// 合計を手元の所持ジェムにも反映
		MenuCommon.UserPoint.Gem = free + pay;
		MainMenuScript.MenuUINumUpdate = true;
		otherMenu.updateGemRemain(free, pay);
		// cleanup destroys this whole GameObject, so each instance serves one successful fetch.
		cleanup();
	}

	void getFailure(Dictionary<string, object> ret_data)
	{
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
			MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry",
			"リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
		// The mask and indicator are cleared so the retry dialog can be used; retry turns them on
		// again through startGet.
		MainMenuScript.closeMenuInputMask();
		endIndicator();
	}

	void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		startGet(otherMenu);
	}

	void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
