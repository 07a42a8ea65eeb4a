/*
 * Asks the server to put a character into one party slot, or to empty it, and applies the same
 * change to the local party once the server answers. startSet stores the target and builds the
 * post data. send shows the indicator and input mask and starts an API_Access component on this
 * GameObject, and setSccess or setFailure ends the exchange. On success setParty swaps and
 * re-equips the local slots, and for the current party quest data is refreshed and character
 * models reloaded. On failure the window offers retry, which calls send again with the same post
 * data; cleanup destroys the GameObject, so one instance serves one change.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// パーティーの枠にメモリアを置く(null なら枠を空ける)。同じパーティーの別の枠にいたメモリアとは入れ替える
/// </summary>
public class Party_setcharacter : API_ActionBase
{
	/// <summary>
	/// A new accessor component is added on every send and destroyed at the start of each callback,
	/// so retries never leave two of them on the object.
	/// </summary>
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	/// <summary>
	/// Kept so the success callback can apply locally exactly the change that was posted.
	/// </summary>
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
		// A null character is posted as an empty id; on success setParty stores that empty id in
		// the slot, which clears it.
		postData.Add("character_id", chara != null ? chara.Id : string.Empty);
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Party_setcharacter, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		// A server-side error still arrives through the success callback; it shows the error
		// window and exits without touching local data.
		if (ret_data.ContainsKey("errorCode"))
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero);
			cleanup();
			return;
		}
		// Local data changes only after the server has accepted, and with the same id that was
		// posted.
		setParty(MenuCommon.UserUnit.getParty(partyNo), character != null ? character.Id : string.Empty, slot);

		// 今のパーティーならバトル用の情報とキャラクターを読み直す
		if (partyNo == MenuCommon.UserUnit.CurrentPartyNo)
		{
			MainMenuScript.QuestPartyUpdate(true);
			// Only the first four player entries are checked, and null or disabled ones are
			// skipped.
			for (int i = 0; i < 4; i++)
			{
				if (GameResData.player[i] != null && GameResData.player[i].enable)
				{
					CharacterLoader.LoadRequestAll(i);
				}
			}
		}
		cleanup();
		// Runs after cleanup has queued the destroy; Unity destroys the object at the end of the
		// frame, so this call still executes.
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButtonNoSE();
	}

	/// <summary>
	/// 枠にメモリアを置く。同じパーティーの別の枠にいればその枠には今の枠のメモリアを回す。各枠の装備はそのメモリアの装備になる
	/// </summary>
	public static void setParty(u_user_party party, string chara_id, int slot_no)
	{
		// before is the slot's current occupant. Example: chara [A,B,C] with C placed into slot 0
		// gives other 2, so chara[2] becomes A and chara[0] becomes C, leaving [C,B,A].
		string before = party.chara[slot_no];
		// The swap search is skipped for an empty id; otherwise IndexOf would find another empty
		// slot and write the old occupant into it.
		if (!string.IsNullOrEmpty(chara_id))
		{
			int other = party.chara.IndexOf(chara_id);
			if (other >= 0 && other != slot_no)
			{
				party.chara[other] = before;
			}
		}
		party.chara[slot_no] = chara_id;
		// Equipment follows the character: after the move, each slot's equip list is rebuilt by
		// asking getItemData for the item at each index of the character now in that slot, and an
		// empty id is stored when none is found.
		for (int i = 0; i < party.chara.Count; i++)
		{
			for (int j = 0; j < party.equip[i].Count; j++)
			{
				u_item item = MenuCommon.UserItem.getItemData(party.chara[i], j);
				party.equip[i][j] = item != null ? item.Id : string.Empty;
			}
		}
	}

	/// <summary>
	/// Failure keeps the GameObject alive so retry can resend; it only releases the indicator and
	/// mask before showing the window.
	/// </summary>
	private void setFailure(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[65], Vector2.zero, gameObject, "retry", "リトライ", null, null, "いいえ", false, "プレミアムメモリアを返喚する", true);
	}

	/// <summary>
	/// Called by name from the failure window; it reuses postData and the fields set by startSet.
	/// </summary>
	private void retry()
	{
		Utility.HideUtilityWindow();
		send();
	}

	/// <summary>
	/// Destroying the GameObject also removes this component, so nothing may use the instance
	/// afterwards.
	/// </summary>
	private void cleanup()
	{
		endIndicator();
		MainMenuScript.closeMenuInputMask();
		Destroy(gameObject);
	}
}
