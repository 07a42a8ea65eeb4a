/*
 * Fills one guest list entry from a GuestInfo in setData: leader stats and skill, equipment slots,
 * HP with its up or down colour, bonus badges, endless floor and the player title. setData records
 * whether the skill and bonus objects ended up active, so setDataExtension can restore them when
 * the entry toggles between its normal view and the leader-skill view. Taps go to guestClick,
 * which selects an enabled guest or warns about a disabled one, and to the slot handlers, which
 * find the item through getGuestEquip by EquipSlot.
 */
using System.Collections.Generic;
using UnityEngine;

public class Guest_GuestDragContents : MonoBehaviour {
	public UILabel userName = null;
	public UILabel atk = null;
	public UILabel hp = null;
	public UILabel jobLv = null;
	public UILabel jobName = null;
	public UISprite jobRare = null;
	public UISprite charaGra = null;
	public GameObject friend = null;
	public GameObject bonusObj = null;
	public UISprite window = null;
	public UILabel userRank = null;
	public GameObject zzzMark = null;
	public GameObject skillSet = null;
	public GameObject firstBonus = null;

	public GameObject extCursor = null;
	public GameObject leaderSkillEffect = null;
	public GameObject leaderSkillSet = null;
	public UILabel leaderSkillInfo = null;
	public GameObject leaderSkillAnim = null;

	public GameObject[] normalItems;

	private GuestInfo guestInfo = null;
	/// <summary>
	/// Position of this entry in the list, copied into Menu_GuestSelectScript.selectIndex when an
	/// enabled guest is tapped.
	/// </summary>
	private int listIndex = 0;
	private bool isExtDispMode = false;
	/// <summary>
	/// This flag and the next two hold the active states that setData chose, so leaving the
	/// extended view can put them back.
	/// </summary>
	private bool skillsetEnable = false;
	private bool epBonusEnabled = false;
	private bool officialepBonusEnabled = false;

	public GameObject overFusionSet = null;
	public UISprite namePlate = null;

	public GameObject itemSlot = null;
	public UISprite premiumSkillIcon = null;

	public GameObject endlessSet = null;
	public UISprite endlessFloorIcon = null;
	public UISprite endlessFrameIcon = null;
	public UILabel endlessFloorNum = null;

	public GameObject official = null;
	public GameObject officialBonus = null;
	public UISprite gradeNameWindow = null;
	/// <summary>
	/// Combined width budget in local units that the title and the user name are shrunk to fit.
	/// </summary>
	private static float UserTitleNameWidth = 270f;
	public UILabel titleName = null;

	// GuestInfo情報でドラッグコンテンツの情報をセットする
	public void setData(GuestInfo info, int index) {
		this.guestInfo = info;
		this.listIndex = index;
		this.gameObject.GetComponent<CatalogItemOption>().CharacterStatus = info.reader;


		userName.text = guestInfo.name;
		if (guestInfo.reader.isLimitLv()) {
			jobLv.text = MenuCommon.LvMaxString;
		}
		else {
			jobLv.text = guestInfo.reader.Lv.ToString();
		}
		jobName.text = guestInfo.reader.getName();
		charaGra.atlas = AssetLoader.GetCharaAtlas();
		charaGra.spriteName = string.Format("Menu_Job_{0:D3}_0", guestInfo.reader.getGid());
		string gradeIconName = MenuCommon.getGradeIconName(guestInfo.reader);
		if (string.IsNullOrEmpty(gradeIconName)) {
			jobRare.gameObject.SetActive(false);
		} else {
			jobRare.gameObject.SetActive(true);
			jobRare.spriteName = gradeIconName;
			Utility.Log(gradeIconName);
		}
		userRank.text = guestInfo.rank.ToString();
		if (info.is_official) {
			window.spriteName = "Menu_MemoriaBar_2";
			gradeNameWindow.spriteName = "Menu_NameBar_2";
		}
		// The friend and official badges are exclusive: official friends show only the official
		// badge, and non-friends show neither.
		if (info.is_friend) {
			if (info.is_official) {
				official.SetActive(true);
				friend.SetActive(false);
			} else {
				friend.SetActive(true);
				official.SetActive(false);
			}
		} else {
			friend.SetActive(false);
			official.SetActive(false);
		}
		if (info.is_enable) {
			window.color = Color.white;
			namePlate.color = Color.white;
			zzzMark.SetActive(false);
		} else {
			window.color = Color.gray;
			namePlate.color = Color.gray;
			zzzMark.SetActive(true);
		}

		bool skillAbleItem = false;
		int searchId = 0;
		bool gidSkillflg = false;
		m_unit_character unit = info.reader.getUnitData();
		// 変身スキル付きの道具が見つかれば変更
		if (info.reader.SkillID != 0) {
			skillAbleItem = true;
			searchId = info.reader.SkillID;
			gidSkillflg = true;
		} else if (unit.SkillID != 0) {
			skillAbleItem = true;
			searchId = unit.SkillID;
		}

		if (skillAbleItem) {
			List<m_unit_job_skill_change> skillChanges = m_unit_job_skill_change.getJobSkillChange(searchId);
			// A change entry applies when an equipped item of Kind 2 has Iid equal to ChangeAbiId
			// and the target skill exists. The break exits only the item loop, so a later change
			// entry that also matches overwrites searchId.
			foreach (m_unit_job_skill_change sc in skillChanges) {
				foreach (u_item setItem in info.items) {
					if (setItem != null && setItem.Kind == 2 && setItem.Iid == sc.ChangeAbiId && MasterData.UnitJobSkillData.ContainsKey(sc.ChangeSkillId)) {
						searchId = sc.ChangeSkillId;
						break;
					}
				}
			}

			if (MasterData.UnitJobSkillData.ContainsKey(searchId)) {
				m_unit_job_skill skill = MasterData.UnitJobSkillData[searchId];
				skillSet.SetActive(true);

				skillSet.transform.FindChild("Name").GetComponent<AutoScaleLabel>().setString(skill.Name);
			} else {
				skillSet.SetActive(false);
			}
		} else {
			skillSet.SetActive(false);
		}
		// Cached so setDataExtension(false) can restore the skill set after showing the normal
		// items again.
		skillsetEnable = skillSet.activeSelf;
		if (unit.OverFusionLimit > 0) {
			// For example, with OverFusionLimit 3 and OverFusionNum 2, pips 1 and 2 are lit, pip 3
			// is unlit, and pips 4 and 5 are hidden.
			for (int i = 1; i <= 5; ++i) {
				if (i > unit.OverFusionLimit) {
					overFusionSet.transform.FindChild("OverFusionLv_" + i).gameObject.SetActive(false);
					continue;
				}
				overFusionSet.transform.FindChild("OverFusionLv_" + i).gameObject.SetActive(true);
				UISprite sp = overFusionSet.transform.FindChild("OverFusionLv_" + i).GetComponent<UISprite>();
				if (info.reader.OverFusionNum >= i) {
					sp.spriteName = "Menu_OverFusionLv_1";
				} else {
					sp.spriteName = "Menu_OverFusionLv_0";
				}
			}
		} else {
			overFusionSet.transform.FindChild("OverFusionLv_1").gameObject.SetActive(false);
			overFusionSet.transform.FindChild("OverFusionLv_2").gameObject.SetActive(false);
			overFusionSet.transform.FindChild("OverFusionLv_3").gameObject.SetActive(false);
			overFusionSet.transform.FindChild("OverFusionLv_4").gameObject.SetActive(false);
			overFusionSet.transform.FindChild("OverFusionLv_5").gameObject.SetActive(false);
		}

		// プレミアムスキル
		m_unit_premium_skill prem = info.reader.getPremiumSkillData();
		if (prem != null) {
			premiumSkillIcon.gameObject.SetActive(true);
			int mementoId = prem.getMemento();
			// With a memento id of -1, the icon is still shown but keeps whatever sprite name it
			// already had.
			if (mementoId != -1) {
				premiumSkillIcon.spriteName = string.Format("Menu_MeIcon_{0}", mementoId);
			}
		} else {
			premiumSkillIcon.gameObject.SetActive(false);
		}

		// 装備品
		for (int i = 0; i < 5; i++) {
			itemSlot.transform.FindChild("Slot_" + (i + 1) + "/SlotIcon").gameObject.SetActive(false);
			itemSlot.transform.FindChild("Slot_" + (i + 1) + "/SlotRareFrame").gameObject.SetActive(false);
			itemSlot.transform.FindChild("Slot_" + (i + 1) + "/Empty_SlotRareFrame").gameObject.SetActive(true);
			itemSlot.transform.FindChild("Slot_" + (i + 1) + "/StateIcon_0").gameObject.SetActive(false);
		}


		// ステータス変更アイテム
		int hpUpStatus = info.reader.getStatus(u_character.Status.HP, u_character.GetArea.ALL);
		int hpEquipStatus = 0;
		int hpBaseItemStatus = 0;
		foreach(u_item item in info.items) {
			if (item == null) {
				continue;
			}

			int equipIndex = item.EquipSlot;
			int updown2 = 0;
			m_unit_specialy sp = new m_unit_specialy();
			if (item.EquipSlot == 0) {
				// EquipSlot 0 items scale their Hp by the quest bonus and by the gilgamesh rate,
				// while the base sum uses the rate only. For example, Hp 100, bonus 1.5 and rate
				// 1.2 add 180 to the equip sum and 120 to the base sum.
				sp = MenuCommon.GetCharaSpecialyData(unit.Cid, item.Kind, item.Iid);
				MenuCommon.UnitQuestBonus unitBonus = MenuCommon.GetUnitQuestBonus(-1, item.Kind, item.Iid, -1);
				updown2 = unitBonus.updown;
				
				float rate = 1f;
				if (info.gilgamesh_skill != -1) {
					rate = u_character.calcWeaponRatioFromSkill(info.gilgamesh_skill);
				}

				hpEquipStatus += Mathf.FloorToInt((float)(item.Hp * unitBonus.hp * rate));
				hpBaseItemStatus += Mathf.FloorToInt((float)(item.Hp * rate));
			} else {
				// Items with a nonzero EquipSlot are treated as abilities and looked up with kind
				// 2. They add a flat Hp, bonus-scaled in the equip sum only, plus HpRate percent
				// of the leader's Hp in both sums.
				m_unit_ability ability = (m_unit_ability)item.getEquipData();
				sp = MenuCommon.GetCharaSpecialyData(unit.Cid, 2, ability.Id);
				MenuCommon.UnitQuestBonus unitBonus = MenuCommon.GetUnitQuestBonus(-1, 2, ability.Id, -1);
				updown2 = unitBonus.updown;
				hpEquipStatus += Mathf.FloorToInt((float)ability.Hp * unitBonus.hp);
				hpEquipStatus += Mathf.FloorToInt((float)(guestInfo.reader.Hp * (ability.HpRate / 100f)));
				hpBaseItemStatus += ability.Hp;
				hpBaseItemStatus += Mathf.FloorToInt((float)(guestInfo.reader.Hp * (ability.HpRate / 100f)));
			}

			// EquipSlot is used as a zero-based slot index, so EquipSlot 2 fills Slot_3.
			GameObject equip = itemSlot.transform.FindChild("Slot_" + (equipIndex + 1) + "/SlotIcon").gameObject;
			equip.SetActive(true);
			equip.GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
			equip.GetComponent<UISprite>().spriteName = item.getIconName();

			GameObject rareframe = itemSlot.transform.FindChild("Slot_" + (equipIndex + 1) + "/SlotRareFrame").gameObject;
			rareframe.SetActive(true);
			rareframe.GetComponent<UISprite>().spriteName = MenuCommon.GetItemRarityFrameSprName(item);
			itemSlot.transform.FindChild("Slot_" + (equipIndex + 1) + "/Empty_SlotRareFrame").gameObject.SetActive(false);

			GameObject stateIcon = itemSlot.transform.FindChild("Slot_" + (equipIndex + 1) + "/StateIcon_0").gameObject;
			stateIcon.SetActive(true);
			stateIcon.GetComponent<UISprite>().spriteName = MenuCommon.GetBonusUpDown(updown2, sp.IsBonus);

			// The state icon is hidden when the item has neither an up/down bonus nor a specialty
			// bonus.
			if (updown2 == 0 && !sp.IsBonus) {
				stateIcon.SetActive(false);
			}

		}

		// A total of zero or less is displayed as 1.
		if (hpUpStatus + hpEquipStatus > 0) {
			hp.text = (hpUpStatus + hpEquipStatus).ToString();
		} else {
			// 上昇も下降も無し(現状HP0は無いけど。。。)
			hp.text = "1";
		}
		int rareHp = guestInfo.reader.Hp + guestInfo.reader.getStatus(u_character.Status.HP, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);
		hp.color = Color.white;
		// The colour compares the displayed HP with base HP plus over/plus fusion plus the
		// unbonused item sum. For example, 1200 against 1000 turns the text up-coloured, and equal
		// values stay white.
		if (hpUpStatus + hpEquipStatus > rareHp + hpBaseItemStatus) {
			hp.color = MenuCommon.colorParamUp;
		} else if (hpUpStatus + hpEquipStatus < rareHp + hpBaseItemStatus) {
			hp.color = MenuCommon.colorParamDown;
		}

		// First-time bonus badges appear only for enabled friends. Endless mode reads the endless
		// flag, and official friends get officialBonus instead of firstBonus.
		if (info.is_enable) {
			if (info.is_friend) {
				if (Menu_PartyScript.IsEndless) {
					if (info.is_official) {
						officialBonus.SetActive(info.is_first_bonus_endless);
						firstBonus.SetActive(false);
					} else {
						firstBonus.SetActive(info.is_first_bonus_endless);
						officialBonus.SetActive(false);
					}
				} else {
					if (info.is_official) {
						officialBonus.SetActive(info.is_first_bonus);
						firstBonus.SetActive(false);
					} else {
						firstBonus.SetActive(info.is_first_bonus);
						officialBonus.SetActive(false);
					}
				}
			} else {
				//ゲストで初回限定はない
				firstBonus.SetActive(false);
				officialBonus.SetActive(false);
			}
		} else {
			firstBonus.SetActive(false);
			officialBonus.SetActive(false);
		}
		// Cached for restoration by setDataExtension(false), like skillsetEnable.
		epBonusEnabled = firstBonus.activeSelf;
		officialepBonusEnabled = officialBonus.activeSelf;
		m_unit_leader_skill unitLeaderSkill = info.reader.getUnitLeaderSkill();
		// The extension cursor, which toggles to the leader-skill view, is offered only to enabled
		// friends whose leader has a leader skill.
		if (unitLeaderSkill != null && info.is_enable && info.is_friend) {
			leaderSkillInfo.text = unitLeaderSkill.getInfoText(false);
			extCursor.SetActive(true);
			leaderSkillEffect.SetActive(true);
		} else {
			extCursor.SetActive(false);
			leaderSkillEffect.SetActive(false);
		}
		// Each setData starts in the normal view, and setDataExtension(false) reapplies the cached
		// states chosen above.
		leaderSkillSet.SetActive(false);
		isExtDispMode = false;
		setDataExtension(false);

		// クエストボーナス
		MenuCommon.UnitQuestBonus questBonus = MenuCommon.GetUnitQuestBonus(guestInfo.reader.Cid, -1, -1, guestInfo.reader.WeaponType);
		bonusObj.SetActive(true);
		// Combines the character bonus with each item's bonus. A first nonzero direction is taken,
		// and a later item pointing the other way turns status into 3, so both arrows show. Items
		// are looked up with kind 2 when EquipSlot is nonzero, the same as in the HP loop.
		int status = questBonus.updown;
		foreach (u_item item in guestInfo.items) {
			if (item == null) {
				continue;
			}
			int type = item.Kind;
			if (item.EquipSlot != 0) {
				type = 2;
			}
			MenuCommon.UnitQuestBonus itemBonus = MenuCommon.GetUnitQuestBonus(-1, type, item.Iid, -1);
			if (itemBonus.updown != 0) {
				if (status == 0) {
					// 今無フラグが立ってなかったら装備のを反映
					status = itemBonus.updown;
				} else {
					// 今上か下すでに立ってたら上下矢印表示に
					if (status != itemBonus.updown) {
						status = 3;
					}
				}
			}
		}
		if (status != 0) {
			bonusObj.GetComponent<UISprite>().spriteName = MenuCommon.GetBonusUpDown(status, false);
		} else {
			bonusObj.SetActive(false);
		}

		if (Menu_PartyScript.IsEndless) {
			if (info.is_enable_endless) {
				endlessSet.SetActive(true);
				if (info.is_endless_ura) {
					endlessFloorIcon.spriteName = "Menu_EndlessFloor_1";
					endlessFrameIcon.spriteName = "Menu_EndlessFloorFrame_1";
				} else {
					endlessFloorIcon.spriteName = "Menu_EndlessFloor_0";
					endlessFrameIcon.spriteName = "Menu_EndlessFloorFrame_0";
				}
				endlessFloorNum.text = info.endless_floor.ToString();
			} else {
				endlessSet.SetActive(false);
			}
		} else {
			endlessSet.SetActive(false);
		}

        // Without a known title id, the title label is hidden and the name keeps its position.
        if (MasterData.PlayerTitle.ContainsKey(info.title_id))
        {
            titleName.text = string.Format("【{0}】",MasterData.PlayerTitle[info.title_id].Name);

            // Shrinks both labels' x scale by 1 per pass, for up to ten passes, until they fit.
            // For example, widths 200 and 100 at scale 20 sum to 300, become 285 at scale 19, and
            // fit at 270 at scale 18.
            for (int i = 0; i < 10; i++)
            {
                float titleWidth = titleName.relativeSize.x * titleName.transform.localScale.x;
                float nameWidth = userName.relativeSize.x * userName.transform.localScale.x;

                if (titleWidth + nameWidth <= UserTitleNameWidth)
                {
                    // 納まってたら終わり
                    break;
                }
                else
                {

                    // そうでなかったら縮めて再チャレンジ
                    titleName.transform.localScale = new Vector3(titleName.transform.localScale.x - 1, titleName.transform.localScale.y, titleName.transform.localScale.z);
                    userName.transform.localScale = new Vector3(userName.transform.localScale.x - 1, userName.transform.localScale.y, userName.transform.localScale.z);
                }
            }
            // The name is placed right after the title's scaled width, so it follows the title
            // whether or not it fit.
            userName.transform.localPosition = new Vector3(titleName.transform.localPosition.x + titleName.relativeSize.x * titleName.transform.localScale.x, userName.transform.localPosition.y, userName.transform.localPosition.z);
        }
        else
        {
            titleName.gameObject.SetActive(false);
        }
	}


	//タップしたら詳細へ遷移
	private void guestClick() {
		// ゲストEnablePeriod判定処理
		if (guestInfo.is_enable) {
			// An enabled guest only raises flags for the select screen, which reads
			// updateCharacter and selectIndex.
			Menu_GuestSelectScript.updateCharacter = true;
			Menu_GuestSelectScript.selectIndex = listIndex;
		} else if (!LongtapGuest.AlreadyChanged) {
			LongtapGuest.AlreadyChanged = true;
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, string.Format(MenuCommon.WindowTextDataDict[68], Menu_GuestSelectScript.GuestEnableDay), Vector2.zero, gameObject, "closeGuestWarningWindow", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
		}
	}

	public GuestInfo getGuestInfo() {
		return guestInfo;
	}

	private void closeGuestWarningWindow() {
		SoundDrv.PlaySe("se1001");
		MainMenuScript.closeMenuWindow();
		LongtapGuest.AlreadyChanged = false;
	}
	

	/// <summary>
	/// Flips between the normal view and the leader-skill view on each press.
	/// </summary>
	private void pushDataExtension() {
		SoundDrv.PlaySe("se1001");
		if (isExtDispMode) {
			setDataExtension(false);
			isExtDispMode = false;
		} else {
			setDataExtension(true);
			isExtDispMode = true;
		}
	}
	/// <summary>
	/// true hides every normal item, turns the cursor 180 degrees and shows the leader skill. false
	/// reshows the normal items and then reapplies the cached states, which override anything the
	/// loop just enabled.
	/// </summary>
	private void setDataExtension(bool set_enable) {
		if (set_enable) {
			foreach (GameObject obj in normalItems) {
				if (obj == null) {
					continue;
				}
				obj.SetActive(false);
			}
			extCursor.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			leaderSkillSet.SetActive(true);
		} else {
			foreach (GameObject obj in normalItems) {
				if (obj == null) {
					continue;
				}
				obj.SetActive(true);
			}
			skillSet.SetActive(skillsetEnable);
			firstBonus.SetActive(epBonusEnabled);
			officialBonus.SetActive(officialepBonusEnabled);
			extCursor.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			leaderSkillSet.SetActive(false);

			//念のため
			premiumSkillIcon.gameObject.SetActive(guestInfo.reader.getPremiumSkillData() != null);

		}
	}

	//装備欄0をクリックで装備一覧
	private void selectEquipIcon0() {
		u_item item = getGuestEquip(0);
		if (item != null) {
			SoundDrv.PlaySe("se1001");
			MainMenuScript.dispItemDetailWindow(item, null, false, false, false);
		}
	}
	//装備欄1をクリックで装備一覧
	private void selectEquipIcon1() {
		u_item item = getGuestEquip(1);
		if (item != null) {
			SoundDrv.PlaySe("se1001");
			MainMenuScript.dispItemDetailWindow(item, null, false, false, false);
		}
	}
	//装備欄2をクリックで装備一覧
	private void selectEquipIcon2() {
		u_item item = getGuestEquip(2);
		if (item != null) {
			SoundDrv.PlaySe("se1001");
			MainMenuScript.dispItemDetailWindow(item, null, false, false, false);
		}
	}
	//装備欄3をクリックで装備一覧
	private void selectEquipIcon3() {
		u_item item = getGuestEquip(3);
		if (item != null) {
			SoundDrv.PlaySe("se1001");
			MainMenuScript.dispItemDetailWindow(item, null, false, false, false);
		}
	}
	//装備欄4をクリックで装備一覧
	private void selectEquipIcon4() {
		u_item item = getGuestEquip(4);
		if (item != null) {
			SoundDrv.PlaySe("se1001");
			MainMenuScript.dispItemDetailWindow(item, null, false, false, false);
		}
	}
	/// <summary>
	/// Returns the first non-null item whose EquipSlot matches, or null. Slot 0 matches the
	/// EquipSlot-0 items that setData treats as non-ability equipment.
	/// </summary>
	private u_item getGuestEquip(int slot) {
		u_item target = null;
		for (int l = 0; l < guestInfo.items.Count; ++l) {
			u_item item = guestInfo.items[l];
			if (item == null) {
				continue;
			}
			if (item.EquipSlot == slot) {
				target = item;
				break;
			}
		}

		return target;
	}
}
