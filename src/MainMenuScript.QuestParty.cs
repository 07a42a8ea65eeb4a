/*
 * Builds the in-battle state for the quest about to start and stores it in the static QuestResData
 * and GameResData holders. First it copies break gauge and memento tuning from master data. It
 * then walks five slots (0 to 3 from the current party, 4 for the guest) and writes each member's
 * stats, main weapon, four ability slots and job skill into GameResData.player. Command abilities
 * go into one shared abilityDataList, deduplicated through a map keyed by ability id and
 * invocation count, and the map stays live for monsters later. Leader-only abilities are collected
 * during the walk and applied to every built member afterwards, scaled from defence snapshots
 * taken before slot percentages. Support slots are filled next, and a parameter-only call stops
 * there. A full call also applies the endless multiplier, then builds battles, monsters and enemy
 * positions as index tables, or hands monster setup to SetExaMonster.
 */
using UnityEngine;


using System;
using System.Collections.Generic;

/// <summary>
/// メインメニュースクリプト.
/// </summary>
public partial class MainMenuScript : MonoBehaviour
{
    //--------------------------------------------------------
    // 静的関数.
    //--------------------------------------------------------
    static public void QuestPartyUpdate(bool isParamOnly = false)
	{
		//----------------------------------------------------
		// マスターデータから必要な情報をロードしておく.
		//----------------------------------------------------
		// ブレイクゲージデータ.
		m_battle_break_gauge m_break_gauge_data = MasterData.BattleBreakGaugeData;
		// A new BreakGaugeData is allocated on every call, so nothing from an earlier build
		// survives. Each field is a one-to-one copy of the master row, with no scaling, clamping
		// or validation of the values.
		QuestResData.breakGaugeData = new QuestResData.BreakGaugeData();
		QuestResData.breakGaugeData.startRate = m_break_gauge_data.StartRate;
		QuestResData.breakGaugeData.breakTime = m_break_gauge_data.BreakTime;
		QuestResData.breakGaugeData.downSpeed = m_break_gauge_data.DownSpeed;
		QuestResData.breakGaugeData.magic_bonus = m_break_gauge_data.MagicBonus;
		QuestResData.breakGaugeData.heal_bonus = m_break_gauge_data.HealBonus;
		QuestResData.breakGaugeData.summon_bonus = m_break_gauge_data.SummonBonus;
		QuestResData.breakGaugeData.summon_int = m_break_gauge_data.SummonInt;

		// 幻晶神機データ.
		QuestResData.mementoData = new QuestResData.MementoData[ 4 ];
		// The count of four appears twice, here and in the array size just above, and the two must
		// stay equal. The loop reads master rows 1 to 4, so those four rows must exist.
		for( int mem = 0; mem < 4; mem++ ) {
			// Master rows are keyed from 1, while the enum and array are indexed from 0, so row
			// mem+1 fills entry mem.
			m_battle_memento m_memento_data = MasterData.BattleMementoData[mem+1];
			QuestResData.mementoData[mem] = new QuestResData.MementoData();
			// The type comes from the loop index and not from any master column. Entry mem
			// therefore always has type (Define.eMemento)mem, and indexing mementoData by an enum
			// value gives the entry of that type.
			QuestResData.mementoData[mem].type = (Define.eMemento)mem;
			QuestResData.mementoData[mem].gaugeUp = m_memento_data.GaugeUp;
			QuestResData.mementoData[mem].breakNumUp = m_memento_data.BreakNumUp;
			// The master field GaugeDownWaitFrame lands in gaugeWaitFrame. Every other field in
			// this block keeps a matching name on both sides.
			QuestResData.mementoData[mem].gaugeWaitFrame = m_memento_data.GaugeDownWaitFrame;
			QuestResData.mementoData[mem].gaugeDownRate = m_memento_data.GaugeDownRate;
			QuestResData.mementoData[mem].atkBonus = m_memento_data.AtkBonus;
			QuestResData.mementoData[mem].mgcBonus = m_memento_data.MgcBonus;
			QuestResData.mementoData[mem].healBonus = m_memento_data.HealBonus;
			QuestResData.mementoData[mem].healRate = m_memento_data.HealRate;
			QuestResData.mementoData[mem].defBonus = m_memento_data.DefBonus;
			QuestResData.mementoData[mem].healInt = m_memento_data.HealInt;
			QuestResData.mementoData[mem].healMul = m_memento_data.HealMul;
		}

		// 装備能力数.
		QuestResData.equipAbilityNum = 0;

		//----------------------------------------------------
		// パーティの情報を作成.
		//----------------------------------------------------
		// 能力リストの作成.
		int abilityListAdd = 0;
		// Maps an ability id to a second map from invocation count to an index in
		// GameResData.abilityDataList. It is shared by party members, the guest and monsters, so
		// each ability id and count pair produces one CommandAbilityData entry that every user of
		// that pair points to. abilityListAdd must always equal abilityDataList.Count, so each Add
		// to the list must be followed by one increment.
		Dictionary<int, Dictionary<int, int>> addedAbilityId = new Dictionary<int, Dictionary<int, int>>();
		// The list is recreated before any slot is read. Party members, the guest and monsters all
		// append to it and record positions in it, and a recorded position is meaningful only for
		// the list built in this same call.
		GameResData.abilityDataList = new List<GameResData.CommandAbilityData>();

		// クエストパーティデータ.
		u_user_party questParty = null;

		// Set only in the endless re-entry branch. Later stages test it with IsEndless to pick the
		// endless item table for ability slots, the endless support characters and the endless
		// flag passed to the job skill lookup.
		bool isEndlessReEntry = false;
		// An endless re-entry reads the party, characters and items from the endless copies, so
		// the values saved for that run are the ones rebuilt.
		if( Menu_PartyScript.IsEndless && Menu_PartyScript.IsEndlessReEntry ) {
			questParty = MenuCommon.UserUnit_Endless.getCurrentParty();
			isEndlessReEntry = true;
			QuestResData.leaderId = questParty.LeaderIndex;
		}
		else {
			// The normal user party is read whenever the re-entry condition fails. This includes a
			// first entry into an endless quest, where IsEndless is true but IsEndlessReEntry is
			// not.
			questParty = MenuCommon.UserUnit.getCurrentParty();
			QuestResData.leaderId = questParty.LeaderIndex;
		}

		// ユニーク能力.
		List<m_unit_ability> uniqueAbilityList = new List<m_unit_ability>();
        // One snapshot per slot, indexed like GameResData.player. A slot the main loop never
        // builds keeps 0 here, so a leader-only DefRate or MdefRate later adds 0 to that slot.
        List<float> charaParamDef = new List<float> { 0, 0, 0, 0, 0 };
        // Both snapshot lists need exactly five entries because they are indexed by slot number in
        // the main loop and in the leader-only pass.
        List<float> charaParamMDef = new List<float> { 0, 0, 0, 0, 0 };
		// 編成メンバーを１人毎に作成していく.
		for( int i = 0; i < 5; i++ ) {
			// 念のためにデータを全部クリア.
			for( int j = 0; j < GameResData.player[i].protect.Length; j++ ) {
				if( GameResData.player[i] == null )
					continue;
				// Every protect flag is set to false before the slot is rebuilt, so flags from an
				// earlier build do not remain. Only SetProtectData calls for abilities equipped in
				// this build can set them again.
				GameResData.player[i].protect[j] = false;
			}
			
			// メモリアを持っているかどうか.
			if( i != 4 ) {
                // メモリアデータを取得する.
                u_character memoriaData = null;
                // The character source follows a fixed priority: fixed party first, then endless
                // re-entry, then normal user units. The weapon lookup and the ability slots below
                // use the same priority, so the equipment always comes from the same source as the
                // character.
                if (Menu_PartyScript.UseFixParty)
                {
                    // An empty fixed-party slot leaves memoriaData null. The slot is then replaced
                    // by a blank CharaStatus in the else branch further down.
                    if (Menu_PartyScript.FixParty[i] != null)
                    {
                        memoriaData = Menu_PartyScript.FixParty[i].MemoriaData;
                    }
                }
                else if (Menu_PartyScript.IsEndless && Menu_PartyScript.IsEndlessReEntry)
                {
                    // questParty.chara[i] is used as a key into PossData. A key that is not
                    // present leaves memoriaData null instead of throwing, which sends the slot to
                    // the blank-member branch.
                    if (MenuCommon.UserUnit_Endless.PossData.ContainsKey(questParty.chara[i]))
                    {
                        memoriaData = MenuCommon.UserUnit_Endless.PossData[questParty.chara[i]];
                    }
                }
                else
                {
                    if (MenuCommon.UserUnit.PossData.ContainsKey(questParty.chara[i]))
                    {
                        memoriaData = MenuCommon.UserUnit.PossData[questParty.chara[i]];
                    }
                }
                // Inside this branch player[i] is filled in a fixed order: base stats, main
                // weapon, four ability slots, premium skill, atk, percentage defence, clamping,
                // then the job skill. Each later step reads values written by earlier ones, so
                // reordering them changes the results.
                if (memoriaData != null) {
                    // 現在のジョブを取得して保持.
                    m_unit_character character = memoriaData.getUnitData();
                   

					// Compared against the party's LeaderIndex, which applies only to slots 0 to
					// 3. The guest slot uses its own leader rules further down.
					bool isLeader = (i == questParty.LeaderIndex)?true:false;

                    Utility.Log(i + " : " + questParty.chara[i]+" : "+ memoriaData .getName () );
					//--------------------------------------------
					// キャラを配置する.
					//--------------------------------------------
					GameResData.player[i].enable = true;
					GameResData.player[i].id = memoriaData.Id;
					GameResData.player[i].masterId = memoriaData.getMasterID();
					GameResData.player[i].cid = memoriaData.Cid;
					GameResData.player[i].name = memoriaData.getName();
					GameResData.player[i].jobId = memoriaData.getGid();
					GameResData.player[i].lv = memoriaData.Lv;
					// Each stat starts from the character's total over all areas. The main weapon,
					// the ability slots, the premium skill, the percentage defence step and the
					// leader-only pass all add to these values afterwards.
					GameResData.player[i].hp = memoriaData.getStatus( u_character.Status.HP, u_character.GetArea.ALL );
					GameResData.player[i].strength = memoriaData.getStatus( u_character.Status.STR, u_character.GetArea.ALL );
					GameResData.player[i].agility = memoriaData.getStatus( u_character.Status.AGI, u_character.GetArea.ALL );
					GameResData.player[i].intelligence = memoriaData.getStatus( u_character.Status.INT, u_character.GetArea.ALL );
					GameResData.player[i].luck = memoriaData.getStatus( u_character.Status.LUK, u_character.GetArea.ALL );
					GameResData.player[i].def = memoriaData.getStatus( u_character.Status.DEF, u_character.GetArea.ALL );
					// Def and mdef start as totals too. The weapon's item defence is added next,
					// then flat ability defence, and only after all of those is the percentage
					// step applied to the result.
					GameResData.player[i].mdef = memoriaData.getStatus( u_character.Status.MDEF, u_character.GetArea.ALL );
					// Base strength and intelligence are the raw stat plus fusion gains only,
					// without equipment. Both are kept alongside the full totals.
					GameResData.player[i].baseStr = memoriaData.Str + memoriaData.getStatus( u_character.Status.STR, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION );
					GameResData.player[i].baseInt = memoriaData.Int + memoriaData.getStatus( u_character.Status.INT, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION );
					// Critical and avoid start from zero because the weapon and the abilities add
					// to them with +=. Without this reset a rebuilt slot would carry over the
					// previous build's values.
					GameResData.player[i].critical = 0;
					GameResData.player[i].avoid = 0;
					GameResData.player[i].ofNum = memoriaData.OverFusionNum;
					// The multipliers come from the UnitCharacterData row for getMasterID(),
					// whereas gradeRec comes from the object returned by getUnitData(). The two
					// values are taken from separate lookups.
					m_unit_character _character = MasterData.UnitCharacterData[memoriaData.getMasterID()];
					float strMul = _character.StrMul;
					float intMul = _character.IntMul;
					// strMul is read again after every stat addition to derive atk from strength,
					// in both the main loop and the leader-only pass. In this method intMul is
					// only stored.
					GameResData.player[i].strMul = strMul;
					GameResData.player[i].intMul = intMul;
                    GameResData.player[i].intAttackMul = _character.IntAttackMul;
                    GameResData.player[i].intRecoveryMul = _character.IntRecoveryMul;
                    GameResData.player[i].intSummonMul = _character.IntSummonMul;

                    //grade回復
                    GameResData.player[i].gradeRec = (int)character.GradeRecovery;

                    // 状態異常優先順位.
                    GameResData.player[i].stateGrapType = _character.StateType;

                    //--------------------------------------------
                    // 武器を配置する.
					//--------------------------------------------
                    // スロット0の武器を取得.
                    u_item itemWeapon = null;
                    if (Menu_PartyScript.UseFixParty)
                    {
                        itemWeapon = Menu_PartyScript.FixParty[i].getSlotItem(0);
                    }
                    else if (Menu_PartyScript.IsEndless && Menu_PartyScript.IsEndlessReEntry)
                    {
                        // In an endless re-entry the weapon comes from the endless item table,
                        // keyed by the character's Id, which matches the endless unit table the
                        // character was read from.
                        itemWeapon = MenuCommon.UserItem_Endless.getItemData(memoriaData.Id, (int)Define.eAbility.WEAPON);
                    }
                    else
                    {
                        // getItemData takes the character Id and a slot number. The WEAPON value
                        // selects the main weapon slot, and ABILITY1 onward select the four
                        // ability slots used below.
                        itemWeapon = MenuCommon.UserItem.getItemData(memoriaData.Id, (int)Define.eAbility.WEAPON);
                    }

                    // The main weapon is always read from slot 0.
                    m_unit_weapon weapon = (m_unit_weapon)itemWeapon.getEquipData();

					// 専用武器の補正値を取得.
					m_unit_specialy m_spec = MenuCommon.GetCharaSpecialyData( character.Cid, itemWeapon.Kind, itemWeapon.Iid );

					// 武器補正.
					// レベルスキル武器補正.
					float statusRatio = memoriaData.getWeaponStatusRatio(weapon.Kind);

					GameResData.CharaEquipData equipMainWeapon = new GameResData.CharaEquipData();
					equipMainWeapon.id = weapon.Id;
					equipMainWeapon.grpId = weapon.Gid;
					// This value does not stay. A few lines below, the stored record's kind is
					// overwritten with weapon.Id / 1000, but statusRatio above was already derived
					// from weapon.Kind.
					equipMainWeapon.kind = weapon.Kind;
					equipMainWeapon.type = 0;
					// Each stat is scaled by the mastery ratio and floored before the flat
					// specialty value is added. For example, Hp 105 at ratio 1.1 gives 115.5,
					// which floors to 115, and then m_spec.HpNum is added.
					equipMainWeapon.hp = (int)Mathf.FloorToInt( (float)itemWeapon.Hp * statusRatio ) + m_spec.HpNum;
					// Strength, intelligence, agility and luck follow the same rule as hp: the
					// scaled item value is floored, then the specialty amount is added unscaled.
					equipMainWeapon.strength = (int)Mathf.FloorToInt( (float)itemWeapon.Str * statusRatio ) + m_spec.StrNum;
					equipMainWeapon.intelligence = (int)Mathf.FloorToInt( (float)itemWeapon.Int * statusRatio ) + m_spec.IntNum;
					equipMainWeapon.agility = (int)Mathf.FloorToInt( (float)itemWeapon.Agi * statusRatio ) + m_spec.AgiNum;
					equipMainWeapon.luck = (int)Mathf.FloorToInt( (float)itemWeapon.Luk * statusRatio ) + m_spec.LukNum;
					equipMainWeapon.attributeType = weapon.AttributeType;
					equipMainWeapon.attributeParam = weapon.AttributeParam;
					// Each of the eight attribute entries sums three sources: the master weapon,
					// the specialty row and the owned item. The player's atkAttribute further down
					// adds only the weapon and item values, without the specialty part.
					equipMainWeapon.attr[0] = weapon.Attr1 + m_spec.Attr1 + itemWeapon.Attr1;
					equipMainWeapon.attr[1] = weapon.Attr2 + m_spec.Attr2 + itemWeapon.Attr2;
					equipMainWeapon.attr[2] = weapon.Attr3 + m_spec.Attr3 + itemWeapon.Attr3;
					equipMainWeapon.attr[3] = weapon.Attr4 + m_spec.Attr4 + itemWeapon.Attr4;
					equipMainWeapon.attr[4] = weapon.Attr5 + m_spec.Attr5 + itemWeapon.Attr5;
					equipMainWeapon.attr[5] = weapon.Attr6 + m_spec.Attr6 + itemWeapon.Attr6;
					equipMainWeapon.attr[6] = weapon.Attr7 + m_spec.Attr7 + itemWeapon.Attr7;
					equipMainWeapon.attr[7] = weapon.Attr8 + m_spec.Attr8 + itemWeapon.Attr8;
					// attrFly on the record combines the weapon and specialty values only. The
					// owned item contributes no fly value here.
					equipMainWeapon.attrFly = weapon.AttrFly + m_spec.AttrFly;

					// After this assignment the later steps, such as the mystic list, the element
					// id and the limit-break entry, are written through player[i].equipMainWeapon.
					GameResData.player[i].equipMainWeapon = equipMainWeapon;
					//属性決定kind
					GameResData.player[i].equipMainWeapon.kind = weapon.Id / 1000;
					Utility.Log( "weapon hp:" + equipMainWeapon.hp + " str:" + equipMainWeapon.strength + " int:" + equipMainWeapon.intelligence + " agi:" + equipMainWeapon.agility + " luk:" + equipMainWeapon.luck );

                    // 武器に補正適用.
                    MenuCommon.UnitQuestBonus bonus = MenuCommon.GetUnitQuestBonus(-1, itemWeapon.Kind, equipMainWeapon.id, -1);
                    GameResData.player[i].hp += Mathf.FloorToInt(equipMainWeapon.hp * bonus.hp);
                    GameResData.player[i].strength += Mathf.FloorToInt(equipMainWeapon.strength * bonus.str);
                    GameResData.player[i].agility += Mathf.FloorToInt(equipMainWeapon.agility * bonus.agi);
                    GameResData.player[i].intelligence += Mathf.FloorToInt(equipMainWeapon.intelligence * bonus.inte);
                    GameResData.player[i].luck += Mathf.FloorToInt(equipMainWeapon.luck * bonus.luk);
                    // For example, item Def 50 with bonus.def 1.2 and ratio 1.1 gives 66.0, which
                    // is 66 after the floor.
                    GameResData.player[i].def += Mathf.FloorToInt(itemWeapon.Def * bonus.def * statusRatio);
                    GameResData.player[i].mdef += Mathf.FloorToInt(itemWeapon.Mdef * bonus.mdef * statusRatio); 
                    // 武器に付随する攻撃属性をセット.
                    GameResData.player[i].AttributeInit();
					// Ability slots later add to these same entries with +=. The main weapon's
					// values are therefore the first to be added after the AttributeInit call
					// above.
					GameResData.player[i].atkAttribute[0] += weapon.Attr1 + itemWeapon.Attr1;
					GameResData.player[i].atkAttribute[1] += weapon.Attr2 + itemWeapon.Attr2;
					GameResData.player[i].atkAttribute[2] += weapon.Attr3 + itemWeapon.Attr3;
					GameResData.player[i].atkAttribute[3] += weapon.Attr4 + itemWeapon.Attr4;
					GameResData.player[i].atkAttribute[4] += weapon.Attr5 + itemWeapon.Attr5;
					GameResData.player[i].atkAttribute[5] += weapon.Attr6 + itemWeapon.Attr6;
					GameResData.player[i].atkAttribute[6] += weapon.Attr7 + itemWeapon.Attr7;
					GameResData.player[i].atkAttribute[7] += weapon.Attr8 + itemWeapon.Attr8;
					// Only the master weapon's AttrFly goes into flyBonus. The specialty AttrFly
					// counted in equipMainWeapon.attrFly is not added to the player.
					GameResData.player[i].flyBonus += weapon.AttrFly;
					GameResData.player[i].damageType = (Define.eDamageType)weapon.DamageType;
					// A fresh list for each build. The weapon's follow-up id is the only entry
					// added here.
					GameResData.player[i].attackAddition = new List<int>();

					// Critical and avoid from the main weapon use only the mastery ratio, with no
					// quest bonus. Non-leader abilities add their flat Critical and Avoid later.
					GameResData.player[i].critical += Mathf.FloorToInt( weapon.Critical * statusRatio );
					GameResData.player[i].avoid += Mathf.FloorToInt( weapon.Avoid * statusRatio );

					// リーダースキルを保持.
					m_unit_leader_skill m_leadr = memoriaData.getUnitLeaderSkill();
					// A missing leader skill stores id 0 and level 0. In this record id 0 stands
					// for no leader skill.
					if( m_leadr != null ) {
						GameResData.player[i].leaderSkillData.id = m_leadr.Id;
						GameResData.player[i].leaderSkillData.lv = m_leadr.SkillLv;
                    }
					else {
						GameResData.player[i].leaderSkillData.id = 0;
						GameResData.player[i].leaderSkillData.lv = 0;
                    }

                    // 攻撃追撃テーブルIDのセット.
                    if (weapon.AtkAddition > -1)
                    {
                        // Any id of 0 or more passes this test. It is added only if the attack
                        // addition table exists and holds that id.
                        int idAdd = weapon.AtkAddition;

                        // Casting to object makes the null test a plain reference comparison, so
                        // no overloaded == operator on the table's type is used.
                        if ((object)MasterData.UnitAttackAdditionData != null && MasterData.UnitAttackAdditionData.ContainsKey(idAdd))
                        {
                            GameResData.player[i].attackAddition.Add(idAdd);
                        }
                    }

                    // 神秘付与能力の設定.
                    GameResData.player[i].equipMainWeapon.mysticAddition.Clear();
					// LearningAdditional holds master ids. Ids missing from MysticAdditionalData
					// are skipped without any entry and without an error.
					foreach( int attachAbility in itemWeapon.LearningAdditional ) {
						if( MasterData.MysticAdditionalData.ContainsKey( attachAbility ) ) {
							m_mystic_additional mysticData = MasterData.MysticAdditionalData[attachAbility];

                            // ステータスUP, 属性付与は除く.
                            if (mysticData.Type != m_mystic_additional.AdditionalType.StatusUp &&
                                mysticData.Type != m_mystic_additional.AdditionalType.ElementAttach)
                            {

                                bool isSet = false;

                                int addingSize = GameResData.player[i].equipMainWeapon.mysticAddition.Count;
                                // Only entries that existed before this item are scanned. The
                                // first entry of the same type with a lower level is replaced by
                                // this higher-level data.
                                for (int k = 0; k < addingSize; k++)
                                {
                                    // The level test is strictly less than, so an existing entry
                                    // of the same type at an equal or higher level is never
                                    // replaced.
                                    if (GameResData.player[i].equipMainWeapon.mysticAddition[k].type == mysticData.Type &&
                                        GameResData.player[i].equipMainWeapon.mysticAddition[k].lv < mysticData.Lv)
                                    {
                                        GameResData.MysticAdditionData _data = new GameResData.MysticAdditionData();
                                        _data.type = mysticData.Type;
                                        _data.rate = mysticData.Rate;
                                        _data.turn = mysticData.Turn;
                                        _data.param = mysticData.Param;
                                        _data.limit = mysticData.Limit;
                                        _data.lv = mysticData.Lv;
                                        GameResData.player[i].equipMainWeapon.mysticAddition[k] = _data;

                                        isSet = true;
                                        break;
                                    }
                                }

                                // With no lower-level entry of the same type to replace, the new
                                // data is appended, even when an entry of that type at an equal or
                                // higher level already exists. For example, levels 2 then 1 of one
                                // type leave two entries, while levels 1 then 2 leave one entry at
                                // level 2.
                                if (!isSet)
                                {
                                    GameResData.MysticAdditionData _data = new GameResData.MysticAdditionData();
                                    _data.type = mysticData.Type;
                                    _data.rate = mysticData.Rate;
                                    _data.turn = mysticData.Turn;
                                    _data.param = mysticData.Param;
                                    _data.limit = mysticData.Limit;
                                    _data.lv = mysticData.Lv;
                                    GameResData.player[i].equipMainWeapon.mysticAddition.Add(_data);
                                }
                            }
						}
					}

					//--- 追加効果ここまで.

					// 属性追加効果の設定.
					if( itemWeapon.ElementAttachLv1 > 0 ) {
						// Zero means no element attach. Any positive level is stored zero-based,
						// so 3 becomes element id 2.
						GameResData.player[i].equipMainWeapon.magicComboElementId = itemWeapon.ElementAttachLv1 - 1;
					}

                    // リミットブレイクのセット.
                    if (weapon.LimitBreak != null)
                    {
                        // The physical and magic limits come straight from the weapon's
                        // LimitBreak. A positive Mystic part also becomes a mystic entry, appended
                        // after the learned ones.
                        GameResData.player[i].physicalLimit = weapon.LimitBreak.Physic;
                        GameResData.player[i].magicLimit = weapon.LimitBreak.Magic;
                        if (weapon.LimitBreak.Mystic > 0)
                        {
                            // This entry is always appended and skips the level-merge rule used
                            // above. Its level is 0 and its only payload is param.
                            GameResData.player[i].equipMainWeapon.mysticAddition.Add(
                                new GameResData.MysticAdditionData()
                                {
                                    type = m_mystic_additional.AdditionalType.LimitBreak,
                                    rate = 0,
                                    turn = 0,
                                    param = weapon.LimitBreak.Mystic,
                                    limit = 0,
                                    lv = 0,
                                });
                        }
                    }
                    

					//--------------------------------------------
					// 武器の能力を配置する.
					//--------------------------------------------
					
					// 能力武器の能力の装備系効果を足す.
					// 防御力倍率系の装備のリストを作成する.
					List<float> addDef = new List<float>();
					// addDef and addMDef hold rates as fractions, so a rate of 10 is stored as
					// 0.1. They are applied only after every slot and the premium skill have added
					// their flat values.
					List<float> addMDef = new List<float>();
					// Four ability slots. In the fixed party they map to slot items 1 to 4, and in
					// the user item tables to ABILITY1 through ABILITY1 + 3.
					for( int ifor5=0;ifor5<4;ifor5++ ) {
						// Each slot record is recreated so that isSet, data and masterId from an
						// earlier build do not survive into an empty slot.
						GameResData.player[i].abilityData[ifor5] = new GameResData.CharaAbilityData();
						GameResData.player[i].abilityData[ifor5].isEquip = false;
						//--------------------------------------------
						// 装備能力情報を取得.
						u_item itemAbility = null;
						// Fixed party slot 0 holds the main weapon read earlier, so the four
						// ability slots are fixed party slots 1 to 4.
						if( Menu_PartyScript.UseFixParty ) {
							// 固定パーティを使用している場合.
							itemAbility = Menu_PartyScript.FixParty[i].getSlotItem( ifor5 + 1 );
						}
						else if( Menu_PartyScript.IsEndless && isEndlessReEntry ) {
							// 再入場エンドレスの場合.
							itemAbility = MenuCommon.UserItem_Endless.getItemData( memoriaData.Id, (int)Define.eAbility.ABILITY1 + ifor5 );
						}
						else {
							itemAbility = MenuCommon.UserItem.getItemData( memoriaData.Id, (int)Define.eAbility.ABILITY1 + ifor5 );
						}

						// An empty slot keeps its fresh record: isEquip false, nothing added to
						// stats and no command.
						if( itemAbility != null ) {
							// Kinds other than Weapon, Equip and Ability match no case. They leave
							// the slot as a fresh, non-equipped record.
							switch( (MasterData.SlotItemKind)itemAbility.Kind ) {
								// A weapon in an ability slot adds its item stats and the master
								// weapon attributes with no mastery ratio and no quest bonus, and
								// produces no command. Note that the local weapon is reassigned
								// here.
								case MasterData.SlotItemKind.Weapon: // 未装備
									// 武器データを参照.
									weapon = MasterData.UnitWeaponData[itemAbility.Iid];
									// These stats are added exactly as stored on the item. For
									// example, item Str 30 adds 30, where the main weapon would
									// first be multiplied by statusRatio and the quest bonus.
									GameResData.player[i].hp += itemAbility.Hp;
									GameResData.player[i].strength += itemAbility.Str;
									GameResData.player[i].agility += itemAbility.Agi;
									GameResData.player[i].intelligence += itemAbility.Int;
									GameResData.player[i].luck += itemAbility.Luk;
									GameResData.player[i].def += itemAbility.Def;
									GameResData.player[i].mdef += itemAbility.Mdef;
									GameResData.player[i].atkAttribute[0] += weapon.Attr1;
									GameResData.player[i].atkAttribute[1] += weapon.Attr2;
									GameResData.player[i].atkAttribute[2] += weapon.Attr3;
									GameResData.player[i].atkAttribute[3] += weapon.Attr4;
									GameResData.player[i].atkAttribute[4] += weapon.Attr5;
									GameResData.player[i].atkAttribute[5] += weapon.Attr6;
									GameResData.player[i].atkAttribute[6] += weapon.Attr7;
									GameResData.player[i].atkAttribute[7] += weapon.Attr8;
									GameResData.player[i].flyBonus += weapon.AttrFly;
									GameResData.player[i].abilityData[ifor5].isSet = false;
									// isEquip true with isSet false marks a slot that holds
									// equipment but gives the member no command.
									GameResData.player[i].abilityData[ifor5].isEquip = true;
									break;
								case MasterData.SlotItemKind.Equip:// 未装備
									// An Equip-kind item adds no stats and no attributes, and
									// isEquip stays false from when the record was created.
									GameResData.player[i].abilityData[ifor5].isSet = false;
									break;
								case MasterData.SlotItemKind.Ability:// 能力
									// 能力データを参照.
									m_unit_ability ability = MasterData.UnitAbilityData[itemAbility.Iid];

									// A leader-only ability counts only when this member is the
									// leader. On any other member it matches neither branch, so it
									// adds no stats, no command and no protect data.
									if( isLeader && ability.LeaderStatus == true ) {
										// リーダー時のみ使用できるスキルであれば.
										uniqueAbilityList.Add( ability );
									}
									else if( ability.LeaderStatus == false ) {
										// 専用武器の補正値を取得.
										m_unit_specialy m_spec2 = MenuCommon.GetCharaSpecialyData( character.Cid, itemAbility.Kind, ability.Id );

										// 能力記憶石のクエスト補正を適用.
										MenuCommon.UnitQuestBonus _bonus = MenuCommon.GetUnitQuestBonus( -1, itemAbility.Kind, ability.Id, -1 );
										// Flat values are multiplied by the quest bonus and
										// truncated toward zero by the cast. This differs from the
										// main weapon, which uses FloorToInt, so negative values
										// round differently.
										GameResData.player[i].hp += (int)(ability.Hp * _bonus.hp);
										GameResData.player[i].strength += (int)(ability.Str * _bonus.str);
										GameResData.player[i].agility += (int)(ability.Agi * _bonus.agi);
										GameResData.player[i].intelligence += (int)(ability.Int * _bonus.inte);
										GameResData.player[i].luck += (int)(ability.Luk * _bonus.luk);
										GameResData.player[i].def += (int)(ability.Def * _bonus.def);
										GameResData.player[i].mdef += (int)(ability.Mdef * _bonus.mdef);

										//  % 増加スキル.
                                        GameResData.player[i].hp += memoriaData.Hp*(ability.HpRate/100.0f);
                                        // Rate abilities scale the character's raw stat,
                                        // memoriaData.Str and the like, and not the built total.
                                        // For example, Str 200 with StrRate 15 adds 30 however
                                        // much the weapon added.
                                        GameResData.player[i].strength += memoriaData.Str*(ability.StrRate/100.0f);
										GameResData.player[i].agility += memoriaData.Agi * (ability.AgiRate/100.0f);
                                        GameResData.player[i].intelligence += memoriaData.Int*(ability.IntRate/100.0f);
										GameResData.player[i].luck += memoriaData.Luk * (ability.LukRate/100.0f);

										//--- 物理防御・魔法防御増加能力は、リストにいったんストックしておく.
										if( ability.DefRate > 0 ) {
											// Only positive rates are stored. A DefRate of zero or
											// less adds no entry, so defence is never lowered
											// through this list.
											addDef.Add( (ability.DefRate/100.0f) );
										}
										if( ability.MdefRate > 0 ) {
											addMDef.Add( (ability.MdefRate/100.0f) );
										}
										//---

										GameResData.player[i].critical += ability.Critical;
										GameResData.player[i].avoid += ability.Avoid;

										// 付与魂を付けているかどうか.
										SetProtectData( i, ability.Protect );

										// Counts every non-leader ability equipped across the
										// whole party, the guest included.
										QuestResData.equipAbilityNum++;

										// 装備の情報を保持する.
										GameResData.player[i].abilityData[ifor5].isEquip = true;
										// masterId is recorded for every equipped non-leader
										// ability, including abilities whose invocation count
										// turns out to be zero below.
										GameResData.player[i].abilityData[ifor5].masterId = ability.Id;

										// 発動回数 ならば、装備リストに追加.
										int useNum = MenuCommon.CalcInvocCount( ability.Id, itemAbility.Lv );
										// Abilities with no invocations give no command and
										// contribute attributes only. isSet stays false for them.
										if( useNum > 0 ) {
											// With a positive count, the ability's attributes are
											// kept inside the command data. With a count of zero,
											// the else branch below adds them straight to the
											// player's atkAttribute and flyBonus instead.
											GameResData.player[i].abilityData[ifor5].isSet = true;
											GameResData.player[i].abilityData[ifor5].type = (Define.eAbilityType)ability.Kind;

											// エフェクトグループが一緒のものは統合するか検証する.
											Dictionary<int, int> tempAbility;
											// The dedupe key is the item Iid, which the master
											// lookup above uses as the ability id, together with
											// the invocation count.
											bool isContainEgrp = addedAbilityId.ContainsKey( itemAbility.Iid );
											// Two levels are checked because one ability id can
											// own several entries, one per invocation count. For
											// example, the same ability at counts 3 and 5 gives
											// two separate entries in abilityDataList.
											bool isContainPow = false;
											if( isContainEgrp ) {
												isContainPow = addedAbilityId[itemAbility.Iid].ContainsKey( useNum );
											}
											else isContainPow = false;

											// The inner map is created the first time an id is
											// seen and the flag is forced to true, so the test
											// below depends only on isContainPow.
											if( !isContainEgrp ) {
												addedAbilityId.Add( itemAbility.Iid, new Dictionary<int, int>() );
												isContainEgrp = true;
											}

											if( isContainEgrp == true && isContainPow == false ) {
												tempAbility = addedAbilityId[itemAbility.Iid];

												// 発動回数によるデータ生成（マージ処理）.
												GameResData.CommandAbilityData data = new GameResData.CommandAbilityData();
												data.masterId = ability.Id;
												data.id = ability.EffectGrp;
												data.name = ability.Name;
												data.actName = ability.ActName;
												data.type = (Define.eAbilityType)ability.Kind;
												data.attackType = (Define.eAbilityAttackType)ability.AttackType;
												data.effectType = (Define.eAbilityEffectType)ability.EffectKind;
												// Each effect parameter is the master value
												// truncated to int plus the specialty row's
												// adjustment for this character and ability.
												data.effectValue = (int)ability.EffectParam0 + m_spec2.EffectParam0;
												data.effectArea = (int)ability.EffectParam1 + m_spec2.EffectParam1;
												data.effectTurn = (int)ability.EffectParam2 + m_spec2.EffectParam2;
												data.effectValue2 = (int)ability.EffectParam3 + m_spec2.EffectParam3;
												data.effectRate = ability.EffectRate;
												data.sorceryType = (Define.eSorceryType)ability.SorceryType;
												// The count shown on the command is useNum minus the
												// specialty InvocCount, but the dedupe key is the
												// unadjusted useNum. A second member with the same
												// ability and useNum therefore receives the entry
												// built here, including this member's specialty
												// adjustments. For example, useNum 5 and a specialty
												// InvocCount of 1 store invocCount 4 under key 5.
												data.invocCount = useNum - m_spec2.InvocCount;
												data.info = ability.Info;
												GameResData.player[i].abilityData[ifor5].data = data;
                                                data.attr[0] = ability.Attr1;
                                                data.attr[1] = ability.Attr2;
                                                data.attr[2] = ability.Attr3;
                                                data.attr[3] = ability.Attr4;
                                                data.attr[4] = ability.Attr5;
                                                data.attr[5] = ability.Attr6;
                                                data.attr[6] = ability.Attr7;
                                                data.attr[7] = ability.Attr8;

                                                data.attrFly = ability.AttrFly;
                                                data.damageType = ability.DamageType;
												data.atkAddition = ability.AtkAddition;
                                                data.iconType = ability.IconType;
                                                //--- バトル能力追加.
                                                data.counter = ability.Counter;
                                                data.damageLimit = ability.DamageLimit;

                                                GameResData.abilityDataList.Add( data );

                                                // The index stored here is abilityListAdd before its
                                                // increment, which is the position of the entry just
                                                // appended. Any later member with the same Iid and
                                                // useNum reuses this entry instead of building its
                                                // own.
                                                tempAbility.Add( useNum, abilityListAdd );
												
												abilityListAdd++;
											}
											else {
												// 統合処理.

												// すでに登録されている.
												GameResData.player[i].abilityData[ifor5].data = GameResData.abilityDataList[addedAbilityId[itemAbility.Iid][useNum]];
											}
										}
										else {
											// 属性のみ付与する場合.
											GameResData.player[i].atkAttribute[0] += ability.Attr1;
											// Only zero-invocation abilities reach this branch.
											// Their eight attributes and fly value are added to
											// the member permanently rather than carried by a
											// command.
											GameResData.player[i].atkAttribute[1] += ability.Attr2;
											GameResData.player[i].atkAttribute[2] += ability.Attr3;
											GameResData.player[i].atkAttribute[3] += ability.Attr4;
											GameResData.player[i].atkAttribute[4] += ability.Attr5;
											GameResData.player[i].atkAttribute[5] += ability.Attr6;
											GameResData.player[i].atkAttribute[6] += ability.Attr7;
											GameResData.player[i].atkAttribute[7] += ability.Attr8;
											GameResData.player[i].flyBonus += ability.AttrFly;
										}
									}
									break;
							}
						}
					}

					// SetPremiumSkill runs after all four slots and before atk and the percentage
					// defence step. Anything it adds to strength or def is therefore included in
					// both.
					SetPremiumSkill(memoriaData, i);
				
					// 全てステータス計算が終了したら、加算できるスキルのステータスを計算する.

					// 攻撃力は力からの計算.
					GameResData.player[i].atk = GameResData.player[i].strength * GameResData.player[i].strMul;
			
					// 物理防御力増加系のデフォルト値を設定.
					float addDefTotal = 0.0f;
                    // Records def after all flat additions but before percentage abilities. The
                    // leader-only pass further down scales from this same base, so a leader rate
                    // is not applied on top of rates that were already added.
                    charaParamDef[i] = GameResData.player[i].def;
					// Percentage rates are summed against the same base and not compounded. For
					// example, def 100 with 10% and 20% abilities gives 10 + 20 = 30, so def
					// becomes 130 rather than 132.
					foreach( float def in addDef ) {
						addDefTotal += (GameResData.player[i].def * def);
					}

					// Rates are applied only now, after every flat addition to def. For example,
					// flat additions that raise def from 80 to 100 make a 10% rate worth 10, not
					// 8.
					GameResData.player[i].def += addDefTotal;

					// 魔法防御力増加系のデフォルト値を設定.
					float addMDefTotal = 0.0f;
                    // Same role as charaParamDef, for mdef. It is read by the leader-only ability
                    // pass.
                    charaParamMDef[i] = GameResData.player[i].mdef;
					foreach( float mdef in addMDef ) {
						addMDefTotal += (GameResData.player[i].mdef * mdef);
					}

					GameResData.player[i].mdef += addMDefTotal;

					// 現HP保証基準.
					GameResData.player[i].hp = Math.Max( GameResData.player[i].hp, 1.0f );
					GameResData.player[i].strength = Math.Max( GameResData.player[i].strength, 0.0f );
					GameResData.player[i].agility = Math.Max( GameResData.player[i].agility, 0.0f );
					GameResData.player[i].intelligence = Math.Max( GameResData.player[i].intelligence, 0.0f );
					GameResData.player[i].luck = Math.Max( GameResData.player[i].luck, 0.0f );
					GameResData.player[i].def = Math.Max( GameResData.player[i].def, 0.0f );
					GameResData.player[i].mdef = Math.Max( GameResData.player[i].mdef, 0.0f );

					//----------------------
					// 以下、スキル計算
					// 特殊スキルデータの取得.
					bool isSkillMax = false;
					// The party path passes isEndlessReEntry as the last argument, while the guest
					// path below always passes false and asks for the skill only.
					m_unit_job_skill jobSkill = memoriaData.getUnitJobSkill( out isSkillMax,
																				false, // スキルのみ取得したい場合はtrue
																				false, // Lv10を表示しない
																				false, // 加算スキルを取得しない
                                                                                isEndlessReEntry // エンドレス判定
                                                                                );
					// スキル情報を入れる.
					if( jobSkill != null ) {
						GameResData.player[i].skillData.id = (Define.eSkill)jobSkill.SkillKind;
						GameResData.player[i].skillData.listId = jobSkill.Id;
						GameResData.player[i].skillData.lv = jobSkill.SkillLv;
						GameResData.player[i].skillData.name = jobSkill.Name;
						GameResData.player[i].skillData.param0 = jobSkill.Param0;
						GameResData.player[i].skillData.param1 = jobSkill.Param1;
						GameResData.player[i].skillData.param2 = jobSkill.Param2;
						GameResData.player[i].skillData.param3 = jobSkill.Param3;
						GameResData.player[i].skillData.param4 = jobSkill.Param4;
						GameResData.player[i].skillData.param5 = jobSkill.Param5;
						GameResData.player[i].skillData.param6 = jobSkill.Param6;
						GameResData.player[i].skillData.isHide = false;
					}
					else {
						// With no job skill every field is reset, so a slot rebuilt without a
						// skill does not keep the skill from a previous build.
						GameResData.player[i].skillData.id = Define.eSkill.none;
						GameResData.player[i].skillData.listId = 0;
						GameResData.player[i].skillData.lv = 0;
						GameResData.player[i].skillData.name = string.Empty;
						GameResData.player[i].skillData.param0 = 0;
						GameResData.player[i].skillData.param1 = 0;
						GameResData.player[i].skillData.param2 = 0;
						GameResData.player[i].skillData.param3 = 0;
						GameResData.player[i].skillData.param4 = 0;
						GameResData.player[i].skillData.param5 = 0;
						GameResData.player[i].skillData.param6 = 0;
						GameResData.player[i].skillData.isHide = false;
					}
				}
                else
                {
                    // メモリア配置なし.

                    GameResData.player[i] = new GameResData.CharaStatus();
					// A fresh CharaStatus replaces the whole slot and drops every value from an
					// earlier build. premiumData is then initialized explicitly on the new object.
					GameResData.player[i].premiumData.Initialize();
                }
			}
			
			else {
                //----------------------------------------------------
                // ゲストデータを設定する.
                //----------------------------------------------------

                if ( Menu_PartyScript.IsExabattlia ) {
                    // エクスバトリアの場合は、ゲストで行わない.
                    continue;
                }

                // メモリアデータを取得する.
                u_character memoriaData = null;
                // The value stays -1 when a fixed party is used. In that case -1 is what
                // calcWeaponRatioFromSkill receives outside an endless re-entry.
                int GuestCharaMasterySkillID = -1;

                // The guest has only two sources: the fixed party, or
                // Menu_GuestSelectScript.GuestCharacterData. An endless re-entry does not change
                // where the guest is read from.
                if ( Menu_PartyScript.UseFixParty ) {
                    if ( Menu_PartyScript.FixParty[ i ] != null ) {
                        memoriaData = Menu_PartyScript.FixParty[ i ].MemoriaData;
                    }
                }
                else {
                    //----------------------------------------
                    memoriaData = Menu_GuestSelectScript.GuestCharacterData;
                    // Used below to derive the guest weapon ratio when this is not an endless
                    // re-entry.
                    GuestCharaMasterySkillID = Menu_GuestSelectScript.GuestCharacterMasterySkill;
                }

                // The guest build follows the party build with these differences: a leader skill
                // only for a friend, an optional weapon, no specialty data, its own weapon ratio,
                // items matched by EquipSlot, leader-only abilities collected unconditionally, and
                // a separate job skill lookup.
                if ( memoriaData != null ) {
                    // 現在のジョブを取得して保持.
                    m_unit_character character = memoriaData.getUnitData();

                    //--------------------------------------------
                    // キャラを配置する.
                    //--------------------------------------------
                    GameResData.player[ i ].enable = true;
                    GameResData.player[ i ].id = memoriaData.Id;
                    GameResData.player[ i ].masterId = memoriaData.getMasterID();
                    GameResData.player[ i ].cid = memoriaData.Cid;
                    GameResData.player[ i ].name = memoriaData.getName();
                    GameResData.player[ i ].jobId = memoriaData.getGid();
                    GameResData.player[ i ].lv = memoriaData.Lv;
                    Utility.Log( "Guest Job GID=" + GameResData.player[ i ].jobId );
                    GameResData.player[ i ].hp = memoriaData.getStatus( u_character.Status.HP, u_character.GetArea.ALL );
                    GameResData.player[ i ].strength = memoriaData.getStatus( u_character.Status.STR, u_character.GetArea.ALL );
                    GameResData.player[ i ].agility = memoriaData.getStatus( u_character.Status.AGI, u_character.GetArea.ALL );
                    GameResData.player[ i ].intelligence = memoriaData.getStatus( u_character.Status.INT, u_character.GetArea.ALL );
                    GameResData.player[ i ].luck = memoriaData.getStatus( u_character.Status.LUK, u_character.GetArea.ALL );
                    GameResData.player[ i ].def = memoriaData.getStatus( u_character.Status.DEF, u_character.GetArea.ALL );
                    GameResData.player[ i ].mdef = memoriaData.getStatus( u_character.Status.MDEF, u_character.GetArea.ALL );
                    GameResData.player[ i ].baseStr = memoriaData.Str + memoriaData.getStatus( u_character.Status.STR, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION );
                    GameResData.player[ i ].baseInt = memoriaData.Int + memoriaData.getStatus( u_character.Status.INT, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION );
                    GameResData.player[ i ].critical = 0;
                    GameResData.player[ i ].avoid = 0;
                    GameResData.player[ i ].ofNum = memoriaData.OverFusionNum;
                    m_unit_character _character = MasterData.UnitCharacterData[ memoriaData.getMasterID() ];
                    float strMul = _character.StrMul;
                    float intMul = _character.IntMul;
                    GameResData.player[ i ].strMul = strMul;
                    GameResData.player[ i ].intMul = intMul;
                    GameResData.player[ i ].intAttackMul = _character.IntAttackMul;
                    GameResData.player[ i ].intRecoveryMul = _character.IntRecoveryMul;
                    GameResData.player[ i ].intSummonMul = _character.IntSummonMul;

                    // grade回復
                    GameResData.player[ i ].gradeRec = (int)character.GradeRecovery;

                    // 状態異常優先順位.
                    GameResData.player[ i ].stateGrapType = _character.StateType;

                    // リーダースキルを保持（フレンドの場合のみ）.
                    m_unit_leader_skill m_leadr = memoriaData.getUnitLeaderSkill();
                    // A guest's leader skill is kept only when the guest is a friend. Otherwise it
                    // is zeroed.
                    if ( m_leadr != null && Menu_GuestSelectScript.IsGuestFriend ) {
                        GameResData.player[ i ].leaderSkillData.id = m_leadr.Id;
                        GameResData.player[ i ].leaderSkillData.lv = m_leadr.SkillLv;
                    }
                    else {
                        GameResData.player[ i ].leaderSkillData.id = 0;
                        GameResData.player[ i ].leaderSkillData.lv = 0;
                    }
                    //--------------------------------------------
                    // 武器を配置する.
                    //--------------------------------------------
                    // 武器を取得.
                    m_unit_weapon weapon = null;
                    // Both stay null when no guest item has EquipSlot 0, and the whole weapon
                    // block below is then skipped.
                    u_item itemWeapon = null;

                    if ( Menu_PartyScript.UseFixParty ) {
                        // 固定パーティを使用している場合.
                        itemWeapon = Menu_PartyScript.FixParty[ i ].getSlotItem( 0 );
                        // The fixed party reads the weapon master record through getEquipData,
                        // while the selected guest looks it up in UnitWeaponData by the item Iid.
                        weapon = (m_unit_weapon)itemWeapon.getEquipData();
                    }
                    else {
                        // 武器を取得.
                        foreach ( u_item item in Menu_GuestSelectScript.GuestItem ) {
                            // The first guest item with EquipSlot 0 is used as the weapon. Any
                            // later item in that slot is ignored.
                            if ( item.EquipSlot == 0 ) {
                                weapon = MasterData.UnitWeaponData[ item.Iid ];
                                itemWeapon = item;
                                break;
                            }
                        }
                    }

                    // The guest may have no weapon. In that case the weapon stats, AttributeInit
                    // and follow-up setup are skipped, but the ability slots are still processed.
                    if ( weapon != null && itemWeapon != null ) {
                        // 武器補正.
                        // レベルスキル武器補正.
                        float statusRatio = 1.0f;

                        //鍛冶屋依存
                        if ( Menu_PartyScript.IsEndless && isEndlessReEntry ) {
                            // 再入場エンドレスの場合.
                            statusRatio = memoriaData.getWeaponStatusRatio( weapon.Kind );
                        }
                        else {
                            // The ratio comes from the guest's mastery skill id instead of the
                            // character's own weapon skill.
                            statusRatio = u_character.calcWeaponRatioFromSkill( GuestCharaMasterySkillID );
                        }

                        GameResData.CharaEquipData equipMainWeapon = new GameResData.CharaEquipData();
                        equipMainWeapon.id = weapon.Id;
                        equipMainWeapon.grpId = weapon.Gid;
                        equipMainWeapon.kind = weapon.Kind;
                        equipMainWeapon.type = 0;
                        // Unlike the party path, no specialty amounts are added to the guest
                        // weapon's stats or attributes. The record holds only the ratio-scaled
                        // item stats and the weapon plus item attributes.
                        equipMainWeapon.hp = (int)Mathf.FloorToInt( (float)itemWeapon.Hp * statusRatio );
                        equipMainWeapon.strength = (int)Mathf.FloorToInt( (float)itemWeapon.Str * statusRatio );
                        equipMainWeapon.intelligence = (int)Mathf.FloorToInt( (float)itemWeapon.Int * statusRatio );
                        equipMainWeapon.agility = (int)Mathf.FloorToInt( (float)itemWeapon.Agi * statusRatio );
                        equipMainWeapon.luck = (int)Mathf.FloorToInt( (float)itemWeapon.Luk * statusRatio );
                        equipMainWeapon.attributeType = weapon.AttributeType;
                        equipMainWeapon.attributeParam = weapon.AttributeParam;
                        equipMainWeapon.attr[ 0 ] = weapon.Attr1 + itemWeapon.Attr1;
                        equipMainWeapon.attr[ 1 ] = weapon.Attr2 + itemWeapon.Attr2;
                        equipMainWeapon.attr[ 2 ] = weapon.Attr3 + itemWeapon.Attr3;
                        equipMainWeapon.attr[ 3 ] = weapon.Attr4 + itemWeapon.Attr4;
                        equipMainWeapon.attr[ 4 ] = weapon.Attr5 + itemWeapon.Attr5;
                        equipMainWeapon.attr[ 5 ] = weapon.Attr6 + itemWeapon.Attr6;
                        equipMainWeapon.attr[ 6 ] = weapon.Attr7 + itemWeapon.Attr7;
                        equipMainWeapon.attr[ 7 ] = weapon.Attr8 + itemWeapon.Attr8;
                        equipMainWeapon.attrFly = weapon.AttrFly;

                        GameResData.player[ i ].equipMainWeapon = equipMainWeapon;
                        //属性決定kind
                        GameResData.player[ i ].equipMainWeapon.kind = weapon.Id / 1000;
                        Utility.Log( "weapon hp:" + equipMainWeapon.hp + " str:" + equipMainWeapon.strength + " int:" + equipMainWeapon.intelligence + " agi:" + equipMainWeapon.agility + " luk:" + equipMainWeapon.luck );

                        // 武器に補正適用.
                        MenuCommon.UnitQuestBonus bonus = MenuCommon.GetUnitQuestBonus( -1, itemWeapon.Kind, equipMainWeapon.id, -1 );
                        GameResData.player[ i ].hp += Mathf.FloorToInt( equipMainWeapon.hp * bonus.hp );
                        GameResData.player[ i ].strength += Mathf.FloorToInt( equipMainWeapon.strength * bonus.str );
                        GameResData.player[ i ].agility += Mathf.FloorToInt( equipMainWeapon.agility * bonus.agi );
                        GameResData.player[ i ].intelligence += Mathf.FloorToInt( equipMainWeapon.intelligence * bonus.inte );
                        GameResData.player[ i ].luck += Mathf.FloorToInt( equipMainWeapon.luck * bonus.luk );
                        // Guest def and mdef from the weapon use the same formula as for party
                        // members: item value times quest bonus times the ratio chosen above, then
                        // floored.
                        GameResData.player[ i ].def += Mathf.FloorToInt( itemWeapon.Def * bonus.def * statusRatio );
                        GameResData.player[ i ].mdef += Mathf.FloorToInt( itemWeapon.Mdef * bonus.mdef * statusRatio );

                        GameResData.player[ i ].AttributeInit();
                        GameResData.player[ i ].atkAttribute[ 0 ] += weapon.Attr1 + itemWeapon.Attr1;
                        GameResData.player[ i ].atkAttribute[ 1 ] += weapon.Attr2 + itemWeapon.Attr2;
                        GameResData.player[ i ].atkAttribute[ 2 ] += weapon.Attr3 + itemWeapon.Attr3;
                        GameResData.player[ i ].atkAttribute[ 3 ] += weapon.Attr4 + itemWeapon.Attr4;
                        GameResData.player[ i ].atkAttribute[ 4 ] += weapon.Attr5 + itemWeapon.Attr5;
                        GameResData.player[ i ].atkAttribute[ 5 ] += weapon.Attr6 + itemWeapon.Attr6;
                        GameResData.player[ i ].atkAttribute[ 6 ] += weapon.Attr7 + itemWeapon.Attr7;
                        GameResData.player[ i ].atkAttribute[ 7 ] += weapon.Attr8 + itemWeapon.Attr8;
                        GameResData.player[ i ].flyBonus += weapon.AttrFly;
                        GameResData.player[ i ].damageType = (Define.eDamageType)weapon.DamageType;
                        GameResData.player[ i ].attackAddition = new List<int>();

                        GameResData.player[ i ].critical += Mathf.FloorToInt( weapon.Critical * statusRatio );
                        GameResData.player[ i ].avoid += Mathf.FloorToInt( weapon.Avoid * statusRatio );

                        // 攻撃追撃テーブルIDのセット.
                        if ( weapon.AtkAddition > -1 ) {
                            int idAdd = weapon.AtkAddition;

                            if ( (object)MasterData.UnitAttackAdditionData != null && MasterData.UnitAttackAdditionData.ContainsKey( idAdd ) ) {
                                GameResData.player[ i ].attackAddition.Add( idAdd );
                            }
                        }

                        // 神秘付与能力の設定.
                        GameResData.player[ i ].equipMainWeapon.mysticAddition.Clear();
                        foreach ( int attachAbility in itemWeapon.LearningAdditional ) {
                            if ( MasterData.MysticAdditionalData.ContainsKey( attachAbility ) ) {
                                m_mystic_additional mysticData = MasterData.MysticAdditionalData[ attachAbility ];

                                // ステータスUP, 属性付与は除く.
                                if ( mysticData.Type != m_mystic_additional.AdditionalType.StatusUp &&
                                    mysticData.Type != m_mystic_additional.AdditionalType.ElementAttach ) {

                                    bool isSet = false;

                                    int addingSize = GameResData.player[ i ].equipMainWeapon.mysticAddition.Count;
                                    for ( int k = 0; k < addingSize; k++ ) {
                                        if ( GameResData.player[ i ].equipMainWeapon.mysticAddition[ k ].type == mysticData.Type &&
                                            GameResData.player[ i ].equipMainWeapon.mysticAddition[ k ].lv < mysticData.Lv ) {
                                            GameResData.MysticAdditionData _data = new GameResData.MysticAdditionData();
                                            _data.type = mysticData.Type;
                                            _data.rate = mysticData.Rate;
                                            _data.turn = mysticData.Turn;
                                            _data.param = mysticData.Param;
                                            _data.limit = mysticData.Limit;
                                            _data.lv = mysticData.Lv;
                                            GameResData.player[ i ].equipMainWeapon.mysticAddition[ k ] = _data;

                                            isSet = true;
                                            break;
                                        }
                                    }

                                    if ( !isSet ) {
                                        GameResData.MysticAdditionData _data = new GameResData.MysticAdditionData();
                                        _data.type = mysticData.Type;
                                        _data.rate = mysticData.Rate;
                                        _data.turn = mysticData.Turn;
                                        _data.param = mysticData.Param;
                                        _data.limit = mysticData.Limit;
                                        _data.lv = mysticData.Lv;
                                        GameResData.player[ i ].equipMainWeapon.mysticAddition.Add( _data );
                                    }
                                }
                            }
                        }

                        //--- 追加効果ここまで.

                        // 属性追加効果の設定.
                        if ( itemWeapon.ElementAttachLv1 > 0 ) {
                            GameResData.player[ i ].equipMainWeapon.magicComboElementId = itemWeapon.ElementAttachLv1 - 1;
                        }

                        // リミットブレイクのセット.
                        if ( weapon.LimitBreak != null ) {
                            GameResData.player[ i ].physicalLimit = weapon.LimitBreak.Physic;
                            GameResData.player[ i ].magicLimit = weapon.LimitBreak.Magic;
                            if ( weapon.LimitBreak.Mystic > 0 ) {
                                GameResData.player[ i ].equipMainWeapon.mysticAddition.Add(
                                    new GameResData.MysticAdditionData() {
                                        type = m_mystic_additional.AdditionalType.LimitBreak,
                                        rate = 0,
                                        turn = 0,
                                        param = weapon.LimitBreak.Mystic,
                                        limit = 0,
                                        lv = 0,
                                    } );
                            }
                        }

                    }

                    //--------------------------------------------
                    // 武器の能力を配置する.
                    //--------------------------------------------

                    // 能力武器の能力の装備系効果を足す.
                    // 防御力倍率系の装備のリストを作成する.
                    List<float> addDef = new List<float>();
                    // Rate lists for the guest. The four slots below fill them, and they are
                    // applied after SetPremiumSkill in the same way as for party members.
                    List<float> addMDef = new List<float>();
                    for ( int ifor5 = 0; ifor5 < 4; ifor5++ ) {
                        GameResData.player[ i ].abilityData[ ifor5 ] = new GameResData.CharaAbilityData();
                        GameResData.player[ i ].abilityData[ ifor5 ].isEquip = false;
                        //--------------------------------------------
                        // 装備能力情報を取得.
                        u_item itemAbility = null;
                        if ( Menu_PartyScript.UseFixParty ) {
                            // 固定パーティを使用している場合.
                            itemAbility = Menu_PartyScript.FixParty[ i ].getSlotItem( ifor5 + 1 );
                        }
                        else {
                            foreach ( u_item item in Menu_GuestSelectScript.GuestItem ) {
                                // Guest ability slots are matched by EquipSlot 1 to 4, and the
                                // first match wins.
                                if ( item.EquipSlot == ifor5 + 1 ) {
                                    itemAbility = item;
                                    break;
                                }
                            }
                        }

                        

                        if ( itemAbility != null ) {
                            switch ( (MasterData.SlotItemKind)itemAbility.Kind ) {
                                // As in the party path, a weapon in an ability slot replaces the
                                // local weapon variable. The main weapon is not read again after
                                // this point.
                                case MasterData.SlotItemKind.Weapon: // 未装備
                                                                     // 武器データを参照.
                                    weapon = MasterData.UnitWeaponData[ itemAbility.Iid ];
                                    GameResData.player[ i ].hp += itemAbility.Hp;
                                    GameResData.player[ i ].strength += itemAbility.Str;
                                    GameResData.player[ i ].agility += itemAbility.Agi;
                                    GameResData.player[ i ].intelligence += itemAbility.Int;
                                    GameResData.player[ i ].luck += itemAbility.Luk;
                                    GameResData.player[ i ].def += itemAbility.Def;
                                    GameResData.player[ i ].mdef += itemAbility.Mdef;
                                    GameResData.player[ i ].atkAttribute[ 0 ] += weapon.Attr1;
                                    GameResData.player[ i ].atkAttribute[ 1 ] += weapon.Attr2;
                                    GameResData.player[ i ].atkAttribute[ 2 ] += weapon.Attr3;
                                    GameResData.player[ i ].atkAttribute[ 3 ] += weapon.Attr4;
                                    GameResData.player[ i ].atkAttribute[ 4 ] += weapon.Attr5;
                                    GameResData.player[ i ].atkAttribute[ 5 ] += weapon.Attr6;
                                    GameResData.player[ i ].atkAttribute[ 6 ] += weapon.Attr7;
                                    GameResData.player[ i ].atkAttribute[ 7 ] += weapon.Attr8;
                                    GameResData.player[ i ].flyBonus += weapon.AttrFly;
                                    GameResData.player[ i ].abilityData[ ifor5 ].isSet = false;
                                    GameResData.player[ i ].abilityData[ ifor5 ].isEquip = true;
                                    break;
                                case MasterData.SlotItemKind.Equip:// 未装備
                                    GameResData.player[ i ].abilityData[ ifor5 ].isSet = false;
                                    break;
                                case MasterData.SlotItemKind.Ability:// 能力
                                                                     // 能力データを参照.
                                    m_unit_ability ability = MasterData.UnitAbilityData[ itemAbility.Iid ];

                                    // Unlike the party slots, the guest's leader-only abilities
                                    // are collected with no leader check, so they always apply to
                                    // the whole party.
                                    if ( ability.LeaderStatus == true ) {
                                        // リーダー時のみ使用できるスキルであれば.
                                        uniqueAbilityList.Add( ability );
                                    }
                                    else {

                                        // The guest bonus is looked up by ability.Kind, whereas
                                        // party slots use the item Kind.
                                        MenuCommon.UnitQuestBonus _bonus = MenuCommon.GetUnitQuestBonus( -1, ability.Kind, ability.Id, -1 );

                                        // Here isEquip and masterId are set before the stat
                                        // additions, the reverse of the party order. The resulting
                                        // values are the same.
                                        GameResData.player[ i ].abilityData[ ifor5 ].isEquip = true;
                                        GameResData.player[ i ].abilityData[ ifor5 ].masterId = ability.Id;
                                        GameResData.player[ i ].hp += (int)(ability.Hp * _bonus.hp);
                                        GameResData.player[ i ].strength += (int)(ability.Str * _bonus.str);
                                        GameResData.player[ i ].agility += (int)(ability.Agi * _bonus.agi);
                                        GameResData.player[ i ].intelligence += (int)(ability.Int * _bonus.inte);
                                        GameResData.player[ i ].luck += (int)(ability.Luk * _bonus.luk);
                                        GameResData.player[ i ].def += (int)(ability.Def * _bonus.def);
                                        GameResData.player[ i ].mdef += (int)(ability.Mdef * _bonus.mdef);

                                        //  % 増加スキル.
                                        GameResData.player[ i ].hp += memoriaData.Hp * (ability.HpRate / 100.0f);
                                        GameResData.player[ i ].strength += memoriaData.Str * (ability.StrRate / 100.0f);
                                        GameResData.player[ i ].agility += memoriaData.Agi * (ability.AgiRate / 100.0f);
                                        GameResData.player[ i ].intelligence += memoriaData.Int * (ability.IntRate / 100.0f);
                                        GameResData.player[ i ].luck += memoriaData.Luk * (ability.LukRate / 100.0f);

                                        //--- 物理防御・魔法防御増加能力は、リストにいったんストックしておく.
                                        if ( ability.DefRate > 0 ) {
                                            addDef.Add( ( ability.DefRate / 100.0f ) );
                                        }
                                        if ( ability.MdefRate > 0 ) {
                                            addMDef.Add( ( ability.MdefRate / 100.0f ) );
                                        }
                                        //---

                                        GameResData.player[ i ].critical += ability.Critical;
                                        GameResData.player[ i ].avoid += ability.Avoid;

                                        // 付与魂を付けているかどうか.
                                        SetProtectData( i, ability.Protect );

                                        QuestResData.equipAbilityNum++;

                                        //--------------------------------------------

                                        // 発動回数 ならば、装備リストに追加.
                                        int useNum = MenuCommon.CalcInvocCount( ability.Id, itemAbility.Lv );
                                        // Same split as for party members: a positive count yields
                                        // command data, and a count of zero adds the attributes
                                        // straight to the player.
                                        if ( useNum > 0 ) {
                                            GameResData.player[ i ].abilityData[ ifor5 ].isSet = true;
                                            GameResData.player[ i ].abilityData[ ifor5 ].type = (Define.eAbilityType)ability.Kind;

                                            // エフェクトグループが一緒のものは統合するか検証する.
                                            Dictionary<int, int> tempAbility;
                                            // The guest shares addedAbilityId and abilityDataList
                                            // with the party. A guest ability with the same Iid
                                            // and count as a party member's reuses the party
                                            // entry, including that member's specialty-adjusted
                                            // values.
                                            bool isContainEgrp = addedAbilityId.ContainsKey( itemAbility.Iid );
                                            bool isContainPow = false;
                                            if ( isContainEgrp ) {
                                                isContainPow = addedAbilityId[ itemAbility.Iid ].ContainsKey( useNum );
                                            }
                                            else isContainPow = false;

                                            if ( !isContainEgrp ) {
                                                addedAbilityId.Add( itemAbility.Iid, new Dictionary<int, int>() );
                                                isContainEgrp = true;
                                            }

                                            if ( isContainEgrp == true && isContainPow == false ) {
                                                tempAbility = addedAbilityId[ itemAbility.Iid ];

                                                // 発動回数によるデータ生成（マージ処理）.
                                                GameResData.CommandAbilityData data = new GameResData.CommandAbilityData();
                                                data.masterId = ability.Id;
                                                data.id = ability.EffectGrp;
                                                data.name = ability.Name;
                                                data.actName = ability.ActName;
                                                data.type = (Define.eAbilityType)ability.Kind;
                                                data.attackType = (Define.eAbilityAttackType)ability.AttackType;
                                                data.effectType = (Define.eAbilityEffectType)ability.EffectKind;
                                                data.effectValue = (int)ability.EffectParam0;
                                                data.effectArea = (int)ability.EffectParam1;
                                                data.effectTurn = (int)ability.EffectParam2;
                                                data.effectValue2 = (int)ability.EffectParam3;
                                                data.sorceryType = (Define.eSorceryType)ability.SorceryType;
                                                data.effectRate = ability.EffectRate;
                                                // The guest uses no specialty data, so the
                                                // invocation count and effect parameters come
                                                // straight from the master row.
                                                data.invocCount = useNum;
                                                data.info = ability.Info;
                                                GameResData.player[ i ].abilityData[ ifor5 ].data = data;
                                                data.attr[ 0 ] = ability.Attr1;
                                                data.attr[ 1 ] = ability.Attr2;
                                                data.attr[ 2 ] = ability.Attr3;
                                                data.attr[ 3 ] = ability.Attr4;
                                                data.attr[ 4 ] = ability.Attr5;
                                                data.attr[ 5 ] = ability.Attr6;
                                                data.attr[ 6 ] = ability.Attr7;
                                                data.attr[ 7 ] = ability.Attr8;
                                                data.attrFly = ability.AttrFly;
                                                data.damageType = ability.DamageType;
                                                data.atkAddition = ability.AtkAddition;
                                                data.iconType = ability.IconType;
                                                //--- バトル能力追加.
                                                data.counter = ability.Counter;
                                                data.damageLimit = ability.DamageLimit;

                                                GameResData.abilityDataList.Add( data );

                                                tempAbility.Add( useNum, abilityListAdd );

                                                abilityListAdd++;
                                            }
                                            else {
                                                // 統合処理.

                                                // すでに登録されている.
                                                GameResData.player[ i ].abilityData[ ifor5 ].data = GameResData.abilityDataList[ addedAbilityId[ itemAbility.Iid ][ useNum ] ];
                                            }
                                        }
                                        else {
                                            // 属性のみ付与する場合.
                                            GameResData.player[ i ].atkAttribute[ 0 ] += ability.Attr1;
                                            GameResData.player[ i ].atkAttribute[ 1 ] += ability.Attr2;
                                            GameResData.player[ i ].atkAttribute[ 2 ] += ability.Attr3;
                                            GameResData.player[ i ].atkAttribute[ 3 ] += ability.Attr4;
                                            GameResData.player[ i ].atkAttribute[ 4 ] += ability.Attr5;
                                            GameResData.player[ i ].atkAttribute[ 5 ] += ability.Attr6;
                                            GameResData.player[ i ].atkAttribute[ 6 ] += ability.Attr7;
                                            GameResData.player[ i ].atkAttribute[ 7 ] += ability.Attr8;
                                            GameResData.player[ i ].flyBonus += ability.AttrFly;
                                        }
                                    }
                                    break;
                            }
                        }
                    }

                    SetPremiumSkill(
                        memoriaData, i );

                    // 全てステータス計算が終了したら、加算できるスキルのステータスを計算する.

                    // 攻撃力は力からの計算.
                    GameResData.player[ i ].atk = GameResData.player[ i ].strength * GameResData.player[ i ].strMul;

                    // 物理防御力増加系のデフォルト値を設定.
                    float addDefTotal = 0.0f;
                    charaParamDef[i] = GameResData.player[i].def;
                    foreach ( float def in addDef ) {
                        addDefTotal += ( GameResData.player[ i ].def * def );
                    }
                    GameResData.player[ i ].def += addDefTotal;

                    // 魔法防御力増加系のデフォルト値を設定.
                    float addMDefTotal = 0.0f;
                    charaParamMDef[i] = GameResData.player[i].mdef;
                    foreach ( float mdef in addMDef ) {
                        addMDefTotal += ( GameResData.player[ i ].mdef * mdef );
                    }
                    GameResData.player[ i ].mdef += addMDefTotal;

                    // 現HP保証基準.
                    GameResData.player[ i ].hp = Math.Max( GameResData.player[ i ].hp, 1.0f );
                    GameResData.player[ i ].strength = Math.Max( GameResData.player[ i ].strength, 0.0f );
                    GameResData.player[ i ].agility = Math.Max( GameResData.player[ i ].agility, 0.0f );
                    GameResData.player[ i ].intelligence = Math.Max( GameResData.player[ i ].intelligence, 0.0f );
                    GameResData.player[ i ].luck = Math.Max( GameResData.player[ i ].luck, 0.0f );
                    GameResData.player[ i ].def = Math.Max( GameResData.player[ i ].def, 0.0f );
                    GameResData.player[ i ].mdef = Math.Max( GameResData.player[ i ].mdef, 0.0f );

                    //----------------------
                    // 以下、スキル計算
                    // 特殊スキルデータの取得.
                    bool isSkillMax = false;
                    m_unit_job_skill jobSkill = null;

                    // The fixed party reads the skill from the character's SkillID first, then
                    // falls back to the unit data's SkillID. If neither exists the member has no
                    // skill.
                    if ( Menu_PartyScript.UseFixParty ) {
                        // クエストパーティの特殊スキル設定方法.
                        // 固定パーティスキル取得.

                        // ゲスト基準のためゲストから獲得する.
                        if ( MasterData.UnitJobSkillData.ContainsKey( memoriaData.SkillID ) ) {
                            // ゲスト.
                            jobSkill = MasterData.UnitJobSkillData[ memoriaData.SkillID ];
                        }
                        // ダメだった場合.
                        else if ( MasterData.UnitJobSkillData.ContainsKey( memoriaData.getUnitData().SkillID ) ) {
                            // メモリア.
                            jobSkill = MasterData.UnitJobSkillData[ memoriaData.getUnitData().SkillID ];
                        }
                    }
                    else {
                        // 通常はゲストから獲得.
                        jobSkill = memoriaData.getUnitJobSkill( out isSkillMax, true, false, false, false );
                    }

                    // スキル情報を入れる.
                    if ( jobSkill != null ) {
                        GameResData.player[ i ].skillData.id = (Define.eSkill)jobSkill.SkillKind;
                        GameResData.player[ i ].skillData.listId = jobSkill.Id;
                        GameResData.player[ i ].skillData.name = jobSkill.Name;
                        GameResData.player[ i ].skillData.lv = jobSkill.SkillLv;
                        GameResData.player[ i ].skillData.param0 = jobSkill.Param0;
                        GameResData.player[ i ].skillData.param1 = jobSkill.Param1;
                        GameResData.player[ i ].skillData.param2 = jobSkill.Param2;
                        GameResData.player[ i ].skillData.param3 = jobSkill.Param3;
                        GameResData.player[ i ].skillData.param4 = jobSkill.Param4;
                        GameResData.player[ i ].skillData.param5 = jobSkill.Param5;
                        GameResData.player[ i ].skillData.param6 = jobSkill.Param6;
                        GameResData.player[ i ].skillData.isHide = false;
                    }
                    else {
                        GameResData.player[ i ].skillData.id = Define.eSkill.none;
                        GameResData.player[ i ].skillData.listId = 0;
                        GameResData.player[ i ].skillData.name = string.Empty;
                        GameResData.player[ i ].skillData.lv = 0;
                        GameResData.player[ i ].skillData.param0 = 0;
                        GameResData.player[ i ].skillData.param1 = 0;
                        GameResData.player[ i ].skillData.param2 = 0;
                        GameResData.player[ i ].skillData.param3 = 0;
                        GameResData.player[ i ].skillData.param4 = 0;
                        GameResData.player[ i ].skillData.param5 = 0;
                        GameResData.player[ i ].skillData.param6 = 0;
                        GameResData.player[ i ].skillData.isHide = false;
                    }
                }
                else {
                    // メモリア配置なし.
                    GameResData.player[ i ] = new GameResData.CharaStatus();
					GameResData.player[i].premiumData.Initialize();
                }
			}
		}

		// ユニーク能力.
		foreach( m_unit_ability ability in uniqueAbilityList ) {
			// ユニーク能力をパーティ全員に付与する.
			for( int i = 0; i < 5; i++ ) {
				// メモリアデータを取得する.
				u_character memoriaData = null;
				// Slots 0 to 3 are looked up with the same source selection as the main loop. Slot
				// 4 uses the fixed party or the selected guest, so the ability lands only on
				// members that were actually built.
				if( i != 4 ) {
 					// Slots 0 to 3 must be looked up exactly as in the main loop. If the sources
 					// differed, a leader ability would add stats to a slot that was built from a
 					// different character.
 					if( Menu_PartyScript.UseFixParty ) {
						if( Menu_PartyScript.FixParty[i] != null ) {
							memoriaData = Menu_PartyScript.FixParty[i].MemoriaData;
						}
					}
                    else if (Menu_PartyScript.IsEndless && isEndlessReEntry)
                    {
                        // エンドレスの場合.
                        if (MenuCommon.UserUnit_Endless.PossData.ContainsKey(questParty.chara[i]))
                        {
                            memoriaData = MenuCommon.UserUnit_Endless.PossData[questParty.chara[i]];
                        }
                    }
					else {
						if( MenuCommon.UserUnit.PossData.ContainsKey( questParty.chara[i] ) ) {
							memoriaData = MenuCommon.UserUnit.PossData[questParty.chara[i]];
						}
					}
				}
				else if( Menu_PartyScript.UseFixParty ) {
					// ゲスト枠（固定パーティ）.
					if( Menu_PartyScript.FixParty[i] != null ) {
						memoriaData = Menu_PartyScript.FixParty[i].MemoriaData;
					}
				}
				else {
					// ゲスト枠.
					memoriaData = Menu_GuestSelectScript.GuestCharacterData;
				}

				// Each collected leader-only ability is applied in full to every built member.
				// Duplicates in uniqueAbilityList therefore stack. For example, the same ability
				// equipped by the leader and by the guest is added twice.
				if( memoriaData != null ) {
					// The bonus is keyed by ability.Kind, as in the guest path, not by an item
					// kind.
					MenuCommon.UnitQuestBonus _bonus = MenuCommon.GetUnitQuestBonus( -1, ability.Kind, ability.Id, -1 );
					GameResData.player[i].hp += (int)(ability.Hp * _bonus.hp);
					GameResData.player[i].strength += (int)(ability.Str * _bonus.str);
					GameResData.player[i].agility += (int)(ability.Agi * _bonus.agi);
					GameResData.player[i].intelligence += (int)(ability.Int * _bonus.inte);
					GameResData.player[i].luck += (int)(ability.Luk * _bonus.luk);
					GameResData.player[i].def += (int)(ability.Def * _bonus.def);
					GameResData.player[i].mdef += (int)(ability.Mdef * _bonus.mdef);

					//  % 増加スキル.
					GameResData.player[i].hp += memoriaData.Hp * (ability.HpRate/100.0f);
					GameResData.player[i].strength += memoriaData.Str * (ability.StrRate/100.0f);
					GameResData.player[i].agility += memoriaData.Agi * (ability.AgiRate/100.0f);
					GameResData.player[i].intelligence += memoriaData.Int * (ability.IntRate/100.0f);
					GameResData.player[i].luck += memoriaData.Luk * (ability.LukRate/100.0f);

					// 事前計算用に、どのくらいの差分が入っていたかを整理します.
					if( ability.DefRate > 0 ) {
						float resDef = (ability.DefRate / 100.0f);
						// Scales the stored pre-rate def instead of the current def, so leader
						// rates stack additively with slot rates. For example, base 100, current
						// 130, and a leader DefRate of 10 adds 10, giving 140.
						float diffDef = charaParamDef[i] * resDef;
						GameResData.player[i].def += diffDef ;
					}
					if( ability.MdefRate > 0 ) {
						float resMdef = (ability.MdefRate / 100.0f);
						// Same base rule as def. The mdef recorded before slot percentage
						// abilities is the value multiplied.
						float diffcharaParamMDef = charaParamMDef[i] * resMdef;
						GameResData.player[i].mdef += diffcharaParamMDef;
					}
					//---

					GameResData.player[i].critical += ability.Critical;
					GameResData.player[i].avoid += ability.Avoid;

					// 現HP保証基準.
					GameResData.player[i].hp = Math.Max( GameResData.player[i].hp, 1.0f );
					// The clamps are repeated because negative values in this pass can push stats
					// below the bounds again after the main loop's clamp.
					GameResData.player[i].strength = Math.Max( GameResData.player[i].strength, 0.0f );
					GameResData.player[i].agility = Math.Max( GameResData.player[i].agility, 0.0f );
					GameResData.player[i].intelligence = Math.Max( GameResData.player[i].intelligence, 0.0f );
					GameResData.player[i].luck = Math.Max( GameResData.player[i].luck, 0.0f );
					GameResData.player[i].def = Math.Max( GameResData.player[i].def, 0.0f );
					GameResData.player[i].mdef = Math.Max( GameResData.player[i].mdef, 0.0f );

					// Strength may have changed in this pass, so atk is rebuilt from it. Dropping
					// this line would leave atk at its pre-leader value.
					GameResData.player[i].atk = GameResData.player[i].strength * GameResData.player[i].strMul;
				}
			}		
		}


        // Support slots are rebuilt on every call. Each slot ends either enabled with a
        // character's Cid and level, or disabled.
        if ( MenuCommon.isSupportMemoriaEnabled ) {
            // サポートメモリア.
            for ( int i = 0; i < 5; i++ ) {
                // Support slots are filled from the party's support ids, independently of whether
                // the matching main slot is occupied.
                string supportId = questParty.getPartySlotSupportID( i );

                // 有効な値を持っている場合.
                if ( !string.IsNullOrEmpty( supportId ) ) {
                    // メモリアデータを取得する.
                    u_character memoriaData = null;

                    // Support characters come from the endless unit table only on an endless
                    // re-entry, matching the main party's source. A fixed party has no separate
                    // support source here.
                    if ( Menu_PartyScript.IsEndless && isEndlessReEntry ) {
                        if ( MenuCommon.UserUnit_Endless.PossData.ContainsKey( supportId ) ) {
                            memoriaData = MenuCommon.UserUnit_Endless.PossData[ supportId ];
                        }
                    }
                    else {
                        if ( MenuCommon.UserUnit.PossData.ContainsKey( supportId ) ) {
                            memoriaData = MenuCommon.UserUnit.PossData[ supportId ];
                        }
                    }

                    if ( memoriaData != null ) {
                        // Only Cid and level are copied for a support slot. No stats are derived
                        // for it in this method.
                        GameResData.support[ i ].enable = true;
                        GameResData.support[ i ].cid = memoriaData.Cid;
                        GameResData.support[ i ].lv = memoriaData.Lv;
                        // Skips the disable line below. Any slot without a valid id or character
                        // ends up disabled.
                        continue;
                    }
                }

                GameResData.support[ i ].enable = false;
            }
        }
        else {
            // サポートメモリア無効.
            for ( int i = 0; i < 5; i++ ) {
                // With support disabled, all five slots are switched off, so an enable left from
                // an earlier call does not survive.
                GameResData.support[ i ].enable = false;
            }
        }

        //----------------------------------------------------
        if ( isParamOnly ) {
            // A parameter-only update stops here. The stats are left without the endless
            // multiplier, and the battle, enemy and position data are not rebuilt.
            return;
        }

        // エンドレス編成の場合はパーティ全体を強化する.
        if ( Menu_PartyScript.IsEndless ) {
            // Every player entry is scaled, disabled ones included. Def, mdef and atk are not
            // scaled. For example, a rate of 1.2 turns hp 1000 into 1200 and strength 150 into
            // 180.
            foreach ( GameResData.CharaStatus charaDataArray in GameResData.player ) {
                charaDataArray.hp = charaDataArray.hp * Menu_Endless.statusUpRate;
                charaDataArray.strength = charaDataArray.strength * Menu_Endless.statusUpRate;
                charaDataArray.intelligence = charaDataArray.intelligence * Menu_Endless.statusUpRate;
                charaDataArray.agility = charaDataArray.agility * Menu_Endless.statusUpRate;
                charaDataArray.luck = charaDataArray.luck * Menu_Endless.statusUpRate;
            }
        }

        // クエストからバトルデータを取得.
        Dictionary<int, m_quest_battle> m_quest_battle_dictionary;
        // Battle rows and monster rows must come from the same pair of tables, because each
        // battle's monster ids are looked up in the monster table chosen here.
        Dictionary<int, m_unit_monster> m_monster_dictionary;
        if ( Menu_PartyScript.IsEndless ) {
            // エンドレスの場合.
            m_quest_battle_dictionary = MasterData.QuestBattleEndlessData;

            // エンドレス敵.
            m_monster_dictionary = MasterData.UnitEndlessMonsterData;
        }
        else {
            // 通常の場合.
            m_quest_battle_dictionary = MasterData.QuestBattleData;

            // 通常敵.
            m_monster_dictionary = MasterData.UnitMonsterData;
        }

        // For Exabattlia neither the route nor the battle list is rebuilt here, and monster setup
        // is left to SetExaMonster.
        if ( !Menu_PartyScript.IsExabattlia ) {
            // クエストバトルのロード.
            int battleSize = 0;
            Utility.Log( GameResData.questData.rootId );

            //  ルートのサイズを取得.
            if ( true ) {
                // rootId holds the route as strings. Only the filtered, parsed ids end up in
                // battleIdSet.
                string[] questCloneRootId = GameResData.questData.rootId;
                List<int> questCloneBattleId = new List<int>();
                // qcCount is used only to index rootId for the log call.
                int qcCount = 0;
                foreach (string item in questCloneRootId) {
                    Utility.Log( GameResData.questData.rootId[ qcCount ] );
                    qcCount++;
                    // Entries equal to "10000" are left out of the battle list. Every other entry
                    // must parse as an int, or Convert.ToInt32 throws.
                    if ( item != "10000" ) {
                        questCloneBattleId.Add( System.Convert.ToInt32( item ) );
                    }
                }
                // battleSize is the filtered count and can be smaller than rootId's length. For
                // example, four entries with one equal to "10000" give three battles.
                battleSize = questCloneBattleId.Count;
                // The battle set is resized to the filtered count, and the ids are then copied in
                // order.
                GameResData.questData.SetBattleSize( questCloneBattleId.Count );

                // 完全にコピーして挿入する.
                for ( int fori = 0; fori < battleSize; fori++ ) {
                    // Positions 0 to battleSize minus 1 are filled in route order, matching the
                    // size passed to SetBattleSize just above.
                    GameResData.questData.battleIdSet[ fori ] = questCloneBattleId[ fori ];
                }
            }
            
            // One entry per remaining battle, in route order.
            GameResData.questBattleData = new GameResData.QuestBattleData[ battleSize ];

            // エネミーとバトルポジションの参照IDを、新リストに登録してから、バトルのリストを作成する方法.
            int enemyDataId = 0;
            // enemyIdList maps a monster master id to its position in questMonsterDataList.
            // enemyDataId is the next free position and must always equal that list's Count.
            Dictionary<int, int> enemyIdList = new Dictionary<int, int>();
            // Both enemy lists are recreated on every call, so the positions stored in each battle
            // refer only to the lists built in this call.
            GameResData.questMonsterDataList = new List<GameResData.QuestMonsterParam>();

            int enemyPositionId = 0;
            // enemyPositionIdList plays the same role for position ids and enemyPosData, with
            // enemyPositionId as the next free position.
            Dictionary<int, int> enemyPositionIdList = new Dictionary<int, int>();
            GameResData.enemyPosData = new List<GameResData.EnemyPositionData>();

            // Enemy and position entries are deduplicated across all battles, so a monster or
            // position used in several battles appears once in each list and is referenced by
            // index.
            for ( int i = 0; i < battleSize; i++ ) {
                // バトルクエストデータを取得.
                m_quest_battle battleData = m_quest_battle_dictionary[ GameResData.questData.battleIdSet[ i ] ];

                GameResData.QuestBattleData qBattleData = new GameResData.QuestBattleData();
                // Background, kind, music and sort type are copied as they are. Only monsters and
                // positions are turned into list positions.
                qBattleData.bgId = battleData.Bg;

                qBattleData.kind = battleData.Kind;
                qBattleData.bgm = battleData.Bgm;
                qBattleData.sortType = battleData.SortType;
                // Six monster slots per battle, where 0 marks an empty slot. Empty slots also get
                // no position entry.
                for ( int j = 0; j < 6; j++ ) {
                    //// モンスターのデータがあったらとってくる.
                    if ( battleData.Monster[ j ] != 0 ) {
                        // Monsterのデータテーブルに入っているかどうか.
                        if ( !enemyIdList.ContainsKey( battleData.Monster[ j ] ) ) {
                            // 入っていない場合はデータテーブルに格納.
                            qBattleData.enemyId[ j ] = enemyDataId;

                            //------------------------------
                            // モンスターデータ.
                            m_unit_monster monsterData = m_monster_dictionary[ battleData.Monster[ j ] ];

                            // ----- 能力のマージ用データ
                            if ( MasterData.UnitAbilityData.ContainsKey( monsterData.AbiId ) ) {
                                // Only a monster whose AbiId exists in the master table registers
                                // an ability entry. Otherwise abi_id is set to -1 further down.
                                m_unit_ability ability = MasterData.UnitAbilityData[ monsterData.AbiId ];

                                // Monster abilities share the dedupe map with the party, keyed by
                                // ability id and the ability's InvocCount, so a party member and a
                                // monster with the same pair share one entry.
                                bool isContainEgrp = addedAbilityId.ContainsKey( monsterData.AbiId );
                                bool isContainPow = false;
                                if ( isContainEgrp ) {
                                    // The key here is the master InvocCount, while party entries
                                    // are keyed by the CalcInvocCount result. A party entry and a
                                    // monster share an entry only when those two numbers match.
                                    isContainPow = addedAbilityId[ monsterData.AbiId ].ContainsKey( ability.InvocCount );
                                }
                                else isContainPow = false;

                                if ( !isContainEgrp ) {
                                    addedAbilityId.Add( monsterData.AbiId, new Dictionary<int, int>() );
                                    isContainEgrp = true;
                                }

                                if ( isContainEgrp == true && isContainPow == false ) {
                                    Dictionary<int, int> tempAbility = addedAbilityId[ monsterData.AbiId ];

                                    // データ登録.
                                    GameResData.CommandAbilityData data = new GameResData.CommandAbilityData();

                                    if ( !tempAbility.ContainsKey( ability.InvocCount ) ) {
                                        data.masterId = ability.Id;
                                        data.id = ability.EffectGrp;
                                        data.name = ability.Name;
                                        data.actName = ability.ActName;
                                        data.type = (Define.eAbilityType)ability.Kind;
                                        data.effectType = (Define.eAbilityEffectType)ability.EffectKind;
                                        data.effectValue = (int)ability.EffectParam0;
                                        data.effectArea = (int)ability.EffectParam1;
                                        data.effectTurn = (int)ability.EffectParam2;
                                        data.effectValue2 = (int)ability.EffectParam3;
                                        data.sorceryType = (Define.eSorceryType)ability.SorceryType;
                                        data.effectRate = ability.EffectRate;
                                        data.invocCount = ability.InvocCount;
                                        data.info = ability.Info;

                                        data.damageType = ability.DamageType;
                                        data.atkAddition = ability.AtkAddition;
                                        data.iconType = ability.IconType;
                                        //--- バトル能力追加.
                                        data.counter = ability.Counter;
                                        data.damageLimit = ability.DamageLimit;
                                        data.attr[ 0 ] = ability.Attr1;
                                        data.attr[ 1 ] = ability.Attr2;
                                        data.attr[ 2 ] = ability.Attr3;
                                        data.attr[ 3 ] = ability.Attr4;
                                        data.attr[ 4 ] = ability.Attr5;
                                        data.attr[ 5 ] = ability.Attr6;
                                        data.attr[ 6 ] = ability.Attr7;
                                        data.attr[ 7 ] = ability.Attr8;

                                        GameResData.abilityDataList.Add( data );


                                        tempAbility.Add( ability.InvocCount, abilityListAdd );

                                        // abilityListAdd continues from where the party and guest
                                        // left it, so monster abilities are placed after all party
                                        // entries in the same list.
                                        abilityListAdd++;
                                    }
                                }
                            }

                            // 発動能力.
                            if ( monsterData.ActParam0 == 7 ) {
                                // ダメージ発動の場合.
                                int abiId = monsterData.ActParam1;

                                // When ActParam0 equals 7, ActParam1 is treated as an ability id
                                // and registered in the same shared list, so its position can be
                                // stored in actParam1 below.
                                if ( MasterData.UnitAbilityData.ContainsKey( abiId ) ) {
                                    m_unit_ability action = MasterData.UnitAbilityData[ abiId ];

                                    bool isContainEgrp = addedAbilityId.ContainsKey( abiId );
                                    bool isContainPow = false;
                                    if ( isContainEgrp ) {
                                        isContainPow = addedAbilityId[ abiId ].ContainsKey( monsterData.ActParam2 );
                                    }
                                    else isContainPow = false;

                                    if ( !isContainEgrp ) {
                                        addedAbilityId.Add( abiId, new Dictionary<int, int>() );
                                        isContainEgrp = true;
                                    }

                                    if ( isContainEgrp == true && isContainPow == false ) {
                                        Dictionary<int, int> tempAbility = addedAbilityId[ abiId ];

                                        // データ登録.
                                        GameResData.CommandAbilityData data = new GameResData.CommandAbilityData();
                                        if ( !tempAbility.ContainsKey( action.InvocCount ) ) {
                                            data.masterId = action.Id;
                                            data.id = action.EffectGrp;
                                            data.name = action.Name;
                                            data.actName = action.ActName;
                                            data.type = (Define.eAbilityType)action.Kind;
                                            data.effectType = (Define.eAbilityEffectType)action.EffectKind;
                                            data.effectValue = (int)action.EffectParam0;
                                            data.effectArea = (int)action.EffectParam1;
                                            data.effectTurn = (int)action.EffectParam2;
                                            data.effectValue2 = (int)action.EffectParam3;
                                            data.sorceryType = (Define.eSorceryType)action.SorceryType;
                                            data.effectRate = action.EffectRate;
                                            data.invocCount = action.InvocCount;
                                            data.info = action.Info;
                                            data.damageType = action.DamageType;
                                            data.atkAddition = action.AtkAddition;
                                            data.iconType = action.IconType;
                                            //--- バトル能力追加.
                                            data.counter = action.Counter;
                                            data.damageLimit = action.DamageLimit;
                                            data.attr[ 0 ] = action.Attr1;
                                            data.attr[ 1 ] = action.Attr2;
                                            data.attr[ 2 ] = action.Attr3;
                                            data.attr[ 3 ] = action.Attr4;
                                            data.attr[ 4 ] = action.Attr5;
                                            data.attr[ 5 ] = action.Attr6;
                                            data.attr[ 6 ] = action.Attr7;
                                            data.attr[ 7 ] = action.Attr8;

                                            GameResData.abilityDataList.Add( data );

                                            tempAbility.Add( action.InvocCount, abilityListAdd );
                                            abilityListAdd++;
                                        }
                                    }
                                }
                            }


                            // abi_id and actParam1 are stored as indexes into abilityDataList and
                            // not as master ids. abi_id is -1 when the monster ability is not in
                            // the master table.
                            GameResData.QuestMonsterParam param = new GameResData.QuestMonsterParam( monsterData );

                            // モンスターの能力登録.
                            if ( addedAbilityId.ContainsKey( monsterData.AbiId ) ) {
                                // The master row is fetched again only to get InvocCount, which is
                                // the key the entry was stored under.
                                m_unit_ability abi = MasterData.UnitAbilityData[ monsterData.AbiId ];
                                Utility.Log( "ability : " + abi.Name );
                                // The index is looked up with the ability's InvocCount, matching
                                // the key used when it was registered.
                                param.abi_id = addedAbilityId[ monsterData.AbiId ][ abi.InvocCount ];

                                // actParam1 is turned into a list position only when the monster's
                                // own ability was registered as well. Otherwise this code leaves
                                // it unchanged.
                                if ( monsterData.ActParam0 == 7 && addedAbilityId.ContainsKey( monsterData.ActParam1 ) ) {
                                    abi = MasterData.UnitAbilityData[ monsterData.ActParam1 ];
                                    Utility.Log( "ability : " + abi.Name );
                                    param.actParam1 = addedAbilityId[ monsterData.ActParam1 ][ abi.InvocCount ];
                                }
                            }
                            else param.abi_id = -1;
                            GameResData.questMonsterDataList.Add( param );

                            // The index is recorded after the monster parameter is added, so it
                            // matches that entry's position in questMonsterDataList.
                            enemyIdList.Add( battleData.Monster[ j ], enemyDataId );
                            enemyDataId++;
                        }
                        else {
                            // 入っている場合はIDを参照するだけ.
                            qBattleData.enemyId[ j ] = enemyIdList[ battleData.Monster[ j ] ];
                        }

                        // エネミーポジションもデータテーブルに格納する.
                        if ( !enemyPositionIdList.ContainsKey( battleData.Position[ j ] ) ) {
                            // Positions are deduplicated by position id across all battles, in the
                            // same way as monsters, and only for occupied monster slots.
                            qBattleData.positionId[ j ] = enemyPositionId;

                            m_battle_monster_position posData;
                            // An unknown position id falls back to master position 1, but the
                            // entry is still stored under the unknown id.
                            if ( !MasterData.BattleMonsterPositionData.ContainsKey( battleData.Position[ j ] ) ) {
                                posData = MasterData.BattleMonsterPositionData[ 1 ];
                            }
                            else posData = MasterData.BattleMonsterPositionData[ battleData.Position[ j ] ];
                            GameResData.EnemyPositionData param = new GameResData.EnemyPositionData();
                            param.x = posData.PosX;
                            param.y = posData.PosY;

                            // Only the x and y values of the position row are carried into the
                            // list entry.
                            GameResData.enemyPosData.Add( param );

                            // The recorded index equals the position of the entry just added to
                            // enemyPosData.
                            enemyPositionIdList.Add( battleData.Position[ j ], enemyPositionId );
                            enemyPositionId++;
                        }
                        else {
                            qBattleData.positionId[ j ] = enemyPositionIdList[ battleData.Position[ j ] ];
                        }
                    }
                }
                // Each battle's record is stored at its route position, so questBattleData[i]
                // corresponds to battleIdSet[i].
                GameResData.questBattleData[ i ] = qBattleData;
            }
        }
        else {
            // エクスバトリアのモンスター配置.

            // モンスターの設定を行う.
            SetExaMonster();
        }
    }

}
