/*
 * Holds one item's values as flat public fields, with nothing computed or checked, so that items
 * can be sorted by level, rarity, stats, dates or favourite status.
 */
using System;

public class SortClass_Item
{
	public string Id;

	public int DispId;

	public int Lv;

	public int Kind;

	public int AbiType;

	public int Iid;

	public int Rare;

	public int ExRare;

	public int AlcExp;

	public int Hp;

	public int HpDef;

	public int HpRate;

	public int Str;

	public int StrDef;

	public int StrRate;

	public int Int;

	public int IntDef;

	public int IntRate;

	public int Agi;

	public int AgiDef;

	public int AgiRate;

	public int Luk;

	public int LukDef;

	public int LukRate;

	public int Def;

	public int DefDef;

	public int DefRate;

	public int Mdef;

	public int MdefDef;

	public int MdefRate;

	public int Avoid;

	public int Cri;

	public bool[] Ele;

	public bool Fly;

	public int Charge;

	public bool SlotPlus;

	public bool Special;

	public string OwnerId;

	/// <summary>
	/// Nullable, so an item may carry no RegDate.
	/// </summary>
	public DateTime? RegDate;

	public bool Favorite;

	public int LimitBreak;
}
