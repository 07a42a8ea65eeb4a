/*
 * Posts the result of the finished puzzle held in PictResData and applies it locally: the plate's
 * clear flags and best time, a fresh harvest timer, the reward and the puzzle's reward flag.
 * Callers poll the static errorCode, which startFetch sets to 0 and the success callback sets to 1
 * only after every local update. Failure leaves it at 0 and shows a window whose retry calls
 * startFetch again, recomputing the post data from PictResData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ピクトロジカの結果(クリア・パーフェクト・記録)を送り、プレートと報酬を手元に反映する。
/// errorCode は 0:通信中 1:成功
/// </summary>
public class Pictlogica_update : API_ActionBase
{
	/// <summary>
	/// Static, so it is shared by all instances and reflects the latest request; GetErrorCode reads
	/// the same value.
	/// </summary>
	public static int errorCode;

	private API_Access apiAccessor;

	public int GetErrorCode()
	{
		return errorCode;
	}

	public void startFetch()
	{
		errorCode = 0;
		// ペナルティなしのクリアが完全クリア
		PictResData.isPerfect = !PictResData.isGiveUp && PictResData.penaltyCount <= 0;
		startIndicator();
		apiAccessor = gameObject.AddComponent<API_Access>();
		Dictionary<string, object> postData = new Dictionary<string, object>();
		postData.Add("pid", PictResData.mondaiData.id);
		postData.Add("disp_id", PictResData.mondaiData.dispId);
		// A give-up is posted as clear 0, and perfect is then 0 as well.
		postData.Add("clear", PictResData.isGiveUp ? 0 : 1);
		postData.Add("perfect", PictResData.isPerfect ? 1 : 0);
		postData.Add("record", PictResData.clearTime);
		apiAccessor.StartAccess(DefineURL.Pictlogica_update, postData, new DelegateSuccess(sccess), new DelegateFailure(failure), false, false);
	}

	private void sccess(Dictionary<string, object> ret_data)
	{
		endIndicator();
		// プレート:クリアしたら記録を更新し、収穫までの時間をここから数え直す
		int disp_id = PictResData.mondaiData.dispId;
		// Given-up runs, and display ids without a local plate, leave plate data as it is; the
		// reward is still applied below.
		if (!PictResData.isGiveUp && MenuCommon.PlateDataDict.ContainsKey(disp_id))
		{
			PlateData plate = MenuCommon.PlateDataDict[disp_id];
			plate.IsClear = true;
			// Perfect only ever turns on: a later imperfect clear does not reset it.
			plate.IsPerfect = plate.IsPerfect || PictResData.isPerfect;
			// A negative record means none yet; otherwise only a faster time is kept. Example:
			// record 95 and clearTime 80 stores 80, while clearTime 120 keeps 95.
			if (plate.ClearRecord < 0 || PictResData.clearTime < plate.ClearRecord)
			{
				plate.ClearRecord = PictResData.clearTime;
			}
			plate.UpdateTime(DateTime.Now);
		}
		Pictlogica_collect.setReward(ret_data);
		if (ret_data.ContainsKey("reward"))
		{
			// Set only when the reply has a reward key; 1 gives true and any other value gives
			// false.
			PictResData.mondaiData.isReward = Convert.ToInt32(ret_data["reward"]) == 1;
		}
		// Set last, so a poller that sees 1 also sees the plate and reward updates.
		errorCode = 1;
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
		startFetch();
	}
}
