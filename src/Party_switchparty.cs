/*
 * Switches the user's active party preset on the server and then in local state. startSwitch
 * stores the party number and the two objects to notify, send shows the indicator and mask and
 * starts API_Access, and the callbacks finish. On success the current party number is changed,
 * quest party data is refreshed and character models for enabled player entries are reloaded.
 * After cleanup, the main menu continues its initialization when asked to, and the party screen is
 * told the switch is done. Failure offers retry with the same post data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 使うパーティー(プリセット)を切り替える
/// </summary>
public class Party_switchparty : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private int partyNo;
	/// <summary>
	/// Both notification targets may be null; each is checked before use.
	/// </summary>
	private Menu_PartyScript partyScript;
	private MainMenuScript mainMenuScript;
	/// <summary>
	/// True only when the caller passes is_init; then finishPresetInitialize runs after a
	/// successful switch.
	/// </summary>
	private bool isInit;

	/// <summary>
	/// party_no に切り替える。終わったら party_script の表示を作り直し、is_init ならメニューの初期化を続ける
	/// </summary>
	public void startSwitch(int party_no, Menu_PartyScript party_script, bool is_init, MainMenuScript main_menu)
	{
		partyNo = party_no;
		partyScript = party_script;
		isInit = is_init;
		mainMenuScript = main_menu;
		postData = new Dictionary<string, object>();
		postData.Add("party_no", party_no);
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Party_switchparty, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		if (ret_data.ContainsKey("errorCode"))
		{
			// On an error reply neither notification is sent, so callers waiting for one are not
			// continued.
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero);
			cleanup();
			return;
		}
		// The local current party number changes only once the server has accepted.
		MenuCommon.UserUnit.CurrentPartyNo = partyNo;
		MainMenuScript.QuestPartyUpdate(true);
		// Only the first four player entries are checked, skipping null or disabled ones.
		for (int i = 0; i < 4; i++)
		{
			if (GameResData.player[i] != null && GameResData.player[i].enable)
			{
				CharacterLoader.LoadRequestAll(i);
			}
		}
		// cleanup runs before the notifications; Unity destroys the GameObject at the end of the
		// frame, so the stored fields are still readable below.
		cleanup();
		if (isInit && mainMenuScript != null)
		{
			mainMenuScript.finishPresetInitialize();
		}
		if (partyScript != null)
		{
			partyScript.finishSwitchParty();
		}
	}

	private void setFailure(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
	}

	private void retry()
	{
		Utility.HideUtilityWindow();
		send();
	}

	private void cleanup()
	{
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
