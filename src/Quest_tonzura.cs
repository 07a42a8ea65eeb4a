/*
 * Sends a quest-leave request with an empty body and records the outcome in the static errorCode,
 * which is -1 while the request runs and 1 after success. On success, the reply's stamina, if
 * present, updates UserCore; on failure, a retry dialog aimed at this object calls retry, which
 * starts the request again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Quest_tonzura : API_ActionBase
{
	API_Access apiAccessor;
	Dictionary<string, object> postData;

	public static int  errorCode;		//-1=まだ, 1=＋

	/// <summary>
	/// クエスト離脱
	/// </summary>
	public void startSet()
	{
		startIndicator();

		apiAccessor = gameObject.AddComponent<API_Access>() as API_Access;

		postData = new Dictionary<string, object>();

		errorCode = -1;

		apiAccessor.StartAccess(DefineURL.Quest_tonzura,
			postData,
			fetchSccess,
			fetchFailure,
			false,
			false);
	}

	/// <summary>
	/// クエスト離脱成功コールバック
	/// </summary>
	/// <param name="ret_data"></param>
	private void fetchSccess(Dictionary<string, object> ret_data)
	{
		// errorCode stays -1 on failure, because fetchFailure does not change it.
		errorCode = 1;
		
		Utility.HideUtilityWindow();

		if (ret_data.ContainsKey("stamina")) MenuCommon.UserCore.Stamina = System.Convert.ToInt32(ret_data["stamina"]);
		cleanup();
	}

	/// <summary>
	/// クエスト離脱失敗コールバック
	/// </summary>
	/// <param name="ret_data"></param>
	private void fetchFailure(Dictionary<string, object> ret_data)
	{
		Utility.Log("fetch failure");
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
			MenuCommon.WindowTextDataDict[65],
			Vector2.zero,
			this.gameObject,
			"retry",
			"リトライ",
			null,
			null,
			"いいえ",
			false,
			"プレミアムメモリアを返喚する",
			true);
		// cleanup only ends the indicator, leaving the object and its retry dialog in place.
		cleanup();
	}

	/// <summary>
	/// リトライ
	/// </summary>
	private void retry()
	{
		Utility.HideUtilityWindow();
		startSet();
	}

	private void cleanup()
	{
		endIndicator();
	}
	
}
