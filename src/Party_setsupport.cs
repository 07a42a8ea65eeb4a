/*
 * Asks the server to put a character into a support slot of a party, or to empty it, and mirrors
 * the change in the party's local support list when the server accepts. startSet stores the target
 * and builds the post data, send shows the indicator and mask and starts API_Access, and the
 * callbacks end the exchange. Success swaps the support entries and, for the current party,
 * refreshes quest party data; failure offers retry with the same post data. cleanup destroys the
 * GameObject, so one instance serves one change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// パーティーのサポート枠にメモリアを置く(null なら空ける)
/// </summary>
public class Party_setsupport : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private u_character character;
	private int partyNo;
	private int slot;

	public void startSet(u_character chara, int party_no, int slot_no)
	{
		character = chara;
		partyNo = party_no;
		slot = slot_no;
		postData = new Dictionary<string, object>();
		postData.Add("party_no", party_no);
		postData.Add("slot", slot_no);
		// A null character is posted as an empty id, which is also what the slot is set to on
		// success.
		postData.Add("character_id", chara != null ? chara.Id : string.Empty);
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Party_setsupport, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		// An error reply shows the error window and leaves the support list unchanged.
		if (ret_data.ContainsKey("errorCode"))
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero);
			cleanup();
			return;
		}
		u_user_party party = MenuCommon.UserUnit.getParty(partyNo);
		string id = character != null ? character.Id : string.Empty;
		// 別のサポート枠にいれば入れ替える
		if (!string.IsNullOrEmpty(id))
		{
			// Example: support [X,Y] with Y placed into slot 0 gives other 1, so support[1]
			// becomes X and the list ends as [Y,X]. The empty-id check keeps IndexOf from matching
			// some other empty slot.
			int other = party.support.IndexOf(id);
			if (other >= 0 && other != slot)
			{
				party.support[other] = party.support[slot];
			}
		}
		// Only the support list changes; equipment lists are not touched here.
		party.support[slot] = id;
		// For the current party, quest data is refreshed, but no character reload is requested
		// here.
		if (partyNo == MenuCommon.UserUnit.CurrentPartyNo)
		{
			MainMenuScript.QuestPartyUpdate(true);
		}
		cleanup();
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButtonNoSE();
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
