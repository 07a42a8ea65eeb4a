/*
 * Holds one memoria's sortable values as flat public fields, with RegDate allowed to be null.
 */
using System;

public class SortClass_Memoria
{
	public string Id;

	public int Lv;

	public int No;

	public int Hp;

	public int Str;

	public int Int;

	public int Agi;

	public int Luk;

	public int Grade;

	public int Kind;

	public DateTime? RegDate;

	public bool Favorite;

	public int OverFusion;

	public int OverFusionMax;
}
