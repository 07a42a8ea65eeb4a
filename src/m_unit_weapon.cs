/*
 * Master record for a weapon: base stats, growth rates, alchemy element lists, sale and rarity
 * fields, and an optional limit-break block. isTakeAlchemyRecipe first looks the weapon's Id up in
 * MasterData's weapon-recipe table. It then checks that entry's recipe IDs against the alchemy
 * recipe table. getLimitBreak hands off to the attached limit-break record.
 */
using System.Collections.Generic;
using UnityEngine;

public class m_unit_weapon
{
	public int Id { get; set; }

	public int DispId { get; set; }

	public string Name { get; set; }

	public int Gid { get; set; }

	public int Rare { get; set; }

	public int Kind { get; set; }

	public int Hp { get; set; }

	public int Str { get; set; }

	public int Agi { get; set; }

	public int Int { get; set; }

	public int Luk { get; set; }

	public int Def { get; set; }

	public int Mdef { get; set; }

	public int Attr1 { get; set; }

	public int Attr2 { get; set; }

	public int Attr3 { get; set; }

	public int Attr4 { get; set; }

	public int Attr5 { get; set; }

	public int Attr6 { get; set; }

	public int Attr7 { get; set; }

	public int Attr8 { get; set; }

	public int AttrFly { get; set; }

	public int AttributeType { get; set; }

	public int AttributeParam { get; set; }

	public float UpHp { get; set; }

	public float UpStr { get; set; }

	public float UpAgi { get; set; }

	public float UpInt { get; set; }

	public float UpLuk { get; set; }

	public float UpDef { get; set; }

	public float UpMdef { get; set; }

	public int LimitLv { get; set; }

	public int ExpId { get; set; }

	public int BaseExp { get; set; }

	public int Limits { get; set; }

	public int ActGrp { get; set; }

	public List<int> AlchemyElementType { get; set; }

	public List<int> AlchemyElementLv { get; set; }

	public List<float> AlchemyElementCoefficient { get; set; }

	public int SellPrice { get; set; }

	public int DamageType { get; set; }

	public int AtkAddition { get; set; }

	public bool MagicBoost { get; set; }

	public int ExRare { get; set; }

	public bool Treasure { get; set; }

	public string Info { get; set; }

	public int Critical { get; set; }

	public int Avoid { get; set; }

	public int GilgameshExp { get; set; }

	public int GilgameshExpBonus { get; set; }

	public m_unit_weapon_limitbreak LimitBreak { get; set; }

	public int SortLv { get; set; }

	public m_unit_weapon()
	{
		// The three alchemy lists start empty rather than null, so callers can read Count without
		// a null check; LimitBreak stays null until assigned, and getLimitBreak treats that as 0.
		AlchemyElementType = new List<int>();
		AlchemyElementLv = new List<int>();
		AlchemyElementCoefficient = new List<float>();
		LimitBreak = null;
	}

	/// <summary>
	/// Returns true only when the weapon has a recipe entry and at least one of its recipe IDs is a
	/// key in RecipeAlchemyData; no entry, or an empty RecipeID list, gives false.
	/// </summary>
	public bool isTakeAlchemyRecipe()
	{
		bool result = false;
		if (MasterData.UnitWeaponRecipeData.ContainsKey(Id))
		{
			m_unit_recipe val = MasterData.UnitWeaponRecipeData[Id];
			for (int i = 0; i < val.RecipeID.Count; i++)
			{
				if (MasterData.RecipeAlchemyData.ContainsKey(val.RecipeID[i]))
				{
					result = true;
					// One match settles the answer, so the scan stops at the first hit.
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Gives the largest of the record's three values, e.g. Physic 2, Magic 5, Mystic 3 gives 5, or
	/// 0 when no record is attached.
	/// </summary>
	public int getLimitBreak()
	{
		return (LimitBreak != null) ? LimitBreak.getLimitBreak() : 0;
	}
}
