/*
 * Downloads the user's plates and rebuilds MenuCommon.PlateDataDict from them. On success the
 * dictionary is cleared, and each entry under returnData's pictlogica key is passed to
 * getPlateForLocal with its cid as an int. Failure shows a window whose retry calls startGet
 * again, and the GameObject is destroyed after a success.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 持っているプレート(クリア・パーフェクト・記録・最後の収穫)を取得して登録する。ログイン時にユーザーデータの後で呼ぶ
/// </summary>
public class Pictlogica_get : API_ActionBase
{
	private API_Access apiAccessor;

	public void startGet()
	{
		startIndicator();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Pictlogica_get, new Dictionary<string, object>(), new DelegateSuccess(sccess), new DelegateFailure(failure), false, false);
	}

	private void sccess(Dictionary<string, object> ret_data)
	{
		endIndicator();
		// Cleared first, so plates missing from the reply are dropped, and a reply without a
		// pictlogica key leaves no plates at all.
		MenuCommon.PlateDataDict.Clear();
		Dictionary<string, object> returnData = (Dictionary<string, object>)ret_data["returnData"];
		if (returnData.ContainsKey("pictlogica"))
		{
			foreach (Dictionary<string, object> pict_data in (Dictionary<string, object>[])returnData["pictlogica"])
			{
				// cid may arrive as any numeric type; Convert.ToInt32 turns it into the int
				// argument.
				MenuCommon.getPlateForLocal(pict_data, Convert.ToInt32(pict_data["cid"]));
			}
		}
		Destroy(gameObject);
	}

	private void failure(Dictionary<string, object> ret_data)
	{
		endIndicator();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
	}

	private void retry()
	{
		Utility.HideUtilityWindow();
		startGet();
	}
}
