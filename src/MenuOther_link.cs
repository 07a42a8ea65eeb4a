/*
 * Asks the server for extra links for the other-menu, showing an indicator and blocking menu input
 * while it waits. Both the success and the failure callback tear the request down and then hand
 * the other-menu either the link list or null, so the menu opens either way.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//*****************************************************************************
// その他メニューに足すリンクの取得.
//*****************************************************************************
public class MenuOther_link : API_ActionBase
{
	API_Access apiAccessor = null;
	Menu_OthersScript otherMenu;

	public void startCheck(Menu_OthersScript other)
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		otherMenu = other;
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.MenuOther_link, new Dictionary<string, object>(), checkSccess, checkFailure, false, false);
	}

	void checkSccess(Dictionary<string, object> ret_data)
	{
		// 一件ずつ type, title, url を持つ
		List<Dictionary<string, object>> links = null;
		if (ret_data.ContainsKey("link"))
		{
			// links stays null when the reply has no link key, and the cast expects the value as
			// an array of dictionaries.
			links = new List<Dictionary<string, object>>((Dictionary<string, object>[])ret_data["link"]);
		}
		cleanup();
		otherMenu.setOtherTopMenuAfter(links);
	}

	/// <summary>リンクが取れなくてもその他メニューは出す</summary>
	void checkFailure(Dictionary<string, object> ret_data)
	{
		cleanup();
		otherMenu.setOtherTopMenuAfter(null);
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the callbacks can still use otherMenu after
	/// calling cleanup, and each instance serves a single check.
	/// </summary>
	void cleanup()
	{
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
