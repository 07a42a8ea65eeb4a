/*
 * On release, records the parent item's quest id and starts a quest information request on a new
 * object. It then switches the body menu to Menu_Quest's dispQuestInfomation.
 */
using UnityEngine;

public class QuestInformation : MonoBehaviour
{
	/// <summary>
	/// Fires on both press and release; only the release sends the information request.
	/// </summary>
	private void OnPress(bool isPressed) {
		if (isPressed) {
			return;
		}
		// The parent must carry MenuItemUtility, and its id is the quest passed to the request
		// below.
		Menu_QuestScript.SelectQuestID = transform.parent.GetComponent<MenuItemUtility>().id;

		bool isRouteRequest = false;
		// Any category other than Normal sends the request with the route flag set.
		if (MenuCommon.nowQuestCategorie == MenuCommon.QuestCategorie.Normal ) {
			isRouteRequest = false;
		} else {
			isRouteRequest = true;
		}

		GameObject reqobj = new GameObject();
		Quest_getinfomation qget = reqobj.AddComponent<Quest_getinfomation>();
		qget.startGet(Menu_QuestScript.MenuQuestScriptObject.GetComponent<Menu_QuestScript>(), isRouteRequest, Menu_QuestScript.SelectMapID, Menu_QuestScript.SelectQuestID, false);

		MainMenuScript.changeBodyMenu("Menu_Quest",Menu_QuestScript.MenuQuestScriptObject,"dispQuestInfomation", null, false, true);
	}
}
