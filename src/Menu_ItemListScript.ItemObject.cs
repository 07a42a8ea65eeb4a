/*
 * Builds one item-list entry by cloning itemTemplate and setting up its child widgets from the
 * item's master record and its own values. A first switch on the item kind looks up the weapon,
 * ability or material record and gathers attribute flags, the flight flag, limits, the weapon
 * limit list, the slot-free flag and the limit-break flag; any other kind returns null. Those
 * values drive an icon row: a limits icon, then a flight icon, then attribute icons split into
 * cross-faded sets that fill the slots left over. After that come the favourite frame, rarity,
 * equip marker, disabling by catalog category, the EX mark, a status figure chosen by the current
 * sort or else a level readout, and last the name, type icon and bonus state icon for each kind.
 * Later switches on the same kind read the record variable that the first switch filled.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Menu_ItemListScript : BodyMenuBase
{
	/// <summary>
	/// Returns the set-up clone, or null when item_data.Kind is not Weapon, Ability or
	/// MaterialObject; count is stored as the entry's MenuItemUtility.id.
	/// </summary>
	public GameObject genItemObject(u_item item_data, int count)
	{
		// Every Find call below looks up child names on this clone, so the template must contain
		// each child that is named.
		GameObject itemObject = Object.Instantiate(itemTemplate);
		m_unit_weapon weaponData = null;
		m_unit_ability abilityData = null;
		m_unit_material materialData = null;
		// One flag for each attribute index 0 to 7; index k later picks the sprite "Attribute_" +
		// k.
		List<bool> attributeFlags = new List<bool>();
		for (int i = 0; i < 8; i++)
		{
			attributeFlags.Add(false);
		}
		bool isFlight = false;
		int limits = 0;
		List<int> limitsWeapon = new List<int>();
		bool isSlotFree = false;
		bool hasLimitBreak = false;
		switch ((MasterData.SlotItemKind)item_data.Kind)
		{
		case MasterData.SlotItemKind.Weapon:
			weaponData = MasterData.UnitWeaponData[item_data.Iid];
			// For weapons a flag is set when master value plus item value is positive. For
			// example, master 0 and item 1 gives true, and master 1 and item -1 gives false.
			attributeFlags[0] = weaponData.Attr1 + item_data.Attr1 > 0;
			attributeFlags[1] = weaponData.Attr2 + item_data.Attr2 > 0;
			attributeFlags[2] = weaponData.Attr3 + item_data.Attr3 > 0;
			attributeFlags[3] = weaponData.Attr4 + item_data.Attr4 > 0;
			attributeFlags[4] = weaponData.Attr5 + item_data.Attr5 > 0;
			attributeFlags[5] = weaponData.Attr6 + item_data.Attr6 > 0;
			attributeFlags[6] = weaponData.Attr7 + item_data.Attr7 > 0;
			attributeFlags[7] = weaponData.Attr8 + item_data.Attr8 > 0;
			isFlight = weaponData.AttrFly > 0;
			limits = weaponData.Limits;
			hasLimitBreak = item_data.getLimitBreakDamage() > 0;
			break;
		case MasterData.SlotItemKind.Ability:
			// Ability flags come from the master record alone, and only abilities replace the
			// empty limitsWeapon list and set isSlotFree.
			abilityData = MasterData.UnitAbilityData[item_data.Iid];
			attributeFlags[0] = abilityData.Attr1 > 0;
			attributeFlags[1] = abilityData.Attr2 > 0;
			attributeFlags[2] = abilityData.Attr3 > 0;
			attributeFlags[3] = abilityData.Attr4 > 0;
			attributeFlags[4] = abilityData.Attr5 > 0;
			attributeFlags[5] = abilityData.Attr6 > 0;
			attributeFlags[6] = abilityData.Attr7 > 0;
			attributeFlags[7] = abilityData.Attr8 > 0;
			isFlight = abilityData.AttrFly > 0;
			limits = abilityData.Limits;
			limitsWeapon = abilityData.LimitsWeapon;
			isSlotFree = abilityData.SlotFree;
			break;
		case MasterData.SlotItemKind.MaterialObject:
			// Materials leave every flag false, limits at 0 and the weapon list empty, so they get
			// no icon row.
			materialData = MasterData.UnitMaterialData[item_data.Iid];
			break;
		default:
			return null;
		}
		MenuItemUtility menuItemUtility = itemObject.GetComponent<MenuItemUtility>();
		menuItemUtility.id = count;
		CatalogItemOption itemOption = itemObject.GetComponent<CatalogItemOption>();
		itemOption.ItemData = item_data;
		// Starts with AttributeLineNum slots; the limits icon and the flight icon each take one,
		// which leaves fewer columns for attribute icons in each set.
		int attributeLineCount = AttributeLineNum;
		bool hasLimitsIcon = false;
		// A nonzero limits wins over limitsWeapon; only one of the two is built because both use
		// the same "LimitsIcon" child.
		if (limits != 0)
		{
			hasLimitsIcon = true;
			GameObject limitsIcon = itemObject.transform.Find("LimitsIcon").gameObject;
			limitsIcon.transform.localPosition = AttributeBasePosition;
			limitsIcon.SetActive(true);
			attributeLineCount--;
			// -1 and -2 choose fixed frame sprites; any other nonzero value is looked up as a
			// character.
			if (limits == -1)
			{
				limitsIcon.transform.Find("Frame").GetComponent<UISprite>().spriteName = "Menu_Private_1";
			}
			else if (limits == -2)
			{
				limitsIcon.transform.Find("Frame").GetComponent<UISprite>().spriteName = "Menu_Private_2";
			}
			else
			{
				limitsIcon.transform.Find("Frame").GetComponent<UISprite>().spriteName = "Menu_Private_0";
				// When the lookup gives null, the icon is hidden and hasLimitsIcon cleared, but
				// attributeLineCount stays lowered, so that slot stays reserved.
				m_unit_character characterData = m_unit_character.getCharacterData(limits);
				if (characterData != null)
				{
					GameObject charaIcon = limitsIcon.transform.Find("Chara").gameObject;
					charaIcon.SetActive(true);
					charaIcon.GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
					// Gid is padded to three digits; for example, Gid 7 gives "Menu_Job_007_0".
					charaIcon.GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", characterData.Gid);
				}
				else
				{
					hasLimitsIcon = false;
					limitsIcon.SetActive(false);
				}
			}
		}
		else if (limitsWeapon.Count > 0)
		{
			hasLimitsIcon = true;
			GameObject weaponLimitsIcon = itemObject.transform.Find("LimitsIcon").gameObject;
			weaponLimitsIcon.transform.localPosition = AttributeBasePosition;
			weaponLimitsIcon.SetActive(true);
			attributeLineCount--;
			// The hidden "Weapon" child is cloned once for each weapon kind under WeaponRoot, and
			// the clones take turns through the cross-fade manager.
			GameObject weaponTemplate = weaponLimitsIcon.transform.Find("Weapon").gameObject;
			GameObject weaponRoot = weaponLimitsIcon.transform.Find("WeaponRoot").gameObject;
			CrossFadeObjectManager weaponFade = weaponRoot.GetComponent<CrossFadeObjectManager>();
			foreach (int weaponKind in limitsWeapon)
			{
				GameObject weaponIcon = Object.Instantiate(weaponTemplate);
				weaponIcon.transform.parent = weaponRoot.transform;
				weaponIcon.transform.localPosition = weaponTemplate.transform.localPosition;
				weaponIcon.transform.localScale = weaponTemplate.transform.localScale;
				// The kind is padded to two digits; for example, kind 3 gives "Menu_ArmsIcon_03".
				weaponIcon.GetComponent<UISprite>().spriteName = string.Format("Menu_ArmsIcon_{0:D2}", weaponKind);
				weaponIcon.SetActive(true);
				weaponFade.ItemList.Add(weaponIcon);
			}
			// ItemList is filled before Initialize, and the timing fields are set before
			// startAnimation.
			weaponFade.Initialize();
			weaponFade.dispTime = 60;
			weaponFade.fadeTime = 20;
			weaponFade.fadeMode = CrossFadeObjectManager.FadeMode.Fast;
			weaponFade.startAnimation();
		}
		if (isFlight)
		{
			UISprite flightIcon = itemObject.transform.Find("AttrIcon_Flight").GetComponent<UISprite>();
			flightIcon.gameObject.SetActive(true);
			attributeLineCount--;
			// Moves one offset along only when a limits icon is showing; otherwise the flight icon
			// keeps its template position.
			if (hasLimitsIcon)
			{
				flightIcon.transform.localPosition = AttributeBasePosition + AttributeOffset;
			}
		}
		// Skipped whole when no flag is set, so the AttrSet child gets no sets.
		if (attributeFlags.Contains(true))
		{
			int attributeCount = 0;
			foreach (bool attributeFlag in attributeFlags)
			{
				if (attributeFlag)
				{
					attributeCount++;
				}
			}
			GameObject attrSet = itemObject.transform.Find("AttrSet").gameObject;
			CrossFadeObjectManager attrFade = attrSet.transform.GetComponent<CrossFadeObjectManager>();
			attrFade.Initialize();
			List<GameObject> attrSets = new List<GameObject>();
			// This is the number of sets: ceil(attributeCount / attributeLineCount). For example,
			// 5 attributes with 3 free slots gives floor(4/3) + 1 = 2 sets.
			int setCount = Mathf.FloorToInt((float)(attributeCount - 1) / (float)attributeLineCount) + 1;
			for (int j = 0; j < setCount; j++)
			{
				GameObject set = new GameObject("Set" + j);
				set.transform.parent = attrSet.transform;
				set.transform.localPosition = Vector3.zero;
				set.transform.localScale = Vector3.one;
				attrSets.Add(set);
				attrFade.ItemList.Add(set);
			}
			GameObject attrTemplate = itemObject.transform.Find("Attr").gameObject;
			bool showBoost = false;
			bool showEnchant = false;
			// Picks the marker shown on every attribute icon. Weapons always show enchant and show
			// boost per MagicBoost; abilities show boost when SorceryType is 0 and enchant
			// otherwise.
			switch ((MasterData.SlotItemKind)item_data.Kind)
			{
			case MasterData.SlotItemKind.Weapon:
				showBoost = weaponData.MagicBoost;
				showEnchant = true;
				break;
			case MasterData.SlotItemKind.Ability:
				if (abilityData.SorceryType == 0)
				{
					showBoost = true;
				}
				else
				{
					showEnchant = true;
				}
				break;
			case MasterData.SlotItemKind.MaterialObject:
				break;
			}
			// attrIndex counts only set flags, so icons are packed with no gaps whatever their
			// attribute index.
			int attrIndex = 0;
			for (int k = 0; k < attributeFlags.Count; k++)
			{
				if (!attributeFlags[k])
				{
					continue;
				}
				// For example, with 3 free slots the fifth icon (attrIndex 4) goes to set 1,
				// column 1.
				int setNo = Mathf.FloorToInt((float)attrIndex / (float)attributeLineCount);
				int column = attrIndex % attributeLineCount;
				GameObject attrIcon = Object.Instantiate(attrTemplate);
				attrIcon.transform.parent = attrSets[setNo].transform;
				// Shifted by the number of reserved slots so icons begin after the limits and
				// flight icons. For example, with two slots taken, column 0 sits at base plus two
				// offsets.
				attrIcon.transform.localPosition = AttributeBasePosition + AttributeOffset * (column + (AttributeLineNum - attributeLineCount));
				attrIcon.transform.localScale = Vector3.one;
				attrIcon.transform.Find("Icon").GetComponent<UISprite>().spriteName = "Attribute_" + k;
				attrIcon.transform.Find("Boost").gameObject.SetActive(showBoost);
				attrIcon.transform.Find("Enchant").gameObject.SetActive(showEnchant);
				attrIcon.SetActive(true);
				attrIndex++;
			}
			attrFade.startAnimation();
		}
		// Uses the list's character Cid, or 0 when listCharacterData is null; the result feeds the
		// weapon status numbers, the ability name colour and the state icon below.
		m_unit_specialy charaSpecialyData;
		if (listCharacterData != null)
		{
			charaSpecialyData = MenuCommon.GetCharaSpecialyData(listCharacterData.getUnitData().Cid, item_data.Kind, item_data.Iid);
		}
		else
		{
			charaSpecialyData = MenuCommon.GetCharaSpecialyData(0, item_data.Kind, item_data.Iid);
		}
		// Favourites get the mark and the alternate window frame; all others get the mark hidden
		// and the default frame.
		if (item_data.Favorite)
		{
			itemObject.transform.Find("FavoriteMark").gameObject.SetActive(true);
			itemObject.transform.Find("Window").GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_1";
		}
		else
		{
			itemObject.transform.Find("FavoriteMark").gameObject.SetActive(false);
			itemObject.transform.Find("Window").GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_0";
		}
		itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
		itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = item_data.getIconName();
		itemObject.transform.Find("RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetItemRarityFrameSprName(item_data);
		itemObject.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetItemRarityIconSprName(item_data);
		// Leader selection uses Define.LEADER_PID, otherwise the current party; the preset loop
		// below compares this against parties 0 to 4.
		int partyNo;
		if (Menu_PartyScript.IsLeaderSelect)
		{
			partyNo = Define.LEADER_PID;
		}
		else
		{
			partyNo = MenuCommon.UserUnit.CurrentPartyNo;
		}
		// Equip marker order: leader item first, then a preset in partyNo, then a preset in any
		// other of parties 0 to 4, then any owner, else hidden.
		if (item_data.isLeaderItem())
		{
			itemObject.transform.Find("EquipIcon").gameObject.SetActive(true);
			itemObject.transform.Find("EquipIcon").GetComponent<UISprite>().spriteName = string.Format("Menu_GoldClear_0");
		}
		else if (MenuCommon.isPresetEquip(partyNo, item_data.Id))
		{
			// The index returned by isPartyMember for the owner becomes the sprite suffix.
			int memberIndex = MenuCommon.isPartyMember(item_data.OwnerId);
			itemObject.transform.Find("EquipIcon").gameObject.SetActive(true);
			itemObject.transform.Find("EquipIcon").GetComponent<UISprite>().spriteName = string.Format("Menu_EquipIcon_{0}", memberIndex);
		}
		else
		{
			bool otherPresetEquip = false;
			for (int l = 0; l < 5; l++)
			{
				if (l != partyNo && MenuCommon.isPresetEquip(l, item_data.Id))
				{
					otherPresetEquip = true;
					itemObject.transform.Find("EquipIcon").gameObject.SetActive(true);
					itemObject.transform.Find("EquipIcon").GetComponent<UISprite>().spriteName = "Menu_EquipIcon_4";
					break;
				}
			}
			if (!otherPresetEquip)
			{
				if (!string.IsNullOrEmpty(item_data.OwnerId))
				{
					itemObject.transform.Find("EquipIcon").gameObject.SetActive(true);
					itemObject.transform.Find("EquipIcon").GetComponent<UISprite>().spriteName = "Menu_EquipIcon";
				}
				else
				{
					itemObject.transform.Find("EquipIcon").gameObject.SetActive(false);
				}
			}
		}
		MenuCommon.UnitQuestBonus unitQuestBonus = null;
		GameObject stateIcon = null;
		// Both marks are hidden first; only the sell branch below can turn SellMark back on.
		itemObject.transform.Find("SellMark").gameObject.SetActive(false);
		itemObject.transform.Find("SelectMatMark").gameObject.SetActive(false);
		// In sell mode the first matching reason disables the entry with a reason label. Only
		// entries that pass every check can show SellMark, and only when their Id is in
		// SellIDList.
		if (catalogCategory == MenuCommon.ItemCatalogCategory.ItemList && IsSellMode)
		{
			if (item_data.Favorite)
			{
				DisableDisplayLabel disableLabel = itemObject.GetComponent<DisableDisplayLabel>();
				disableLabel.isEnabled = true;
				disableLabel.reason = "お気に入り";
				itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			}
			else if (item_data.isLeaderItem())
			{
				DisableDisplayLabel disableLabel = itemObject.GetComponent<DisableDisplayLabel>();
				disableLabel.isEnabled = true;
				disableLabel.reason = "装備中";
				itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			}
			else if (!string.IsNullOrEmpty(item_data.OwnerId))
			{
				DisableDisplayLabel disableLabel = itemObject.GetComponent<DisableDisplayLabel>();
				disableLabel.isEnabled = true;
				disableLabel.reason = "装備中";
				itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			}
			else if (MenuCommon.isPartyEquipItem(item_data.Id))
			{
				DisableDisplayLabel disableLabel = itemObject.GetComponent<DisableDisplayLabel>();
				disableLabel.isEnabled = true;
				disableLabel.reason = "装備中";
				itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			}
			else if (SellIDList.Contains(item_data.Id))
			{
				itemObject.transform.Find("SellMark").gameObject.SetActive(true);
			}
		}
		// EX shows only in ItemExAlchemy, and only when the level has reached its limit and
		// isPossibleAlchemyRecipe is true.
		if (catalogCategory == MenuCommon.ItemCatalogCategory.ItemExAlchemy)
		{
			if (item_data.Lv < item_data.getLimitLv())
			{
				itemObject.transform.Find("EX").gameObject.SetActive(false);
			}
			else if (!item_data.isPossibleAlchemyRecipe())
			{
				itemObject.transform.Find("EX").gameObject.SetActive(false);
			}
			else
			{
				itemObject.transform.Find("EX").gameObject.SetActive(true);
			}
		}
		else
		{
			itemObject.transform.Find("EX").gameObject.SetActive(false);
		}
		// The category checks form an else-if chain, so at most one category's rules apply. Each
		// disabled entry gets a reason label and setEnabled(false).
		if (catalogCategory == MenuCommon.ItemCatalogCategory.ItemAlchemy)
		{
			if (item_data.Lv >= item_data.getLimitLv())
			{
				DisableDisplayLabel disableLabel = itemObject.GetComponent<DisableDisplayLabel>();
				disableLabel.isEnabled = true;
				disableLabel.reason = "MAX";
				itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			}
		}
		else if (catalogCategory == MenuCommon.ItemCatalogCategory.ItemExAlchemy)
		{
			if (!item_data.isTakeAlchemyRecipe())
			{
				DisableDisplayLabel disableLabel = itemObject.GetComponent<DisableDisplayLabel>();
				disableLabel.isEnabled = true;
				disableLabel.reason = "MAX";
				itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			}
		}
		else if (catalogCategory == MenuCommon.ItemCatalogCategory.SkillPrismMaterial)
		{
			if (item_data.Favorite)
			{
				DisableDisplayLabel disableLabel = itemObject.GetComponent<DisableDisplayLabel>();
				disableLabel.isEnabled = true;
				disableLabel.reason = "お気に入り";
				itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			}
		}
		else if (catalogCategory == MenuCommon.ItemCatalogCategory.RecycleWeapon)
		{
			if (item_data.Favorite)
			{
				DisableDisplayLabel disableLabel = itemObject.GetComponent<DisableDisplayLabel>();
				disableLabel.isEnabled = true;
				disableLabel.reason = "お気に入り";
				itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			}
			else if (item_data.LearningAdditional.Count == 0)
			{
				DisableDisplayLabel disableLabel = itemObject.GetComponent<DisableDisplayLabel>();
				disableLabel.isEnabled = true;
				disableLabel.reason = "選択不可";
				itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			}
		}
		else if (catalogCategory == MenuCommon.ItemCatalogCategory.NoOwnerItem && slotOverCheck)
		{
			if (equipViewItem == null)
			{
				if (!item_data.isSlotFree())
				{
					DisableDisplayLabel disableLabel = itemObject.GetComponent<DisableDisplayLabel>();
					disableLabel.isEnabled = true;
					disableLabel.reason = "選択不可";
					itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
				}
			}
			else if (equipViewItem.isSlotFree() && !item_data.isSlotFree())
			{
				DisableDisplayLabel disableLabel = itemObject.GetComponent<DisableDisplayLabel>();
				disableLabel.isEnabled = true;
				disableLabel.reason = "選択不可";
				itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
			}
		}
		// Looked up with -1 as the first argument; its per-stat multipliers scale weapon figures
		// and updown drives the state icon.
		unitQuestBonus = MenuCommon.GetUnitQuestBonus(-1, item_data.Kind, item_data.Iid);
		// Turned on here; the kind switch at the end hides it again when there is no bonus.
		stateIcon = itemObject.transform.Find("StateIcon_0").gameObject;
		stateIcon.SetActive(true);
		itemObject.transform.Find("SlotPlus").gameObject.SetActive(isSlotFree);
		itemObject.transform.Find("LimitBreak").gameObject.SetActive(hasLimitBreak);
		bool showStatus = false;
		bool showLevel = false;
		string statusTitle = string.Empty;
		int statusValue = 0;
		bool isPercent = false;
		// The sort setting for this catalog category picks the figure shown. Each case reads the
		// stat in its own code (for example, Memoria_Agi shows hp), and any sort not listed shows
		// the level instead.
		SortType sort = MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].sort;
		switch ((MasterData.SlotItemKind)item_data.Kind)
		{
		case MasterData.SlotItemKind.Weapon:
			switch (sort)
			{
			case SortType.Memoria_Agi:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["hp"];
				// Item stat plus specialty bonus, scaled by the quest multiplier and floored. For
				// example, 100 + 20 = 120, and 120 × 1.5 gives 180. A zero sum skips the multiply.
				statusValue = item_data.Hp + charaSpecialyData.HpNum;
				if (statusValue != 0)
				{
					statusValue = Mathf.FloorToInt((float)statusValue * unitQuestBonus.hp);
				}
				break;
			case SortType.Memoria_Luk:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["str"];
				statusValue = item_data.Str + charaSpecialyData.StrNum;
				if (statusValue != 0)
				{
					statusValue = Mathf.FloorToInt((float)statusValue * unitQuestBonus.str);
				}
				break;
			case SortType.Memoria_Grade:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["int"];
				statusValue = item_data.Int + charaSpecialyData.IntNum;
				if (statusValue != 0)
				{
					statusValue = Mathf.FloorToInt((float)statusValue * unitQuestBonus.inte);
				}
				break;
			case SortType.Memoria_Party:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["agi"];
				statusValue = item_data.Agi + charaSpecialyData.AgiNum;
				if (statusValue != 0)
				{
					statusValue = Mathf.FloorToInt((float)statusValue * unitQuestBonus.agi);
				}
				break;
			case SortType.Memoria_OverFusion:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["luk"];
				statusValue = item_data.Luk + charaSpecialyData.LukNum;
				if (statusValue != 0)
				{
					statusValue = Mathf.FloorToInt((float)statusValue * unitQuestBonus.luk);
				}
				break;
			case SortType.Memoria_Blank3:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["def"];
				statusValue = item_data.Def + charaSpecialyData.DefNum;
				if (statusValue != 0)
				{
					statusValue = Mathf.FloorToInt((float)statusValue * unitQuestBonus.def);
				}
				break;
			case SortType.Memoria_Blank4:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["mdef"];
				statusValue = item_data.Mdef + charaSpecialyData.MdefNum;
				if (statusValue != 0)
				{
					statusValue = Mathf.FloorToInt((float)statusValue * unitQuestBonus.mdef);
				}
				break;
			// Alchemy exp, limit break, critical and avoid are not scaled by the quest bonus;
			// critical and avoid are shown as percentages.
			case SortType.Memoria_Int:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["alc_exp"];
				statusValue = item_data.getAlchemyExp();
				break;
			case SortType.Item_LimitBreak:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["limit_break"];
				statusValue = item_data.getLimitBreakDamage();
				break;
			case SortType.Item_Critical:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["critical"];
				statusValue = item_data.getCritical();
				isPercent = true;
				break;
			case SortType.Memoria_Blank5:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["avoid"];
				statusValue = item_data.getAvoid();
				isPercent = true;
				break;
			default:
				showLevel = true;
				break;
			}
			break;
		case MasterData.SlotItemKind.Ability:
		{
			// For abilities, LeaderStatus forces 0, which hides the figure later. Otherwise the
			// flat value is used, and the rate is used, marked as a percentage, only when the flat
			// value is 0.
			m_unit_ability equipAbility = (m_unit_ability)item_data.getEquipData();
			switch (sort)
			{
			case SortType.Memoria_Agi:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["hp"];
				if (equipAbility.LeaderStatus)
				{
					statusValue = 0;
				}
				else if (equipAbility.Hp != 0)
				{
					statusValue = equipAbility.Hp;
				}
				else if (equipAbility.HpRate != 0)
				{
					isPercent = true;
					statusValue = equipAbility.HpRate;
				}
				break;
			case SortType.Memoria_Luk:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["str"];
				if (equipAbility.LeaderStatus)
				{
					statusValue = 0;
				}
				else if (equipAbility.Str != 0)
				{
					statusValue = equipAbility.Str;
				}
				else if (equipAbility.StrRate != 0)
				{
					isPercent = true;
					statusValue = equipAbility.StrRate;
				}
				break;
			case SortType.Memoria_Grade:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["int"];
				if (equipAbility.LeaderStatus)
				{
					statusValue = 0;
				}
				else if (equipAbility.Int != 0)
				{
					statusValue = equipAbility.Int;
				}
				else if (equipAbility.IntRate != 0)
				{
					isPercent = true;
					statusValue = equipAbility.IntRate;
				}
				break;
			case SortType.Memoria_Party:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["agi"];
				if (equipAbility.LeaderStatus)
				{
					statusValue = 0;
				}
				else if (equipAbility.Agi != 0)
				{
					statusValue = equipAbility.Agi;
				}
				else if (equipAbility.AgiRate != 0)
				{
					isPercent = true;
					statusValue = equipAbility.AgiRate;
				}
				break;
			case SortType.Memoria_OverFusion:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["luk"];
				if (equipAbility.LeaderStatus)
				{
					statusValue = 0;
				}
				else if (equipAbility.Luk != 0)
				{
					statusValue = equipAbility.Luk;
				}
				else if (equipAbility.LukRate != 0)
				{
					isPercent = true;
					statusValue = equipAbility.LukRate;
				}
				break;
			case SortType.Memoria_Blank3:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["def"];
				if (equipAbility.LeaderStatus)
				{
					statusValue = 0;
				}
				else if (equipAbility.Def != 0)
				{
					statusValue = equipAbility.Def;
				}
				else if (equipAbility.DefRate != 0)
				{
					isPercent = true;
					statusValue = equipAbility.DefRate;
				}
				break;
			case SortType.Memoria_Blank4:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["mdef"];
				if (equipAbility.LeaderStatus)
				{
					statusValue = 0;
				}
				else if (equipAbility.Mdef != 0)
				{
					statusValue = equipAbility.Mdef;
				}
				else if (equipAbility.MdefRate != 0)
				{
					isPercent = true;
					statusValue = equipAbility.MdefRate;
				}
				break;
			// Charge count is listed only for abilities; under this sort, weapons fall to the
			// level readout.
			case SortType.Item_Charge:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["charge"];
				statusValue = item_data.getChargeCount();
				break;
			case SortType.Memoria_Int:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["alc_exp"];
				statusValue = item_data.getAlchemyExp();
				break;
			case SortType.Item_Critical:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["critical"];
				if (equipAbility.LeaderStatus)
				{
					statusValue = 0;
				}
				else
				{
					statusValue = item_data.getCritical();
				}
				isPercent = true;
				break;
			case SortType.Memoria_Blank5:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["avoid"];
				if (equipAbility.LeaderStatus)
				{
					statusValue = 0;
				}
				else
				{
					statusValue = item_data.getAvoid();
				}
				isPercent = true;
				break;
			case SortType.Item_LimitBreak:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["limit_break"];
				statusValue = item_data.getLimitBreakDamage();
				break;
			default:
				showLevel = true;
				break;
			}
			break;
		}
		case MasterData.SlotItemKind.MaterialObject:
			// Materials show a figure only for Memoria_Int; any other sort leaves both showStatus
			// and showLevel false, so status and level are both hidden.
			switch (sort)
			{
			case SortType.Memoria_Int:
				showStatus = true;
				statusTitle = MenuCommon.StatusTextDataDict["alc_exp"];
				statusValue = item_data.getAlchemyExp();
				break;
			}
			break;
		}
		if (showStatus)
		{
			// A zero value hides the title and the number even though a status was chosen.
			if (statusValue != 0)
			{
				itemObject.transform.Find("Status_Title").gameObject.SetActive(true);
				itemObject.transform.Find("Status_Num").gameObject.SetActive(true);
				itemObject.transform.Find("Status_Title").GetComponent<AutoScaleLabel>().setString(statusTitle);
				string statusText = string.Empty;
				// Positive values get "+" except under the charge and alchemy-exp sorts, and
				// negative values get "-" before the magnitude. For example, a rate of -5 becomes
				// "-5%".
				if (statusValue > 0)
				{
					if (sort == SortType.Item_Charge || sort == SortType.Memoria_Int)
					{
						statusText = $"{Mathf.Abs(statusValue)}";
					}
					else
					{
						statusText = $"+{Mathf.Abs(statusValue)}";
					}
				}
				else
				{
					statusText = $"-{Mathf.Abs(statusValue)}";
				}
				if (isPercent)
				{
					statusText = $"{statusText}%";
				}
				itemObject.transform.Find("Status_Num").GetComponent<AutoScaleLabel>().setString(statusText);
			}
			else
			{
				itemObject.transform.Find("Status_Title").gameObject.SetActive(false);
				itemObject.transform.Find("Status_Num").gameObject.SetActive(false);
			}
		}
		else
		{
			itemObject.transform.Find("Status_Title").gameObject.SetActive(false);
			itemObject.transform.Find("Status_Num").gameObject.SetActive(false);
		}
		if (showLevel)
		{
			// At or above the limit only the max label shows. Otherwise the level and its cap
			// show, for example "12" and "/ 50". Text_Lv keeps its template state in this branch.
			if (item_data.Lv >= item_data.getLimitLv())
			{
				itemObject.transform.Find("Text_LvNum").gameObject.SetActive(false);
				itemObject.transform.Find("Text_LvMax").gameObject.SetActive(true);
				itemObject.transform.Find("Text_Max").gameObject.SetActive(false);
			}
			else
			{
				itemObject.transform.Find("Text_LvNum").GetComponent<UILabel>().text = item_data.Lv.ToString();
				itemObject.transform.Find("Text_LvMax").gameObject.SetActive(false);
				itemObject.transform.Find("Text_Max").gameObject.SetActive(true);
				itemObject.transform.Find("Text_Max").GetComponent<UILabel>().text = $"/ {item_data.getLimitLv()}";
			}
		}
		else
		{
			itemObject.transform.Find("Text_Lv").gameObject.SetActive(false);
			itemObject.transform.Find("Text_LvNum").gameObject.SetActive(false);
			itemObject.transform.Find("Text_LvMax").gameObject.SetActive(false);
			itemObject.transform.Find("Text_Max").gameObject.SetActive(false);
		}
		// Both type icons are hidden first, and the kind switch below turns on at most one.
		itemObject.transform.Find("ArmsIcon").gameObject.SetActive(false);
		itemObject.transform.Find("MagicIcon").gameObject.SetActive(false);
		switch ((MasterData.SlotItemKind)item_data.Kind)
		{
		case MasterData.SlotItemKind.Weapon:
			itemObject.transform.Find("ItemName").GetComponent<UILabel>().text = weaponData.Name;
			itemObject.transform.Find("ArmsIcon").gameObject.SetActive(true);
			// The weapon's Kind is padded to two digits to match the weapon-limit icon sprites.
			itemObject.transform.Find("ArmsIcon").GetComponent<UISprite>().spriteName = $"Menu_ArmsIcon_{weaponData.Kind:00}";
			// The state icon hides when updown is 0 and there is no specialty bonus; otherwise
			// GetBonusUpDown picks its sprite from both.
			if (unitQuestBonus.updown == 0 && !charaSpecialyData.IsBonus)
			{
				stateIcon.SetActive(false);
			}
			else
			{
				stateIcon.GetComponent<UISprite>().spriteName = MenuCommon.GetBonusUpDown(unitQuestBonus.updown, charaSpecialyData.IsBonus);
			}
			break;
		case MasterData.SlotItemKind.Ability:
		{
			bool noMagicIcon = false;
			// SorceryType 1, 2 and 3 pick a magic sprite. Any other value leaves MagicIcon hidden
			// and moves the name 23 units left into the free space.
			if (abilityData.SorceryType == 1)
			{
				itemObject.transform.Find("MagicIcon").gameObject.SetActive(true);
				itemObject.transform.Find("MagicIcon").GetComponent<UISprite>().spriteName = "Menu_MagicIcon_White";
			}
			else if (abilityData.SorceryType == 2)
			{
				itemObject.transform.Find("MagicIcon").gameObject.SetActive(true);
				itemObject.transform.Find("MagicIcon").GetComponent<UISprite>().spriteName = "Menu_MagicIcon_Black";
			}
			else if (abilityData.SorceryType == 3)
			{
				itemObject.transform.Find("MagicIcon").gameObject.SetActive(true);
				itemObject.transform.Find("MagicIcon").GetComponent<UISprite>().spriteName = "Menu_MagicIcon_Beast";
			}
			else
			{
				noMagicIcon = true;
			}
			UILabel nameLabel = itemObject.transform.Find("ItemName").GetComponent<UILabel>();
			nameLabel.text = abilityData.Name;
			// Set to white first so the specialty colour is the only override.
			nameLabel.color = Color.white;
			if (charaSpecialyData.IsBonus)
			{
				nameLabel.color = MenuCommon.colorSpecialy;
			}
			if (noMagicIcon)
			{
				nameLabel.transform.localPosition = new Vector3(nameLabel.transform.localPosition.x - 23f, nameLabel.transform.localPosition.y, nameLabel.transform.localPosition.z);
			}
			if (unitQuestBonus.updown == 0 && !charaSpecialyData.IsBonus)
			{
				stateIcon.SetActive(false);
			}
			else
			{
				stateIcon.GetComponent<UISprite>().spriteName = MenuCommon.GetBonusUpDown(unitQuestBonus.updown, charaSpecialyData.IsBonus);
			}
			// During tutorial progress 6 or 7 without the utility flag, only the ability with Id 1
			// is enabled and given the cursor, and every other ability is disabled. This runs
			// after the category checks, so it overrides their enabled state.
			if (MainMenuScript.IsTutorial && (MenuCommon.Tutorial2.Progress == 6 || MenuCommon.Tutorial2.Progress == 7) && !MainMenuScript.TutorialUtilityFlag)
			{
				if (abilityData.Id == 1)
				{
					Menu_PartyScript.TutorialCursorCheckFlag = true;
					itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(true);
					Menu_PartyScript.TutorialCursorObject = itemObject.transform.Find("TutorialSelectCursor").gameObject;
					itemObject.transform.Find("TutorialSelectCursor").gameObject.SetActive(true);
					TutorialCommon.SetCursorActive(false);
				}
				else
				{
					itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
				}
			}
			break;
		}
		case MasterData.SlotItemKind.MaterialObject:
		{
			UILabel nameLabel = itemObject.transform.Find("ItemName").GetComponent<UILabel>();
			nameLabel.text = materialData.Name;
			// Materials never have a magic icon, so their name always takes the same 23-unit shift
			// left.
			nameLabel.transform.localPosition = new Vector3(nameLabel.transform.localPosition.x - 23f, nameLabel.transform.localPosition.y, nameLabel.transform.localPosition.z);
			// Materials have no bonus to show, so the state icon is always hidden.
			stateIcon.SetActive(false);
			break;
		}
		}
		return itemObject;
	}
}
