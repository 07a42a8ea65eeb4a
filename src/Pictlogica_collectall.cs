/*
 * Collects the rewards of all harvestable plates in one request with an empty post body. On
 * success every plate whose isHervest check passes at that moment restarts its timer, and the
 * reward is applied through Pictlogica_collect.setReward. Failure shows a window whose retry calls
 * startGet again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 収穫できるプレートの報酬をまとめて受け取る。受け取ったプレートは収穫までの時間を数え直す
/// </summary>
public class Pictlogica_collectall : API_ActionBase
{
	private API_Access apiAccessor;

	public void startGet()
	{
		startIndicator();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Pictlogica_collectall, new Dictionary<string, object>(), new DelegateSuccess(sccess), new DelegateFailure(failure), false, false);
	}

	private void sccess(Dictionary<string, object> ret_data)
	{
		endIndicator();
		// Which plates to restart is decided locally from isHervest, not from the response, and
		// this is done before setReward runs.
		foreach (PlateData plate in MenuCommon.PlateDataDict.Values)
		{
			if (plate.isHervest())
			{
				plate.UpdateTime(DateTime.Now);
			}
		}
		Pictlogica_collect.setReward(ret_data);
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
