/*
 * Holds one party layout: character IDs per slot, per-slot equipment lists, the leader index and
 * support IDs. The lookups map slot numbers to IDs, and an owned item to the slot of the character
 * that owns it.
 */
using System;
using System.Collections.Generic;

/**
 * ユーザーパーティ管理クラス.
 */
public class u_user_party {
	public u_user_party() {
		this.chara = new List<string>();
		this.equip = new List<List<string>>();
		this.support = new List<string>();
	}

	// Property.
	public int				Pid{ get; set; }
	public List<string>		chara { get; set; }
	public List<List<string>> equip { get; set; }
	public int				LeaderIndex { get; set; }
	public List<string>		support { get; set; }

	// 指定スロット位置のキャラクターIDを取得
	public string getPartySlotCharacterID(int slot_no)
	{
		// 指定スロットが計算可能な範囲内だったら
		if( slot_no < this.chara.Count ) {
			return this.chara[slot_no];
		}

		// A slot past the end yields an empty string rather than null.
		return string.Empty;
	}

	// 指定アイテムを装備しているスロット位置を返す
	public int getItemEquipPartySlot( string item_id ) {

		// Throws KeyNotFoundException if the item is not in PossData. Empty slots are skipped, and
		// the first slot whose character matches OwnerId wins.
		u_item item = MenuCommon.UserItem.PossData[item_id];

		for( int i=0; i<this.chara.Count; ++i ) {
			if( string.IsNullOrEmpty(this.chara[i]) == false ) {
				if( item.OwnerId == this.chara[i] )
				{
					return i;
				}
			}
		}
		// -1 means no party character owns the item.
		return -1;
	}
	
	// 指定スロット位置のサポートIDを取得
	public string getPartySlotSupportID(int slot_no)
	{
		// 指定スロットが計算可能な範囲内だったら
		if( slot_no < this.support.Count ) {
			return this.support[slot_no];
		}
		
		// As with characters, a support slot past the end yields an empty string.
		return string.Empty;
	}
}
