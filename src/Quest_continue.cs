/*
 * Sends the player's current gem count to the continue endpoint and, on success, stores the gem
 * count the server returns. The request result is kept in errorCode for GetErrorCode to read, and
 * the static errorResult records a cancel chosen in the failure window. cleanup only hides the
 * indicator, so the object stays alive until end is called.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Quest_continue : API_ActionBase
{
	private API_Access apiAccessor = null;
	private Dictionary<string, object> postData = null;

	/// <summary>
	/// Holds -1 while a request is outstanding and 1 after success. After a failure it holds the
	/// server's returnCode.
	/// </summary>
	private int errorCode;
	public static int errorResult = 0;

	public Quest_continue()
	{
	}
	
	public void startSet()
	{
		startIndicator();

		apiAccessor = gameObject.AddComponent<API_Access>();
		postData = new Dictionary<string, object>();
		postData.Add("gem", MenuCommon.UserPoint.Gem);

		errorCode = -1;
		// Reset on every start, including retries, so a cancel from an earlier attempt does not
		// linger.
		errorResult = 0;

		apiAccessor.StartAccess(DefineURL.Quest_continue, postData, new DelegateSuccess(fetchSccess), new DelegateFailure(fetchFailure), false);
	}

	private void fetchSccess(Dictionary<string, object> ret_data)
	{
		int gem = Convert.ToInt32(ret_data["returnData"]);
		MenuCommon.UserPoint.Gem = gem;
		errorCode = 1;

		Utility.Log("fetch success : gem = " + gem);
        Utility.HideUtilityWindow();
		cleanup();
	}


	private void fetchFailure(Dictionary<string, object> ret_data)
	{
		Utility.Log("fetch failure");
		
		// The window is given this object together with the names "retry" and "cancel", which
		// match the private methods below.
		Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO,
		                          MenuCommon.WindowTextDataDict[65],
		                          new Vector2(0.0f, 0.0f),
		                          gameObject,
		                          "retry",
		                          "リトライ",
		                          gameObject,
		                          "cancel",
		                          "キャンセル");
		errorCode = Convert.ToInt32(ret_data["returnCode"]);
		
		cleanup();
	}

	private void retry()
	{
        Utility.HideUtilityWindow();
		startSet();
	}

	private void cancel()
	{
		errorResult = 1;
        Utility.HideUtilityWindow();
		cleanup();
	}

	private void cleanup()
	{
		endIndicator();
	}

	public void end()
	{
		Utility.HideUtilityWindow();
		Destroy(gameObject);
	}


	public int GetErrorCode()
	{
		return errorCode;
	}
}
