/*
 * Represents one owned item read from a server record, or a display item built from a type, master
 * id and level, and answers questions about it from master data. Most queries switch on Kind and
 * index the weapon, ability or material master table with Iid. Ownership checks read the shared
 * user item table and party data in MenuCommon. isPossibleAlchemyRecipe scans that same owned-item
 * table when counting recipe materials.
 */
using System;
using System.Collections.Generic;

/**
 * ユーザーアイテム(武器・アビリティ・素材)管理クラス.
 * Kind は MasterData.SlotItemKind(0:武器 2:アビリティ 3:素材)。
 */
public class u_item
{
	public u_item()
	{
		this.Id = string.Empty;
		this.OwnerId = string.Empty;
		// Empty strings and an empty list are used instead of null, so ownership checks and
		// LearningAdditional loops work on a fresh item.
		this.LearningAdditional = new List<int>();
	}

	// サーバーの所持アイテム1件から
	public u_item( Dictionary<string, object> data )
	{
		this.LearningAdditional = new List<int>();
		// id, uid, iid, kind, exp and lv are required keys; the remaining fields default to empty,
		// 0 or false.
		this.Id = Convert.ToString( data["id"] );
		this.Uid = Convert.ToUInt32( data["uid"] );
		this.Iid = Convert.ToInt32( data["iid"] );
		this.Kind = Convert.ToInt32( data["kind"] );
		this.Exp = Convert.ToInt32( data["exp"] );
		this.Lv = Convert.ToInt32( data["lv"] );
		this.OwnerId = data.ContainsKey( "owner_id" ) ? Convert.ToString( data["owner_id"] ) : string.Empty;
		this.EquipSlot = data.ContainsKey( "equip_slot" ) ? Convert.ToInt32( data["equip_slot"] ) : 0;
		this.Favorite = data.ContainsKey( "favorite" ) && Convert.ToInt32( data["favorite"] ) == 1;
		this.Hp = getInt( data, "hp" );
		this.Str = getInt( data, "str" );
		this.Agi = getInt( data, "agi" );
		this.Int = getInt( data, "int" );
		this.Luk = getInt( data, "luk" );
		this.Def = getInt( data, "def" );
		this.Mdef = getInt( data, "mdef" );
		this.Attr1 = getInt( data, "attr1" );
		this.Attr2 = getInt( data, "attr2" );
		this.Attr3 = getInt( data, "attr3" );
		this.Attr4 = getInt( data, "attr4" );
		this.Attr5 = getInt( data, "attr5" );
		this.Attr6 = getInt( data, "attr6" );
		this.Attr7 = getInt( data, "attr7" );
		this.Attr8 = getInt( data, "attr8" );
		this.AttrFly = getInt( data, "attr_fly" );
		this.ElementAttachLv1 = getInt( data, "element_attach_lv1" );
		this.ElementAttachLv2 = getInt( data, "element_attach_lv2" );
		this.ElementAttachLv3 = getInt( data, "element_attach_lv3" );
		string additional = data.ContainsKey( "learning_additional" ) ? Convert.ToString( data["learning_additional"] ) : string.Empty;
		// The list is comma separated and empty parts are dropped: "3,,7" gives 3 and 7, and an
		// empty string gives nothing.
		foreach( string id in additional.Split( new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries ) )
		{
			this.LearningAdditional.Add( Convert.ToInt32( id ) );
		}
		DateTime date;
		// A missing or unparsable reg_date falls back to the current local time.
		this.RegDate = ( data.ContainsKey( "reg_date" ) && DateTime.TryParse( Convert.ToString( data["reg_date"] ), out date ) ) ? date : DateTime.Now;
	}

	// アイテム種類(Define.eItemType)・マスターID・レベルから(ゲストや表示用)。ステータスはレベルから計算する
	public u_item( int type, int iid, int lv )
	{
		this.Id = string.Empty;
		this.OwnerId = string.Empty;
		this.LearningAdditional = new List<int>();
		// type is a Define.eItemType, converted to the slot kind that Kind stores.
		this.Kind = (int)MenuCommon.ItemTypeToSlotKind( (Define.eItemType)type );
		this.Iid = iid;
		this.Lv = lv;
		this.RegDate = DateTime.Now;
		switch( (MasterData.SlotItemKind)this.Kind )
		{
		case MasterData.SlotItemKind.Weapon:
			m_unit_weapon w = MasterData.UnitWeaponData[iid];
			// Weapon stats are computed at lv from the master base and per-level growth; abilities
			// get only their attributes, and other kinds keep zero stats.
			this.Hp = MenuCommon.calcStatus_Item( lv, w.Hp, w.UpHp );
			this.Str = MenuCommon.calcStatus_Item( lv, w.Str, w.UpStr );
			this.Int = MenuCommon.calcStatus_Item( lv, w.Int, w.UpInt );
			this.Agi = MenuCommon.calcStatus_Item( lv, w.Agi, w.UpAgi );
			this.Luk = MenuCommon.calcStatus_Item( lv, w.Luk, w.UpLuk );
			this.Def = MenuCommon.calcStatus_Item( lv, w.Def, w.UpDef );
			this.Mdef = MenuCommon.calcStatus_Item( lv, w.Mdef, w.UpMdef );
			setAttr( w.Attr1, w.Attr2, w.Attr3, w.Attr4, w.Attr5, w.Attr6, w.Attr7, w.Attr8, w.AttrFly );
			break;
		case MasterData.SlotItemKind.Ability:
			m_unit_ability a = MasterData.UnitAbilityData[iid];
			setAttr( a.Attr1, a.Attr2, a.Attr3, a.Attr4, a.Attr5, a.Attr6, a.Attr7, a.Attr8, a.AttrFly );
			break;
		}
	}

	// チョコボダンジョンのアイテムから(レベルは上限)
	public u_item( u_item_chocobo src )
		: this( (int)src.Type, src.Iid, chocoboItemLv( src ) )
	{
		// The chained constructor runs first, with the level set to the master's LimitLv; the Id
		// is then taken from the chocobo item.
		this.Id = src.Id;
	}

	private static int chocoboItemLv( u_item_chocobo src )
	{
		switch( src.Type )
		{
		case Define.eItemType.weapon:	return MasterData.UnitWeaponData[src.Iid].LimitLv;
		case Define.eItemType.ability:	return MasterData.UnitAbilityData[src.Iid].LimitLv;
		}
		// Types other than weapon and ability get level 1.
		return 1;
	}

	// コピー
	public u_item( u_item src )
	{
		this.Id = src.Id; this.Uid = src.Uid; this.Iid = src.Iid; this.Kind = src.Kind;
		this.Exp = src.Exp; this.Lv = src.Lv; this.OwnerId = src.OwnerId; this.EquipSlot = src.EquipSlot;
		this.Favorite = src.Favorite;
		this.Hp = src.Hp; this.Str = src.Str; this.Agi = src.Agi; this.Int = src.Int;
		this.Luk = src.Luk; this.Def = src.Def; this.Mdef = src.Mdef;
		setAttr( src.Attr1, src.Attr2, src.Attr3, src.Attr4, src.Attr5, src.Attr6, src.Attr7, src.Attr8, src.AttrFly );
		this.ElementAttachLv1 = src.ElementAttachLv1; this.ElementAttachLv2 = src.ElementAttachLv2; this.ElementAttachLv3 = src.ElementAttachLv3;
		// A new list is made, so changing the copy's learned effects leaves the source untouched.
		this.LearningAdditional = new List<int>( src.LearningAdditional );
		this.RegDate = src.RegDate;
	}

	//-------------------------------------------------------------------------
	public string	Id { get; set; }			// ユニークID
	public uint		Uid { get; set; }			// 所持ユーザー
	public int		Iid { get; set; }			// マスターID
	public int		Kind { get; set; }			// MasterData.SlotItemKind
	public int		Exp { get; set; }
	public int		Lv { get; set; }
	public string	OwnerId { get; set; }		// 装備しているキャラクターのID(空なら未装備)
	public int		EquipSlot { get; set; }		// 装備スロット
	public bool		Favorite { get; set; }
	public int		Hp { get; set; }
	public int		Str { get; set; }
	public int		Agi { get; set; }
	public int		Int { get; set; }
	public int		Luk { get; set; }
	public int		Def { get; set; }
	public int		Mdef { get; set; }
	public int		Attr1 { get; set; }
	public int		Attr2 { get; set; }
	public int		Attr3 { get; set; }
	public int		Attr4 { get; set; }
	public int		Attr5 { get; set; }
	public int		Attr6 { get; set; }
	public int		Attr7 { get; set; }
	public int		Attr8 { get; set; }
	public int		AttrFly { get; set; }
	public int		ElementAttachLv1 { get; set; }	// 属性付与(段階ごとの属性)
	public int		ElementAttachLv2 { get; set; }
	public int		ElementAttachLv3 { get; set; }
	public List<int> LearningAdditional { get; set; }	// 習得済みの追加効果(m_mystic_additional)
	public DateTime?	RegDate { get; set; }

	//-------------------------------------------------------------------------
	// 武器・アビリティのマスター(それ以外はnull)
	public object getEquipData()
	{
		switch( (MasterData.SlotItemKind)this.Kind )
		{
		case MasterData.SlotItemKind.Weapon:
			return MasterData.UnitWeaponData[this.Iid];
		case MasterData.SlotItemKind.Ability:
			return MasterData.UnitAbilityData[this.Iid];
		}
		// Materials and other kinds have no equipment master and give null.
		return null;
	}

	public int getLimitLv()
	{
		switch( (MasterData.SlotItemKind)this.Kind )
		{
		case MasterData.SlotItemKind.Weapon:
			return MasterData.UnitWeaponData[this.Iid].LimitLv;
		case MasterData.SlotItemKind.Ability:
			return MasterData.UnitAbilityData[this.Iid].LimitLv;
		}
		// Non-equipment kinds report a cap of 1, so isLimitLv is true for any Lv of 1 or more.
		return 1;
	}

	public bool isLimitLv()
	{
		return this.Lv >= getLimitLv();
	}

	public string getItemName()
	{
		return MenuCommon.GetItemName( (int)MenuCommon.SlotKindToItemType( this.Kind ), this.Iid );
	}

	public string getIconName()
	{
		return MenuCommon.GetIconSprName( (int)MenuCommon.SlotKindToItemType( this.Kind ), this.Iid );
	}

	public bool isTreasure()
	{
		switch( (MasterData.SlotItemKind)this.Kind )
		{
		case MasterData.SlotItemKind.Weapon:			return MasterData.UnitWeaponData[this.Iid].Treasure;
		case MasterData.SlotItemKind.Ability:			return MasterData.UnitAbilityData[this.Iid].Treasure;
		case MasterData.SlotItemKind.MaterialObject:	return MasterData.UnitMaterialData[this.Iid].Treasure;
		}
		return false;
	}

	// 会心・回避(武器のマスター値)
	public int getCritical()
	{
		if( (MasterData.SlotItemKind)this.Kind == MasterData.SlotItemKind.Weapon ) {
			return MasterData.UnitWeaponData[this.Iid].Critical;
		}
		if( (MasterData.SlotItemKind)this.Kind == MasterData.SlotItemKind.Ability ) {
			return MasterData.UnitAbilityData[this.Iid].Critical;
		}
		return 0;
	}

	public int getAvoid()
	{
		if( (MasterData.SlotItemKind)this.Kind == MasterData.SlotItemKind.Weapon ) {
			return MasterData.UnitWeaponData[this.Iid].Avoid;
		}
		if( (MasterData.SlotItemKind)this.Kind == MasterData.SlotItemKind.Ability ) {
			return MasterData.UnitAbilityData[this.Iid].Avoid;
		}
		return 0;
	}

	// リミットブレイクのダメージ上限(武器のみ。追加効果のリミットブレイカー習得で段階が上がる)
	public int getLimitBreakDamage()
	{
		if( (MasterData.SlotItemKind)this.Kind != MasterData.SlotItemKind.Weapon ) {
			return 0;
		}
		m_unit_weapon weapon = MasterData.UnitWeaponData[this.Iid];
		// The base cap comes from the weapon's LimitBreak, plus the Limit of each learned
		// additional whose type is LimitBreak. Example: a base of 100 with two such effects of 20
		// and 30 gives 150; ids unknown to the table are skipped.
		int damage = ( weapon.LimitBreak != null ) ? weapon.LimitBreak.getLimitBreak() : 0;
		foreach( int id in this.LearningAdditional )
		{
			if( MasterData.MysticAdditionalData != null && MasterData.MysticAdditionalData.ContainsKey( id )
				&& MasterData.MysticAdditionalData[id].Type == m_mystic_additional.AdditionalType.LimitBreak ) {
				damage += MasterData.MysticAdditionalData[id].Limit;
			}
		}
		return damage;
	}

	// アビリティの使用回数
	public int getChargeCount()
	{
		if( (MasterData.SlotItemKind)this.Kind != MasterData.SlotItemKind.Ability ) {
			return 0;
		}
		// Only abilities have uses, and the count is derived from master id and level.
		return MenuCommon.CalcInvocCount( this.Iid, this.Lv );
	}

	// 素材にしたときの錬金経験値
	public int getAlchemyExp()
	{
		int exp = 0;
		switch( (MasterData.SlotItemKind)this.Kind )
		{
		case MasterData.SlotItemKind.Weapon:			exp = MasterData.UnitWeaponData[this.Iid].BaseExp; break;
		case MasterData.SlotItemKind.Ability:			exp = MasterData.UnitAbilityData[this.Iid].BaseExp; break;
		case MasterData.SlotItemKind.MaterialObject:	exp = MasterData.UnitMaterialData[this.Iid].BaseExp; break;
		}
		// Master BaseExp plus the item's own Exp. Example: BaseExp 50 and Exp 30 give 80; kinds
		// without a case contribute only Exp.
		return exp + this.Exp;
	}

	public bool isLearningAdditional( int additional_id )
	{
		return this.LearningAdditional.Contains( additional_id );
	}

	public bool isLearningAdditionalType( m_mystic_additional.AdditionalType type )
	{
		foreach( int id in this.LearningAdditional )
		{
			// Returns true as soon as one learned id's master entry has the given type.
			if( MasterData.MysticAdditionalData.ContainsKey( id ) && MasterData.MysticAdditionalData[id].Type == type ) {
				return true;
			}
		}
		return false;
	}

	// 習得済み追加効果のうち指定カテゴリのもの
	public List<int> getLearningAdditionalCategory( int category )
	{
		List<int> list = new List<int>();
		foreach( int id in this.LearningAdditional )
		{
			if( MasterData.MysticAdditionalData.ContainsKey( id ) && MasterData.MysticAdditionalData[id].Category == category ) {
				list.Add( id );
			}
		}
		return list;
	}

	// 付与済みの属性
	public List<int> getAttachedElement()
	{
		List<int> list = new List<int>();
		foreach( int attr in new int[] { this.ElementAttachLv1, this.ElementAttachLv2, this.ElementAttachLv3 } )
		{
			// Stages holding 0 are skipped, so the result keeps stage order and lists only
			// attached elements.
			if( attr > 0 ) {
				list.Add( attr );
			}
		}
		return list;
	}

	// どのジョブでも装備できるアビリティ
	public bool isSlotFree()
	{
		if( (MasterData.SlotItemKind)this.Kind != MasterData.SlotItemKind.Ability ) {
			return false;
		}
		return MasterData.UnitAbilityData[this.Iid].SlotFree;
	}

	// リーダーメモリアが装備しているアイテムか
	public bool isLeaderItem()
	{
		// Checks whether this item's Id is among the ids equipped by the leader.
		return MenuCommon.UserItem.LeaderItemID.Contains( this.Id );
	}

	public bool isTakeAlchemyRecipe()
	{
		switch( (MasterData.SlotItemKind)this.Kind )
		{
		case MasterData.SlotItemKind.Weapon:			return MasterData.UnitWeaponData[this.Iid].isTakeAlchemyRecipe();
		case MasterData.SlotItemKind.Ability:			return MasterData.UnitAbilityData[this.Iid].isTakeAlchemyRecipe();
		case MasterData.SlotItemKind.MaterialObject:	return MasterData.UnitMaterialData[this.Iid].isTakeAlchemyRecipe();
		}
		return false;
	}

	// 錬金レシピの素材を所持しているか(自分自身は素材に数えない)
	public bool isPossibleAlchemyRecipe()
	{
		// The recipe table is chosen by Kind, and with no table or no entry for Iid the answer is
		// false.
		Dictionary<int, m_unit_recipe> table = null;
		switch( (MasterData.SlotItemKind)this.Kind )
		{
		case MasterData.SlotItemKind.Weapon:			table = MasterData.UnitWeaponRecipeData; break;
		case MasterData.SlotItemKind.Ability:			table = MasterData.UnitAbilityRecipeData; break;
		case MasterData.SlotItemKind.MaterialObject:	table = MasterData.UnitMaterialRecipeData; break;
		}
		if( table == null || !table.ContainsKey( this.Iid ) ) {
			return false;
		}
		foreach( int recipeID in table[this.Iid].RecipeID )
		{
			// Recipe ids missing from the alchemy table are ignored.
			if( !MasterData.RecipeAlchemyData.ContainsKey( recipeID ) ) {
				continue;
			}
			m_recipe_alchemy recipe = MasterData.RecipeAlchemyData[recipeID];
			List<u_item> used = new List<u_item>();
			bool all = true;
			for( int i = 0; i < recipe.MatKind.Count && all; ++i )
			{
				MasterData.RecipeItemKind kind = (MasterData.RecipeItemKind)recipe.MatKind[i];
				// Empty and money material slots need no owned item.
				if( kind == MasterData.RecipeItemKind.None || kind == MasterData.RecipeItemKind.Money ) {
					continue;
				}
				MasterData.SlotItemKind slot = MenuCommon.RecipeKindToSlotKind( kind );
				// Each slot needs at least one item, even when its count is 0.
				int need = Math.Max( 1, recipe.MatParam[i] );
				foreach( u_item item in MenuCommon.UserItem.PossData.Values )
				{
					if( need == 0 ) {
						break;
					}
					// The item itself is never counted, and used stops one owned item from filling
					// two slots of the same recipe. Example: a recipe needing two weapons of
					// master id 10, with this item and one other such weapon owned, ends with need
					// 1 and fails.
					if( item != this && item.Kind == (int)slot && item.Iid == recipe.MatID[i] && !used.Contains( item ) ) {
						used.Add( item );
						need--;
					}
				}
				// The slot loop stops at the first slot that cannot be filled.
				all = ( need == 0 );
			}
			// Any one satisfiable recipe is enough.
			if( all ) {
				return true;
			}
		}
		return false;
	}

	// 使用コマンドで使えるアイテムか(素材で、装備・編成に使われていないもの)
	public bool canUse()
	{
		// Usable only if it is a material that is unequipped, not held by the leader and not part
		// of party equipment.
		return (MasterData.SlotItemKind)this.Kind == MasterData.SlotItemKind.MaterialObject
			&& string.IsNullOrEmpty( this.OwnerId ) && !isLeaderItem() && !MenuCommon.isPartyEquipItem( this.Id );
	}

	//-------------------------------------------------------------------------
	private void setAttr( int a1, int a2, int a3, int a4, int a5, int a6, int a7, int a8, int fly )
	{
		this.Attr1 = a1; this.Attr2 = a2; this.Attr3 = a3; this.Attr4 = a4;
		this.Attr5 = a5; this.Attr6 = a6; this.Attr7 = a7; this.Attr8 = a8;
		this.AttrFly = fly;
	}

	private static int getInt( Dictionary<string, object> data, string key )
	{
		// Missing keys read as 0.
		return data.ContainsKey( key ) ? Convert.ToInt32( data[key] ) : 0;
	}
}
