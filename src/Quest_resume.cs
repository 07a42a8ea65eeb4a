/*
 * Asks the server for the quest resume state with an empty request body and publishes the results
 * through statics: errorCode, MenuCommon's opening and ending texts, and QuestResData.eP. cleanup
 * only ends the indicator, and nothing here destroys the object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Quest_resume : API_ActionBase
{
	private API_Access apiAccessor = null;
	private Dictionary<string, object> postData = null;


	/// <summary>
	/// Holds -1 from the start of a request until a successful reply replaces it, and a failure
	/// leaves it at -1.
	/// </summary>
	public static int errorCode;

	public Quest_resume()
	{
	}
	
	public void startSet()
	{
		startIndicator();

		apiAccessor = gameObject.AddComponent<API_Access>();
		postData = new Dictionary<string, object>();

		errorCode = -1;

		apiAccessor.StartAccess(DefineURL.Quest_checkresume, postData, new DelegateSuccess(fetchSccess), new DelegateFailure(fetchFailure), false);
	}

	private void fetchSccess(Dictionary<string, object> ret_data)
	{
		errorCode = Convert.ToInt32(ret_data["errorCode"]);

		// A code of 2 resets QuestSave, and other codes leave it untouched.
		if(errorCode == 2)
		{
			QuestSave.Reset ();
		}

		// Missing texts become empty strings, so values from a previous quest are not reused.
		if(ret_data.ContainsKey ("op_text")) {
			MenuCommon.questOpeningText = Convert.ToString (ret_data ["op_text"]);
		} else {
			MenuCommon.questOpeningText = string.Empty;
		}
		if(ret_data.ContainsKey ("ed_text")) {
			MenuCommon.questEndingText = Convert.ToString (ret_data ["ed_text"]);
		} else {
			MenuCommon.questEndingText = string.Empty;
		}

		if( ret_data.ContainsKey( "get_ep" ) ) {
			QuestResData.eP = Convert.ToInt32 ( ret_data[ "get_ep" ] );
		} else {
			//リジュームに成功した場合はreward_epを受け取ってしまうのを避ける
			//失敗時の初期値は0なので、代入しても構わない
			QuestResData.eP = 0;
		}

		Utility.HideUtilityWindow();
		cleanup();
	}


	private void fetchFailure(Dictionary<string, object> ret_data)
	{
		Utility.Log("fetch failure");
		
		// The window's "retry", which matches the private method below, restarts the request.
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
		                          MenuCommon.WindowTextDataDict[65],
		                          new Vector2(0.0f, 0.0f),
		                          gameObject,
		                          "retry",
		                          "リトライ",
		                          null,
		                          null,
		                          "いいえ");
		
		cleanup();
	}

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
