/*
 * Fetches the list of gil quests with no request body, rebuilds MenuCommon.UserCore.GilQuest from
 * it, and then lets the quest menu continue through setQuestInit2. On failure an OK window offers
 * retry, which plays a sound and repeats the request with the same menu. The object is destroyed
 * only after success.
 */
using UnityEngine;
using System.Collections.Generic;

public class Quest_getgilquest : API_ActionBase
{
	private API_Access apiAccessor = null;
	private Menu_QuestScript menuQuest = null;

	public Quest_getgilquest()
	{
	}
	
	public void startGet(Menu_QuestScript quest)
	{
		menuQuest = quest;
		startIndicator();

		MainMenuScript.dispMenuInputMask();

		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.GIL_QUEST_GET, null, new DelegateSuccess(getSccess), new DelegateFailure(getFailure), false);
	}
	
	private void getSccess(Dictionary<string, object> ret_data)
	{
		// Cleared before the key check, so a reply without "quest" leaves the collection empty
		// rather than stale.
		MenuCommon.UserCore.GilQuest.Clear();
		
		if(ret_data.ContainsKey("quest"))
		{
			Dictionary<string, object>[] arry = (Dictionary<string, object>[])ret_data["quest"];
			foreach(Dictionary<string, object> quest in arry)
			{
				u_quest_gil saveData = new u_quest_gil(quest);
				// Each entry is keyed by the Gid parsed from its quest.
				MenuCommon.UserCore.GilQuest.Add(saveData.Gid, saveData);
			}
		}
		menuQuest.setQuestInit2();
		cleanup();
	}
	
	
	private void getFailure(Dictionary<string, object> ret_data)
	{
		
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK,
		                          MenuCommon.WindowTextDataDict[65],
		                          new Vector2(0.0f, 0.0f),
		                          gameObject,
		                          "retry",
		                          "リトライ",
		                          null,
		                          null,
		                          "いいえ");
		
		MainMenuScript.closeMenuInputMask();
		
		endIndicator();
	}
	
	private void retry()
	{
		SoundDrv.PlaySe("se1001");
		Utility.HideUtilityWindow();
		startGet(menuQuest);
	}
	
	private void cleanup()
	{
		endIndicator();
		Utility.HideUtilityWindow();
		MainMenuScript.closeMenuInputMask();
		Destroy (gameObject);
	}
}
