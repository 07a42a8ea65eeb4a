/*
 * Levels up a memoria by fusing material memoria into it. All results are computed locally:
 * startFusion adds the material exp, derives the new level and stats, subtracts the gil cost, and
 * posts everything. On success, the same posted values are copied onto the owned memoria, the
 * materials are removed, and the party menu is notified. A rejection returns to the party top, and
 * a connection failure offers a retry with the same data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// メモリアのレベルアップ(素材のメモリアから経験値を得る)。結果はクライアントで計算し、サーバーには結果を送って保存させる
/// </summary>
public class Character_fusion : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private string targetId;
	private List<string> materialIds;

	public void startFusion(string target_id, List<string> material_ids)
	{
		targetId = target_id;
		materialIds = material_ids;
		u_character target = MenuCommon.UserUnit.PossData[target_id];
		// Exp gained is added to the exp the target already has, and the level is derived from the
		// total, capped by the unit's LimitLv.
		int exp = target.Exp + calcFusionExp(material_ids, target.Cid);
		m_unit_character unit = target.getUnitData();
		int lv = MenuCommon.calcLv(unit.ExpId, exp, unit.LimitLv);
		// The cost uses the level before fusion; the product is truncated to int.
		int cost = (int)(target.Lv * MasterData.FusionDefineData.MulGilLevel);
		postData = new Dictionary<string, object>();
		postData.Add("character_id", target_id);
		postData.Add("material_id", string.Join(",", material_ids.ToArray()));
		postData.Add("exp", exp);
		postData.Add("lv", lv);
		// 育ったステータスも送って保存させる
		u_character grown = MenuCommon.calcMemoriaStatus(target.getMasterID(), lv);
		postData.Add("hp", grown.Hp);
		postData.Add("str", grown.Str);
		postData.Add("agi", grown.Agi);
		postData.Add("int", grown.Int);
		postData.Add("luk", grown.Luk);
		postData.Add("def", grown.Def);
		postData.Add("mdef", grown.Mdef);
		postData.Add("gil", MenuCommon.UserPoint.Gil - cost);
		send();
	}

	/// <summary>
	/// 素材から得る経験値(素材の基本経験値 + 素材の積んだ経験値 / DivAccumExp、同じキャラクターなら MulSameCharacter 倍、イベント倍率つき)
	/// </summary>
	public static int calcFusionExp(List<string> material_ids, int cid)
	{
		int sum = 0;
		foreach (string id in material_ids)
		{
			u_character mat = MenuCommon.UserUnit.PossData[id];
			// Example: BaseExp 100 and stored Exp 300 with DivAccumExp 3 give 100+100=200.
			int exp = mat.getUnitData().BaseExp + (int)((float)mat.Exp / MasterData.FusionDefineData.DivAccumExp);
			// Continuing the example with a matching Cid and MulSameCharacter 1.5 gives 300; each
			// cast truncates toward zero.
			sum += (mat.Cid == cid) ? (int)((float)exp * MasterData.FusionDefineData.MulSameCharacter) : exp;
		}
		// The event multiplier is applied once to the total; an empty material list returns 0.
		return (int)((decimal)sum * MenuCommon.EventParameter.FusionExp);
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Character_fusion, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		if (ret_data.ContainsKey("errorCode"))
		{
			// 断られた:メッセージのOKでパーティーのトップに戻る
			endIndicator();
			MainMenuScript.closeMenuInputMask();
			MainMenuScript.closeMenuWindow();
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero, gameObject, "returnTop");
			// The target is left unchanged, and returnTop runs when the message is closed.
			return;
		}
		u_character target = MenuCommon.UserUnit.PossData[targetId];
		int exp = Convert.ToInt32(postData["exp"]);
		int lv = Convert.ToInt32(postData["lv"]);
		target.Exp = exp;
		target.Lv = lv;
		target.Hp = Convert.ToInt32(postData["hp"]);
		target.Str = Convert.ToInt32(postData["str"]);
		target.Agi = Convert.ToInt32(postData["agi"]);
		target.Int = Convert.ToInt32(postData["int"]);
		target.Luk = Convert.ToInt32(postData["luk"]);
		target.Def = Convert.ToInt32(postData["def"]);
		target.Mdef = Convert.ToInt32(postData["mdef"]);
		// Materials are removed only after a success reply, so a rejected or failed call keeps
		// them.
		foreach (string id in materialIds)
		{
			MenuCommon.UserUnit.PossData.Remove(id);
		}
		MenuCommon.UserPoint.Gil = Convert.ToInt32(postData["gil"]);
		MainMenuScript.MenuUINumUpdate = true;
		Menu_PartyScript.FusionTarget = target;
		cleanup();
		Menu_PartyScript.MenuPartyScriptObject.GetComponent<Menu_PartyScript>().finishFusionServer();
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

	private void returnTop()
	{
		Menu_PartyScript.failureFusionServer();
		Destroy(gameObject);
	}

	private void cleanup()
	{
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
