/*
 * Collects the rewards of the given plates. It posts their ids, and on success restarts each
 * matching plate's harvest timer and applies the reward data. setReward is static and is also used
 * by the collect-all and result-update requests. No input mask is shown, and the GameObject is
 * destroyed only on success; failure shows a window whose retry calls startGet again with the
 * stored id list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 収穫できるプレートの報酬を受け取る(なぞったプレートのID)。受け取ったプレートは収穫までの時間を数え直す
/// </summary>
public class Pictlogica_collect : API_ActionBase
{
	private API_Access apiAccessor;
	private List<int> pidList;

	public void startGet(List<int> pid_list)
	{
		// A copy, so later changes to the caller's list don't affect a retry; retry passes this
		// copy back in, and it is copied again.
		pidList = new List<int>(pid_list);
		startIndicator();
		apiAccessor = gameObject.AddComponent<API_Access>();
		Dictionary<string, object> postData = new Dictionary<string, object>();
		// Ids are posted as one comma-joined string: [3, 12] becomes "3,12".
		postData.Add("pids", string.Join(",", pidList));
		apiAccessor.StartAccess(DefineURL.Pictlogica_collect, postData, new DelegateSuccess(sccess), new DelegateFailure(failure), false, false);
	}

	private void sccess(Dictionary<string, object> ret_data)
	{
		endIndicator();
		// Every stored plate is compared against every posted id.
		foreach (int pid in pidList)
		{
			foreach (PlateData plate in MenuCommon.PlateDataDict.Values)
			{
				// A plate matches on either PictId or DispId, so one id can restart several
				// plates; the new timer starts from the local clock.
				if (plate.PictId == pid || plate.DispId == pid)
				{
					plate.UpdateTime(DateTime.Now);
				}
			}
		}
		setReward(ret_data);
		Destroy(gameObject);
	}

	/// <summary>
	/// 報酬の反映:所持数(gil・因子など)と、入手したメモリア(character)・アイテム(item)・ストック(scrip)
	/// </summary>
	public static void setReward(Dictionary<string, object> ret_data)
	{
		// Held counts are read from the top level of the response before the granted entries are
		// handled.
		MenuCommon.getNumForLocal(ret_data);
		foreach (string key in new string[] { "character", "item", "scrip" })
		{
			// A missing key, or a value that is not an array of dictionaries, is skipped; an empty
			// array applies nothing.
			if (!ret_data.ContainsKey(key) || !(ret_data[key] is Dictionary<string, object>[]))
			{
				continue;
			}
			foreach (Dictionary<string, object> data in (Dictionary<string, object>[])ret_data[key])
			{
				switch (key)
				{
				case "character": MenuCommon.getCharacterForLocal(data); break;
				case "item": MenuCommon.getItemForLocal(data); break;
				case "scrip": MenuCommon.getScripForLocal(data); break;
				}
			}
		}
	}

	private void failure(Dictionary<string, object> ret_data)
	{
		endIndicator();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ");
	}

	private void retry()
	{
		Utility.HideUtilityWindow();
		startGet(pidList);
	}
}
