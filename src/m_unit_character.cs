using System;
using System.Collections.Generic;

public class m_unit_character
{
	/// <summary>
	/// The three list properties start empty, so the lookups below can iterate them without a null
	/// check.
	/// </summary>
	public m_unit_character()
	{
		this.StrWeapon = new List<int>();
		this.StrEquip = new List<int>();
		this.RemSkillID = new List<int>();
	}

	/// <summary>
	/// ID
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
	/// キャラクターID
	/// </summary>
	public int Cid { get; set; }


	/// <summary>
	/// GroupID
	/// </summary>
	public int Gid { get; set; }


	/// <summary>
	/// 初期レア度
	/// </summary>
	public int Rare { get; set; }

	/// <summary>
	/// 解禁状態
	/// </summary>
	public int Selease { get; set; }

	/// <summary>
	/// 初期HP
	/// </summary>
	public int Hp { get; set; }


	/// <summary>
	/// 初期力
	/// </summary>
	public int Str { get; set; }


	/// <summary>
	/// 初期器用
	/// </summary>
	public int Agi { get; set; }


	/// <summary>
	/// 初期魔力
	/// </summary>
	public int Int { get; set; }


	/// <summary>
	/// 初期運
	/// </summary>
	public int Luk { get; set; }


	/// <summary>
	/// 初期防御力
	/// </summary>
	public int Def { get; set; }


	/// <summary>
	/// 初期魔導力
	/// </summary>
	public int Mdef { get; set; }


	/// <summary>
	/// HP成長率
	/// </summary>
	public float UpHp { get; set; }


	/// <summary>
	/// 力成長率
	/// </summary>
	public float UpStr { get; set; }


	/// <summary>
	/// 器用成長率
	/// </summary>
	public float UpAgi { get; set; }


	/// <summary>
	/// 魔力成長率
	/// </summary>
	public float UpInt { get; set; }


	/// <summary>
	/// 運成長率
	/// </summary>
	public float UpLuk { get; set; }


	/// <summary>
	/// 防御力成長率
	/// </summary>
	public float UpDef { get; set; }


	/// <summary>
	/// 魔導力成長率
	/// </summary>
	public float UpMdef { get; set; }


	/// <summary>
	/// 合成上限レベル
	/// </summary>
	public int MergeLv { get; set; }


	/// <summary>
	/// レベル限界値
	/// </summary>
	public int LimitLv { get; set; }


	/// <summary>
	/// 経験値カーブのID
	/// </summary>
	public int ExpId { get; set; }


	/// <summary>
	/// ベースの力係数
	/// </summary>
	public float StrMul { get; set; }


	/// <summary>
	/// ベースの魔力係数
	/// </summary>
	public float IntMul { get; set; }


	/// <summary>
	/// 初期装備武器Id
	/// </summary>
	public int DefWeapon { get; set; }


	/// <summary>
	/// 装備武器枠数
	/// </summary>
	public int DefSlotId { get; set; }


	/// <summary>
	/// 装備出来る武器の配列
	/// </summary>
	public List<int> StrWeapon { get; set; }


	/// <summary>
	/// 装備出来る防具の配列
	/// </summary>
	public List<int> StrEquip { get; set; }


	/// <summary>
	/// 基礎経験値
	/// </summary>
	public int BaseExp { get; set; }


	/// <summary>
	/// 攻撃時の使用魔力係数
	/// </summary>
	public float IntAttackMul { get; set; }


	/// <summary>
	/// 回復魔法時の使用魔力係数
	/// </summary>
	public float IntRecoveryMul { get; set; }


	/// <summary>
	/// 召喚魔法時の使用魔力係数
	/// </summary>
	public float IntSummonMul { get; set; }


	/// <summary>
	/// 売却価格
	/// </summary>
	public int SellPrice { get; set; }


	/// <summary>
	/// 固有技ID
	/// </summary>
	public int SkillID { get; set; }


	/// <summary>
	/// 習得技ID
	/// </summary>
	public int PlanSkillID { get; set; }


	/// <summary>
	/// ステータス継承可能技ID配列
	/// </summary>
	public List<int> RemSkillID { get; set; }


	/// <summary>
	/// リーダースキル
	/// </summary>
	public int LeaderSkillID { get; set; }


	/// <summary>
	/// プレミアム進化キャラかどうか
	/// </summary>
	public bool IsPremium { get; set; }


	/// <summary>
	/// 物理攻撃ダメージ率
	/// </summary>
	public float GradeAttack { get; set; }


	/// <summary>
	/// 回復魔法ダメージ率
	/// </summary>
	public float GradeRecovery { get; set; }


	/// <summary>
	/// 召喚魔法ダメージ率
	/// </summary>
	public float GradeSummon { get; set; }


	/// <summary>
	/// 性別が男かどうか
	/// </summary>
	public bool Male { get; set; }


	/// <summary>
	/// 性別が女性かどうか
	/// </summary>
	public bool Female { get; set; }


	/// <summary>
	/// 開放レベルオーバーリミットレベル
	/// </summary>
	public int OverFusionLimit { get; set; }


	/// <summary>
	/// オーバーリミット開放に必要な素材サーバー返却値
	/// </summary>
	public string MaterialInfo { get; set; }


	/// <summary>
	/// 素材で使えるかどうか
	/// </summary>
	public bool IsOverFusionWildcard { get; set; }


	/// <summary>
	/// ステータス配分アップ型0:UP無し1:AGIアップタイプ
	/// </summary>
	public int StateType { get; set; }


	/// <summary>
	/// 開化済み:HP調整値	（最大20）
	/// </summary>
	public int PlusHp { get; set; }


	/// <summary>
	/// 開化済み:力調整値		（最大20）
	/// </summary>
	public int PlusStr { get; set; }


	/// <summary>
	/// 開化済み:器用調整値	（最大20）
	/// </summary>
	public int PlusAgi { get; set; }


	/// <summary>
	/// 開化済み:魔力調整値	（最大20）
	/// </summary>
	public int PlusInt { get; set; }


	/// <summary>
	/// 開化済み:運調整値 （最大20）
	/// </summary>
	public int PlusLuk { get; set; }


	/// <summary>
	/// 特殊進化段階
	/// </summary>
	public int Grade { get; set; }


	/// <summary>
	/// 装備装飾データ上限数
	/// </summary>
	public int FusionLimits { get; set; }


	/// <summary>
	/// 【経験値を入手できるが、ステータスpの名は上がらない】
	/// </summary>
	public bool LvUpNoFusion { get; set; }


	/// <summary>
	/// ユニット種別
	/// 0:アタッカー	1:白魔導師	2:黒魔導師	3:ユニバーサル	4:クラフター	5:プレミアム進化
	/// </summary>
	public int Kind { get; set; }

	/// <summary>
	/// 【真理の秘宝で使用する数値	0:オーバーリミットしていないキャラ	1:オーバーリミットしているキャラ】
	/// </summary>
	public int PlusOverFusion { get; set; }

	/// <summary>
	/// モーグリ勲章
	/// </summary>
	public int MogPoint { get; set; }

	/// <summary>
	/// 「セールが可能な武技を所持しているか」
	/// </summary>
	public bool Unsellable { get; set; }

	/// <summary>
	/// 「合成ステータスプラス素材か」
	/// </summary>
	public bool IsPlusOverLimitMaterial { get; set; }

	/// <summary>
	/// この使用できる武器を持っているかどうか(m_unit_chracterのStrWeaponと比較)
	/// </summary>
	public bool isStringItem(u_item item_data)
	{
		// Only Kind 0 items are checked against StrWeapon; every other kind counts as equippable.
		// The indexer throws if the Iid is not in UnitWeaponData.
		bool is_sting = false;
		if (item_data.Kind == 0)
		{
			m_unit_weapon unit_weapon = MasterData.UnitWeaponData[item_data.Iid];
			foreach (int weapon_kind in StrWeapon)
			{
				if (weapon_kind == unit_weapon.Kind)
				{
					is_sting = true;
					break;
				}
			}
		}
		else
		{
			is_sting = true;
		}

		return is_sting;
	}

	/// <summary>
	/// 指定した技をユニットを複数のグループIDを取得
	/// </summary>
	static public List<int> getSkillUserGid(int skill_id)
	{
		// Collects distinct Gids in dictionary order. Characters sharing a Gid are added once, and
		// an unknown skill yields an empty list.
		List<int> gids = new List<int>();
		foreach (KeyValuePair<int, m_unit_character> pair in MasterData.UnitCharacterData)
		{
			m_unit_character chara_data = pair.Value;
			if (chara_data.SkillID == skill_id && !gids.Contains(chara_data.Gid))
			{
				gids.Add(chara_data.Gid);
			}
		}

		return gids;
	}


	/// <summary>
	/// 習得技の等級名を取得する
	/// </summary>
	static public string getLearningJobSkillName(int char_id)
	{
		string grade_name = string.Empty;

		// Throws if char_id is not a key. Returns the grade name of the first character with the
		// same Cid whose SkillID equals this character's PlanSkillID, or an empty string if none
		// matches.
		m_unit_character char_data = MasterData.UnitCharacterData[char_id];

		foreach (KeyValuePair<int, m_unit_character> pair_gr in MasterData.UnitCharacterData)
		{
			m_unit_character gr_char = pair_gr.Value;
			if (gr_char.Cid == char_data.Cid && gr_char.SkillID == char_data.PlanSkillID)
			{
				grade_name = gr_char.getGradeName();
				break;
			}
		}

		return grade_name;
	}


	/// <summary>
	/// X合成レシピを持つかどうか
	/// </summary>
	public bool isTakeEXFusionRecipe()
	{
		bool isTake = false;
		// Characters whose Cid is CID_GILGAMESH always report a recipe, whatever the recipe table
		// says.
		if (this.Cid == Define.CID_GILGAMESH)
		{
			isTake = true;
			return isTake;
		}

		isTake = isTakeEXFusionRecipe_SkipGilgamesh();
		return isTake;
	}


	/// <summary>
	/// Gilgameshを除いたX合成レシピを持っているかどうかを返す
	/// </summary>
	public bool isTakeEXFusionRecipe_SkipGilgamesh()
	{
		// True only if at least one listed recipe ID exists in RecipeFusionData.
		bool isTake = false;
		if (MasterData.UnitCharacterRecipeData.ContainsKey(this.Id))
		{
			m_unit_recipe recipe = MasterData.UnitCharacterRecipeData[this.Id];
			for (int i = 0; i < recipe.RecipeID.Count; i++)
			{
				if (MasterData.RecipeFusionData.ContainsKey(recipe.RecipeID[i]))
				{
					isTake = true;
					break;
				}
			}
		}

		return isTake;
	}


	/// <summary>
	/// 指定したCIDのCharacterDataを取得
	/// </summary>
	/// <returns>The character data.</returns>
	/// <param name="cid">Cid.</param>
	static public m_unit_character getCharacterData(int cid)
	{
		// Returns the first match in dictionary iteration order, or null when no character has
		// this Cid.
		m_unit_character chara_data = null;
		foreach (KeyValuePair<int, m_unit_character> pair in MasterData.UnitCharacterData)
		{
			m_unit_character d = pair.Value;
			if (d.Cid == cid)
			{
				// 一致していたら
				chara_data = d;
				break;
			}
		}

		return chara_data;
	}


	/// <summary>
	/// 指定した技をユニットを複数のグループIDを取得
	/// </summary>
	static public int getRareUserGid(int skill_id)
	{
		// Returns the Rare value of the first character using this skill, or 0 when none does.
		int rare = 0;
		foreach (KeyValuePair<int, m_unit_character> pair in MasterData.UnitCharacterData)
		{
			m_unit_character chara_data = pair.Value;
			if (chara_data.SkillID == skill_id)
			{
				rare = chara_data.Rare;
				break;
			}
		}

		return rare;
	}


	/// <summary>
	/// リーダースキルを返す
	/// </summary>
	/// <returns></returns>
	public m_unit_leader_skill getUnitLeaderSkill()
	{
		m_unit_leader_skill skill = null;

		if (MasterData.UnitLeaderSkillData.ContainsKey(this.LeaderSkillID))
		{
			skill = MasterData.UnitLeaderSkillData[this.LeaderSkillID];
			// This writes SkillLv 1 onto the shared master instance, not a copy, so every holder
			// of this skill sees the reset.
			skill.SkillLv = 1;
		}

		return skill;
	}


	/// <summary>
	/// スキル合成対象かどうか
	/// </summary>
	public bool isTakeSkillFusionRecipe()
	{
		bool isTake = false;
		// A premium inheritance row with an empty SkillSet counts as no skill fusion.
		if (MasterData.PremiumInheritanceData.ContainsKey(this.Cid))
		{
			m_premium_inheritance data = MasterData.PremiumInheritanceData[this.Cid];
			if (data.SkillSet.Count > 0)
			{
				isTake = true;
			}
		}

		return isTake;
	}


	/// <summary>
	/// プラスアップ進化素材かどうかを返す
	/// </summary>
	public bool isPlusUpMaterial()
	{
		// Any positive Plus stat makes this a material. PlusDef and PlusMdef do not exist, so only
		// five stats are checked.
		if (this.PlusHp > 0 || this.PlusStr > 0 || this.PlusInt > 0 || this.PlusAgi > 0 || this.PlusLuk > 0)
		{
			return true;
		}

		return false;
	}


	/// <summary>
	/// 特殊進化で付随する等級な文言
	/// </summary>
	/// <returns></returns>
	public string getGradeName()
	{
		// Grade 0 returns the bare name. Otherwise GradeStr is indexed by Grade, for example
		// "Name(x)" when GradeStr[2] is "x", so Grade must be a valid index.
		string grade_name = Name;
		if (this.Grade > 0)
		{
			grade_name += string.Format("({0})", Define.GradeStr[Grade]);
		}

		return grade_name;
	}


	/// <summary>
	/// CidからGidを取得
	/// </summary>
	/// <returns></returns>
	static public int getGidFromCid(int cid)
	{
		// Returns 0 when no character has this Cid.
		int gid = 0;
		foreach (KeyValuePair<int, m_unit_character> pair in MasterData.UnitCharacterData)
		{
			m_unit_character chara_data = pair.Value;
			if (chara_data.Cid == cid)
			{
				gid = chara_data.Gid;
				break;
			}
		}

		return gid;
	}


	/// <summary>
	/// サポートスキルの情報なら返す
	/// </summary>
	/// <returns>The support skill.</returns>
	public bool isSupport()
	{
		return (this.isSupportJob() || this.isSupportPremium());
	}

	/// <summary>
	/// Kind 4 is the crafter kind listed in the Kind field's comment.
	/// </summary>
	public bool isSupportJob()
	{
		return (this.Kind == 4);
	}

	public bool isSupportPremium()
	{
		// Kind 5 is the premium evolution kind.
		return (this.Kind == 5);
	}

	public string getIconSpriteName()
	{
		// The Gid is zero-padded to three digits, so Gid 7 gives "Menu_Job_007_0".
		return string.Format("Menu_Job_{0:D3}_0", this.Gid);
	}

	public m_unit_support_memoria getSupportSkill()
	{
		m_unit_support_memoria memoria_data = null;
		// Keyed by Cid, not Id. Returns null when no memoria exists.
		if (MasterData.UnitSupportMemoria.ContainsKey(this.Cid))
		{
			memoria_data = MasterData.UnitSupportMemoria[this.Cid];
		}

		return memoria_data;
	}


	/// <summary>
	/// 指定したチョコボのusableJobが入っているbuff済みのマスタデータを返す
	/// </summary>
	public m_unit_chocobo_item_buff getBeforeGysahl()
	{
		// Matches this character's Id against ConvertChocoboId and returns the first match, or
		// null.
		m_unit_chocobo_item_buff beforeGysahl = null;
		foreach (KeyValuePair<int, m_unit_chocobo_item_buff> pair in MasterData.ChocoboBuffItemData)
		{
			m_unit_chocobo_item_buff itemBuff = pair.Value;
			if (itemBuff.ConvertChocoboId == this.Id)
			{
				beforeGysahl = itemBuff;
				break;
			}
		}

		return beforeGysahl;
	}
}
