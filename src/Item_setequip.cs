/*
 * Equips an item into a character's slot, or empties the slot when the item id is null or empty,
 * and mirrors the change locally after the server accepts. startSet posts the ids, the slot and
 * the leader/support flags. setSccess then calls the static setEquip, which rewrites item owners,
 * every party's equip table and the leader item list. Afterwards it requests a weapon reload
 * through CharacterLoader when a current party member's slot 0 changed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// メモリアのスロットに装備を付ける(アイテムIDが空なら外す)。ほかのメモリアが付けていたものは付け替える
/// </summary>
public class Item_setequip : API_ActionBase
{
	private API_Access apiAccessor;
	private Dictionary<string, object> postData;
	private string itemId;
	private string characterId;
	private int slot;

	public void startSet(string item_id, string chara_id, int slot_no, bool is_leader, bool is_support)
	{
		itemId = item_id;
		characterId = chara_id;
		slot = slot_no;
		postData = new Dictionary<string, object>();
		// A null item id is sent as an empty string, the same value setEquip writes into an
		// emptied slot.
		postData.Add("item_id", item_id ?? string.Empty);
		postData.Add("character_id", chara_id);
		postData.Add("slot", slot_no);
		postData.Add("leader", is_leader ? 1 : 0);
		postData.Add("support", is_support ? 1 : 0);
		send();
	}

	private void send()
	{
		startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAccessor = gameObject.AddComponent<API_Access>();
		apiAccessor.StartAccess(DefineURL.Item_setequip, postData, setSccess, setFailure);
	}

	private void setSccess(Dictionary<string, object> ret_data)
	{
		Destroy(apiAccessor);
		if (ret_data.ContainsKey("errorCode"))
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, MenuCommon.WindowTextDataDict[64], Vector2.zero);
			cleanup();
			return;
		}
		setEquip(itemId, characterId, slot);
		MainMenuScript.QuestPartyUpdate(true);
		if (MenuCommon.UserUnit.PossData.ContainsKey(characterId) && MenuCommon.UserUnit.PossData[characterId].isPartyMember())
		{
			u_user_party party = MenuCommon.UserUnit.getCurrentParty();
			int index = party.chara.IndexOf(characterId);
			// Only slot 0 triggers a reload, and only for a member found in the current party.
			if (index >= 0 && slot == 0)
			{
				CharacterLoader.LoadRequestWeapon(index);
			}
		}
		cleanup();
	}


	/// <summary>
	/// 所持品とパーティーの装備を付け替える(そのスロットの前の装備は外れる)
	/// </summary>
	public static void setEquip(string item_id, string chara_id, int slot_no)
	{
		u_item before = MenuCommon.UserItem.getItemData(chara_id, slot_no);
		if (before != null)
		{
			before.OwnerId = string.Empty;
			before.EquipSlot = 0;
		}
		// An item worn by another character has its OwnerId and EquipSlot overwritten here, and
		// the loop below removes it from that character's party slots.
		if (!string.IsNullOrEmpty(item_id) && MenuCommon.UserItem.PossData.ContainsKey(item_id))
		{
			u_item item = MenuCommon.UserItem.PossData[item_id];
			item.OwnerId = chara_id;
			item.EquipSlot = slot_no;
		}
		foreach (u_user_party party in MenuCommon.UserUnit.PartyData.Values)
		{
			for (int i = 0; i < party.chara.Count; i++)
			{
				// 外した装備は他の枠からも消す
				for (int j = 0; j < party.equip[i].Count; j++)
				{
					if (!string.IsNullOrEmpty(item_id) && party.equip[i][j] == item_id) party.equip[i][j] = string.Empty;
				}
				if (party.chara[i] == chara_id)
				{
					// Clearing runs before this write for the same member, so moving an item to
					// another slot of the same character leaves no second copy.
					party.equip[i][slot_no] = item_id ?? string.Empty;
				}
			}
		}
		// リーダーの印は、リーダーメモリアが今付けている装備に付ける(Party_setleader と同じ)
		MenuCommon.UserItem.LeaderItemID = new List<string>();
		// Slots 0 through 4 are scanned. The list is rebuilt from scratch, so an item just taken
		// off the leader drops out of it.
		for (int i = 0; i < 5; i++)
		{
			u_item leaderItem = MenuCommon.UserItem.getItemData(MenuCommon.UserUnit.LeaderID, i);
			if (leaderItem != null) MenuCommon.UserItem.LeaderItemID.Add(leaderItem.Id);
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
