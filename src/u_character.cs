/*
 * Holds one owned character as read from a server record and derives everything else from master
 * data. The master entry is found on each call by matching Cid and Rare, so getUnitData and the
 * accessors built on it follow a Rare change with no cached state. Status totals, leader and job
 * skills, premium skills and plus-up limits combine the stored fields with MasterData tables.
 * Party, leader and weapon-mastery checks read the shared user tables in MenuCommon.
 */
using System;
using System.Collections.Generic;

/**
 * ユーザーキャラクター(メモリア)管理クラス.
 * マスターは Cid と Rare で決まる(進化で Rare が上がるとマスターが変わる)。
 */
public class u_character
{
	// ステータス種類
	public enum Status
	{
		HP,
		STR,
		AGI,
		INT,
		LUK,
		DEF,
		MDEF,
	}

	// getStatusで合計する範囲
	[Flags]
	public enum GetArea
	{
		/// <summary>
		/// Flags combine with |; ALL is 7 and sums the base, overfusion and plus-up parts.
		/// </summary>
		BASE = 1,			// レベル分を含む基本値
		OVERFUSION = 2,		// オーバーフュージョンの加算
		PLUSFUSION = 4,		// プラスアップの加算
		ALL = BASE | OVERFUSION | PLUSFUSION,
	}

	public u_character()
	{
		this.Id = string.Empty;
	}

	// サーバーの所持キャラクター1件から
	public u_character( Dictionary<string, object> data )
	{
		// id, cid and rare are required keys read through the dictionary indexer; uid defaults to
		// 0, lv to 1, and every key read through getInt to 0.
		this.Id = Convert.ToString( data["id"] );
		this.Uid = data.ContainsKey( "uid" ) ? Convert.ToUInt32( data["uid"] ) : 0;
		this.Cid = Convert.ToInt32( data["cid"] );
		this.Rare = Convert.ToInt32( data["rare"] );
		this.Exp = getInt( data, "exp" );
		this.Lv = data.ContainsKey( "lv" ) ? Convert.ToInt32( data["lv"] ) : 1;
		this.Hp = getInt( data, "hp" );
		this.Str = getInt( data, "str" );
		this.Agi = getInt( data, "agi" );
		this.Int = getInt( data, "int" );
		this.Luk = getInt( data, "luk" );
		this.Def = getInt( data, "def" );
		this.Mdef = getInt( data, "mdef" );
		this.SkillID = getInt( data, "skill_id" );
		this.PremiumSkillID = getInt( data, "premium_skill_id" );
		this.LeaderSkillId = getInt( data, "leader_skill_id" );
		this.LeaderSkillLv = getInt( data, "leader_skill_lv" );
		this.PlusHp = getInt( data, "plus_hp" );
		this.PlusStr = getInt( data, "plus_str" );
		this.PlusAgi = getInt( data, "plus_agi" );
		this.PlusInt = getInt( data, "plus_int" );
		this.PlusLuk = getInt( data, "plus_luk" );
		this.PlusOverLimit = getInt( data, "plus_over_limit" );
		this.OverFusionNum = getInt( data, "over_fusion_num" );
		this.WeaponType = getInt( data, "weapon_type" );
		// These flags count as set only when the value is exactly 1.
		this.Favorite = getInt( data, "favorite" ) == 1;
		this.isDungeonChocobo = getInt( data, "dungeon_chocobo" ) == 1;
	}

	// コピー
	public u_character( u_character src )
	{
		this.Id = src.Id; this.Uid = src.Uid; this.Cid = src.Cid; this.Rare = src.Rare;
		this.Exp = src.Exp; this.Lv = src.Lv;
		this.Hp = src.Hp; this.Str = src.Str; this.Agi = src.Agi; this.Int = src.Int;
		this.Luk = src.Luk; this.Def = src.Def; this.Mdef = src.Mdef;
		this.SkillID = src.SkillID; this.PremiumSkillID = src.PremiumSkillID;
		this.LeaderSkillId = src.LeaderSkillId; this.LeaderSkillLv = src.LeaderSkillLv;
		this.PlusHp = src.PlusHp; this.PlusStr = src.PlusStr; this.PlusAgi = src.PlusAgi;
		this.PlusInt = src.PlusInt; this.PlusLuk = src.PlusLuk; this.PlusOverLimit = src.PlusOverLimit;
		this.OverFusionNum = src.OverFusionNum; this.WeaponType = src.WeaponType;
		this.Favorite = src.Favorite; this.isDungeonChocobo = src.isDungeonChocobo;
		// The copy also carries isChocoboData, which the dictionary constructor never sets, so
		// records built from server data keep it false.
		this.isChocoboData = src.isChocoboData;
	}

	//-------------------------------------------------------------------------
	public string	Id { get; set; }			// ユニークID
	public uint		Uid { get; set; }			// 所持ユーザー
	public int		Cid { get; set; }			// キャラクターID
	public int		Rare { get; set; }			// レア度
	public int		Exp { get; set; }
	public int		Lv { get; set; }
	public int		Hp { get; set; }
	public int		Str { get; set; }
	public int		Agi { get; set; }
	public int		Int { get; set; }
	public int		Luk { get; set; }
	public int		Def { get; set; }
	public int		Mdef { get; set; }
	public int		SkillID { get; set; }		// 習得している技
	public int		PremiumSkillID { get; set; }
	public int		LeaderSkillId { get; set; }
	public int		LeaderSkillLv { get; set; }
	public int		PlusHp { get; set; }		// プラスアップの加算
	public int		PlusStr { get; set; }
	public int		PlusAgi { get; set; }
	public int		PlusInt { get; set; }
	public int		PlusLuk { get; set; }
	public int		PlusOverLimit { get; set; }	// プラスアップ上限解放段階
	public int		OverFusionNum { get; set; }
	public int		WeaponType { get; set; }	// 二刀流などで選んだ武器種
	public bool		Favorite { get; set; }
	public bool		isDungeonChocobo { get; set; }	// ダンジョン用チョコボ
	public bool		isChocoboData { get; set; }		// チョコボダンジョンのデータを持つ

	public int OverFusionLimit
	{
		// Read from the master entry on each access, so the value follows the current Rare.
		get { return getUnitData().OverFusionLimit; }
	}

	//-------------------------------------------------------------------------
	// マスターID(Cid と Rare が一致するもの)
	public int getMasterID()
	{
		// 0 is the fallback when no entry has this Cid, and getUnitData then looks up key 0.
		int id = 0;
		foreach( m_unit_character chara in MasterData.UnitCharacterData.Values )
		{
			// An exact Cid and Rare match returns at once; otherwise the first entry with the same
			// Cid that the enumeration meets is kept. Example: for Cid 5 with masters at Rare 3
			// and 4 and this.Rare 6, the result is whichever of the two comes first.
			if( chara.Cid == this.Cid && chara.Rare == this.Rare ) {
				return chara.Id;
			}
			if( chara.Cid == this.Cid && id == 0 ) {
				id = chara.Id;
			}
		}
		return id;
	}

	public m_unit_character getUnitData()
	{
		// Uses the dictionary indexer, which throws KeyNotFoundException when the id is absent.
		return MasterData.UnitCharacterData[getMasterID()];
	}

	// チョコボダンジョン用のマスター(チョコボのキャラクターを武器種で選ぶ)
	public m_unit_character getChocoboUnitData( int index )
	{
		m_unit_character unit = getUnitData();
		if( !this.isDungeonChocobo ) {
			return unit;
		}
		foreach( m_unit_character chara in MasterData.UnitCharacterData.Values )
		{
			// A chocobo master matches when both weapon lists are long enough for index and hold
			// the same weapon kind there; with no match the character's own master is returned.
			if( chara.Cid == Define.CID_CHOCOBO && index < chara.StrWeapon.Count && index < unit.StrWeapon.Count && chara.StrWeapon[index] == unit.StrWeapon[index] ) {
				return chara;
			}
		}
		return unit;
	}

	public int getGid()
	{
		return getUnitData().Gid;
	}

	public int getExpID()
	{
		return getUnitData().ExpId;
	}

	public string getName()
	{
		return getUnitData().getGradeName();
	}

	// 装備できるアイテムか(武器は武器種、アビリティは装備ジョブ)
	public bool isPossibleItem( Define.eItemType type, int iid )
	{
		m_unit_character unit = getUnitData();
		switch( type )
		{
		case Define.eItemType.weapon:
			// A weapon fits when its kind is in the character's StrWeapon list; types other than
			// weapon and ability return false.
			return unit.StrWeapon.Contains( MasterData.UnitWeaponData[iid].Kind );
		case Define.eItemType.ability:
			m_unit_ability ability = MasterData.UnitAbilityData[iid];
			// An ability fits if it is free-slot, lists no jobs, or lists the character's job
			// kind.
			return ability.SlotFree || ability.EquipJob.Count == 0 || ability.EquipJob.Contains( unit.Kind );
		}
		return false;
	}

	public bool isLimitLv()
	{
		return this.Lv >= getUnitData().LimitLv;
	}

	// 範囲を選んでステータスを合計する。オーバーフュージョンは0..OverFusionNum-1段の加算の合計
	public int getStatus( Status status, GetArea area )
	{
		int value = 0;
		// Each part is added only when its flag is set in area.
		if( ( area & GetArea.BASE ) != 0 ) {
			switch( status )
			{
			case Status.HP:		value += this.Hp; break;
			case Status.STR:	value += this.Str; break;
			case Status.AGI:	value += this.Agi; break;
			case Status.INT:	value += this.Int; break;
			case Status.LUK:	value += this.Luk; break;
			case Status.DEF:	value += this.Def; break;
			case Status.MDEF:	value += this.Mdef; break;
			}
		}
		// Overfusion adds the entries keyed 0 to OverFusionNum-1, skips missing keys, and adds
		// nothing to DEF or MDEF. Example for STR with ALL: Str 100, UpStr 5 at key 0 and 7 at key
		// 1, OverFusionNum 2 and PlusStr 10 give 122.
		if( ( area & GetArea.OVERFUSION ) != 0 && MasterData.UnitOverFusionData != null ) {
			for( int i = 0; i < this.OverFusionNum; i++ )
			{
				if( !MasterData.UnitOverFusionData.ContainsKey( i ) ) {
					continue;
				}
				m_unit_over_fusion of = MasterData.UnitOverFusionData[i];
				switch( status )
				{
				case Status.HP:		value += of.UpHP; break;
				case Status.STR:	value += of.UpStr; break;
				case Status.AGI:	value += of.UpAgi; break;
				case Status.INT:	value += of.UpInt; break;
				case Status.LUK:	value += of.UpLuk; break;
				}
			}
		}
		// Plus-up likewise adds nothing to DEF or MDEF.
		if( ( area & GetArea.PLUSFUSION ) != 0 ) {
			switch( status )
			{
			case Status.HP:		value += this.PlusHp; break;
			case Status.STR:	value += this.PlusStr; break;
			case Status.AGI:	value += this.PlusAgi; break;
			case Status.INT:	value += this.PlusInt; break;
			case Status.LUK:	value += this.PlusLuk; break;
			}
		}
		return value;
	}

	public m_unit_leader_skill getUnitLeaderSkill()
	{
		m_unit_leader_skill skill = null;
		// A leader skill id stored on the character overrides the master's default, and an id
		// missing from the table gives null.
		int id = ( this.LeaderSkillId > 0 ) ? this.LeaderSkillId : getUnitData().LeaderSkillID;
		if( MasterData.UnitLeaderSkillData.ContainsKey( id ) ) {
			skill = MasterData.UnitLeaderSkillData[id];
			// The level is at least 1, so a LeaderSkillLv of 0 is reported as level 1.
			skill.SkillLv = Math.Max( 1, this.LeaderSkillLv );
		}
		return skill;
	}

	// 覚えている技。装備アビリティによる技の変換があれば変換後を返し、changedをtrueにする
	public m_unit_job_skill getUnitJobSkill( List<u_item> items, out bool changed )
	{
		changed = false;
		// 習得した技が無ければキャラクターのマスターの技（リーダースキルと同じ）
		int id = ( this.SkillID > 0 ) ? this.SkillID : getUnitData().SkillID;
		if( !MasterData.UnitJobSkillData.ContainsKey( id ) ) {
			return null;
		}
		m_unit_job_skill skill = MasterData.UnitJobSkillData[id];
		if( items == null || MasterData.UnitJobSkillChangeData == null ) {
			return skill;
		}
		// The first change rule for this skill whose ability is among items, and whose target
		// skill exists, decides the result; later rules and items are not checked.
		foreach( m_unit_job_skill_change change in m_unit_job_skill_change.getJobSkillChange( id ) )
		{
			foreach( u_item item in items )
			{
				if( item != null && item.Kind == (int)MasterData.SlotItemKind.Ability && item.Iid == change.ChangeAbiId
					&& MasterData.UnitJobSkillData.ContainsKey( change.ChangeSkillId ) ) {
					changed = true;
					return MasterData.UnitJobSkillData[change.ChangeSkillId];
				}
			}
		}
		return skill;
	}

	// skill_only:装備による変換を見ない no_max:最大レベル表示をしない no_add:加算分を見ない is_endless:エンドレスの装備で見る
	public m_unit_job_skill getUnitJobSkill( out bool is_max, bool skill_only, bool no_max, bool no_add, bool is_endless )
	{
		is_max = false;
		List<u_item> items = null;
		if( !skill_only ) {
			UserData.Item user_item = is_endless ? MenuCommon.UserItem_Endless : MenuCommon.UserItem;
			items = new List<u_item>();
			// Equipment slots 0 to 4 are read from the endless or the normal item table, and empty
			// slots are skipped; with skill_only set, items stays null and no change is applied.
			for( int slot = 0; slot < 5 && user_item != null; slot++ )
			{
				u_item item = user_item.getItemData( this.Id, slot );
				if( item != null ) {
					items.Add( item );
				}
			}
		}
		bool changed;
		m_unit_job_skill skill = getUnitJobSkill( items, out changed );
		if( skill != null && !no_max ) {
			// is_max is true at skill level 10 or above, and stays false when no_max is set or no
			// skill is found.
			is_max = ( skill.SkillLv >= 10 );
		}
		return skill;
	}

	public m_unit_premium_skill getPremiumSkillData()
	{
		if( this.PremiumSkillID > 0 && MasterData.UnitPremiumSkill.ContainsKey( this.PremiumSkillID ) ) {
			return MasterData.UnitPremiumSkill[this.PremiumSkillID];
		}
		return null;
	}

	// このキャラクターの、メメント memento(0～3) で発動するプレミアムスキル
	public m_unit_premium_skill getPremiumSkillData( int memento )
	{
		foreach( m_unit_premium_skill skill in MasterData.UnitPremiumSkill.Values )
		{
			// A memento outside 0 to Memento.Length-1 matches nothing; otherwise the first skill
			// of this Cid with a positive value at that index is returned.
			if( skill.Cid == this.Cid && skill.Memento != null && memento >= 0 && memento < skill.Memento.Length && skill.Memento[memento] > 0 ) {
				return skill;
			}
		}
		return null;
	}

	// このキャラクターの n 番目のプレミアムスキル
	public m_unit_premium_skill getPremiumSkillDataWithSkillID( int skill_id )
	{
		foreach( m_unit_premium_skill skill in MasterData.UnitPremiumSkill.Values )
		{
			if( skill.Cid == this.Cid && skill.SkillId == skill_id ) {
				return skill;
			}
		}
		return null;
	}

	// プレミアムスキルを覚えられるキャラクターか
	public bool isPremiumSkillLearnSet()
	{
		// A character counts as able to learn premium skills when it has one with SkillId 1.
		return getPremiumSkillDataWithSkillID( 1 ) != null;
	}

	public bool isPossiblePremiumSkillFusion()
	{
		return getUnitData().isTakeSkillFusionRecipe();
	}

	public bool isPossibleFusionRecipe()
	{
		return getUnitData().isTakeEXFusionRecipe();
	}

	public bool isPartyMember()
	{
		return MenuCommon.isPartyMember( this.Id ) >= 0;
	}

	public bool isLeader()
	{
		// An empty Id never matches, even if LeaderID is also empty.
		return !string.IsNullOrEmpty( this.Id ) && this.Id == MenuCommon.UserUnit.LeaderID;
	}

	// 素材専用メモリア
	public bool isMaterialMemoria()
	{
		return !string.IsNullOrEmpty( getUnitData().MaterialInfo );
	}

	public bool isGilgamesh()
	{
		return this.Cid == Define.CID_GILGAMESH;
	}

	public bool isSupport()
	{
		return getUnitData().isSupport();
	}

	public bool isOverFusionLimit()
	{
		// OverFusionLimit comes from the master entry, so the cap moves with Rare.
		return this.OverFusionNum >= this.OverFusionLimit;
	}

	public bool isAlreadyPlusUp()
	{
		return this.PlusHp > 0 || this.PlusStr > 0 || this.PlusAgi > 0 || this.PlusInt > 0 || this.PlusLuk > 0;
	}

	// まだプラスアップできるステータスがあるか(上限は解放段階の上限、なければ基本上限)
	public bool isPossiblePlusUp()
	{
		if( MasterData.PlusFusionData == null ) {
			return false;
		}
		m_unit_plus_fusion pf = MasterData.PlusFusionData;
		// Base caps are used unless PlusOverLimit is positive and has an entry in the over-limit
		// table; both arrays are ordered HP, STR, AGI, INT, LUK.
		int[] limit = { pf.LimitHp, pf.LimitStr, pf.LimitAgi, pf.LimitInt, pf.LimitLuk };
		if( this.PlusOverLimit > 0 && MasterData.PlusFusionOverLimitData != null && MasterData.PlusFusionOverLimitData.ContainsKey( this.PlusOverLimit ) ) {
			m_unit_plus_fusion_overlimit ol = MasterData.PlusFusionOverLimitData[this.PlusOverLimit];
			limit = new int[] { ol.LimitHp, ol.LimitStr, ol.LimitAgi, ol.LimitInt, ol.LimitLuk };
		}
		int[] now = { this.PlusHp, this.PlusStr, this.PlusAgi, this.PlusInt, this.PlusLuk };
		for( int i = 0; i < now.Length; i++ )
		{
			// One stat below its cap is enough. Example with every cap at 50: PlusHp 50 and
			// PlusStr 30 returns true.
			if( now[i] < limit[i] ) {
				return true;
			}
		}
		return false;
	}

	// ギルガメッシュの武器熟練度
	public u_gilgamesh getWeaponMastery( int weapon )
	{
		if( MenuCommon.UserUnit.Mastery.ContainsKey( this.Id ) && MenuCommon.UserUnit.Mastery[this.Id].ContainsKey( weapon ) ) {
			return MenuCommon.UserUnit.Mastery[this.Id][weapon];
		}
		return null;
	}

	// 武器のステータスに掛ける率(ギルガメッシュは熟練スキルで変わる。他は1)
	public float getWeaponStatusRatio( int weapon_kind )
	{
		if( !isGilgamesh() ) {
			return 1.0f;
		}
		u_gilgamesh mastery = getWeaponMastery( weapon_kind );
		// A Gilgamesh with no mastery record for this weapon kind uses skill 0, which gives the
		// rookie rate.
		return calcWeaponRatioFromSkill( ( mastery != null ) ? mastery.Skill : 0 );
	}

	// 熟練スキル段階から武器ステータス率(0段階でRookieManage、最大段階でExpertManage)
	public static float calcWeaponRatioFromSkill( int skill )
	{
		m_gilgamesh_define def = MasterData.GilgameshDefineData;
		if( def == null || def.SkillMax <= 0 ) {
			return 1.0f;
		}
		// Skill is clamped into 0..SkillMax before interpolating linearly. Example: RookieManage
		// 1, ExpertManage 3, SkillMax 4 and skill 2 give 1 + 2 * 2 / 4 = 2; skill 12 is clamped to
		// 4 and gives 3.
		int lv = Math.Max( 0, Math.Min( skill, def.SkillMax ) );
		return def.RookieManage + ( def.ExpertManage - def.RookieManage ) * lv / def.SkillMax;
	}

	// プレミアムスキル「カエル」で捕まえた数
	public int getFrogNum()
	{
		// Reads a shared quest total, so every character returns the same number.
		return QuestResData.frogTotal;
	}

	public m_unit_support_memoria_book getSupportBook()
	{
		if( MasterData.UnitSupportMemoriaBookData != null && MasterData.UnitSupportMemoriaBookData.ContainsKey( this.Cid ) ) {
			return MasterData.UnitSupportMemoriaBookData[this.Cid];
		}
		return null;
	}

	//-------------------------------------------------------------------------
	private static int getInt( Dictionary<string, object> data, string key )
	{
		// Missing keys read as 0.
		return data.ContainsKey( key ) ? Convert.ToInt32( data[key] ) : 0;
	}
}
