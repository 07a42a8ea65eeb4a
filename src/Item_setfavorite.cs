/*
 * Sets or clears an item's favorite flag on the server. On success it copies the flag to the owned
 * item and to the FavoriteSetting_Item icon. startSet rebuilds the request on every attempt, so
 * retry replays it with the stored id, flag and setting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//*****************************************************************************
// お気に入りの設定・解除.
//*****************************************************************************
public class Item_setfavorite : API_ActionBase
{
	API_Access apiAccessor = null;
	string targetId;
	bool favorite;
	FavoriteSetting_Item setting;

	public void startSet(string id, bool is_favorite, FavoriteSetting_Item favorite_setting)
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		targetId = id;
		favorite = is_favorite;
		setting = favorite_setting;
		var post = new Dictionary<string, object>();
		post.Add("id", id);
		post.Add("favorite", is_favorite ? 1 : 0);
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Item_setfavorite, post, setSccess, setFailure, false, false);
	}

	void setSccess(Dictionary<string, object> ret_data)
	{
		// An item no longer owned is skipped, but the icon is still set to the requested state.
		if (MenuCommon.UserItem.PossData.ContainsKey(targetId))
		{
			MenuCommon.UserItem.PossData[targetId].Favorite = favorite;
		}
		setting.settingIcon(favorite);
		cleanup();
	}

	void setFailure(Dictionary<string, object> ret_data)
	{
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
			MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry",
			"リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
		// Failure closes the mask and indicator but keeps this object, so retry can still run.
		MainMenuScript.closeMenuInputMask();
		endIndicator();
	}

	void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		startSet(targetId, favorite, setting);
	}

	void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
