/*
 * Grants an additional effect to a weapon, consuming material items. startAdditional itself opens
 * the indicator and mask and builds a fresh request on each call, so retry simply calls it again
 * with the stored arguments. On success, the reply's item_data replaces the local weapon, the
 * materials leave PossData, counters are refreshed through getNumForLocal, and mysticMenu is told
 * to finish. Failure shows a retry window without destroying the object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//*****************************************************************************
// 魔晶武器(古代兵器)への追加効果の付与.
//*****************************************************************************
public class Item_setadditional : API_ActionBase
{
	API_Access apiAccessor = null;
	int additionalId;
	int option;
	string weaponId;
	List<string> materialIds;
	Menu_Mystic mysticMenu;

	/// <summary>weapon_id の武器に additional_id の効果を付ける。素材(materials)は消費される</summary>
	public void startAdditional(int additional_id, int mystic_option, string weapon_id, List<string> materials, Menu_Mystic mystic)
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		additionalId = additional_id;
		option = mystic_option;
		weaponId = weapon_id;
		materialIds = materials;
		mysticMenu = mystic;
		var post = new Dictionary<string, object>();
		post.Add("additional_id", additional_id);
		post.Add("option", mystic_option);
		post.Add("base_id", weapon_id);
		post.Add("material_ids", string.Join(",", materials.ToArray()));
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Item_setadditional, post, setSccess, setFailure, false, false);
	}

	void setSccess(Dictionary<string, object> ret_data)
	{
		foreach (string id in materialIds)
		{
			MenuCommon.UserItem.PossData.Remove(id);
		}
		// 付与後の武器で置き換える
		u_item weapon = new u_item((Dictionary<string, object>)ret_data["item_data"]);
		// The rebuilt weapon is stored under its own Id, overwriting the old entry with that id,
		// and the same object becomes SelectMysticWeapon.
		MenuCommon.UserItem.PossData[weapon.Id] = weapon;
		Menu_Mystic.SelectMysticWeapon = weapon;
		MenuCommon.getNumForLocal(ret_data);
		// cleanup runs before finishAdditionalWeapon, so the mask and indicator are closed when
		// the mystic menu continues.
		cleanup();
		mysticMenu.finishAdditionalWeapon();
	}

	void setFailure(Dictionary<string, object> ret_data)
	{
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
			MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry",
			"リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
		MainMenuScript.closeMenuInputMask();
		endIndicator();
	}

	void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		startAdditional(additionalId, option, weaponId, materialIds, mysticMenu);
	}

	void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
