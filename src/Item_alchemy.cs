/*
 * Levels up an owned item by consuming other owned items. startAlchemy works out the new total
 * experience and level on the client, and send posts them with the material ids. setSccess applies
 * those same posted numbers locally once the reply has no errorCode. A transport failure keeps the
 * object so retry can resend postData; every other exit runs cleanup, which destroys it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 装備のレベルアップ錬金(素材のアイテムから経験値を得る)。結果はクライアントで計算してサーバーに保存させる
/// </summary>
public class Item_alchemy : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private string targetId;
	private List<string> materialIds;

	public void startAlchemy(string target_id, List<string> material_ids)
	{
		targetId = target_id;
		materialIds = material_ids;
		u_item target = MenuCommon.UserItem.PossData[target_id];
		// The total is cumulative: the item's current Exp plus each material's getAlchemyExp. It
		// is posted whole even when the level limit stops the climb early.
		int exp = target.Exp;
		foreach (string id in material_ids)
		{
			exp += MenuCommon.UserItem.PossData[id].getAlchemyExp();
		}
		// 経験値表に沿ってレベルを上げる(上限まで)
		int lv = target.Lv;
		while (lv < target.getLimitLv())
		{
			int need = MenuCommon.NeedExp_Item(target_id, lv);
			// Level lv+1 is reached once the total covers the per-level needs below it. With needs
			// of 10 at Lv1 and 20 at Lv2, a total of 35 from Lv1 passes 10 and then 30, ending at
			// Lv3 unless the limit is lower. A need of zero or less also ends the climb.
			if (need <= 0 || exp < totalExpTo(target, lv + 1))
			{
				break;
			}
			lv++;
		}
		postData = new Dictionary<string, object>();
		postData.Add("item_id", target_id);
		postData.Add("material_id", string.Join(",", material_ids.ToArray()));
		postData.Add("exp", exp);
		postData.Add("lv", lv);
		send();
	}

	/// <summary>
	/// レベル lv になるまでの累計経験値
	/// </summary>
	static int totalExpTo(u_item item, int lv)
	{
		int total = 0;
		for (int i = 1; i < lv; i++)
		{
			total += MenuCommon.NeedExp_Item(item.Id, i);
		}
		return total;
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Item_alchemy, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		if (ret_data.ContainsKey("errorCode"))
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero);
			Menu_PartyScript.failureAlchemyServer();
			cleanup();
			return;
		}
		u_item target = MenuCommon.UserItem.PossData[targetId];
		int lv = Convert.ToInt32(postData["lv"]);
		// Stats come fresh from calcItemStatus for the new level, while Exp and Lv are the values
		// this client posted, not ones read from the reply.
		u_item grown = MenuCommon.calcItemStatus(target.Kind, target.Iid, lv);
		target.Exp = Convert.ToInt32(postData["exp"]);
		target.Lv = lv;
		target.Hp = grown.Hp;
		target.Str = grown.Str;
		target.Agi = grown.Agi;
		target.Int = grown.Int;
		target.Luk = grown.Luk;
		target.Def = grown.Def;
		target.Mdef = grown.Mdef;
		foreach (string id in materialIds) MenuCommon.UserItem.PossData.Remove(id);
		Menu_PartyScript.AlchemyTarget = target;
		cleanup();
		Menu_PartyScript.MenuPartyScriptObject.GetComponent<Menu_PartyScript>().finishAlchemyServer(true);
	}

	private void setFailure(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
	}

	private void retry()
	{
		Utility.HideUtilityWindow();
		send();
	}

	private void cleanup()
	{
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
