/*
 * Requests the rookie bonus list from the server while an indicator and an input mask are shown.
 * It turns each entry into an m_rookie_bonus keyed by series and hands the map to the
 * TitleDesignation that started the request. On failure it shows a retry window that starts the
 * same request again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//*****************************************************************************
// 見習いボーナス(シリーズごとのプレゼント)の取得.
//*****************************************************************************
public class RookieBonus_fetch : API_ActionBase
{
	API_Access apiAccessor = null;
	TitleDesignation titleMenu;

	public void startCheck(TitleDesignation title)
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		titleMenu = title;
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.RoonkieBonus_fetch, new Dictionary<string, object>(), fetchSccess, fetchFailure, false, false);
	}

	void fetchSccess(Dictionary<string, object> ret_data)
	{
		// シリーズをキーにする
		var bonus = new Dictionary<int, m_rookie_bonus>();
		// If two entries share a series, the later one replaces the earlier.
		foreach (Dictionary<string, object> d in (Dictionary<string, object>[])ret_data["rookie_bonus"])
		{
			m_rookie_bonus data = new m_rookie_bonus();
			data.Series = Convert.ToInt32(d["series"]);
			data.MemoriaId = Convert.ToInt32(d["memoria_id"]);
			data.PremiumSkillId = Convert.ToInt32(d["premium_skill_id"]);
			data.Weapon = Convert.ToInt32(d["weapon"]);
			bonus[data.Series] = data;
		}
		// cleanup closes the indicator, mask and window and destroys this object before the result
		// is handed on.
		cleanup();
		titleMenu.finishGetBonusData(bonus);
	}

	void fetchFailure(Dictionary<string, object> ret_data)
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
		// Runs the whole request again with the same title menu.
		startCheck(titleMenu);
	}

	void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
