/*
 * Builds the memoria status screen for one character card by refilling the shared
 * slotEquipEditMenuObject hierarchy: header, five equipment slots, computed stats, experience
 * gauge, skill tabs and premium skill pages. Stats are kept in two parallel sets, one without
 * quest bonuses (base*) and one with them (bonus*). Both sets start from the character, then add
 * the weapon in slot 0 and abilities in slots 1 to 4, and Def and Mdef rates are applied only
 * after every slot is summed. Whose card it is decides where slot items come from: the player's
 * items, guest display items, the fixed party, or master data in the chocobo dungeon. Fields such
 * as selectStatusDetail, IsSlotOver, isSkillFusionTarget and the cosmos page state stay set for
 * the rest of the class. The method ends by selecting the status tab and resetting the scroll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Menu_PartyScript : BodyMenuBase
{
	/// <summary>
	/// Fills the memoria status screen for one character card. The argument must be a u_character.
	/// It is stored in selectStatusDetail, so later per-character checks (Mash, Serah, Quina,
	/// Urianger, King Leo) read the same card. Every section below overwrites the widgets it owns,
	/// because the same slotEquipEditMenuObject is reused from one card to the next.
	/// </summary>
	private void setSlotEquipMenu(object arg_memoria)
	{
		// The cast throws InvalidCastException for any other type. A null argument passes the cast
		// but fails on the first Id read below, so callers must pass a real card.
		u_character character = (u_character)arg_memoria;
		selectStatusDetail = character;
		// dispIllustFlag later gates the search of GuestItemDisplay. When it is false, every guest
		// slot is treated as empty in both the stats pass and the label pass.
		bool dispIllustFlag = true;
		bool isUnknownMemoria = false;
		// Two special ids hide the illustration. "-9999" also marks the card as an unknown
		// memoria, and that flag is later passed to getUnitJobSkill.
		if (selectStatusDetail.Id == "-999")
		{
			dispIllustFlag = false;
		}
		else if (selectStatusDetail.Id == "-9999")
		{
			dispIllustFlag = false;
			isUnknownMemoria = true;
		}
		// The title and the base UI flags are set before any widget is filled, so the header
		// matches this card even if a later lookup fails.
		MainMenuScript.setSubCategoryName("メモリアステータス");
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity);
		// A card with id "-1" does not get the scroll activity UI.
		if (selectStatusDetail.Id == "-1")
		{
			MainMenuScript.removeUI(MenuCommon.UI.ScrollActivity);
		}
		bool dispIllustExpansion;
		// The owner decides the mode. The player's own card goes to the Party category with
		// dispIllustExpansion true, and slots are then read from the player's items. Uid 0 goes to
		// Party and any other Uid goes to Friend; both use guest or fixed-party data instead.
		if (character.Uid == MenuCommon.UserCore.NativeUserID)
		{
			MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
			dispIllustExpansion = true;
		}
		else if (character.Uid == 0u)
		{
			MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
			dispIllustExpansion = false;
		}
		else
		{
			MainMenuScript.changeCategory(MenuCommon.MenuType.Friend);
			dispIllustExpansion = false;
		}
		// Illustration mode is turned off and every illustHideObject is reactivated, so objects
		// hidden while the previous card was in that mode are visible again on this one.
		isIllustMode = false;
		foreach (GameObject hideObject in illustHideObject)
		{
			hideObject.SetActive(true);
		}
		if (dispIllustExpansion)
		{
			// Only the player's own card shows the objects hidden for friends.
			foreach (GameObject hideNoFriendObject in illustHideNoFriendObject)
			{
				hideNoFriendObject.SetActive(true);
			}
		}
		// unitData is the card's master record and drives most of the layout below.
		// chocoboUnitData is always fetched with index 0, but it is read only in the chocobo
		// dungeon for cards that are not chocobo data.
		m_unit_character unitData = character.getUnitData();
		m_unit_character chocoboUnitData = character.getChocoboUnitData(0);
		// All other party panels are hidden first, and this panel is moved to the origin, so only
		// the status screen is visible.
		allPartyMenuObjectDisable();
		slotEquipEditMenuObject.transform.localPosition = Vector3.zero;
		slotEquipEditMenuObject.SetActive(true);
		UISprite windowSprite = slotEquipEditMenuObject.transform.Find("Window/Window").GetComponent<UISprite>();
		// The window sprite differs in the chocobo dungeon.
		if (IsChocoboDungeon)
		{
			windowSprite.spriteName = "Menu_SlotButton_3";
		}
		else
		{
			windowSprite.spriteName = "Menu_SlotButton_0";
		}
		GameObject dotChara = slotEquipEditMenuObject.transform.Find("DotChara/Character").gameObject;
		dotChara.GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
		// The dot sprite name pads the group id to three digits. For example, gid 7 gives
		// "Menu_Job_007_0". The chocobo-dungeon window and this atlas are set on every call
		// because the object is reused.
		dotChara.GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", character.getGid());
		GameObject jobSkillIcon = slotEquipEditMenuObject.transform.Find("DotChara/JobSkillIcon").gameObject;
		// The job skill icon appears only when the card has a skill and premium inheritance data.
		// Rate level 1 selects sprite _1, level 2 selects _2, and any other level selects _0.
		if (character.SkillID != 0)
		{
			if (MasterData.PremiumInheritanceData.ContainsKey(character.Cid))
			{
				// The icon is activated before the matching skill set is searched. If no SkillSet
				// entry has the card's SkillID, the icon stays visible with whatever sprite it
				// already had.
				jobSkillIcon.SetActive(true);
				m_premium_inheritance inheritance = MasterData.PremiumInheritanceData[character.Cid];
				foreach (m_premium_inheritance.skill_set skillSet in inheritance.SkillSet)
				{
					if (skillSet.SkillID == character.SkillID)
					{
						int rateLevel = skillSet.getRateLevel();
						if (rateLevel != 0)
						{
							if (rateLevel != 1)
							{
								if (rateLevel != 2)
								{
									jobSkillIcon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_0";
								}
								else
								{
									jobSkillIcon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_2";
								}
							}
							else
							{
								jobSkillIcon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_1";
							}
						}
						else
						{
							jobSkillIcon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_0";
						}
						break;
					}
				}
			}
			else
			{
				jobSkillIcon.SetActive(false);
			}
		}
		else
		{
			jobSkillIcon.SetActive(false);
		}
		GameObject premiumIllust = slotEquipEditMenuObject.transform.Find("CharaIllust/PremiumIllust").gameObject;
		GameObject standardIllust = slotEquipEditMenuObject.transform.Find("CharaIllust/StandardIllust").gameObject;
		// Loading is started by gid, and loadCharaIllust is set right after the request. The two
		// illustration objects are then hidden until the load result is applied.
		AssetLoader.LoadIllust(character.getGid());
		loadCharaIllust = true;
		// Both illustration variants and the expansion icon start hidden here, after the
		// illustration load has been requested.
		premiumIllust.SetActive(false);
		standardIllust.SetActive(false);
		slotEquipEditMenuObject.transform.Find("IllustExpansionIcon").gameObject.SetActive(false);
		GameObject charaNumObject = slotEquipEditMenuObject.transform.Find("Text_CharaNum").gameObject;
		// DispId is padded to three digits. For example, 42 shows "No.042". getUnitData is called
		// again here instead of reusing unitData.
		charaNumObject.GetComponent<UILabel>().text = string.Format("No.{0:000}", character.getUnitData().DispId);
		GameObject levelObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_0/Text_Num").gameObject;
		levelObject.GetComponent<UILabel>().text = character.Lv.ToString();
		UISprite gradeSprite = slotEquipEditMenuObject.transform.Find("MemoriaGrade").GetComponent<UISprite>();
		// An empty or null grade icon name hides the grade sprite rather than leaving the previous
		// card's grade on screen.
		string gradeIconName = MenuCommon.getGradeIconName(character);
		if (!string.IsNullOrEmpty(gradeIconName))
		{
			gradeSprite.spriteName = gradeIconName;
			gradeSprite.gameObject.SetActive(true);
		}
		else
		{
			gradeSprite.gameObject.SetActive(false);
		}
		// If the unit has no StrWeapon entry, index 0 is used for the arms icon.
		int armsGradeeWhiteIndex = 0;
		if (unitData.StrWeapon.Count > 0)
		{
			armsGradeeWhiteIndex = unitData.StrWeapon[0];
		}
		GameObject armsIcon = slotEquipEditMenuObject.transform.Find("Arms/Icon").gameObject;
		// The index is padded to two digits. For example, StrWeapon[0] of 3 gives
		// "Menu_ArmsIcon_03", and an empty StrWeapon list gives "Menu_ArmsIcon_00".
		armsIcon.GetComponent<UISprite>().spriteName = string.Format("Menu_ArmsIcon_{0:00}", armsGradeeWhiteIndex);
		// The arms icon is shown only for cards without MaterialInfo.
		if (string.IsNullOrEmpty(unitData.MaterialInfo))
		{
			armsIcon.SetActive(true);
		}
		else
		{
			armsIcon.SetActive(false);
		}
		GameObject charaNameObject = slotEquipEditMenuObject.transform.Find("Text_CharaName").gameObject;
		charaNameObject.GetComponent<UILabel>().text = string.Format("{0}", character.getName());
		GameObject whiteMagicLevel = slotEquipEditMenuObject.transform.Find("MagicLevel/White").gameObject;
		// The sprite suffix is the grade minus one. A grade of 0 or less hides the icon.
		if (unitData.GradeRecovery > 0f)
		{
			// The grade is a float and is formatted directly. For example, GradeRecovery 3 gives
			// "Menu_CharaMagicLevel_2". The same rule is repeated for the attack and summon grades
			// below.
			whiteMagicLevel.GetComponent<UISprite>().spriteName = string.Format("Menu_CharaMagicLevel_{0}", unitData.GradeRecovery - 1f);
			whiteMagicLevel.SetActive(true);
		}
		else
		{
			whiteMagicLevel.SetActive(false);
		}
		GameObject blackMagicLevel = slotEquipEditMenuObject.transform.Find("MagicLevel/Black").gameObject;
		if (unitData.GradeAttack > 0f)
		{
			blackMagicLevel.GetComponent<UISprite>().spriteName = string.Format("Menu_CharaMagicLevel_{0}", unitData.GradeAttack - 1f);
			blackMagicLevel.SetActive(true);
		}
		else
		{
			blackMagicLevel.SetActive(false);
		}
		GameObject summonLevel = slotEquipEditMenuObject.transform.Find("MagicLevel/Summon").gameObject;
		if (unitData.GradeSummon > 0f)
		{
			summonLevel.GetComponent<UISprite>().spriteName = string.Format("Menu_CharaMagicLevel_{0}", unitData.GradeSummon - 1f);
			summonLevel.SetActive(true);
		}
		else
		{
			summonLevel.SetActive(false);
		}
		// This is the character-level quest bonus, looked up by Cid with -1 for the item kind and
		// id. It passes StrWeapon[0], or -1 when the list is empty. Its multipliers scale only the
		// character's own stats, never the equipment.
		MenuCommon.UnitQuestBonus unitQuestBonus = MenuCommon.GetUnitQuestBonus(unitData.Cid, -1, -1, (unitData.StrWeapon.Count > 0) ? unitData.StrWeapon[0] : -1);
		// Slot accounting. slotMax starts at 2. A weapon that has learned the AbilitySlot
		// additional adds one, and each SlotFree ability adds one more. slotMax is capped at 4
		// only inside the ability branch, while slotCapacity is never capped. Example: base 2,
		// plus a weapon slot gives 3; two SlotFree abilities give slotMax 5, capped to 4, and
		// slotCapacity 5.
		int slotMax = 2;
		// usedSlotNum counts equipped abilities only. The weapon in slot 0 never adds to it.
		int usedSlotNum = 0;
		int slotCapacity = slotMax;
		// base* has seven stats here. The matching bonusMdef is computed separately after the
		// other six bonus values.
		float baseHp = 0f;
		float baseDef = 0f;
		float baseStr = 0f;
		float baseAgi = 0f;
		float baseInt = 0f;
		float baseLuk = 0f;
		float baseMdef = 0f;
		// In the chocobo dungeon a card that is not chocobo data takes its stats from the chocobo
		// unit data. The same values seed bonus* with no quest multiplier, so base and bonus start
		// out equal.
		if (IsChocoboDungeon && !character.isChocoboData)
		{
			baseHp = chocoboUnitData.Hp;
			baseDef = chocoboUnitData.Def;
			baseStr = chocoboUnitData.Str;
			baseAgi = chocoboUnitData.Agi;
			baseInt = chocoboUnitData.Int;
			baseLuk = chocoboUnitData.Luk;
			baseMdef = chocoboUnitData.Mdef;
		}
		else
		{
			baseHp = character.Hp;
			baseDef = character.Def;
			baseStr = character.Str;
			baseAgi = character.Agi;
			baseInt = character.Int;
			baseLuk = character.Luk;
			baseMdef = character.Mdef;
		}
		float bonusHp = 0f;
		float bonusDef = 0f;
		float bonusStr = 0f;
		float bonusAgi = 0f;
		float bonusInt = 0f;
		float bonusLuk = 0f;
		if (IsChocoboDungeon && !character.isChocoboData)
		{
			bonusHp = chocoboUnitData.Hp;
			bonusDef = chocoboUnitData.Def;
			bonusStr = chocoboUnitData.Str;
			bonusAgi = chocoboUnitData.Agi;
			bonusInt = chocoboUnitData.Int;
			bonusLuk = chocoboUnitData.Luk;
		}
		else
		{
			// bonus* holds the stats with quest bonuses applied, and base* holds them without. The
			// labels show bonus*, and SetQuestUnitBonusColor compares the two. Example: Hp 1000 ×
			// 1.5 gives bonusHp 1500 and baseHp 1000.
			bonusHp = Mathf.FloorToInt((float)character.Hp * unitQuestBonus.hp);
			bonusDef = Mathf.FloorToInt((float)character.Def * unitQuestBonus.def);
			bonusStr = Mathf.FloorToInt((float)character.Str * unitQuestBonus.str);
			bonusAgi = Mathf.FloorToInt((float)character.Agi * unitQuestBonus.agi);
			bonusInt = Mathf.FloorToInt((float)character.Int * unitQuestBonus.inte);
			bonusLuk = Mathf.FloorToInt((float)character.Luk * unitQuestBonus.luk);
		}
		// Mdef follows the same two-way choice as the other six bonus stats, written as a single
		// expression: chocobo values unchanged, or the character's Mdef times the quest
		// multiplier, floored.
		float bonusMdef = (IsChocoboDungeon && !character.isChocoboData) ? (float)chocoboUnitData.Mdef : (float)Mathf.FloorToInt((float)character.Mdef * unitQuestBonus.mdef);
		// critical and avoid are flat additions used by the final percentage formulas.
		// hasFixedCritical and fixedCriticalRate replace the whole critical formula when set.
		int critical = 0;
		int avoid = 0;
		bool hasFixedCritical = false;
		int fixedCriticalRate = 0;
		// The rate lists hold fractions, so an ability DefRate of 10 is stored as 0.1. They are
		// applied only once the totals are final.
		List<float> defRateList = new List<float>();
		List<float> mdefRateList = new List<float>();
		if (dispIllustExpansion)
		{
			// Own cards and other cards show different entries from ActivityTextDataDict in the
			// material window.
			MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[15]);
			// Own card: slot 0 is the weapon and slots 1 to 4 are abilities. In the chocobo
			// dungeon the weapon is built from master data, and no abilities are read.
			for (int i = 0; i < 5; i++)
			{
				// Each slot's window sprite is looked up by index. Slot 0 always gets the plain
				// window, and the ability slots choose theirs from SlotFree.
				UISprite slotWindow = slotEquipEditMenuObject.transform.Find(string.Format("Slot_{0}/Menu_Window", i)).GetComponent<UISprite>();
				if (i == 0)
				{
					u_item weaponItem = null;
					if (IsChocoboDungeon)
					{
						m_unit_weapon chocoboWeapon;
						if (character.isDungeonChocobo)
						{
							// Both master lookups throw if the id is missing. The
							// non-dungeon-chocobo path also needs StrWeapon to have at least one
							// entry.
							chocoboWeapon = MasterData.UnitWeaponData[unitData.DefWeapon];
						}
						else
						{
							chocoboWeapon = MasterData.UnitWeaponData[MasterData.ChocoboWeaponData[unitData.StrWeapon[0]].WeaponID];
						}
						// The chocobo weapon is built at its LimitLv. A dungeon chocobo uses its
						// default weapon; otherwise the chocobo weapon table maps StrWeapon[0] to
						// the weapon.
						weaponItem = new u_item(2, chocoboWeapon.Id, chocoboWeapon.LimitLv);
					}
					else
					{
						// Outside the chocobo dungeon, slot 0 is read from the player's item store
						// by card id, and null means no weapon is equipped.
						weaponItem = MenuCommon.UserItem.getItemData(character.Id, i);
					}
					slotWindow.spriteName = "Menu_QuestInfoWindow_0";
					GameObject limitBreakIcon = slotEquipEditMenuObject.transform.Find(string.Format("Slot_{0}/LimitBreakIcon", i)).gameObject;
					// The limit-break icon is hidden first and turned on only when an equipped
					// weapon has limit-break damage above 0.
					limitBreakIcon.SetActive(false);
					if (weaponItem != null)
					{
						// The equip data of slot 0 is cast to a weapon record. Its Kind picks the
						// character's weapon ratio, which scales every stat, critical and avoid
						// from this weapon.
						m_unit_weapon equipWeapon = (m_unit_weapon)weaponItem.getEquipData();
						float weaponStatusRatio = character.getWeaponStatusRatio(equipWeapon.Kind);
						m_unit_specialy specialy = MenuCommon.GetCharaSpecialyData(unitData.Cid, weaponItem.Kind, weaponItem.Iid);
						// This quest bonus is keyed by item kind and id, with -1 for the
						// character. It is separate from the character-level bonus fetched
						// earlier.
						MenuCommon.UnitQuestBonus weaponBonus = MenuCommon.GetUnitQuestBonus(-1, weaponItem.Kind, weaponItem.Iid, -1);
						// Weapon stats plus the character's specialy bonus are scaled by the
						// weapon ratio and floored per stat. Example: (100 + 20) × 1.2 = 144 added
						// to baseStr.
						baseHp += Mathf.Floor(((float)weaponItem.Hp + (float)specialy.HpNum) * weaponStatusRatio);
						baseDef += Mathf.Floor(((float)weaponItem.Def + (float)specialy.DefNum) * weaponStatusRatio);
						baseStr += Mathf.Floor(((float)weaponItem.Str + (float)specialy.StrNum) * weaponStatusRatio);
						baseAgi += Mathf.Floor(((float)weaponItem.Agi + (float)specialy.AgiNum) * weaponStatusRatio);
						baseInt += Mathf.Floor(((float)weaponItem.Int + (float)specialy.IntNum) * weaponStatusRatio);
						baseLuk += Mathf.Floor(((float)weaponItem.Luk + (float)specialy.LukNum) * weaponStatusRatio);
						baseMdef += Mathf.Floor(((float)weaponItem.Mdef + (float)specialy.MdefNum) * weaponStatusRatio);
						// The quest multiplier is applied before the weapon ratio, and the result
						// is floored once. Example: Str 100 + specialy 20 = 120; 120 × 1.5 = 180;
						// 180 × 1.2 = 216.
						bonusHp += (float)Mathf.FloorToInt((((float)weaponItem.Hp + (float)specialy.HpNum) * weaponBonus.hp) * weaponStatusRatio);
						bonusDef += (float)Mathf.FloorToInt((((float)weaponItem.Def + (float)specialy.DefNum) * weaponBonus.def) * weaponStatusRatio);
						bonusStr += (float)Mathf.FloorToInt((((float)weaponItem.Str + (float)specialy.StrNum) * weaponBonus.str) * weaponStatusRatio);
						bonusAgi += (float)Mathf.FloorToInt((((float)weaponItem.Agi + (float)specialy.AgiNum) * weaponBonus.agi) * weaponStatusRatio);
						bonusInt += (float)Mathf.FloorToInt((((float)weaponItem.Int + (float)specialy.IntNum) * weaponBonus.inte) * weaponStatusRatio);
						bonusLuk += (float)Mathf.FloorToInt((((float)weaponItem.Luk + (float)specialy.LukNum) * weaponBonus.luk) * weaponStatusRatio);
						bonusMdef += (float)Mathf.FloorToInt((((float)weaponItem.Mdef + (float)specialy.MdefNum) * weaponBonus.mdef) * weaponStatusRatio);
						// Critical and avoid from the weapon are also scaled by the ratio and
						// floored. For example, critical 10 × 1.2 = 12.
						critical += Mathf.FloorToInt((float)weaponItem.getCritical() * weaponStatusRatio);
						avoid += Mathf.FloorToInt((float)weaponItem.getAvoid() * weaponStatusRatio);
						// Slot 0's quest bonus icon is set from the weapon bonus direction and
						// from whether the character has a specialy bonus for this weapon.
						SetQuestWeaponBonusIcon(0, weaponBonus.updown, specialy.IsBonus);
						// The AbilitySlot additional adds a slot to both counters. This cannot
						// exceed the cap here, because abilities are counted afterwards.
						if (weaponItem.isLearningAdditionalType(m_mystic_additional.AdditionalType.AbilitySlot))
						{
							slotMax++;
							slotCapacity++;
						}
						if (weaponItem.getLimitBreakDamage() > 0)
						{
							limitBreakIcon.SetActive(true);
						}
						else
						{
							limitBreakIcon.SetActive(false);
						}
					}
					else
					{
						limitBreakIcon.SetActive(false);
					}
				}
				else
				{
					m_unit_ability ability = null;
					if (!IsChocoboDungeon)
					{
						// Abilities are read from the player's store by card id and slot index. In
						// the chocobo dungeon this is skipped, so slots 1 to 4 always take the
						// empty branch.
						ability = (m_unit_ability)MenuCommon.UserItem.getEquipData(character.Id, i);
					}
					GameObject plusSlotIcon = slotEquipEditMenuObject.transform.Find(string.Format("Slot_{0}/PlusSlotIcon", i)).gameObject;
					if (ability != null)
					{
						// Ability lookups pass kind 2 with the ability id, both for the
						// character's specialy data and for the item quest bonus.
						m_unit_specialy abilitySpecialy = MenuCommon.GetCharaSpecialyData(unitData.Cid, 2, ability.Id);
						MenuCommon.UnitQuestBonus abilityBonus = MenuCommon.GetUnitQuestBonus(-1, 2, ability.Id, -1);
						// Every equipped ability counts as used, whether or not it is SlotFree.
						usedSlotNum++;
						if (ability.SlotFree)
						{
							slotMax++;
							slotCapacity++;
							// The cap keeps the displayed maximum at 4 while slotCapacity keeps
							// counting. For example, 3 SlotFree abilities on a weapon with an
							// extra slot reach slotMax 4 and slotCapacity 6.
							if (slotMax > 4)
							{
								slotMax = 4;
							}
							// A SlotFree ability gets window sprite _5 and the plus-slot icon. Any
							// other equipped ability gets the plain window with the icon hidden.
							slotWindow.spriteName = "Menu_QuestInfoWindow_5";
							plusSlotIcon.SetActive(true);
						}
						else
						{
							slotWindow.spriteName = "Menu_QuestInfoWindow_0";
							plusSlotIcon.SetActive(false);
						}
						// LeaderStatus abilities add no stats. They still count toward usedSlotNum
						// and SlotFree, and they still set the bonus icon and the fixed critical.
						if (!ability.LeaderStatus)
						{
							// Flat ability stats go into base unfloored. The bonus side multiplies
							// each flat value by the item quest bonus and floors it. For example,
							// Str 30 × 1.5 adds 30 to base and 45 to bonus.
							baseHp += (float)ability.Hp + (float)abilitySpecialy.HpNum;
							baseDef += (float)ability.Def + (float)abilitySpecialy.DefNum;
							baseStr += (float)ability.Str + (float)abilitySpecialy.StrNum;
							baseAgi += (float)ability.Agi + (float)abilitySpecialy.AgiNum;
							baseInt += (float)ability.Int + (float)abilitySpecialy.IntNum;
							baseLuk += (float)ability.Luk + (float)abilitySpecialy.LukNum;
							baseMdef += (float)ability.Mdef + (float)abilitySpecialy.MdefNum;
							bonusHp += (float)Mathf.FloorToInt(((float)ability.Hp + (float)abilitySpecialy.HpNum) * abilityBonus.hp);
							bonusDef += (float)Mathf.FloorToInt(((float)ability.Def + (float)abilitySpecialy.DefNum) * abilityBonus.def);
							bonusStr += (float)Mathf.FloorToInt(((float)ability.Str + (float)abilitySpecialy.StrNum) * abilityBonus.str);
							bonusAgi += (float)Mathf.FloorToInt(((float)ability.Agi + (float)abilitySpecialy.AgiNum) * abilityBonus.agi);
							bonusInt += (float)Mathf.FloorToInt(((float)ability.Int + (float)abilitySpecialy.IntNum) * abilityBonus.inte);
							bonusLuk += (float)Mathf.FloorToInt(((float)ability.Luk + (float)abilitySpecialy.LukNum) * abilityBonus.luk);
							bonusMdef += (float)Mathf.FloorToInt(((float)ability.Mdef + (float)abilitySpecialy.MdefNum) * abilityBonus.mdef);
							// Percentage abilities read the character's own raw stats, not the
							// equipment totals. The result is not floored, and it is added
							// unchanged to both base and bonus, so the quest multiplier never
							// applies to it. Example: Str 200 with StrRate 10 adds 20 to both.
							baseHp += (float)character.Hp * ((float)ability.HpRate / 100f);
							baseStr += (float)character.Str * ((float)ability.StrRate / 100f);
							baseAgi += (float)character.Agi * ((float)ability.AgiRate / 100f);
							baseInt += (float)character.Int * ((float)ability.IntRate / 100f);
							baseLuk += (float)character.Luk * ((float)ability.LukRate / 100f);
							bonusHp += (float)character.Hp * ((float)ability.HpRate / 100f);
							bonusStr += (float)character.Str * ((float)ability.StrRate / 100f);
							bonusAgi += (float)character.Agi * ((float)ability.AgiRate / 100f);
							bonusInt += (float)character.Int * ((float)ability.IntRate / 100f);
							bonusLuk += (float)character.Luk * ((float)ability.LukRate / 100f);
							// Ability critical and avoid are added as they are, without the weapon
							// ratio.
							critical += ability.Critical;
							avoid += ability.Avoid;
							// Def and Mdef rates are collected here rather than applied right
							// away, because they scale baseDef and baseMdef. Those totals are only
							// complete once every slot has been added.
							if (ability.DefRate > 0)
							{
								defRateList.Add((float)ability.DefRate / 100f);
							}
							if (ability.MdefRate > 0)
							{
								mdefRateList.Add((float)ability.MdefRate / 100f);
							}
						}
						// The bonus icon is indexed by the loop slot i, so it lines up with the
						// slot read from the store.
						SetQuestWeaponBonusIcon(i, abilityBonus.updown, abilitySpecialy.IsBonus);
						// When several fixed-critical abilities are equipped, the highest
						// EffectRate wins. The shown critical then ignores the Luk formula
						// entirely.
						if (ability.Id == Define.IID_IKASAMADICE || ability.Id == Define.IID_IKASAMADICE_R6)
						{
							hasFixedCritical = true;
							if (fixedCriticalRate < ability.EffectRate)
							{
								fixedCriticalRate = ability.EffectRate;
							}
						}
					}
					else
					{
						// An empty ability slot is reset to the plain window without the plus
						// icon, so nothing from an earlier card stays.
						slotWindow.spriteName = "Menu_QuestInfoWindow_0";
						plusSlotIcon.SetActive(false);
					}
				}
			}
		}
		else
		{
			// Guest or friend card. Items come from GuestItemDisplay matched by EquipSlot, or from
			// the fixed party. A hidden illustration means no guest items are read.
			MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[7]);
			// The guest limit-break icon is hidden once before the loop. It is turned on only when
			// a weapon with limit-break damage is found.
			GameObject guestLimitBreakIcon = slotEquipEditMenuObject.transform.Find("Slot_0/LimitBreakIcon").gameObject;
			guestLimitBreakIcon.SetActive(false);
			for (int j = 0; j < 5; j++)
			{
				u_item guestItem = null;
				if (!IsChocoboDungeon)
				{
					if (!UseFixParty)
					{
						if (dispIllustFlag)
						{
							// The first display item whose EquipSlot equals the slot index wins,
							// and later duplicates for the same slot are ignored.
							for (int k = 0; k < Menu_GuestSelectScript.GuestItemDisplay.Count; k++)
							{
								if (Menu_GuestSelectScript.GuestItemDisplay[k].EquipSlot == j)
								{
									guestItem = Menu_GuestSelectScript.GuestItemDisplay[k];
									break;
								}
							}
						}
					}
					else
					{
						// LongtapIndex 999 maps to fixed party index 4.
						int partyIndex = LongtapIndex;
						// LongtapIndex is used directly as the FixParty index unless it is 999. A
						// null party entry leaves the slot empty.
						if (LongtapIndex == 999)
						{
							partyIndex = 4;
						}
						if (FixParty[partyIndex] != null)
						{
							guestItem = FixParty[partyIndex].getSlotItem(j);
						}
					}
				}
				else if (j == 0)
				{
					m_unit_weapon chocoboWeapon;
					if (character.isDungeonChocobo)
					{
						chocoboWeapon = MasterData.UnitWeaponData[unitData.DefWeapon];
					}
					else
					{
						chocoboWeapon = MasterData.UnitWeaponData[MasterData.ChocoboWeaponData[unitData.StrWeapon[0]].WeaponID];
					}
					guestItem = new u_item(2, chocoboWeapon.Id, chocoboWeapon.LimitLv);
				}
				if (guestItem != null)
				{
					// Kind 0 is treated as a weapon and anything else as an ability. The weapon
					// ratio comes from the guest mastery skill, not from the character.
					if (guestItem.Kind == 0)
					{
						m_unit_weapon guestWeapon = (m_unit_weapon)guestItem.getEquipData();
						float guestWeaponRatio = u_character.calcWeaponRatioFromSkill(Menu_GuestSelectScript.GuestCharacterMasterySkill);
						m_unit_specialy guestSpecialy = MenuCommon.GetCharaSpecialyData(unitData.Cid, guestItem.Kind, guestItem.Iid);
						MenuCommon.UnitQuestBonus guestWeaponBonus = MenuCommon.GetUnitQuestBonus(-1, guestItem.Kind, guestItem.Iid, -1);
						// The guest weapon uses the same per-stat formula as the player's weapon:
						// base floors (stat + specialy) × ratio, and bonus floors (stat +
						// specialy) × quest multiplier × ratio.
						baseHp += Mathf.Floor(((float)guestItem.Hp + (float)guestSpecialy.HpNum) * guestWeaponRatio);
						baseDef += Mathf.Floor(((float)guestItem.Def + (float)guestSpecialy.DefNum) * guestWeaponRatio);
						baseStr += Mathf.Floor(((float)guestItem.Str + (float)guestSpecialy.StrNum) * guestWeaponRatio);
						baseAgi += Mathf.Floor(((float)guestItem.Agi + (float)guestSpecialy.AgiNum) * guestWeaponRatio);
						baseInt += Mathf.Floor(((float)guestItem.Int + (float)guestSpecialy.IntNum) * guestWeaponRatio);
						baseLuk += Mathf.Floor(((float)guestItem.Luk + (float)guestSpecialy.LukNum) * guestWeaponRatio);
						baseMdef += Mathf.Floor(((float)guestItem.Mdef + (float)guestSpecialy.MdefNum) * guestWeaponRatio);
						bonusHp += (float)Mathf.FloorToInt((((float)guestItem.Hp + (float)guestSpecialy.HpNum) * guestWeaponBonus.hp) * guestWeaponRatio);
						bonusDef += (float)Mathf.FloorToInt((((float)guestItem.Def + (float)guestSpecialy.DefNum) * guestWeaponBonus.def) * guestWeaponRatio);
						bonusStr += (float)Mathf.FloorToInt((((float)guestItem.Str + (float)guestSpecialy.StrNum) * guestWeaponBonus.str) * guestWeaponRatio);
						bonusAgi += (float)Mathf.FloorToInt((((float)guestItem.Agi + (float)guestSpecialy.AgiNum) * guestWeaponBonus.agi) * guestWeaponRatio);
						bonusInt += (float)Mathf.FloorToInt((((float)guestItem.Int + (float)guestSpecialy.IntNum) * guestWeaponBonus.inte) * guestWeaponRatio);
						bonusLuk += (float)Mathf.FloorToInt((((float)guestItem.Luk + (float)guestSpecialy.LukNum) * guestWeaponBonus.luk) * guestWeaponRatio);
						bonusMdef += (float)Mathf.FloorToInt((((float)guestItem.Mdef + (float)guestSpecialy.MdefNum) * guestWeaponBonus.mdef) * guestWeaponRatio);
						critical += Mathf.FloorToInt((float)guestItem.getCritical() * guestWeaponRatio);
						avoid += Mathf.FloorToInt((float)guestItem.getAvoid() * guestWeaponRatio);
						// The guest weapon's bonus icon always goes to slot 0, while guest
						// abilities use their EquipSlot.
						SetQuestWeaponBonusIcon(0, guestWeaponBonus.updown, guestSpecialy.IsBonus);
						if (guestItem.getLimitBreakDamage() > 0)
						{
							guestLimitBreakIcon.SetActive(true);
						}
						else
						{
							guestLimitBreakIcon.SetActive(false);
						}
					}
					else
					{
						// Equip data is cast to an ability record. A null record resets the slot
						// window and plus icon like an empty slot.
						m_unit_ability guestAbility = (m_unit_ability)guestItem.getEquipData();
						// The window and plus icon are found by the loop index j. In the display
						// path the item was chosen with EquipSlot equal to j, so both point at the
						// same slot.
						UISprite guestSlotWindow = slotEquipEditMenuObject.transform.Find(string.Format("Slot_{0}/Menu_Window", j)).GetComponent<UISprite>();
						GameObject guestPlusSlotIcon = slotEquipEditMenuObject.transform.Find(string.Format("Slot_{0}/PlusSlotIcon", j)).gameObject;
						if (guestAbility != null)
						{
							m_unit_specialy guestAbilitySpecialy = MenuCommon.GetCharaSpecialyData(unitData.Cid, 2, guestAbility.Id);
							MenuCommon.UnitQuestBonus guestAbilityBonus = MenuCommon.GetUnitQuestBonus(-1, 2, guestAbility.Id, -1);
							// Guest abilities update usedSlotNum, slotMax and slotCapacity by the
							// same rules as the player's own abilities, including the cap of 4 on
							// slotMax.
							usedSlotNum++;
							if (guestAbility.SlotFree)
							{
								slotMax++;
								slotCapacity++;
								if (slotMax > 4)
								{
									slotMax = 4;
								}
								guestSlotWindow.spriteName = "Menu_QuestInfoWindow_5";
								guestPlusSlotIcon.SetActive(true);
							}
							else
							{
								guestSlotWindow.spriteName = "Menu_QuestInfoWindow_0";
								guestPlusSlotIcon.SetActive(false);
							}
							// LeaderStatus abilities are skipped for stats here too, while their
							// slot counts, bonus icon and fixed critical still apply.
							if (!guestAbility.LeaderStatus)
							{
								baseHp += (float)guestAbility.Hp + (float)guestAbilitySpecialy.HpNum;
								baseDef += (float)guestAbility.Def + (float)guestAbilitySpecialy.DefNum;
								baseStr += (float)guestAbility.Str + (float)guestAbilitySpecialy.StrNum;
								baseAgi += (float)guestAbility.Agi + (float)guestAbilitySpecialy.AgiNum;
								baseInt += (float)guestAbility.Int + (float)guestAbilitySpecialy.IntNum;
								baseLuk += (float)guestAbility.Luk + (float)guestAbilitySpecialy.LukNum;
								baseMdef += (float)guestAbility.Mdef + (float)guestAbilitySpecialy.MdefNum;
								bonusHp += (float)Mathf.FloorToInt(((float)guestAbility.Hp + (float)guestAbilitySpecialy.HpNum) * guestAbilityBonus.hp);
								bonusDef += (float)Mathf.FloorToInt(((float)guestAbility.Def + (float)guestAbilitySpecialy.DefNum) * guestAbilityBonus.def);
								bonusStr += (float)Mathf.FloorToInt(((float)guestAbility.Str + (float)guestAbilitySpecialy.StrNum) * guestAbilityBonus.str);
								bonusAgi += (float)Mathf.FloorToInt(((float)guestAbility.Agi + (float)guestAbilitySpecialy.AgiNum) * guestAbilityBonus.agi);
								bonusInt += (float)Mathf.FloorToInt(((float)guestAbility.Int + (float)guestAbilitySpecialy.IntNum) * guestAbilityBonus.inte);
								bonusLuk += (float)Mathf.FloorToInt(((float)guestAbility.Luk + (float)guestAbilitySpecialy.LukNum) * guestAbilityBonus.luk);
								bonusMdef += (float)Mathf.FloorToInt(((float)guestAbility.Mdef + (float)guestAbilitySpecialy.MdefNum) * guestAbilityBonus.mdef);
								baseHp += (float)character.Hp * ((float)guestAbility.HpRate / 100f);
								baseStr += (float)character.Str * ((float)guestAbility.StrRate / 100f);
								baseAgi += (float)character.Agi * ((float)guestAbility.AgiRate / 100f);
								baseInt += (float)character.Int * ((float)guestAbility.IntRate / 100f);
								baseLuk += (float)character.Luk * ((float)guestAbility.LukRate / 100f);
								bonusHp += (float)character.Hp * ((float)guestAbility.HpRate / 100f);
								bonusStr += (float)character.Str * ((float)guestAbility.StrRate / 100f);
								bonusAgi += (float)character.Agi * ((float)guestAbility.AgiRate / 100f);
								bonusInt += (float)character.Int * ((float)guestAbility.IntRate / 100f);
								bonusLuk += (float)character.Luk * ((float)guestAbility.LukRate / 100f);
								critical += guestAbility.Critical;
								avoid += guestAbility.Avoid;
								if (guestAbility.DefRate > 0)
								{
									defRateList.Add((float)guestAbility.DefRate / 100f);
								}
								if (guestAbility.MdefRate > 0)
								{
									mdefRateList.Add((float)guestAbility.MdefRate / 100f);
								}
							}
							// The guest bonus icon is placed by the item's own EquipSlot.
							SetQuestWeaponBonusIcon(guestItem.EquipSlot, guestAbilityBonus.updown, guestAbilitySpecialy.IsBonus);
							if (guestAbility.Id == Define.IID_IKASAMADICE || guestAbility.Id == Define.IID_IKASAMADICE_R6)
							{
								hasFixedCritical = true;
								if (fixedCriticalRate < guestAbility.EffectRate)
								{
									fixedCriticalRate = guestAbility.EffectRate;
								}
							}
						}
						else
						{
							guestSlotWindow.spriteName = "Menu_QuestInfoWindow_0";
							guestPlusSlotIcon.SetActive(false);
						}
					}
				}
				else if (j != 0)
				{
					UISprite emptySlotWindow = slotEquipEditMenuObject.transform.Find(string.Format("Slot_{0}/Menu_Window", j)).GetComponent<UISprite>();
					GameObject emptyPlusSlotIcon = slotEquipEditMenuObject.transform.Find(string.Format("Slot_{0}/PlusSlotIcon", j)).gameObject;
					emptySlotWindow.spriteName = "Menu_QuestInfoWindow_0";
					emptyPlusSlotIcon.SetActive(false);
				}
			}
		}
		// IsSlotOver is true when used abilities reach the uncapped capacity.
		IsSlotOver = false;
		if (dispIllustExpansion)
		{
			// The second loop fills each slot's name label and button state. Slot items are
			// fetched again from the store instead of reusing the first loop's results.
			for (int l = 0; l < 5; l++)
			{
				GameObject slotObject = slotEquipEditMenuObject.transform.Find("Slot_" + l).gameObject;
				slotObject.SetActive(true);
				// Own slots never show the search mark. Guest slots turn it on when they hold an
				// item.
				slotObject.transform.Find("SearchMark").gameObject.SetActive(false);
				u_item slotItem = null;
				if (!IsChocoboDungeon)
				{
					// Outside the chocobo dungeon all five slots come from the player's store. In
					// the dungeon only slot 0 gets a built chocobo weapon, and slots 1 to 4 fall
					// to the empty branch.
					slotItem = MenuCommon.UserItem.getItemData(character.Id, l);
				}
				else if (l == 0)
				{
					m_unit_weapon slotChocoboWeapon;
					if (character.isDungeonChocobo)
					{
						slotChocoboWeapon = MasterData.UnitWeaponData[unitData.DefWeapon];
					}
					else
					{
						slotChocoboWeapon = MasterData.UnitWeaponData[MasterData.ChocoboWeaponData[unitData.StrWeapon[0]].WeaponID];
					}
					slotItem = new u_item(2, slotChocoboWeapon.Id, slotChocoboWeapon.LimitLv);
				}
				if (slotItem != null)
				{
					// The specialy record decides the name color. Bonus items are drawn in
					// MenuCommon.colorSpecialy, and all others are reset to white first.
					m_unit_specialy slotSpecialy = MenuCommon.GetCharaSpecialyData(unitData.Cid, slotItem.Kind, slotItem.Iid);
					slotObject.GetComponent<UIButton>().isEnabled = true;
					AutoScaleLabel itemNameLabel = slotObject.transform.Find("Text_ItemName").GetComponent<AutoScaleLabel>();
					// Kind is cast to SlotItemKind. A kind other than Weapon or Ability matches no
					// case, so the label keeps its earlier text and color.
					switch ((MasterData.SlotItemKind)slotItem.Kind)
					{
					case MasterData.SlotItemKind.Weapon:
					{
						m_unit_weapon weaponMaster = MasterData.UnitWeaponData[slotItem.Iid];
						itemNameLabel.setString(weaponMaster.Name);
						itemNameLabel.GetComponent<UILabel>().color = Color.white;
						if (slotSpecialy.IsBonus)
						{
							itemNameLabel.GetComponent<UILabel>().color = MenuCommon.colorSpecialy;
						}
						break;
					}
					case MasterData.SlotItemKind.Ability:
					{
						m_unit_ability abilityMaster = MasterData.UnitAbilityData[slotItem.Iid];
						itemNameLabel.setString(abilityMaster.Name);
						itemNameLabel.GetComponent<UILabel>().color = Color.white;
						if (slotSpecialy.IsBonus)
						{
							itemNameLabel.GetComponent<UILabel>().color = MenuCommon.colorSpecialy;
						}
						break;
					}
					}
					// Slots in the chocobo dungeon show their item but cannot be pressed.
					if (IsChocoboDungeon)
					{
						slotObject.GetComponent<UIButton>().isEnabled = false;
						slotObject.GetComponent<UIButton>().UpdateColor(false, true);
					}
				}
				else
				{
					// Empty slots stay pressable outside the chocobo dungeon and are disabled
					// inside it. UpdateColor is called so the button look matches isEnabled.
					if (!IsChocoboDungeon)
					{
						slotObject.GetComponent<UIButton>().isEnabled = true;
						slotObject.GetComponent<UIButton>().UpdateColor(true, true);
					}
					else
					{
						slotObject.GetComponent<UIButton>().isEnabled = false;
						slotObject.GetComponent<UIButton>().UpdateColor(false, true);
					}
					AutoScaleLabel emptyNameLabel = slotObject.transform.Find("Text_ItemName").GetComponent<AutoScaleLabel>();
					emptyNameLabel.GetComponent<UILabel>().color = Color.white;
					emptyNameLabel.setString(MenuCommon.NoDispString);
					// Bonus value 0 with no specialy is passed to reset the slot's quest bonus
					// icon, since the slot holds nothing.
					SetQuestWeaponBonusIcon(l, 0, false);
				}
				// A card with MaterialInfo disables every slot, overriding the per-item state
				// above.
				if (!string.IsNullOrEmpty(unitData.MaterialInfo))
				{
					slotObject.GetComponent<UIButton>().isEnabled = false;
					slotObject.GetComponent<UIButton>().UpdateColor(false, true);
				}
				// The test does not depend on l, so it gives the same result as a single check
				// after the loop. For example, slotCapacity 3 with 3 equipped abilities sets
				// IsSlotOver.
				if (usedSlotNum >= slotCapacity)
				{
					IsSlotOver = true;
				}
			}
		}
		else
		{
			for (int m = 0; m < 5; m++)
			{
				// Every guest slot starts active, enabled, with the plain window and no search
				// mark. Each is then changed to the item look or disabled as empty.
				GameObject guestSlotObject = slotEquipEditMenuObject.transform.Find("Slot_" + m).gameObject;
				guestSlotObject.SetActive(true);
				guestSlotObject.transform.Find("Menu_Window").GetComponent<UISprite>().spriteName = "Menu_QuestInfoWindow_0";
				guestSlotObject.transform.Find("SearchMark").gameObject.SetActive(false);
				guestSlotObject.GetComponent<UIButton>().isEnabled = true;
				guestSlotObject.GetComponent<UIButton>().UpdateColor(true, true);
				u_item guestSlotItem = null;
				// Guest slot items come from the same sources as in the stats pass: the first
				// display item with a matching EquipSlot, or the fixed-party slot chosen by
				// LongtapIndex with 999 mapped to 4.
				if (!UseFixParty)
				{
					if (dispIllustFlag)
					{
						foreach (u_item displayItem in Menu_GuestSelectScript.GuestItemDisplay)
						{
							if (displayItem.EquipSlot == m)
							{
								guestSlotItem = displayItem;
								break;
							}
						}
					}
				}
				else
				{
					int partyIndex = LongtapIndex;
					if (LongtapIndex == 999)
					{
						partyIndex = 4;
					}
					if (FixParty[partyIndex] != null)
					{
						guestSlotItem = FixParty[partyIndex].getSlotItem(m);
					}
				}
				if (guestSlotItem != null)
				{
					// Guest names follow the same coloring as own slots: white, or the specialy
					// color when the character has a bonus for that item.
					m_unit_specialy guestSlotSpecialy = MenuCommon.GetCharaSpecialyData(unitData.Cid, guestSlotItem.Kind, guestSlotItem.Iid);
					AutoScaleLabel guestItemNameLabel = guestSlotObject.transform.Find("Text_ItemName").GetComponent<AutoScaleLabel>();
					switch ((MasterData.SlotItemKind)guestSlotItem.Kind)
					{
					case MasterData.SlotItemKind.Weapon:
					{
						m_unit_weapon guestWeaponMaster = MasterData.UnitWeaponData[guestSlotItem.Iid];
						guestItemNameLabel.setString(guestWeaponMaster.Name);
						guestItemNameLabel.GetComponent<UILabel>().color = Color.white;
						if (guestSlotSpecialy.IsBonus)
						{
							guestItemNameLabel.GetComponent<UILabel>().color = MenuCommon.colorSpecialy;
						}
						break;
					}
					case MasterData.SlotItemKind.Ability:
					{
						m_unit_ability guestAbilityMaster = MasterData.UnitAbilityData[guestSlotItem.Iid];
						guestItemNameLabel.setString(guestAbilityMaster.Name);
						guestItemNameLabel.GetComponent<UILabel>().color = Color.white;
						if (guestSlotSpecialy.IsBonus)
						{
							guestItemNameLabel.GetComponent<UILabel>().color = MenuCommon.colorSpecialy;
						}
						break;
					}
					}
					// Guest slots that hold an item get the search mark and a different window.
					// Empty guest slots are disabled.
					guestSlotObject.transform.Find("Menu_Window").GetComponent<UISprite>().spriteName = "Menu_QuestInfoWindow_1";
					guestSlotObject.transform.Find("SearchMark").gameObject.SetActive(true);
				}
				else
				{
					AutoScaleLabel guestEmptyNameLabel = guestSlotObject.transform.Find("Text_ItemName").GetComponent<AutoScaleLabel>();
					guestEmptyNameLabel.GetComponent<UILabel>().color = Color.white;
					guestEmptyNameLabel.setString(MenuCommon.NoDispString);
					SetQuestWeaponBonusIcon(m, 0, false);
					guestSlotObject.GetComponent<UIButton>().isEnabled = false;
					guestSlotObject.GetComponent<UIButton>().UpdateColor(false, true);
				}
			}
		}
		GameObject restSlotNum = slotEquipEditMenuObject.transform.Find("RestSlotNum").gameObject;
		// The remaining-slot counter is hidden for every card that is not the player's own,
		// whatever its slot counts.
		if (dispIllustExpansion)
		{
			// Remaining slots are shown only for the player's own normal cards. Example: 3 used of
			// slotMax 4 shows "1/4".
			if (string.IsNullOrEmpty(unitData.MaterialInfo) && !unitData.isSupport() && !IsChocoboDungeon)
			{
				restSlotNum.SetActive(true);
				GameObject restSlotText = slotEquipEditMenuObject.transform.Find("RestSlotNum/Text_LestSlotNum").gameObject;
				restSlotText.GetComponent<UILabel>().text = string.Format("{0}/{1}", slotMax - usedSlotNum, slotMax);
			}
			else
			{
				restSlotNum.SetActive(false);
			}
		}
		else
		{
			restSlotNum.SetActive(false);
		}
		GameObject expNumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/EXP/EXPNum").gameObject;
		// Rest and need are both taken from the chocobo experience helpers in the dungeon, and
		// otherwise from the master id with the experience and the level.
		int restExp = (!IsChocoboDungeon) ? MenuCommon.RestExp(character.getMasterID(), character.Exp) : MenuCommon.RestChocoboExp(character);
		int needExp = (!IsChocoboDungeon) ? MenuCommon.NeedExp(character.getMasterID(), character.Lv) : MenuCommon.NeedChocoboExp(character);
		// The gauge shows gained over needed experience. Example: need 1000, rest 250 gives 0.75.
		// A need of 0 shows a full gauge instead of dividing by zero.
		int gainedExp = needExp - restExp;
		// The label shows the experience still needed, while the gauge fills by the share already
		// gained.
		expNumObject.GetComponent<UILabel>().text = string.Format("{0}", restExp);
		if (needExp > 0)
		{
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/EXP/ExpGauge").GetComponent<SimpleGauge>().setGaugeNonCallback((float)gainedExp / (float)needExp, 0f, 0f);
		}
		else
		{
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/EXP/ExpGauge").GetComponent<SimpleGauge>().setGaugeNonCallback(1f, 0f, 0f);
		}
		// Material and support cards hide all stat rows and show text instead.
		if (string.IsNullOrEmpty(unitData.MaterialInfo) && !unitData.isSupport())
		{
			// Normal cards show the status tab and all nine stat rows and hide the support tabs
			// and the material text. The same widgets may have been hidden by a previous material
			// or support card.
			slotEquipEditMenuObject.transform.Find("Tab_Status").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("Tab_Support").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("Tab_Sinansyo").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/MaterialText").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_1").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_2").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_3").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_4").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_5").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_6").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_7").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_8").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_9").gameObject.SetActive(true);
			// Over-fusion gains start at 0. Only HP, Str, Int, Agi and Luk get over-fusion and
			// plus-fusion parts; Def, Mdef, avoid and critical rows have none.
			int overFusionHp = 0;
			int overFusionStr = 0;
			int overFusionInt = 0;
			int overFusionAgi = 0;
			int overFusionLuk = 0;
			// Over-fusion gains are summed for entries 0 through OverFusionNum-1. Missing keys are
			// skipped, and zero fusions leave every gain at 0.
			for (int n = 0; n < character.OverFusionNum; n++)
			{
				if (MasterData.UnitOverFusionData.ContainsKey(n))
				{
					m_unit_over_fusion overFusion = MasterData.UnitOverFusionData[n];
					overFusionHp += overFusion.UpHP;
					overFusionStr += overFusion.UpStr;
					overFusionInt += overFusion.UpInt;
					overFusionAgi += overFusion.UpAgi;
					overFusionLuk += overFusion.UpLuk;
				}
			}
			// The plus values are the raw points from plus fusion. They are added to the sums and
			// to the avoid and critical formulas, while the counts below are only for the "+N"
			// labels.
			int plusHp = character.PlusHp;
			int plusStr = character.PlusStr;
			int plusInt = character.PlusInt;
			int plusAgi = character.PlusAgi;
			int plusLuk = character.PlusLuk;
			// This shows how many plus fusions were used, rounded up. Example: PlusHp 25 with UpHp
			// 10 gives 3, shown as "+3".
			int plusHpCount = Mathf.CeilToInt((float)character.PlusHp / (float)MasterData.PlusFusionData.UpHp);
			int plusStrCount = Mathf.CeilToInt((float)character.PlusStr / (float)MasterData.PlusFusionData.UpStr);
			int plusIntCount = Mathf.CeilToInt((float)character.PlusInt / (float)MasterData.PlusFusionData.UpInt);
			int plusAgiCount = Mathf.CeilToInt((float)character.PlusAgi / (float)MasterData.PlusFusionData.UpAgi);
			int plusLukCount = Mathf.CeilToInt((float)character.PlusLuk / (float)MasterData.PlusFusionData.UpLuk);
			// The sums add over-fusion and plus-fusion points to the quest-bonus value, truncated
			// to int. HP is floored at 1 and the other stats at 0.
			int sumHp = (int)bonusHp + overFusionHp + plusHp;
			int sumStr = (int)bonusStr + overFusionStr + plusStr;
			int sumInt = (int)bonusInt + overFusionInt + plusInt;
			int sumAgi = (int)bonusAgi + overFusionAgi + plusAgi;
			int sumLuk = (int)bonusLuk + overFusionLuk + plusLuk;
			sumHp = Math.Max(sumHp, 1);
			sumStr = Math.Max(sumStr, 0);
			sumInt = Math.Max(sumInt, 0);
			sumAgi = Math.Max(sumAgi, 0);
			sumLuk = Math.Max(sumLuk, 0);
			// Each collected rate multiplies the fully accumulated baseDef, and the rates are
			// summed rather than compounded. The same amount goes to both base and bonus. Example:
			// baseDef 300 with rates 0.1 and 0.2 adds 30 + 60 = 90, giving 390 for both.
			float defRateBonus = 0f;
			foreach (float defRate in defRateList)
			{
				defRateBonus += baseDef * defRate;
			}
			bonusDef += defRateBonus;
			baseDef += defRateBonus;
			float mdefRateBonus = 0f;
			foreach (float mdefRate in mdefRateList)
			{
				mdefRateBonus += baseMdef * mdefRate;
			}
			bonusMdef += mdefRateBonus;
			baseMdef += mdefRateBonus;
			// Clamping happens only after the Def and Mdef rates are added. HP never shows below
			// 1, and the other stats never show below 0.
			bonusHp = Math.Max(bonusHp, 1f);
			bonusDef = Math.Max(bonusDef, 0f);
			bonusStr = Math.Max(bonusStr, 0f);
			bonusAgi = Math.Max(bonusAgi, 0f);
			bonusInt = Math.Max(bonusInt, 0f);
			bonusLuk = Math.Max(bonusLuk, 0f);
			bonusMdef = Math.Max(bonusMdef, 0f);
			baseHp = Math.Max(baseHp, 1f);
			baseDef = Math.Max(baseDef, 0f);
			baseStr = Math.Max(baseStr, 0f);
			baseAgi = Math.Max(baseAgi, 0f);
			baseInt = Math.Max(baseInt, 0f);
			baseLuk = Math.Max(baseLuk, 0f);
			baseMdef = Math.Max(baseMdef, 0f);
			// Each of the first five rows has a detail number, an addition label, a sum label and
			// a plus-count label. The detail and sum labels alternate through the row's
			// CrossFadeObjectManager.
			GameObject hpNumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_1/Text_Detail/Text_Num").gameObject;
			GameObject hpAddObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_1/Text_Detail/Text_AddlNum").gameObject;
			GameObject hpSumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_1/Text_Sum").gameObject;
			GameObject hpPlusObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_1/Text_AddlNum2").gameObject;
			// The main number is the quest-bonus value. Its color is decided by comparing it with
			// the value without quest bonuses.
			hpNumObject.GetComponent<UILabel>().text = string.Format("{0}", (int)bonusHp);
			// The second and third arguments follow the row number and the page: 1 to 5 with page
			// 1 for HP to Luk, and 6 and 7 with page 2 for Def and Mdef.
			SetQuestUnitBonusColor(hpNumObject, 1, 1, (int)baseHp, (int)bonusHp);
			// The plus-count label is cleared when no plus fusions were used, so a previous card's
			// "+N" does not stay.
			if (plusHpCount > 0)
			{
				hpPlusObject.GetComponent<UILabel>().text = string.Format("+{0}", plusHpCount);
			}
			else
			{
				hpPlusObject.GetComponent<UILabel>().text = string.Empty;
			}
			GameObject strNumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_2/Text_Detail/Text_Num").gameObject;
			GameObject strAddObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_2/Text_Detail/Text_AddlNum").gameObject;
			GameObject strSumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_2/Text_Sum").gameObject;
			GameObject strPlusObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_2/Text_AddlNum2").gameObject;
			strNumObject.GetComponent<UILabel>().text = string.Format("{0}", (int)bonusStr);
			SetQuestUnitBonusColor(strNumObject, 2, 1, (int)baseStr, (int)bonusStr);
			if (plusStrCount > 0)
			{
				strPlusObject.GetComponent<UILabel>().text = string.Format("+{0}", plusStrCount);
			}
			else
			{
				strPlusObject.GetComponent<UILabel>().text = string.Empty;
			}
			GameObject intNumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_3/Text_Detail/Text_Num").gameObject;
			GameObject intAddObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_3/Text_Detail/Text_AddlNum").gameObject;
			GameObject intSumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_3/Text_Sum").gameObject;
			GameObject intPlusObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_3/Text_AddlNum2").gameObject;
			intNumObject.GetComponent<UILabel>().text = string.Format("{0}", (int)bonusInt);
			SetQuestUnitBonusColor(intNumObject, 3, 1, (int)baseInt, (int)bonusInt);
			if (plusIntCount > 0)
			{
				intPlusObject.GetComponent<UILabel>().text = string.Format("+{0}", plusIntCount);
			}
			else
			{
				intPlusObject.GetComponent<UILabel>().text = string.Empty;
			}
			GameObject agiNumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_4/Text_Detail/Text_Num").gameObject;
			GameObject agiAddObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_4/Text_Detail/Text_AddlNum").gameObject;
			GameObject agiSumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_4/Text_Sum").gameObject;
			GameObject agiPlusObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_4/Text_AddlNum2").gameObject;
			agiNumObject.GetComponent<UILabel>().text = string.Format("{0}", (int)bonusAgi);
			SetQuestUnitBonusColor(agiNumObject, 4, 1, (int)baseAgi, (int)bonusAgi);
			if (plusAgiCount > 0)
			{
				agiPlusObject.GetComponent<UILabel>().text = string.Format("+{0}", plusAgiCount);
			}
			else
			{
				agiPlusObject.GetComponent<UILabel>().text = string.Empty;
			}
			GameObject lukNumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_5/Text_Detail/Text_Num").gameObject;
			GameObject lukAddObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_5/Text_Detail/Text_AddlNum").gameObject;
			GameObject lukSumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_5/Text_Sum").gameObject;
			GameObject lukPlusObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_5/Text_AddlNum2").gameObject;
			lukNumObject.GetComponent<UILabel>().text = string.Format("{0}", (int)bonusLuk);
			SetQuestUnitBonusColor(lukNumObject, 5, 1, (int)baseLuk, (int)bonusLuk);
			if (plusLukCount > 0)
			{
				lukPlusObject.GetComponent<UILabel>().text = string.Format("+{0}", plusLukCount);
			}
			else
			{
				lukPlusObject.GetComponent<UILabel>().text = string.Empty;
			}
			// Def and Mdef rows have a single number and no fusion parts. They show the bonus
			// value after the rate step and the clamp.
			GameObject defNumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_6/Text_Num").gameObject;
			defNumObject.GetComponent<UILabel>().text = string.Format("{0}", (int)bonusDef);
			SetQuestUnitBonusColor(defNumObject, 6, 2, (int)baseDef, (int)bonusDef);
			GameObject mdefNumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_7/Text_Num").gameObject;
			mdefNumObject.GetComponent<UILabel>().text = string.Format("{0}", (int)bonusMdef);
			SetQuestUnitBonusColor(mdefNumObject, 7, 2, (int)baseMdef, (int)bonusMdef);
			GameObject avoidNumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_8/Text_Num").gameObject;
			// Avoid is total Agi (bonus, plus over fusion, plus plus-fusion) divided by 5, plus
			// the flat avoid, clamped to 0..100. Example: (250 + 0 + 50) / 5 + 5 = 65%.
			avoidNumObject.GetComponent<UILabel>().text = string.Format("{0}%", Math.Max(0, Math.Min(100, (int)((bonusAgi + (float)overFusionAgi + (float)plusAgi) / 5f + (float)avoid))));
			GameObject criticalNumObject = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_9/Text_Num").gameObject;
			if (hasFixedCritical)
			{
				// With a fixed-critical ability the row shows the highest EffectRate found, with
				// no clamp and no Luk term.
				criticalNumObject.GetComponent<UILabel>().text = string.Format("{0}%", fixedCriticalRate);
			}
			else
			{
				// Critical uses the same formula on Luk. Example: (300 + 20 + 0) / 5 + 3 = 67%,
				// and any result above 100 shows 100%.
				criticalNumObject.GetComponent<UILabel>().text = string.Format("{0}%", Math.Max(0, Math.Min(100, (int)((bonusLuk + (float)overFusionLuk + (float)plusLuk) / 5f + (float)critical))));
			}
			// One CrossFadeObjectManager per stat row for HP to Luk; Def, Mdef, avoid and critical
			// do not fade.
			CrossFadeObjectManager hpFade = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_1").GetComponent<CrossFadeObjectManager>();
			CrossFadeObjectManager strFade = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_2").GetComponent<CrossFadeObjectManager>();
			CrossFadeObjectManager intFade = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_3").GetComponent<CrossFadeObjectManager>();
			CrossFadeObjectManager agiFade = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_4").GetComponent<CrossFadeObjectManager>();
			CrossFadeObjectManager lukFade = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_5").GetComponent<CrossFadeObjectManager>();
			// The fade lists are cleared because the screen is reused. The sum label joins the
			// fade only when there is an over-fusion or plus-fusion gain, so a stat without one
			// shows only its detail.
			hpFade.ItemList.Clear();
			strFade.ItemList.Clear();
			intFade.ItemList.Clear();
			agiFade.ItemList.Clear();
			lukFade.ItemList.Clear();
			hpFade.ItemList.Add(slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_1/Text_Detail").gameObject);
			strFade.ItemList.Add(slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_2/Text_Detail").gameObject);
			intFade.ItemList.Add(slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_3/Text_Detail").gameObject);
			agiFade.ItemList.Add(slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_4/Text_Detail").gameObject);
			lukFade.ItemList.Add(slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_5/Text_Detail").gameObject);
			if (overFusionHp > 0 || plusHp > 0)
			{
				// The addition label shows over-fusion and plus points together. For example,
				// overFusionHp 100 and plusHp 25 show "+125", and the sum label shows sumHp.
				hpAddObject.GetComponent<UILabel>().text = string.Format("+{0}", overFusionHp + plusHp);
				hpSumObject.GetComponent<UILabel>().text = string.Format("{0}", sumHp);
				hpFade.ItemList.Add(hpSumObject);
			}
			else
			{
				hpAddObject.GetComponent<UILabel>().text = string.Empty;
				hpSumObject.GetComponent<UILabel>().text = string.Empty;
			}
			if (overFusionStr > 0 || plusStr > 0)
			{
				strAddObject.GetComponent<UILabel>().text = string.Format("+{0}", overFusionStr + plusStr);
				strSumObject.GetComponent<UILabel>().text = string.Format("{0}", sumStr);
				strFade.ItemList.Add(strSumObject);
			}
			else
			{
				strAddObject.GetComponent<UILabel>().text = string.Empty;
				strSumObject.GetComponent<UILabel>().text = string.Empty;
			}
			if (overFusionInt > 0 || plusInt > 0)
			{
				intAddObject.GetComponent<UILabel>().text = string.Format("+{0}", overFusionInt + plusInt);
				intSumObject.GetComponent<UILabel>().text = string.Format("{0}", sumInt);
				intFade.ItemList.Add(intSumObject);
			}
			else
			{
				intAddObject.GetComponent<UILabel>().text = string.Empty;
				intSumObject.GetComponent<UILabel>().text = string.Empty;
			}
			if (overFusionAgi > 0 || plusAgi > 0)
			{
				agiAddObject.GetComponent<UILabel>().text = string.Format("+{0}", overFusionAgi + plusAgi);
				agiSumObject.GetComponent<UILabel>().text = string.Format("{0}", sumAgi);
				agiFade.ItemList.Add(agiSumObject);
			}
			else
			{
				agiAddObject.GetComponent<UILabel>().text = string.Empty;
				agiSumObject.GetComponent<UILabel>().text = string.Empty;
			}
			if (overFusionLuk > 0 || plusLuk > 0)
			{
				lukAddObject.GetComponent<UILabel>().text = string.Format("+{0}", overFusionLuk + plusLuk);
				lukSumObject.GetComponent<UILabel>().text = string.Format("{0}", sumLuk);
				lukFade.ItemList.Add(lukSumObject);
			}
			else
			{
				lukAddObject.GetComponent<UILabel>().text = string.Empty;
				lukSumObject.GetComponent<UILabel>().text = string.Empty;
			}
			// Initialize runs only after each list is rebuilt, so the animation uses the current
			// items.
			hpFade.Initialize();
			hpFade.startAnimation();
			strFade.Initialize();
			strFade.startAnimation();
			intFade.Initialize();
			intFade.startAnimation();
			agiFade.Initialize();
			agiFade.startAnimation();
			lukFade.Initialize();
			lukFade.startAnimation();
		}
		else
		{
			// Material and support cards hide all nine stat rows and use MaterialText instead.
			// infoTxt is empty unless the card has MaterialInfo.
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_1").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_2").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_3").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_4").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/Status_5").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_6").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_7").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_8").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page2/Status_9").gameObject.SetActive(false);
			string infoTxt = string.Empty;
			if (!string.IsNullOrEmpty(unitData.MaterialInfo))
			{
				// A material card shows only the status tab. The support and book tabs are hidden,
				// and its MaterialInfo text is used.
				slotEquipEditMenuObject.transform.Find("Tab_Status").gameObject.SetActive(true);
				slotEquipEditMenuObject.transform.Find("Tab_Support").gameObject.SetActive(false);
				slotEquipEditMenuObject.transform.Find("Tab_Sinansyo").gameObject.SetActive(false);
				infoTxt = unitData.MaterialInfo;
			}
			else if (unitData.isSupport())
			{
				// A support card keeps MaterialText empty and shows the support tab only when a
				// support skill exists and the book tab only when a support book exists.
				slotEquipEditMenuObject.transform.Find("Tab_Status").gameObject.SetActive(true);
				infoTxt = string.Empty;
				m_unit_support_memoria supportSkill = unitData.getSupportSkill();
				if (supportSkill != null)
				{
					slotEquipEditMenuObject.transform.Find("Tab_Support").gameObject.SetActive(true);
					slotEquipEditMenuObject.transform.Find("SupportSet/Name").GetComponent<AutoScaleLabel>().setString(supportSkill.Title);
					// Support skill text depends on the card's level.
					slotEquipEditMenuObject.transform.Find("SupportSet/Info").GetComponent<UILabel>().text = supportSkill.getInfoText(character.Lv, null);
				}
				else
				{
					slotEquipEditMenuObject.transform.Find("Tab_Support").gameObject.SetActive(false);
				}
				m_unit_support_memoria_book supportBook = character.getSupportBook();
				if (supportBook != null)
				{
					slotEquipEditMenuObject.transform.Find("Tab_Sinansyo").gameObject.SetActive(true);
					slotEquipEditMenuObject.transform.Find("SupportBookSet/Icon").GetComponent<UISprite>().spriteName = supportBook.getIconName();
					slotEquipEditMenuObject.transform.Find("SupportBookSet/Name").GetComponent<AutoScaleLabel>().setString(supportBook.Title);
					// Support book info is shown only at the level limit; below it, a warning is
					// shown instead.
					if (character.isLimitLv())
					{
						slotEquipEditMenuObject.transform.Find("SupportBookSet/Info").gameObject.SetActive(true);
						slotEquipEditMenuObject.transform.Find("SupportBookSet/Info").GetComponent<UILabel>().text = supportBook.getInfo();
						slotEquipEditMenuObject.transform.Find("SupportBookSet/Warning").gameObject.SetActive(false);
					}
					else
					{
						slotEquipEditMenuObject.transform.Find("SupportBookSet/Info").gameObject.SetActive(false);
						slotEquipEditMenuObject.transform.Find("SupportBookSet/Warning").gameObject.SetActive(true);
					}
				}
				else
				{
					slotEquipEditMenuObject.transform.Find("Tab_Sinansyo").gameObject.SetActive(false);
				}
			}
			// The text is written before the label is activated, so support cards show an empty
			// material label.
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/MaterialText").GetComponent<UILabel>().text = infoTxt;
			slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page1/MaterialText").gameObject.SetActive(true);
		}
		if (MainMenuScript.IsTutorial)
		{
			// The cursor is hidden at the start of every tutorial visit to this screen, and each
			// branch below decides where it goes next.
			TutorialCommon.SetCursorActive(false);
			// Tutorial step 6 on the player's own card. If slot 1 is empty, only slot 1 stays
			// enabled and the cursor points at it. Otherwise every slot is disabled, and the
			// tutorial moves on to the Quest footer button.
			if (MenuCommon.Tutorial2.Progress == 6)
			{
				if (dispIllustExpansion)
				{
					// Slot 1 of the player's store is checked directly. The test is skipped for
					// other cards, so they leave the slot buttons as the loops above set them.
					u_item tutorialItem = MenuCommon.UserItem.getItemData(character.Id, 1);
					if (tutorialItem == null)
					{
						for (int slotIndex = 0; slotIndex < 5; slotIndex++)
						{
							if (slotIndex != 1)
							{
								slotEquipEditMenuObject.transform.Find("Slot_" + slotIndex).GetComponent<UIButton>().isEnabled = false;
							}
						}
						tutorialCommonCursorCheckFlag = true;
						TutorialCommon.SetCursorActive(false);
						// The cursor is placed at slot 1's local position, offset by -100, -30 and
						// -10.
						TutorialCommon.SetCursorPos(slotEquipEditMenuObject.transform.Find("Slot_1").localPosition + new Vector3(-100f, -30f, -10f));
						TutorialCommon.SetContinue(2);
					}
					else
					{
						for (int slotIndex = 0; slotIndex < 5; slotIndex++)
						{
							slotEquipEditMenuObject.transform.Find("Slot_" + slotIndex).GetComponent<UIButton>().isEnabled = false;
						}
						// With slot 1 filled, the footer input mask is shown and only the Quest
						// footer item is enabled. The cursor object is taken from the first footer
						// button.
						MainMenuScript.TutorialUtilityFlag = true;
						MainMenuScript.dispFooterInputMask();
						MainMenuScript.footerItemSetEnable(MenuCommon.MenuType.Quest);
						tutorialCursorCheckFlag = true;
						TutorialCommon.SetCursorActive(false);
						tutorialCursorObject = MainMenuScript.FooterObject.transform.Find("FooterButton1/TutorialSelectCursor").gameObject;
						TutorialCommon.SetContinue(4);
					}
				}
			}
		}
		// isSkillFusionTarget is reset for each card and set to true only by the two branches that
		// list skill characters. JobSkillChange and GilgameshText start hidden, and only their
		// branches turn them on.
		isSkillFusionTarget = false;
		slotEquipEditMenuObject.transform.Find("Tab_Skill").gameObject.SetActive(true);
		slotEquipEditMenuObject.transform.Find("SkillSet_Normal/JobSkillChange").gameObject.SetActive(false);
		slotEquipEditMenuObject.transform.Find("SkillSet_Premium/GilgameshText").gameObject.SetActive(false);
		bool jobSkillChangeFlag;
		m_unit_job_skill unitJobSkill = null;
		// The chocobo dungeon uses the overload with a null item list. Otherwise the call passes
		// whether the card belongs to someone else and whether it is an unknown memoria.
		// jobSkillChangeFlag comes back as an out value for the JobSkillChange marker.
		if (IsChocoboDungeon)
		{
			unitJobSkill = character.getUnitJobSkill((List<u_item>)null, out jobSkillChangeFlag);
		}
		else
		{
			unitJobSkill = character.getUnitJobSkill(out jobSkillChangeFlag, false, !dispIllustExpansion, isUnknownMemoria, false);
		}
		// Skill display precedence: the card's own skill, then the Gilgamesh layout, then the list
		// of characters who hold the skill, then the unit's skill with its level, then a planned
		// skill shown gray as not yet learned. If none of these applies, the tab is hidden.
		if (MasterData.UnitJobSkillData.ContainsKey(character.SkillID))
		{
			// In this branch the level label shows MenuCommon.NoDispString. A level number is
			// shown only in the unit skill branch below.
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillName").GetComponent<UILabel>().text = unitJobSkill.Name;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillName").GetComponent<UILabel>().color = Color.white;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/Text_Lv").GetComponent<UILabel>().text = MenuCommon.NoDispString;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/Text_Lv").GetComponent<UILabel>().color = Color.white;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillText").GetComponent<UILabel>().text = unitJobSkill.Info;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillText").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillWarning").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/JobSkillChange").gameObject.SetActive(jobSkillChangeFlag);
		}
		else if (character.Cid == Define.CID_GILGAMESH)
		{
			isSkillFusionTarget = true;
			slotEquipEditMenuObject.transform.Find("SkillSet_Premium/GilgameshText").gameObject.SetActive(true);
			GameObject gilgameshGrid = slotEquipEditMenuObject.transform.Find("SkillSet_Premium/Characters/Grid").gameObject;
			// This branch clears the character grid and adds no icons, leaving the Gilgamesh text
			// as the only content.
			int childCount = gilgameshGrid.transform.childCount;
			for (int childIndex = 0; childIndex < childCount; childIndex++)
			{
				// Destroy is deferred until the end of the frame, so the children stay in place
				// and the index loop stays valid.
				UnityEngine.Object.Destroy(gilgameshGrid.transform.GetChild(childIndex).gameObject);
			}
		}
		else if (unitData.RemSkillID.Count > 0)
		{
			isSkillFusionTarget = true;
			List<int> skillUserGids = new List<int>();
			// Only remembered skill ids found in UnitJobSkillData add their users. Other ids are
			// skipped without error.
			foreach (int skillID in unitData.RemSkillID)
			{
				if (MasterData.UnitJobSkillData.ContainsKey(skillID))
				{
					skillUserGids.AddRange(m_unit_character.getSkillUserGid(skillID));
				}
			}
			// Each group id appears once, even when several skills share a user.
			List<int> uniqueGids = new List<int>();
			foreach (int gid in skillUserGids)
			{
				if (!uniqueGids.Contains(gid))
				{
					uniqueGids.Add(gid);
				}
			}
			// original is the inactive template that is copied for each icon. The grid is emptied
			// first so icons from a previous card are not kept.
			GameObject original = slotEquipEditMenuObject.transform.Find("SkillSet_Premium/Characters/Character").gameObject;
			GameObject grid = slotEquipEditMenuObject.transform.Find("SkillSet_Premium/Characters/Grid").gameObject;
			int childCount2 = grid.transform.childCount;
			for (int childIndex = 0; childIndex < childCount2; childIndex++)
			{
				UnityEngine.Object.Destroy(grid.transform.GetChild(childIndex).gameObject);
			}
			// Icons sit in pairs: even indices are shifted 40 right, and each pair moves 130
			// right. Example with 4 ids: startX -85, giving positions -45, -85, 85, 45.
			int startX = (uniqueGids.Count / 2 - 1) * -65 - 20;
			int charaIndex = 0;
			foreach (int userGid in uniqueGids)
			{
				GameObject charaIcon = UnityEngine.Object.Instantiate<GameObject>(original);
				charaIcon.GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
				charaIcon.GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", userGid);
				charaIcon.transform.parent = grid.transform;
				// Example with 1 id: startX is 45, so the icon sits at 85. With 3 ids, startX is
				// -20, giving positions 20, -20 and 150.
				int posX = startX + charaIndex / 2 * 130;
				if (charaIndex % 2 == 0)
				{
					posX += 40;
				}
				charaIcon.transform.localPosition = new Vector3((float)posX, 0f, 0f);
				// Each copy takes the template's scale after parenting, so the grid parent's scale
				// does not change its size.
				charaIcon.transform.localScale = original.transform.localScale;
				charaIcon.SetActive(true);
				charaIndex++;
			}
		}
		else if (MasterData.UnitJobSkillData.ContainsKey(unitData.SkillID))
		{
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillName").GetComponent<UILabel>().text = unitJobSkill.Name;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillName").GetComponent<UILabel>().color = Color.white;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/Text_Lv").GetComponent<UILabel>().text = string.Format("Lv.{0}", unitJobSkill.SkillLv);
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/Text_Lv").GetComponent<UILabel>().color = Color.white;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillText").GetComponent<UILabel>().text = unitJobSkill.Info;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillText").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillWarning").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/JobSkillChange").gameObject.SetActive(jobSkillChangeFlag);
		}
		else if (MasterData.UnitJobSkillData.ContainsKey(unitData.PlanSkillID))
		{
			// The planned skill is shown in gray with a fixed level string. The warning joins the
			// learning skill's name, looked up by unit id, with a fixed suffix.
			m_unit_job_skill planSkill = MasterData.UnitJobSkillData[unitData.PlanSkillID];
			string learningJobSkillName = m_unit_character.getLearningJobSkillName(unitData.Id);
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillName").GetComponent<UILabel>().text = planSkill.Name;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillName").GetComponent<UILabel>().color = Color.gray;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/Text_Lv").GetComponent<UILabel>().text = "未習得";
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/Text_Lv").GetComponent<UILabel>().color = Color.gray;
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillText").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillWarning").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("SkillSet_Normal/SkillWarning").GetComponent<UILabel>().text = learningJobSkillName + "にグレードアップで習得";
		}
		else
		{
			slotEquipEditMenuObject.transform.Find("Tab_Skill").gameObject.SetActive(false);
		}
		// The leader tab appears only when the card has a leader skill. getInfoText is called with
		// false.
		m_unit_leader_skill unitLeaderSkill = character.getUnitLeaderSkill();
		if (unitLeaderSkill != null)
		{
			slotEquipEditMenuObject.transform.Find("LeaderSkill/SkillName").GetComponent<UILabel>().text = unitLeaderSkill.Name;
			slotEquipEditMenuObject.transform.Find("LeaderSkill/SkillText").GetComponent<UILabel>().text = unitLeaderSkill.getInfoText(false);
			slotEquipEditMenuObject.transform.Find("Tab_Leader").gameObject.SetActive(true);
		}
		else
		{
			slotEquipEditMenuObject.transform.Find("Tab_Leader").gameObject.SetActive(false);
		}
		// The cosmos paging state is reset so pages from the previous card are not kept.
		cosmosPremiumPageNum = 0;
		dispCosmosPage = 0;
		cosmosPremiumPageObject.Clear();
		// The premium tab and all its parts are shown only when the card has premium skill data;
		// otherwise the whole tab is hidden.
		m_unit_premium_skill premiumSkillData = character.getPremiumSkillData();
		if (premiumSkillData != null)
		{
			slotEquipEditMenuObject.transform.Find("PremiumSkill/SkillName").GetComponent<AutoScaleLabel>().setString(premiumSkillData.Name);
			// Kinds 3 and 2 build one page per cosmos text, with only the first page visible, and
			// hide the fixed pages.
			if (unitData.Kind == 3 || unitData.Kind == 2)
			{
				// Pages built for an earlier card are destroyed before new ones are made. The
				// cosmos page list was already cleared above.
				int childCount3 = cosmosPremiumTop.transform.childCount;
				for (int childIndex = childCount3 - 1; childIndex >= 0; childIndex--)
				{
					UnityEngine.Object.Destroy(cosmosPremiumTop.transform.GetChild(childIndex).gameObject);
				}
				List<string> cosmosPremiumText = MenuCommon.getCosmosPremiumText(unitData.Cid);
				// The page count equals the number of cosmos texts. An empty list makes no pages
				// but still shows cosmosPremiumTop and hides the fixed pages.
				cosmosPremiumPageNum = cosmosPremiumText.Count;
				for (int page = 0; page < cosmosPremiumPageNum; page++)
				{
					GameObject pageObject = UnityEngine.Object.Instantiate<GameObject>(cosmosPremiumTemplate);
					pageObject.transform.parent = cosmosPremiumTop.transform;
					pageObject.transform.localScale = Vector3.one;
					pageObject.transform.localPosition = cosmosPremiumTemplate.transform.localPosition;
					pageObject.transform.Find("SkillText").GetComponent<UILabel>().text = cosmosPremiumText[page];
					// Only page 0 starts visible. dispCosmosPage was reset to 0 above, so it
					// matches the first page.
					pageObject.SetActive((page == 0) ? true : false);
					cosmosPremiumPageObject.Add(pageObject);
				}
				cosmosPremiumTop.SetActive(true);
				premiumPage1Object.SetActive(false);
				premiumPage2Object.SetActive(false);
				premiumPage3Object.SetActive(false);
				premiumPage4Object.SetActive(false);
				premiumPage5Object.SetActive(false);
			}
			else
			{
				// Other kinds use the five fixed pages and hide the cosmos container. Only Page1's
				// text is written here.
				premiumPage1Object.SetActive(true);
				premiumPage2Object.SetActive(true);
				premiumPage3Object.SetActive(true);
				premiumPage4Object.SetActive(true);
				premiumPage5Object.SetActive(true);
				cosmosPremiumTop.SetActive(false);
				slotEquipEditMenuObject.transform.Find("PremiumSkill/Page1/SkillText").GetComponent<UILabel>().text = premiumSkillData.Text;
			}
			slotEquipEditMenuObject.transform.Find("Tab_PremiumSkill").gameObject.SetActive(true);
			slotEquipEditMenuObject.transform.Find("PremiumSkill/PremiumSkillIcon").gameObject.SetActive(true);
			// getMemento returns -1 when there is no memento. Any other value indexes
			// Define.MementoStr and names the icon sprite, for example 2 gives "Menu_MeIcon_2".
			int memento = premiumSkillData.getMemento();
			// Kind 3 hides memento and charge speed but still sets the icon.
			if (unitData.Kind != 3)
			{
				slotEquipEditMenuObject.transform.Find("PremiumSkill/Memento").gameObject.SetActive(true);
				slotEquipEditMenuObject.transform.Find("PremiumSkill/Memento_Text").gameObject.SetActive(true);
				slotEquipEditMenuObject.transform.Find("PremiumSkill/ChargeSpeed").gameObject.SetActive(true);
				slotEquipEditMenuObject.transform.Find("PremiumSkill/ChargeSpeed_Text").gameObject.SetActive(true);
				// A memento of -1 leaves the icon sprite unchanged and sets no memento text.
				if (memento != -1)
				{
					slotEquipEditMenuObject.transform.Find("PremiumSkill/PremiumSkillIcon").GetComponent<UISprite>().spriteName = string.Format("Menu_MeIcon_{0}", memento);
					slotEquipEditMenuObject.transform.Find("PremiumSkill/Memento_Text").GetComponent<AutoScaleLabel>().setString(Define.MementoStr[memento]);
				}
				slotEquipEditMenuObject.transform.Find("PremiumSkill/ChargeSpeed_Text").GetComponent<UILabel>().text = premiumSkillData.getChargeSpeedText();
			}
			else
			{
				slotEquipEditMenuObject.transform.Find("PremiumSkill/Memento").gameObject.SetActive(false);
				slotEquipEditMenuObject.transform.Find("PremiumSkill/Memento_Text").gameObject.SetActive(false);
				slotEquipEditMenuObject.transform.Find("PremiumSkill/ChargeSpeed").gameObject.SetActive(false);
				slotEquipEditMenuObject.transform.Find("PremiumSkill/ChargeSpeed_Text").gameObject.SetActive(false);
				if (memento != -1)
				{
					slotEquipEditMenuObject.transform.Find("PremiumSkill/PremiumSkillIcon").GetComponent<UISprite>().spriteName = string.Format("Menu_MeIcon_{0}", memento);
				}
			}
			// The Mash object on page 2 is toggled on every call, so it is hidden again for any
			// other card.
			if (selectStatusDetail.Cid == Define.CID_MASH)
			{
				premiumPage2Object.transform.Find("Mash").gameObject.SetActive(true);
			}
			else
			{
				premiumPage2Object.transform.Find("Mash").gameObject.SetActive(false);
			}
			// Serah replaces the first page's text with four memento categories. A missing
			// category keeps its previous label text.
			if (selectStatusDetail.Cid == Define.CID_SERAH)
			{
				premiumPage1Object.transform.Find("SkillText").gameObject.SetActive(false);
				premiumPage1Object.transform.Find("Memento").gameObject.SetActive(true);
				premiumPage2Object.transform.Find("Memento").gameObject.SetActive(true);
				UILabel[] mementoLabels = new UILabel[]
				{
					premiumPage1Object.transform.Find("Memento/Category1_Text").GetComponent<UILabel>(),
					premiumPage1Object.transform.Find("Memento/Category2_Text").GetComponent<UILabel>(),
					premiumPage2Object.transform.Find("Memento/Category3_Text").GetComponent<UILabel>(),
					premiumPage2Object.transform.Find("Memento/Category4_Text").GetComponent<UILabel>()
				};
				for (int categoryIndex = 0; categoryIndex < 4; categoryIndex++)
				{
					// Categories 0 to 3 are fetched by index and fill two labels on page 1 and two
					// on page 2.
					m_unit_premium_skill categorySkill = character.getPremiumSkillData(categoryIndex);
					if (categorySkill != null)
					{
						mementoLabels[categoryIndex].text = categorySkill.Text;
					}
				}
			}
			else
			{
				premiumPage1Object.transform.Find("SkillText").gameObject.SetActive(true);
				premiumPage1Object.transform.Find("Memento").gameObject.SetActive(false);
				premiumPage2Object.transform.Find("Memento").gameObject.SetActive(false);
			}
			// Quina's first page adds the frog count. A second skill, if present, shows on page 2.
			if (selectStatusDetail.Cid == Define.CID_QUINA || selectStatusDetail.Cid == Define.CID_URIANGER)
			{
				// For Quina, the frog count is appended on a new line after the premium text. For
				// Urianger, the plain premium text is used. Both write to page 1.
				string text = string.Empty;
				if (selectStatusDetail.Cid == Define.CID_QUINA)
				{
					text = string.Format("{0}\n捕まえたカエルの数: {1}", premiumSkillData.Text, character.getFrogNum());
				}
				else if (selectStatusDetail.Cid == Define.CID_URIANGER)
				{
					text = premiumSkillData.Text;
				}
				premiumPage1Object.transform.Find("SkillText").GetComponent<UILabel>().text = text;
				// The second skill is fetched by skill id 1. Page 2's text is shown only when it
				// exists and is hidden for every other card.
				m_unit_premium_skill premiumSkillDataWithSkillID = character.getPremiumSkillDataWithSkillID(1);
				if (premiumSkillDataWithSkillID != null)
				{
					premiumPage2Object.transform.Find("SkillText").gameObject.SetActive(true);
					premiumPage2Object.transform.Find("SkillText").GetComponent<UILabel>().text = premiumSkillDataWithSkillID.Text;
				}
				else
				{
					premiumPage2Object.transform.Find("SkillText").gameObject.SetActive(false);
				}
			}
			else
			{
				premiumPage2Object.transform.Find("SkillText").gameObject.SetActive(false);
			}
			// This runs after the Serah block, so King Leo's first-page text is turned back on.
			// Missing categories are cleared.
			if (selectStatusDetail.Cid == Define.CID_KINGLEO)
			{
				premiumPage1Object.transform.Find("SkillText").gameObject.SetActive(true);
				premiumPage1Object.transform.Find("SkillText").GetComponent<UILabel>().text = premiumSkillData.Text;
				premiumPage2Object.transform.Find("Memento2").gameObject.SetActive(true);
				premiumPage3Object.transform.Find("Memento2").gameObject.SetActive(true);
				premiumPage4Object.transform.Find("Memento2").gameObject.SetActive(true);
				premiumPage5Object.transform.Find("Memento2").gameObject.SetActive(true);
				UILabel[] memento2Labels = new UILabel[]
				{
					premiumPage2Object.transform.Find("Memento2/Category_Text").GetComponent<UILabel>(),
					premiumPage3Object.transform.Find("Memento2/Category_Text").GetComponent<UILabel>(),
					premiumPage4Object.transform.Find("Memento2/Category_Text").GetComponent<UILabel>(),
					premiumPage5Object.transform.Find("Memento2/Category_Text").GetComponent<UILabel>()
				};
				for (int categoryIndex = 0; categoryIndex < 4; categoryIndex++)
				{
					// Skill ids 1 to 4 fill pages 2 to 5, one category each.
					m_unit_premium_skill categorySkillWithSkillID = character.getPremiumSkillDataWithSkillID(categoryIndex + 1);
					if (categorySkillWithSkillID != null)
					{
						memento2Labels[categoryIndex].text = categorySkillWithSkillID.Text;
					}
					else
					{
						memento2Labels[categoryIndex].text = string.Empty;
					}
				}
			}
			else
			{
				premiumPage2Object.transform.Find("Memento2").gameObject.SetActive(false);
				premiumPage3Object.transform.Find("Memento2").gameObject.SetActive(false);
				premiumPage4Object.transform.Find("Memento2").gameObject.SetActive(false);
				premiumPage5Object.transform.Find("Memento2").gameObject.SetActive(false);
			}
		}
		else
		{
			slotEquipEditMenuObject.transform.Find("Tab_PremiumSkill").gameObject.SetActive(false);
		}
		// The tab mode is reset to None first, so pushTab_Status starts from no selected tab.
		statusTabMode = Menu_PartyScript.StatusTabType.None;
		// pushTab_Status runs after every tab and page has been set up for this card.
		pushTab_Status();
		// Material and support cards hide the page cursors.
		if (!string.IsNullOrEmpty(unitData.MaterialInfo) || unitData.isSupport())
		{
			// The cursors are only hidden here. For other cards they keep whatever state
			// pushTab_Status or earlier code left.
			slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(false);
			slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(false);
		}
		// Only the player's own card outside the chocobo dungeon shows the favorite lock. ON or
		// OFF follows Favorite.
		if (dispIllustExpansion)
		{
			if (!IsChocoboDungeon)
			{
				slotEquipEditMenuObject.transform.Find("LockButton").gameObject.SetActive(true);
				// Favorite picks which of the two lock states is visible, and exactly one of ON
				// and OFF is active.
				if (character.Favorite)
				{
					slotEquipEditMenuObject.transform.Find("LockButton/LockBtn_ON").gameObject.SetActive(true);
					slotEquipEditMenuObject.transform.Find("LockButton/LockBtn_OFF").gameObject.SetActive(false);
				}
				else
				{
					slotEquipEditMenuObject.transform.Find("LockButton/LockBtn_ON").gameObject.SetActive(false);
					slotEquipEditMenuObject.transform.Find("LockButton/LockBtn_OFF").gameObject.SetActive(true);
				}
			}
			else
			{
				slotEquipEditMenuObject.transform.Find("LockButton").gameObject.SetActive(false);
			}
		}
		else
		{
			slotEquipEditMenuObject.transform.Find("LockButton").gameObject.SetActive(false);
		}
		// The scroll is reset last, after all content is laid out, so the screen opens at the top
		// for the new card.
		scrollReset();
	}
}
