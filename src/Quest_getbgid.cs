/*
 * Asks the server for the background number and boss area list of a quest group, writes both into
 * the given Menu_QuestScript, and then switches the body menu to Menu_Quest with genQuestItem. The
 * arguments are kept in fields so that retry, reached through the failure window, can repeat the
 * same request. Success tears the object down through cleanup, while failure leaves it alive for
 * the retry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Quest_getbgid : API_ActionBase
{
	private API_Access apiAccessor = null;
	private Dictionary<string, object> postData = null;
	private bool isSpecial;
	private int groupID;
	private Menu_QuestScript questScriptObject;

	public Quest_getbgid()
	{
	}
	
	public void startGet(Menu_QuestScript q_obj, bool is_special, int group_id)
	{
		startIndicator ();
		
		questScriptObject = q_obj;
		isSpecial = is_special;
		groupID = group_id;
		apiAccessor = gameObject.AddComponent<API_Access>();
		postData = new Dictionary<string, object>();
		// The server receives the flag as 1 or 0 rather than as a bool.
		if(is_special)
		{
			postData.Add("special", 1);
		}
		else
		{
			postData.Add("special", 0);
		}
		postData.Add("group", group_id);
		
		MainMenuScript.dispMenuInputMask();
		
		apiAccessor.StartAccess(DefineURL.Quest_getbgid, postData, new DelegateSuccess(getSccess), new DelegateFailure(getFailure), false);
	}
	
	
	private void getSccess(Dictionary<string, object> ret_data)
	{
		questScriptObject.BgNumber = Convert.ToInt32(ret_data["bg_no"]);
		// A negative number is clamped to 0, so a reply of -1 selects background 0.
		if(questScriptObject.BgNumber < 0)
		{
			questScriptObject.BgNumber = 0;
		}
		// The reply must hold the boss list as an int[], which is copied into a new list.
		questScriptObject.BossArea = new List<int>((int[])(ret_data["boss"]));
		MainMenuScript.changeBodyMenu("Menu_Quest", Menu_QuestScript.MenuQuestScriptObject, "genQuestItem", null);
		cleanup();
	}
	
	
	private void getFailure(Dictionary<string, object> ret_data)
	{
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
		                          MenuCommon.WindowTextDataDict[65],
		                          new Vector2(0.0f, 0.0f),
		                          gameObject,
		                          "retry",
		                          "リトライ",
		                          null,
		                          null,
		                          "いいえ");
	}
	
	
	private void cleanup()
	{
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Utility.HideUtilityWindow();
		Destroy (gameObject);
	}
	
	private void retry()
	{
		Utility.HideUtilityWindow();
		startGet(questScriptObject, isSpecial, groupID);
	}
}
