/*
 * Plain data for one guest or friend entry, read by the guest list contents to fill the entry and
 * its taps.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class GuestInfo {
	public uint uid;
	public string name;
	public int rank;
	public DateTime date;
	public bool is_friend;
	public bool is_enable;
	public bool is_first_bonus;		//親密度初回ボーナス
	public bool is_first_bonus_endless;
	public bool is_enable_endless;
	public bool is_endless_ura;
	public int endless_floor;
	public u_character reader;
	/// <summary>
	/// Entries may be null, and every reader skips them.
	/// </summary>
	public List<u_item> items;
	public int gilgamesh_skill;
	public bool is_official;
	public int title_id;
}
