using System;
using System.Collections.Generic;

/// <summary>
/// Ability master row. Every list property is created non-null by both constructors, so callers may
/// add to or iterate them without a null check.
/// </summary>
public class m_unit_ability
{
	/// <summary>
	/// アビリティID
	/// </summary>
	public int Id { get; set; }
	
	
	/// <summary>
	/// 表示ID
	/// </summary>
	public int DispId { get; set; }
	
	
	/// <summary>
	/// 名称
	/// </summary>
	public string Name { get; set; }
	
	
	/// <summary>
	/// アクション名称
	/// </summary>
	public string ActName { get; set; }
	
	
	/// <summary>
	/// レア度
	/// </summary>
	public int Rare { get; set; }
	
	
	/// <summary>
	/// 攻撃属性
	/// </summary>
	public int AttackType { get; set; }
	
	
	/// <summary>
	/// 魔法属性
	/// </summary>
	public int SorceryType { get; set; }
	
	
	/// <summary>
	/// アビリティ種別
	/// </summary>
	public int Kind { get; set; }
	
	
	/// <summary>
	/// 特殊効果種別
	/// </summary>
	public int EffectKind { get; set; }
	
	
	/// <summary>
	/// 特殊効果パラメータ0
	/// </summary>
	public float EffectParam0 { get; set; }
	
	
	/// <summary>
	/// 特殊効果パラメータ1
	/// </summary>
	public float EffectParam1 { get; set; }
	
	
	/// <summary>
	/// 特殊効果パラメータ2
	/// </summary>
	public float EffectParam2 { get; set; }
	
	
	/// <summary>
	/// 特殊効果パラメータ3
	/// </summary>
	public float EffectParam3 { get; set; }
	
	
	/// <summary>
	/// 特殊効果発動率
	/// </summary>
	public int EffectRate { get; set; }
	
	
	/// <summary>
	/// 最大ダメージ
	/// </summary>
	public int DamageLimit { get; set; }
	
	
	/// <summary>
	/// アビリティ属性1
	/// </summary>
	public int Attr1 { get; set; }
	
	
	/// <summary>
	/// アビリティ属性2
	/// </summary>
	public int Attr2 { get; set; }
	
	
	/// <summary>
	/// アビリティ属性3
	/// </summary>
	public int Attr3 { get; set; }
	
	
	/// <summary>
	/// アビリティ属性4
	/// </summary>
	public int Attr4 { get; set; }
	
	
	/// <summary>
	/// アビリティ属性5
	/// </summary>
	public int Attr5 { get; set; }
	
	
	/// <summary>
	/// アビリティ属性6
	/// </summary>
	public int Attr6 { get; set; }
	
	
	/// <summary>
	/// アビリティ属性7
	/// </summary>
	public int Attr7 { get; set; }
	
	
	/// <summary>
	/// アビリティ属性8
	/// </summary>
	public int Attr8 { get; set; }
	
	
	/// <summary>
	/// アビリティ飛び属性
	/// </summary>
	public int AttrFly { get; set; }
	
	
	/// <summary>
	/// エフェクト番号
	/// </summary>
	public int EffectGrp { get; set; }
	
	
	/// <summary>
	/// 同時に発動するエフェクト数
	/// </summary>
	public int InvocCount { get; set; }
	
	
	/// <summary>
	/// アビリティの説明文
	/// </summary>
	public string Info { get; set; }
	
	
	/// <summary>
	/// アビリティの簡易説明文
	/// </summary>
	public string ShortInfo { get; set; }
	
	
	/// <summary>
	/// 基本取得EXP
	/// </summary>
	public int BaseExp { get; set; }
	
	
	/// <summary>
	/// キャラクターのレベル制限
	/// </summary>
	public int LimitLv { get; set; }
	
	
	/// <summary>
	/// EXPカーブID
	/// </summary>
	public int ExpId { get; set; }
	
	
	/// <summary>
	/// 簡易説明文に付加する追加の数値
	/// </summary>
	public float ShortPerLevel { get; set; }
	
	
	/// <summary>
	/// 装備可能職
	/// </summary>
	public List<int> EquipJob { get; set; }
	
	
	/// <summary>
	/// アビリティに細工できるアルケミエレメントの属性
	/// </summary>
	public List<int> AlchemyElementType { get; set; }
	
	
	/// <summary>
	/// アビリティに細工できるアルケミエレメントのエレメント等級
	/// </summary>
	public List<int> AlchemyElementLv { get; set; }
	
	
	/// <summary>
	/// アビリティに細工できるアルケミエレメントのエレメント係数
	/// </summary>
	public List<float> AlchemyElementCoefficient { get; set; }
	
	
	/// <summary>
	/// 売却価格
	/// </summary>
	public int SellPrice { get; set; }
	
	
	/// <summary>
	/// HPに加算されるボーナス
	/// </summary>
	public int Hp { get; set; }
	
	
	/// <summary>
	/// HPに加算されるボーナス%
	/// </summary>
	public int HpRate { get; set; }
	
	
	/// <summary>
	/// 力に加算されるボーナス
	/// </summary>
	public int Str { get; set; }
	
	
	/// <summary>
	/// 力に加算されるボーナス%
	/// </summary>
	public int StrRate { get; set; }
	
	
	/// <summary>
	/// 器用に加算されるボーナス
	/// </summary>
	public int Agi { get; set; }
	
	
	/// <summary>
	/// 器用に加算されるボーナス%
	/// </summary>
	public int AgiRate { get; set; }
	
	
	/// <summary>
	/// 魔力に加算されるボーナス
	/// </summary>
	public int Int { get; set; }
	
	
	/// <summary>
	/// 魔力に加算されるボーナス%
	/// </summary>
	public int IntRate { get; set; }
	
	
	/// <summary>
	/// 運に加算されるボーナス
	/// </summary>
	public int Luk { get; set; }
	
	
	/// <summary>
	/// 運に加算されるボーナス%
	/// </summary>
	public int LukRate { get; set; }
	
	
	/// <summary>
	/// 防御に加算されるボーナス
	/// </summary>
	public int Def { get; set; }
	
	
	/// <summary>
	/// 防御に加算されるボーナス%
	/// </summary>
	public int DefRate { get; set; }
	
	
	/// <summary>
	/// 魔導に加算されるボーナス
	/// </summary>
	public int Mdef { get; set; }
	
	
	/// <summary>
	/// 魔導に加算されるボーナス%
	/// </summary>
	public int MdefRate { get; set; }
	
	
	/// <summary>
	/// ダメージタイプ
	/// </summary>
	public int DamageType { get; set; }
	
	
	/// <summary>
	/// 装備制限ビットマスク
	/// </summary>
	public int Limits { get; set; }
	
	
	/// <summary>
	/// ダメージに加算されるボーナス(属性・ジョブ等)
	/// </summary>
	public List<int> AtkAddition { get; set; }
	
	
	/// <summary>
	/// スロットの開放条件は何か
	/// </summary>
	public int IsSlot { get; set; }
	
	
	/// <summary>
	/// 真理の秘宝専用EXアビリティに付加する星の数
	/// </summary>
	public int ExRare { get; set; }
	
	
	/// <summary>
	/// 「この装備を装備したまま臨戦態勢になれるかどうか」
	/// </summary>
	public bool Treasure { get; set; }
	
	
	/// <summary>
	/// アイコンのタイプ
	/// </summary>
	public int IconType { get; set; }
	
	
	/// <summary>
	/// カウンター発生率
	/// </summary>
	public int Counter { get; set; }
	
	
	/// <summary>
	/// クリティカル率
	/// </summary>
	public int Critical { get; set; }
	
	
	/// <summary>
	/// 回避率
	/// </summary>
	public int Avoid { get; set; }


	/// <summary>
	/// 耐性(Fire|Thunder|Ice|Earth|Windは0～5、Holy|Darkは0～4)
	/// </summary>
	public string Protect { get; set; }
	
	
	/// <summary>
	/// 装備出来る武器種(p.14より)
	/// </summary>
	public List<int> LimitsWeapon { get; set; }
	
	
	/// <summary>
	/// 武器の装着数
	/// </summary>
	public bool SlotFree { get; set; }
	
	
	/// <summary>
	/// 「マジックソード、ドレイン等が使用しているDamageCalcID」
	/// </summary>
	public int MagicSword { get; set; }
	
	
	/// <summary>
	/// 「真理の秘宝で使用しているアビリティか？」
	/// </summary>
	public bool Special { get; set; }
	
	
	/// <summary>
	/// 彗星魔法の発射回数
	/// </summary>
	public int CometNum { get; set; }
	
	
	/// <summary>
	/// 守護薬バフ・護符の種類
	/// </summary>
	public int Talisman { get; set; }
	
	
	/// <summary>
	/// 「外見のみリーダースタイルアビリティか？」
	/// </summary>
	public bool LeaderStatus { get; set; }

	/// <summary>
	/// The parameterless constructor only creates the empty lists; all scalar fields stay at their
	/// defaults.
	/// </summary>
	public m_unit_ability ()
	{
		EquipJob = new List<int>();
		AlchemyElementType = new List<int>();
		AlchemyElementLv = new List<int>();
		AlchemyElementCoefficient = new List<float>();
		AtkAddition = new List<int>();
		LimitsWeapon = new List<int>();
	}
	
	
	//-------------------------------
	// DictionaryData読込用
	//-------------------------------
	public m_unit_ability (System.Collections.Generic.Dictionary<string, object> data)
	{
		// The lists are created before any parsing, because the code below appends to them.
		EquipJob = new List<int>();
		AlchemyElementType = new List<int>();
		AlchemyElementLv = new List<int>();
		AlchemyElementCoefficient = new List<float>();
		AtkAddition = new List<int>();
		LimitsWeapon = new List<int>();

		Id = System.Convert.ToInt32(data["id"]);
		DispId = System.Convert.ToInt32(data["disp_id"]);
		Name = System.Convert.ToString(data["name"]);
		ActName = System.Convert.ToString(data["actName"]);
		Rare = System.Convert.ToInt32(data["rare"]);
		AttackType = System.Convert.ToInt32(data["attack_type"]);
		SorceryType = System.Convert.ToInt32(data["sorcery_type"]);
		Kind = System.Convert.ToInt32(data["kind"]);
		EffectKind = System.Convert.ToInt32(data["effect_kind"]);
		EffectParam0 = System.Convert.ToSingle(data["effect_param0"]);
		EffectParam1 = System.Convert.ToSingle(data["effect_param1"]);
		EffectParam2 = System.Convert.ToSingle(data["effect_param2"]);
		EffectParam3 = System.Convert.ToSingle(data["effect_param3"]);
		EffectRate = System.Convert.ToInt32(data["effect_rate"]);
		Attr1 = System.Convert.ToInt32(data["attr1"]);
		Attr2 = System.Convert.ToInt32(data["attr2"]);
		Attr3 = System.Convert.ToInt32(data["attr3"]);
		Attr4 = System.Convert.ToInt32(data["attr4"]);
		Attr5 = System.Convert.ToInt32(data["attr5"]);
		Attr6 = System.Convert.ToInt32(data["attr6"]);
		Attr7 = System.Convert.ToInt32(data["attr7"]);
		Attr8 = System.Convert.ToInt32(data["attr8"]);
		AttrFly = System.Convert.ToInt32(data["attr_fly"]);
		EffectGrp = System.Convert.ToInt32(data["effect_grp"]);
		InvocCount = System.Convert.ToInt32(data["invoc_count"]);
		Info = System.Convert.ToString(data["info"]);
		ShortInfo = System.Convert.ToString(data["short_info"]);
		BaseExp = System.Convert.ToInt32(data["base_exp"]);
		LimitLv = System.Convert.ToInt32(data["limit_lv"]);
		ExpId = System.Convert.ToInt32(data["exp_id"]);
		// Read as Single to match the float property, so a fractional value in short_per_level
		// is kept.
		ShortPerLevel = System.Convert.ToSingle(data["short_per_level"]);
		SellPrice = System.Convert.ToInt32(data["sell_price"]);
		
		// 装備可能ジョブ
		string strEquipJob = System.Convert.ToString(data["equip_job"]);
		// A null or empty equip_job leaves EquipJob empty. Each comma-separated entry must be an
		// integer, or Convert throws.
		if (!string.IsNullOrEmpty(strEquipJob))
		{
			string[] equipJob = strEquipJob.Split(',');
			foreach (string ej in equipJob)
			{
				EquipJob.Add(System.Convert.ToInt32(ej));
			}
		}
		
		// アルケミ
		AlchemyElementType.Add(System.Convert.ToInt32(data["alc_element_type0"]));
		AlchemyElementType.Add(System.Convert.ToInt32(data["alc_element_type1"]));
		AlchemyElementType.Add(System.Convert.ToInt32(data["alc_element_type2"]));
		AlchemyElementLv.Add(System.Convert.ToInt32(data["alc_element_lv0"]));
		AlchemyElementLv.Add(System.Convert.ToInt32(data["alc_element_lv1"]));
		AlchemyElementLv.Add(System.Convert.ToInt32(data["alc_element_lv2"]));
		AlchemyElementCoefficient.Add(System.Convert.ToSingle(data["alc_element_coefficient0"]));
		AlchemyElementCoefficient.Add(System.Convert.ToSingle(data["alc_element_coefficient1"]));
		AlchemyElementCoefficient.Add(System.Convert.ToSingle(data["alc_element_coefficient2"]));
		
		Hp = System.Convert.ToInt32(data["hp"]);
		HpRate = System.Convert.ToInt32(data["hp_rate"]);
		Str = System.Convert.ToInt32(data["str"]);
		StrRate = System.Convert.ToInt32(data["str_rate"]);
		Agi = System.Convert.ToInt32(data["agi"]);
		AgiRate = System.Convert.ToInt32(data["agi_rate"]);
		Int = System.Convert.ToInt32(data["inte"]);
		IntRate = System.Convert.ToInt32(data["inte_rate"]);
		Luk = System.Convert.ToInt32(data["luk"]);
		LukRate = System.Convert.ToInt32(data["luk_rate"]);
		Def = System.Convert.ToInt32(data["def"]);
		DefRate = System.Convert.ToInt32(data["def_rate"]);
		Mdef = System.Convert.ToInt32(data["mdef"]);
		MdefRate = System.Convert.ToInt32(data["mdef_rate"]);
		Limits = System.Convert.ToInt32(data["limits"]);
		DamageType = System.Convert.ToInt32(data["damage_type"]);
		
		// A value of -1 means the single atk_addition column is unused. Any other value goes first
		// in AtkAddition, ahead of the multi entries.
		int add = System.Convert.ToInt32(data["atk_addition"]);
		if (add != -1)
		{
			AtkAddition.Add(add);
		}
		
		IsSlot = System.Convert.ToInt32(data["play_slot"]);
		ExRare = System.Convert.ToInt32(data["ex_rare"]);
		Treasure = (System.Convert.ToInt32(data["treasure"]) == 1);
		IconType = System.Convert.ToInt32(data["icon_type"]);
		Counter = System.Convert.ToInt32(data["counter"]);
		Critical = System.Convert.ToInt32(data["critical"]);
		Avoid = System.Convert.ToInt32(data["avoid"]);
		
		// アビリティ効果(百分率)による防御力、魔導の増減(bugs[788])(加算型) // 「万が一複数の装備に効果がある場合は並んでいる順に全部加算」(デザイン提供)
		string addition = System.Convert.ToString(data["atk_addition_multi"]);
		// Entries are appended in column order, after the single atk_addition value. Empty items
		// are skipped, so "3,,5" yields 3 and 5.
		if (addition != string.Empty)
		{
			string[] additions = addition.Split(',');
			for (int i = 0; i < additions.Length; ++i)
			{
				if (additions[i] == string.Empty)
				{
					continue;
				}
				int add2 = int.Parse(additions[i]);
				AtkAddition.Add(add2);
			}
		}
		
		Protect = System.Convert.ToString(data["protect"]);
		
		string limitsWeapon = System.Convert.ToString(data["limits_weapon"]);
		// Negative weapon kinds are dropped, so "2,-1,4" gives [2, 4]. int.Parse throws on any
		// empty item, for example from a trailing comma.
		if (limitsWeapon != string.Empty)
		{
			string[] limits = limitsWeapon.Split(',');
			foreach (string limit in limits)
			{
				int limitStr = int.Parse(limit);
				if (limitStr < 0)
				{
					continue;
				}
				
				LimitsWeapon.Add(limitStr);
			}
		}
		
		SlotFree = (System.Convert.ToInt32(data["slot_free"]) == 1);
		MagicSword = System.Convert.ToInt32(data["magic_sword"]);
		Special = (System.Convert.ToInt32(data["special"]) == 1);
		DamageLimit = System.Convert.ToInt32(data["damage_limit"]);

		CometNum = System.Convert.ToInt32(data["comet_num"]);

		Talisman = System.Convert.ToInt32(data["talisman"]);

		LeaderStatus = (System.Convert.ToInt32(data["leader_status"]) == 1);
	}	
	
	/// <summary>
	/// このアビリティの細工レシピを持っているかどうか(m_recipe_alchemyと比較)
	/// </summary>
	public bool isTakeAlchemyRecipe()
	{
		bool isTake = false;
		if (MasterData.UnitAbilityRecipeData.ContainsKey(Id))
		{
			m_unit_recipe recipe = MasterData.UnitAbilityRecipeData[Id];
			for (int i = 0; i < recipe.RecipeID.Count; i++)
			{
				if (MasterData.RecipeAlchemyData.ContainsKey(recipe.RecipeID[i]))
				{
					isTake = true;
					break;
				}
			}
		}
		
		return isTake;
	}
}
