/*
 * Builds the departure-confirmation screen of the party menu and fills its five plates: four
 * member plates (Plate_0 to Plate_3) and a guest plate (Plate_Guest, loop index 4). Member data
 * comes from the user's current party and owned units and items, or from the FixParty array when
 * UseFixParty is set. Tutorial progress decides which colliders, buttons and cursor targets stay
 * live, and may also build the guest's battle model in GameResData.player[4]. Each filled plate's
 * start HP and Int are summed into party totals shown under PartyParam. Later steps deliberately
 * override earlier ones: colliders are switched on first, then tutorial rules and finally the
 * fixed-party lock switch them off again.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class Menu_PartyScript : BodyMenuBase
{
	// 出撃確認
	void setStartingQuestMenu()
	{
		// Cleared each time this screen is built, so a value left over from an earlier visit does
		// not carry in.
		SkipLeaderReopen = false;

		// The input mask is lifted before any of the screen is rebuilt.
		MainMenuScript.closeMenuInputMask();

		// 冒険以外は出撃ボタン無効

		if (IsExabattlia) {
			MainMenuScript.isQuestBonus = false;
			startingQuestObject.transform.Find("GoButton").gameObject.SetActive(false);
		} else if (Menu_QuestScript.IsMultiSelect) {
			startingQuestObject.transform.Find("GoButton").gameObject.SetActive(false);
		} else {
			startingQuestObject.transform.Find("GoButton").gameObject.SetActive(true);
		}

		// Sets up the menu chrome (category, return button, title) before the party objects are
		// hidden and the confirmation panel is shown at the origin.
		MainMenuScript.changeCategory (MenuCommon.MenuType.Party);
		MainMenuScript.setUI (MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton, MenuCommon.UI2.None); 
		// In multi-quest selection the next-quest button is added on top of the base UI set just
		// above.
		if (Menu_QuestScript.IsMultiSelect) {
			MainMenuScript.addUI (MenuCommon.UI.None ,MenuCommon.UI2.MultiQuestNextButton); 
		}
		MainMenuScript.setSubCategoryName ("出発確認", false);
		allPartyMenuObjectDisable ();
		startingQuestObject.transform.localPosition = Vector3.zero;
		startingQuestObject.SetActive (true);

		// Index 4 always maps to Plate_Guest, and indices 0 to 3 map to Plate_0 to Plate_3; the
		// same mapping recurs through the method. Every plate and its first slot start with their
		// colliders enabled, so the tutorial and fixed-party branches below only ever need to
		// disable.
		for (int i = 0; i < 5; i++) {
			GameObject o;
			if (i != 4) {
				o = startingQuestObject.transform.Find ("Plate_" + i).gameObject;
			} else {
				o = startingQuestObject.transform.Find ("Plate_Guest").gameObject;
			}
			o.GetComponent<BoxCollider> ().enabled = true;					// タッチボックスを有効にしておく
			o.transform.Find ("Page1/Slot_1").GetComponent<BoxCollider> ().enabled = true;
		}

		// パーティを設定

		u_user_party party = MenuCommon.UserUnit.getCurrentParty();
		// Chooses the guest equipment list to show. In a normal party it is the guest selection's
		// items; in a fixed party it is the fixed guest's equipment; and in a fixed party with no
		// guest it is an empty list (created first if null), so no stale guest items are
		// displayed.
		if (!UseFixParty) {
			Menu_GuestSelectScript.GuestItemDisplay = Menu_GuestSelectScript.GuestItem;
		} else if(FixParty[4] != null) {
			Menu_GuestSelectScript.GuestItemDisplay = FixParty[4].Equip;
		} else {
			if (Menu_GuestSelectScript.GuestItemDisplay == null) {
				Menu_GuestSelectScript.GuestItemDisplay = new List<u_item> ();
			}
			Menu_GuestSelectScript.GuestItemDisplay.Clear ();
		}

		// チュートリアルの制御
		if (MainMenuScript.IsTutorial) {
			// At progress 2 or below every plate is locked, both its collider and its UIButton, so
			// only the go button can be used. The cursor is placed 100 units left of the go button
			// and is left inactive.
			if (MenuCommon.Tutorial2.Progress <= 2) {
				// チュートリアル進行-ソランキャラ生成
				TutorialCommon.SetContinue (-1);
				tutorialCommonCursorCheckFlag = true;
				TutorialCommon.SetCursorActive (false);
				TutorialCommon.SetCursorPos (startingQuestObject.transform.Find ("GoButton").localPosition + new Vector3 (-100, 0, -10));

				// 切り替え系
				for (int i = 0; i < 5; i++) {
					if (i != 4) {
						startingQuestObject.transform.Find ("Plate_" + i).GetComponent<BoxCollider> ().enabled = false;
						startingQuestObject.transform.Find ("Plate_" + i).GetComponent<UIButton> ().isEnabled = false;
					} else {
						startingQuestObject.transform.Find ("Plate_Guest").GetComponent<BoxCollider> ().enabled = false;
						startingQuestObject.transform.Find ("Plate_Guest").GetComponent<UIButton> ().isEnabled = false;
					}
				}
				
			} else if (MenuCommon.Tutorial2.Progress <= 5) {
				// チュートリアル進行-紫陽花2体目作成-ソランキャラ生成
				// 切り替え系
				if (MenuCommon.UserUnit.PossData.ContainsKey (party.chara [1])) {
					// Progress 3 to 5 with the second party slot filled by an owned unit. A guest
					// ID of 0 means no guest is chosen yet, so the go button is disabled, tutorial
					// step 4 starts, and only the guest plate keeps its collider.
					if (Menu_GuestSelectScript.GuestUserID == 0) {
						// GUEST盛り込み。紫陽花2体目装着必須
						startingQuestObject.transform.Find ("GoButton").GetComponent<UIButton>().isEnabled = false;
						// Only the member plates are disabled here; the guest plate's collider is
						// left on, which keeps it tappable.
						TutorialCommon.SetStart (4);
						for (int i = 0; i < 5; i++) {
							if (i != 4) {
								startingQuestObject.transform.Find ("Plate_" + i).GetComponent<BoxCollider> ().enabled = false;
							}
						}
						// カーソルも
						tutorialCommonCursorCheckFlag = true;
						TutorialCommon.SetCursorActive (false);
						// The cursor sits 250 units left of the guest plate, the plate the player
						// must tap next.
						TutorialCommon.SetCursorPos (startingQuestObject.transform.Find ("Plate_Guest").localPosition + new Vector3 (-250, 0, -10));
					} else {
						// GUEST装着済み
						TutorialCommon.SetContinue (-1);
						// A guest is already chosen, so the go button is enabled and every plate
						// is locked, leaving departure as the only action.
						startingQuestObject.transform.Find ("GoButton").GetComponent<UIButton>().isEnabled = true;
						for (int i = 0; i < 5; i++) {
							if (i != 4) {
								startingQuestObject.transform.Find ("Plate_" + i).GetComponent<BoxCollider> ().enabled = false;
							} else {
								startingQuestObject.transform.Find ("Plate_Guest").GetComponent<BoxCollider> ().enabled = false;
							}
						}
						// カーソルも
						tutorialCommonCursorCheckFlag = true;
						TutorialCommon.SetCursorActive (false);
						TutorialCommon.SetCursorPos (startingQuestObject.transform.Find ("GoButton").localPosition + new Vector3 (-100, 0, -10));
					}
				
				} else {
					// 紫陽花2体目作成必須
					TutorialCommon.SetStart (3);
					// The second party slot holds no owned unit, so tutorial step 3 starts. Every
					// plate except Plate_1 is locked and the cursor points at Plate_1.
					startingQuestObject.transform.Find ("GoButton").GetComponent<UIButton>().isEnabled = false;
					for (int i = 0; i < 5; i++) {
						if (i != 4) {
							// The i != 1 check keeps Plate_1's collider on, because it is the only
							// plate the player may tap at this step.
							if (i != 1) {
								startingQuestObject.transform.Find ("Plate_" + i).GetComponent<BoxCollider> ().enabled = false;
							}
						} else {
							startingQuestObject.transform.Find ("Plate_Guest").GetComponent<BoxCollider> ().enabled = false;
						}
					}
					// カーソルも
					tutorialCommonCursorCheckFlag = true;
					TutorialCommon.SetCursorActive (false);
					TutorialCommon.SetCursorPos (startingQuestObject.transform.Find ("Plate_1").localPosition + new Vector3 (-250, 0, -10));
				}
			} else if (MenuCommon.Tutorial2.Progress <= 7) {
				// チュートリアル進行-紫陽花2体目作成-ソランキャラ生成-紫陽花装備
				if (Menu_GuestSelectScript.GuestUserID == 0) {
					// GUEST盛り込み。紫陽花2体目装着必須
					startingQuestObject.transform.Find ("GoButton").GetComponent<UIButton>().isEnabled = false;
					// Progress 6 or 7 repeats the guest check without testing the party slot. With
					// no guest, only the guest plate stays tappable.
					TutorialCommon.SetStart (4);
					for (int i = 0; i < 5; i++) {
						if (i != 4) {
							startingQuestObject.transform.Find ("Plate_" + i).GetComponent<BoxCollider> ().enabled = false;
						}
					}
					// カーソルも
					tutorialCommonCursorCheckFlag = true;
					TutorialCommon.SetCursorActive (false);
					TutorialCommon.SetCursorPos (startingQuestObject.transform.Find ("Plate_Guest").localPosition + new Vector3 (-250, 0, -10));
					
				} else {
					// GUEST装着済み
					startingQuestObject.transform.Find ("GoButton").GetComponent<UIButton>().isEnabled = true;
					for (int i = 0; i < 5; i++) {
						if (i != 4) {
							startingQuestObject.transform.Find ("Plate_" + i).GetComponent<BoxCollider> ().enabled = false;
						} else {
							startingQuestObject.transform.Find ("Plate_Guest").GetComponent<BoxCollider> ().enabled = false;
						}
					}
					// カーソルも
					TutorialCommon.SetCursorActive (true);
					TutorialCommon.SetCursorPos (startingQuestObject.transform.Find ("GoButton").localPosition + new Vector3 (-100, 0, -10));
					
					// GUEST着せ替え
					GameResData.PlayerWorkInit ();
					GameResData.player [4].enable = true;
					GameResData.player [4].jobId = Menu_GuestSelectScript.GuestCharacterData.getGid ();
					m_unit_weapon weapon = null;
					List<u_item> items = new List<u_item> ();
					// The item source follows the same rule as the display list: guest selection
					// items for a normal party, FixParty[4].Equip for a fixed one. If neither
					// applies, items stays an empty list.
					if (!UseFixParty) {
						items = Menu_GuestSelectScript.GuestItem;
					} else if (FixParty [4] != null) {
						items = FixParty [4].Equip;
					}
					if (items != null) {
						// The first item with Kind 0 is taken as the main weapon, and its master
						// weapon record is looked up by Iid.
						foreach (u_item item in Menu_GuestSelectScript.GuestItem) {
							if (item.Kind == 0) {
								weapon = MasterData.UnitWeaponData [item.Iid];
								break;
							}
						}
						if (weapon != null && Menu_GuestSelectScript.updateCharacter) {
							// Integer division gives the weapon kind from the master Id; for
							// example, Id 12034 gives kind 12. The model reload runs only while
							// updateCharacter is set, and the flag is then cleared so later visits
							// do not reload an unchanged guest.
							GameResData.player [4].equipMainWeapon.kind = weapon.Id / 1000;
							GameResData.player [4].equipMainWeapon.id = weapon.Gid;
							CharacterLoader.LoadRequestAll (4);
							Menu_GuestSelectScript.updateCharacter = false;
						}
					}
				}
			}
		} else {
			// Outside the tutorial, the party preset tab is offered only when the party is not
			// fixed.
			if (!UseFixParty) {
				MainMenuScript.addUI (MenuCommon.UI.PartyPresetTab, MenuCommon.UI2.None); 
			}
			// Same guest model build as in the tutorial branch, skipped in Exabattlia mode and
			// when no guest character is selected.
			if (Menu_GuestSelectScript.GuestCharacterData != null && !IsExabattlia) {
				// GUESTキャラ生成
				GameResData.PlayerWorkInit ();
				GameResData.player [4].enable = true;
				GameResData.player [4].jobId = Menu_GuestSelectScript.GuestCharacterData.getGid ();
				m_unit_weapon weapon = null;
				List<u_item> items = new List<u_item> ();
				if (!UseFixParty) {
					items = Menu_GuestSelectScript.GuestItem;
				} else if (FixParty [4] != null) {
					items = FixParty [4].Equip;
				}
				if (items != null) {
					// The first weapon (Kind 0) found decides the guest's main weapon kind and id.
					foreach (u_item item in items) {
						if (item.Kind == 0) {
							weapon = MasterData.UnitWeaponData [item.Iid];
							break;
						}
					}
					// The character loader is asked for slot 4 only when a weapon was found and
					// the guest selection flagged a change; the flag is cleared afterwards.
					if (weapon != null && Menu_GuestSelectScript.updateCharacter) {
						GameResData.player [4].equipMainWeapon.kind = weapon.Id / 1000;
						GameResData.player [4].equipMainWeapon.id = weapon.Gid;
						CharacterLoader.LoadRequestAll (4);
						Menu_GuestSelectScript.updateCharacter = false;
					}
				}
			}
		}
		// The edit flag is set before tabInitialize runs, so the tab setup sees the screen as in
		// quest-start editing.
		isQuestStartEdit = true;
		tabInitialize ();


		// パーティ参照 持続でも更新必要（補正の都合上）
		int totalHp = 0;
		// Running party sums over all five plates, guest included. HP adds each plate's start HP
		// (at least 1), and heal adds each plate's start Int (at least 0).
		int totalHeal = 0;
		for (int i=0; i<5; i++) {
			if (i != 4) {
				GameObject o = startingQuestObject.transform.Find ("Plate_" + i).gameObject;
				// チュートリアル操作対象外にする（初期アタッチビルドで入らないのでここにいれる）
				if (!MainMenuScript.IsTutorial) {
					o.GetComponent<UIButtonMessage> ().enabled = true;
					o.GetComponent<BoxCollider> ().enabled = true;
				}
				u_character characterData = null;
				// A normal party looks up the owned unit by the ID in party.chara[i], and a fixed
				// party takes FixParty[i].MemoriaData. A missing owned unit or a null fixed entry
				// leaves characterData null, and the plate is drawn empty.
				if (!UseFixParty && MenuCommon.UserUnit.PossData.ContainsKey (party.chara [i])) {
					characterData = MenuCommon.UserUnit.PossData [party.chara [i]];
				} else if (UseFixParty && FixParty [i] != null) {
					characterData = FixParty [i].MemoriaData;
				}
				if (characterData != null) {
					m_unit_character dataCharacter = characterData.getUnitData();
					// ボタンにステータス情報を渡しておく
					o.GetComponent<CatalogItemOption> ().CharacterStatus = characterData;
					// キャラクスターター補正のUP/DOWN
					MenuCommon.UnitQuestBonus bonusStart = MenuCommon.GetUnitQuestBonus (dataCharacter.Cid, -1, -1, dataCharacter.StrWeapon [0]);
					// statusUpDown starts from the character's own quest bonus. 0 means no change;
					// any other value is a direction code passed to GetBonusUpDown. The equipment
					// loop below merges each item's code into it.
					int statusUpDown = bonusStart.updown;
					// キャラのベース
					int charHp = characterData.Hp;
					int charInt = characterData.Int;
					float bounsHp = 0;
					float bounsInt = 0;
					// Two sets of totals are kept. charHp/bounsHp hold values without the quest
					// bonus, and charStartHp/sumStartHp hold values with it. For example, Hp 1000
					// with bonusStart.hp 1.2 gives charStartHp 1200 while charHp stays 1000.
					int charStartHp = Mathf.FloorToInt (characterData.Hp * bonusStart.hp);
					int charStartInt = Mathf.FloorToInt (characterData.Int * bonusStart.inte);
					float sumStartHp = 0;
					float sumStartInt = 0;
					// 装備
					for (int j = 0; j < 5; ++j) {
						u_item item = null;
						if (!UseFixParty) {
							if (MenuCommon.UserItem.PossData.ContainsKey (party.equip [i] [j])) {
								item = MenuCommon.UserItem.PossData [party.equip [i] [j]];
							}
						} else {
							item = FixParty [i].getSlotItem (j);
						}
						if (item != null) {
							// クエスト補正のUP/DOWN
							int bonusUpDown = 0;
							m_unit_specialy specialyData = new m_unit_specialy ();
							// Kind 0 is a weapon; any other kind is read as an ability and looked
							// up with kind 2.
							if (item.Kind == 0) {
								m_unit_weapon dataWeapon = (m_unit_weapon)item.getEquipData ();
								// 補正取得
								float weaponRatio = characterData.getWeaponStatusRatio (dataWeapon.Kind);
								// 大業物の確認
								specialyData = MenuCommon.GetCharaSpecialyData (dataCharacter.Cid, item.Kind, item.Iid);
								// クエスト補正
								MenuCommon.UnitQuestBonus bonus = MenuCommon.GetUnitQuestBonus (-1, item.Kind, item.Iid, -1);
								// 合計値算出
								if (dataCharacter.isStringItem (item)) {
									// When isStringItem holds, the weapon counts in full and its
									// quest bonus applies to the start total. Otherwise both
									// totals get half, with no quest bonus. Example: Hp 300, ratio
									// 1.0, bonus.hp 1.5 gives 300 and 450 in the first case, and
									// 150 and 150 in the second.
									bounsHp += Mathf.FloorToInt (item.Hp * weaponRatio);
									bounsInt += Mathf.FloorToInt (item.Int * weaponRatio);
									sumStartHp += Mathf.FloorToInt (item.Hp * bonus.hp * weaponRatio);
									sumStartInt += Mathf.FloorToInt (item.Int * bonus.inte * weaponRatio);
								} else {
									bounsHp += Mathf.FloorToInt (item.Hp * weaponRatio / 2f);
									bounsInt += Mathf.FloorToInt (item.Int * weaponRatio / 2f);
									sumStartHp += Mathf.FloorToInt (item.Hp * weaponRatio / 2f);
									sumStartInt += Mathf.FloorToInt (item.Int * weaponRatio / 2f);
								}
								// UP/DOWN状態
								if (bonus.updown != 0) {
									// Merges direction codes. The first nonzero code is adopted,
									// and a different nonzero code later turns the state into 3
									// and keeps it at 3. For example, a character code of 1 plus a
									// weapon code of 2 gives 3.
									if (statusUpDown == 0) {
										statusUpDown = bonus.updown;
									} else if (statusUpDown != bonus.updown) {
										statusUpDown = 3;
									}
								}
								// The item's own code is kept apart from the merged state so that
								// its slot arrow can be drawn.
								bonusUpDown = bonus.updown;
							} else {
								m_unit_ability abilityData = (m_unit_ability)item.getEquipData ();
								// 大業物の確認
								specialyData = MenuCommon.GetCharaSpecialyData (dataCharacter.Cid, 2, abilityData.Id);
								// クエスト補正
								MenuCommon.UnitQuestBonus bonus = MenuCommon.GetUnitQuestBonus (-1, 2, abilityData.Id, -1);
								// 合計値算出
								bounsHp += abilityData.Hp;
								// An ability adds its flat Hp and Int raw to the base totals and
								// multiplied by the quest bonus to the start totals.
								bounsInt += abilityData.Int;
								sumStartHp += Mathf.FloorToInt (abilityData.Hp * bonus.hp);
								sumStartInt += Mathf.FloorToInt (abilityData.Int * bonus.inte);
								// Rate abilities add a percentage of the character's base stat to
								// both totals. Fusion is added only after this loop, so the rate
								// uses the pre-fusion value; for example, HpRate 10 on Hp 2000
								// adds 200 to each total.
								bounsHp += charHp * (abilityData.HpRate / 100.0f);
								bounsInt += charInt * (abilityData.IntRate / 100.0f);
								sumStartHp += charHp * (abilityData.HpRate / 100.0f);
								sumStartInt += charInt * (abilityData.IntRate / 100.0f);
								// UP/DOWN状態
								if (bonus.updown != 0) {
									if (statusUpDown == 0) {
										statusUpDown = bonus.updown;
									} else if (statusUpDown != bonus.updown) {
										statusUpDown = 3;
									}
								}
								bonusUpDown = bonus.updown;
							}
							// ガワだけ作る
							GameObject slot = o.transform.Find ("Page1/Slot_" + (j + 1) + "/SlotIcon").gameObject;
							// The slot shows the item icon from the item atlas and a rarity frame,
							// and hides the empty-frame placeholder.
							slot.SetActive (true);
							// スプライト作成
							slot.GetComponent<UISprite> ().atlas = AssetLoader.GetItemAtlas ();
							// 合わせて装備アイコン作成
							slot.GetComponent<UISprite> ().spriteName = item.getIconName ();
							//アイテム額縁作成
							GameObject itemFrame = o.transform.Find ("Page1/Slot_" + (j + 1) + "/SlotRareFrame").gameObject;
							itemFrame.SetActive (true);
							itemFrame.GetComponent<UISprite> ().spriteName = MenuCommon.GetItemRarityFrameSprName (item);
							//空き額縁非表示
							GameObject itemFrameEmpty = o.transform.Find ("Page1/Slot_" + (j + 1) + "/Empty_SlotRareFrame").gameObject;
							itemFrameEmpty.SetActive (false);
							// アイコン1は補正の矢印確認
							GameObject slotIcon1 = o.transform.Find ("Page1/Slot_" + (j + 1) + "/StateIcon_0").gameObject;
							slotIcon1.SetActive (true);
							// The slot arrow shows the item's quest-bonus direction or its
							// specialty bonus. It is hidden only when neither applies.
							slotIcon1.GetComponent<UISprite> ().spriteName = MenuCommon.GetBonusUpDown (bonusUpDown, specialyData.IsBonus);
							if (bonusUpDown == 0 && !specialyData.IsBonus) {
								slotIcon1.SetActive (false);
							}
						} else {
							// アイコン
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/SlotIcon").gameObject.SetActive (false);
							// アイテム額縁非表示
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/SlotRareFrame").gameObject.SetActive (false);
							// 空き額縁表示
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/Empty_SlotRareFrame").gameObject.SetActive (true);
							// アイコン1は非表示
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/StateIcon_0").gameObject.SetActive (false);
						}
					}
					// 武器補正計算した
					charHp += characterData.getStatus (u_character.Status.HP, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);
					charInt += characterData.getStatus (u_character.Status.INT, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);
					charStartHp += characterData.getStatus (u_character.Status.HP, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);
					charStartInt += characterData.getStatus (u_character.Status.INT, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);

					// キャラクター
					GameObject character = o.transform.Find ("Character").gameObject;
					character.SetActive (true);
					character.GetComponent<UISprite> ().atlas = AssetLoader.GetCharaAtlas ();
					// D3 pads the Gid to three digits; for example, Gid 7 gives Menu_Job_007_0.
					character.GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", characterData.getGid ());
					// キャラクター暗い
					GameObject characterOff = o.transform.Find ("Character_Off").gameObject;
					characterOff.SetActive (false);
					// キャラ名作成
					GameObject characterName = o.transform.Find ("Page1/Text_CharaName").gameObject;
					characterName.GetComponent<UILabel> ().text = string.Format ("{0}", characterData.getName ());
					// レベル
					GameObject level = o.transform.Find ("Page1/HP/Text_LvNum").gameObject;
					string strLevel = "";
					// A character at its level cap shows the shared max-level string instead of a
					// number.
					if (characterData.isLimitLv ()) {
						strLevel = MenuCommon.LvMaxString;
					} else {
						strLevel = "" + characterData.Lv;
					}
					level.GetComponent<UILabel> ().text = strLevel;
					// キャラ立ち絵グレード
					UISprite spGrade = o.transform.Find ("Page1/MemoriaGrade").GetComponent<UISprite> ();
					// An empty grade icon name hides the grade sprite.
					string buf = MenuCommon.getGradeIconName (characterData);
					if (!string.IsNullOrEmpty (buf)) {
						spGrade.spriteName = buf;
						spGrade.gameObject.SetActive (true);
					} else {
						spGrade.gameObject.SetActive (false);
					}

					// HP系作成
					GameObject hpNum = o.transform.Find ("Page1/HP/Text_HPNum").gameObject;
					// The shown HP is the start total with the quest bonus, floored and raised to
					// at least 1. Its colour compares it with the total without the bonus: higher
					// than that total shows colorParamUp, lower shows colorParamDown, and equal
					// stays white.
					hpNum.GetComponent<UILabel> ().text = string.Format ("{0}", Mathf.Max (Mathf.FloorToInt (charStartHp + sumStartHp), 1));
					hpNum.GetComponent<UILabel> ().color = Color.white;
					if (Mathf.Max (Mathf.FloorToInt (charHp + bounsHp), 1) < Mathf.Max (Mathf.FloorToInt (charStartHp + sumStartHp), 1)) {
						hpNum.GetComponent<UILabel> ().color = MenuCommon.colorParamUp;
					} else if (Mathf.Max (Mathf.FloorToInt (charHp + bounsHp), 1) > Mathf.Max (Mathf.FloorToInt (charStartHp + sumStartHp), 1)) {
						hpNum.GetComponent<UILabel> ().color = MenuCommon.colorParamDown;
					}
					// The same clamped start value feeds the party HP total, so a plate never adds
					// less than 1. Heal is clamped at 0 instead.
					totalHp += Mathf.Max (Mathf.FloorToInt (charStartHp + sumStartHp), 1);
					totalHeal += Mathf.Max (Mathf.FloorToInt (charStartInt + sumStartInt), 0);

					// キャラアイコン1作成。他キャラの情報から検索する必要がある
					GameObject slotIconStartUpDown = o.transform.Find ("StateIcon_0").gameObject;
					slotIconStartUpDown.SetActive (true);
					// The plate-level arrow shows the merged direction code and is hidden when the
					// code is 0.
					slotIconStartUpDown.GetComponent<UISprite> ().spriteName = MenuCommon.GetBonusUpDown (statusUpDown, false);
					if (statusUpDown == 0) {
						slotIconStartUpDown.SetActive (false);
					}

					// ジョブ技能 待機扱い
					m_unit_job_skill jobSkill = null;
					bool disable = false;
					// In a normal party the skill comes from the character's own lookup. In a
					// fixed party the member's SkillID is tried first, then the master unit
					// SkillID; if neither is in the master table, the skill icon and name are
					// hidden.
					if (!UseFixParty) {
						jobSkill = characterData.getUnitJobSkill (out disable, false, false, false, false);
					} else if (MasterData.UnitJobSkillData.ContainsKey (characterData.SkillID)) {
						jobSkill = MasterData.UnitJobSkillData [characterData.SkillID];
					} else if (MasterData.UnitJobSkillData.ContainsKey (dataCharacter.SkillID)) {
						jobSkill = MasterData.UnitJobSkillData [dataCharacter.SkillID];
					}
					GameObject objSkillIcon = o.transform.Find ("Page1/SkillIcon").gameObject;
					GameObject objSkillName = o.transform.Find ("Page1/Text_skill").gameObject;
					if (jobSkill != null) {
						objSkillIcon.SetActive (true);
						objSkillName.SetActive (true);
						objSkillName.GetComponent<UILabel> ().text = jobSkill.Name;
					} else {
						objSkillIcon.SetActive (false);
						objSkillName.SetActive (false);
					}

					// リーダー特性
					m_unit_leader_skill leaderSkill = characterData.getUnitLeaderSkill ();

					o.transform.Find ("LeaderSelect").gameObject.SetActive (true);
					// The LeaderIndex plate gets the selected leader sprite, and its cursor,
					// particles and leader frame turn on only if it has a leader skill. Other
					// plates get the unselected sprite and lose their cursor and frame.
					if (i == party.LeaderIndex) {
						o.transform.Find ("LeaderSelect").GetComponent<UISprite> ().spriteName = "Menu_LeaderSelectBtn_1";
						if (leaderSkill != null) {
							o.transform.Find ("Cursor").gameObject.SetActive (true);
							o.transform.Find ("Particle").gameObject.SetActive (true);
							o.transform.Find ("Particle/Particle1").GetComponent<ParticleSystem> ().Play ();
							// リーダー特性フレーム
							o.transform.Find ("CharacteristicFrameFilter").gameObject.SetActive (true);
						} else {
							o.transform.Find ("Cursor").gameObject.SetActive (false);
							o.transform.Find ("Particle").gameObject.SetActive (false);
							o.transform.Find ("Particle/Particle1").GetComponent<ParticleSystem> ().Stop ();
							// リーダー特性フレーム消去
							o.transform.Find ("CharacteristicFrameFilter").gameObject.SetActive (false);
						}
					} else {
						o.transform.Find ("LeaderSelect").GetComponent<UISprite> ().spriteName = "Menu_LeaderSelectBtn_0";
						o.transform.Find ("Cursor").gameObject.SetActive (false);
						// リーダー特性フレーム消去
						o.transform.Find ("CharacteristicFrameFilter").gameObject.SetActive (false);
					}
					// リーダー特性詳細
					if (leaderSkill != null) {
						// The leader skill detail on page 2 is shown for any member that has a
						// leader skill, leader or not.
						o.transform.Find ("Page2/LeaderCharacteristic").gameObject.SetActive (true);
						o.transform.Find ("Page2/LeaderCharacteristic/Text_LeaderCharacteristicData").GetComponent<AutoScaleLabel> ().setString (leaderSkill.getInfoText (false));
					} else {
						o.transform.Find ("Page2/LeaderCharacteristic").gameObject.SetActive (false);
					}

					// ガード要望により盾表示を削除
					if (MainMenuScript.IsTutorial) {
						// In the tutorial the leader selector is hidden on every filled member
						// plate.
						o.transform.Find ("LeaderSelect").gameObject.SetActive (false);
					}

					// メモリアル技能このパーティ以外から技能バフ取得
					MainMenuScript.SetPremiumSkill (characterData, i);

					// 真装備オーバーフラグ 0なら全部ダメタイプ（初期化も兼ねる
					if (dataCharacter.OverFusionLimit > 0) {
						// Shows one pip per allowed over-fusion level, capped at five, and lights
						// those the character has reached. Example: limit 3, count 2 gives pips 1
						// and 2 lit, pip 3 unlit, and pips 4 and 5 hidden. A limit of 0 hides all
						// five.
						for (int j = 1; j <= 5; j++) {
							if (j > dataCharacter.OverFusionLimit) {
								o.transform.Find ("Page1/OverFusion/OverFusionLv_" + j).gameObject.SetActive (false);
							} else {
								o.transform.Find ("Page1/OverFusion/OverFusionLv_" + j).gameObject.SetActive (true);
								UISprite levelSprite = o.transform.Find ("Page1/OverFusion/OverFusionLv_" + j).GetComponent<UISprite> ();
								if (characterData.OverFusionNum >= j) {
									levelSprite.spriteName = "Menu_OverFusionLv_1";
								} else {
									levelSprite.spriteName = "Menu_OverFusionLv_0";
								}
							}
						}
					} else {
						o.transform.Find ("Page1/OverFusion/OverFusionLv_1").gameObject.SetActive (false);
						o.transform.Find ("Page1/OverFusion/OverFusionLv_2").gameObject.SetActive (false);
						o.transform.Find ("Page1/OverFusion/OverFusionLv_3").gameObject.SetActive (false);
						o.transform.Find ("Page1/OverFusion/OverFusionLv_4").gameObject.SetActive (false);
						o.transform.Find ("Page1/OverFusion/OverFusionLv_5").gameObject.SetActive (false);
					}

					// メモリアル技能常時表示
					m_unit_premium_skill pSkill = characterData.getPremiumSkillData ();
					if (pSkill != null) {
						o.transform.Find ("Page1/PremiumSkillIcon").gameObject.SetActive (true);
						// A memento of -1 keeps the icon visible but leaves its current sprite
						// unchanged.
						int me = pSkill.getMemento ();
						if (me != -1) {
							o.transform.Find ("Page1/PremiumSkillIcon").GetComponent<UISprite> ().spriteName = string.Format ("Menu_MeIcon_{0}", me);
						}
					} else {
						o.transform.Find ("Page1/PremiumSkillIcon").gameObject.SetActive (false);
					}
					// チュートリアル時の装備詳細操作を禁止する
					if (MainMenuScript.IsTutorial) {
						// The tutorial disables all five slot colliders. Otherwise only Slot_1 is
						// re-enabled, since it is the one the first loop turned on.
						o.transform.Find ("Page1/Slot_1").GetComponent<BoxCollider> ().enabled = false;
						o.transform.Find ("Page1/Slot_2").GetComponent<BoxCollider> ().enabled = false;
						o.transform.Find ("Page1/Slot_3").GetComponent<BoxCollider> ().enabled = false;
						o.transform.Find ("Page1/Slot_4").GetComponent<BoxCollider> ().enabled = false;
						o.transform.Find ("Page1/Slot_5").GetComponent<BoxCollider> ().enabled = false;
					} else {
						o.transform.Find ("Page1/Slot_1").GetComponent<BoxCollider> ().enabled = true;
					}
				} else {
					// ボタンにステータス情報を渡しておく
					o.GetComponent<CatalogItemOption> ().CharacterStatus = null;
					// アイコンクリーン
					for (int j = 0; j < 5; ++j) {
						// アイコン
						o.transform.Find ("Page1/Slot_" + (j + 1) + "/SlotIcon").gameObject.SetActive (false);
						// アイテム額縁非表示
						o.transform.Find ("Page1/Slot_" + (j + 1) + "/SlotRareFrame").gameObject.SetActive (false);
						// 空き額縁表示
						o.transform.Find ("Page1/Slot_" + (j + 1) + "/Empty_SlotRareFrame").gameObject.SetActive (true);
						// アイコン1は非表示
						o.transform.Find ("Page1/Slot_" + (j + 1) + "/StateIcon_0").gameObject.SetActive (false);
					}
					// クリーン
					// キャラクター
					GameObject character = o.transform.Find ("Character").gameObject;
					// An empty member plate shows the dimmed placeholder, the no-display string in
					// its text labels, and no icons, and its premium data slot is reset.
					character.SetActive (false);
					// キャラクター暗い
					GameObject characterOff = o.transform.Find ("Character_Off").gameObject;
					characterOff.SetActive (true);
					// キャラ名作成
					GameObject characterName = o.transform.Find ("Page1/Text_CharaName").gameObject;
					characterName.GetComponent<UILabel> ().text = MenuCommon.NoDispString;
					// レベル
					GameObject level = o.transform.Find ("Page1/HP/Text_LvNum").gameObject;
					level.GetComponent<UILabel> ().text = MenuCommon.NoDispString;
					// キャラ立ち絵グレード
					UISprite spGrade = o.transform.Find ("Page1/MemoriaGrade").GetComponent<UISprite> ();
					spGrade.gameObject.SetActive (false);
					// HP系作成
					GameObject hpNum = o.transform.Find ("Page1/HP/Text_HPNum").gameObject;
					hpNum.GetComponent<UILabel> ().color = Color.white;
					hpNum.GetComponent<UILabel> ().text = MenuCommon.NoDispString;
					// キャラステート表示
					GameObject slotIconStartUpDown = o.transform.Find ("StateIcon_0").gameObject;
					slotIconStartUpDown.SetActive (false);
					// 技能
					GameObject objSkillIcon = o.transform.Find ("Page1/SkillIcon").gameObject;
					objSkillIcon.SetActive (false);
					GameObject objSkillName = o.transform.Find ("Page1/Text_skill").gameObject;
					objSkillName.SetActive (false);
					// フレームOFF
					o.transform.Find ("Cursor").gameObject.SetActive (false);
					o.transform.Find ("Particle").gameObject.SetActive (false);
					// リーダー特性フレーム
					o.transform.Find ("CharacteristicFrameFilter").gameObject.SetActive (false);
					// リーダー特性
					o.transform.Find ("Page2/LeaderCharacteristic").gameObject.SetActive (false);
					// リーダー特性
					o.transform.Find ("LeaderSelect").gameObject.SetActive (false);
					// メモリアル技能初期化
					GameResData.player [i].premiumData.Initialize ();
					// All five over-fusion pips and the premium icon are hidden, and the first
					// slot stops taking taps.
					o.transform.Find ("Page1/OverFusion/OverFusionLv_1").gameObject.SetActive (false);
					o.transform.Find ("Page1/OverFusion/OverFusionLv_2").gameObject.SetActive (false);
					o.transform.Find ("Page1/OverFusion/OverFusionLv_3").gameObject.SetActive (false);
					o.transform.Find ("Page1/OverFusion/OverFusionLv_4").gameObject.SetActive (false);
					o.transform.Find ("Page1/OverFusion/OverFusionLv_5").gameObject.SetActive (false);
					o.transform.Find ("Page1/PremiumSkillIcon").gameObject.SetActive (false);
					o.transform.Find ("Page1/Slot_1").GetComponent<BoxCollider> ().enabled = false;
				}
			} else {
				// パーティ上部ガワ変更
				u_character req = null;
				// Title ID for the guest's player title; it stays 0 for a fixed party.
				int titleRequest = 0; // 受注タイトル設定
				// A normal party takes the guest from the guest selection along with its title. A
				// fixed party takes FixParty[4], and a null entry leaves req null, so the plate is
				// drawn empty.
				if (!UseFixParty) {
					// ゲスト体はUserのため明示的に渡して貰わないと正確なデータとれない
					req = Menu_GuestSelectScript.GuestCharacterData;
					titleRequest = Menu_GuestSelectScript.GuestTitle;
				} else if (FixParty [i] != null) {
					req = FixParty [i].MemoriaData;
				}

				GameObject o = startingQuestObject.transform.Find ("Plate_Guest").gameObject;
				o.GetComponent<UIButtonMessage> ().enabled = true;
				o.GetComponent<BoxCollider> ().enabled = true;			// タッチボックスを有効にしておく
				// The guest plate is hidden, and the guest selection reset, in Exabattlia mode, at
				// tutorial progress below 3, or in multi-quest selection.
				if (IsExabattlia || MenuCommon.Tutorial2.Progress < 3 || Menu_QuestScript.IsMultiSelect) {
					o.SetActive (false);
					Menu_GuestSelectScript.guestDataInit ();
				} else {
					o.SetActive (true);
					// チュートリアルの場合有効無効変更が必要
					if (MenuCommon.Tutorial2.Progress <= 5) {
						if (MenuCommon.UserUnit.PossData.ContainsKey (party.chara [1])) {
							o.GetComponent<BoxCollider> ().enabled = true;
						} else {
							o.GetComponent<BoxCollider> ().enabled = false;
						}
					}
					// もし、Guestが居たらM099倫摩の立ち位置にはいる。
					if (req != null) {
						// ボタンにステータス情報を渡しておく
						o.GetComponent<CatalogItemOption> ().CharacterStatus = req;
						// Guest totals use the same with-bonus and without-bonus pair as the
						// member plates.
						m_unit_character dataCharacter = req.getUnitData();
						// キャラクスターター補正のUP/DOWN
						MenuCommon.UnitQuestBonus bonusStart = MenuCommon.GetUnitQuestBonus (dataCharacter.Cid, -1, -1, dataCharacter.StrWeapon [0]);
						int statusUpDown = bonusStart.updown;
						// キャラのベース
						int charHp = req.Hp;
						int charInt = req.Int;
						float bounsHp = 0;
						float bounsInt = 0;
						// The cast truncates toward zero, which equals flooring for non-negative
						// products.
						int charStartHp = (int)(req.Hp * bonusStart.hp);
						int charStartInt = (int)(req.Int * bonusStart.inte);
						float sumStartHp = 0;
						float sumStartInt = 0;
						// 装備初期化！Guestアイテム！
						for (int j = 0; j < 5; ++j) {
							// アイコン
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/SlotIcon").gameObject.SetActive (false);
							// アイテム額縁非表示
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/SlotRareFrame").gameObject.SetActive (false);
							// 空き額縁表示
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/Empty_SlotRareFrame").gameObject.SetActive (true);
							// アイコン1は非表示
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/StateIcon_0").gameObject.SetActive (false);
						}
						// A normal party uses the guest's items and mastery skill level. A fixed
						// party uses FixParty[4].Equip and leaves the skill level at -1.
						List<u_item> items = new List<u_item> ();
						int skillLevel = -1;
						if (!UseFixParty) {
							items = Menu_GuestSelectScript.GuestItem;
							skillLevel = Menu_GuestSelectScript.GuestCharacterMasterySkill;
						} else if (FixParty [4] != null) {
							items = FixParty [4].Equip;
						}
						if (items != null) {
							// Guest着せ替えイラスト先行反映
							foreach (u_item item in items) {
								int bonusUpDown = 0;
								m_unit_specialy specialyData = new m_unit_specialy ();
								// Null entries in the guest list are skipped. Slots were already
								// reset above, so skipped or missing slots stay empty.
								if (item == null) {
									continue;
								}
								// 武器と防具でやること分ける
								if (item.Kind == 0) {
									//量産型：武器技能取得、キャラデータ取得 v2.1.0
									m_unit_weapon dataWeapon = (m_unit_weapon)item.getEquipData ();
									// A guest weapon's ratio comes from the mastery skill level,
									// not from the character's weapon kind. It always counts in
									// full with its quest bonus, with no half rule.
									float weaponRatio = u_character.calcWeaponRatioFromSkill (skillLevel);

									// 大業物の確認
									specialyData = MenuCommon.GetCharaSpecialyData (dataCharacter.Cid, item.Kind, item.Iid);
									// クエスト補正
									MenuCommon.UnitQuestBonus bonus = MenuCommon.GetUnitQuestBonus (-1, item.Kind, item.Iid, -1);
									// 合計値算出
									bounsHp += Mathf.FloorToInt (item.Hp * weaponRatio);
									bounsInt += Mathf.FloorToInt (item.Int * weaponRatio);
									sumStartHp += (int)(item.Hp * bonus.hp * weaponRatio);
									sumStartInt += (int)(item.Int * bonus.inte * weaponRatio);
									// UP/DOWN状態
									if (bonus.updown != 0) {
										if (statusUpDown == 0) {
											statusUpDown = bonus.updown;
										} else if (statusUpDown != bonus.updown) {
											statusUpDown = 3;
										}
									}
									bonusUpDown = bonus.updown;
								} else {
									m_unit_ability abilityData = (m_unit_ability)item.getEquipData ();
									// 大業物の確認
									specialyData = MenuCommon.GetCharaSpecialyData (dataCharacter.Cid, 2, abilityData.Id);
									// クエスト補正
									MenuCommon.UnitQuestBonus bonus = MenuCommon.GetUnitQuestBonus (-1, 2, abilityData.Id, -1);
									// 合計値算出
									bounsHp += abilityData.Hp;
									bounsInt += abilityData.Int;
									sumStartHp += Mathf.FloorToInt (abilityData.Hp * bonus.hp);
									sumStartInt += Mathf.FloorToInt (abilityData.Int * bonus.inte);
									// As on member plates, rate abilities use the guest's
									// pre-fusion base Hp and Int.
									bounsHp += charHp * (abilityData.HpRate / 100.0f);
									bounsInt += charInt * (abilityData.IntRate / 100.0f);
									sumStartHp += charHp * (abilityData.HpRate / 100.0f);
									sumStartInt += charInt * (abilityData.IntRate / 100.0f);
									// UP/DOWN状態
									if (bonus.updown != 0) {
										if (statusUpDown == 0) {
											statusUpDown = bonus.updown;
										} else if (statusUpDown != bonus.updown) {
											statusUpDown = 3;
										}
									}
									bonusUpDown = bonus.updown;
								}

								// ガワだけ作る
								GameObject slot = o.transform.Find ("Page1/Slot_" + (item.EquipSlot + 1) + "/SlotIcon").gameObject;
								slot.SetActive (true);
								// スプライト作成
								slot.GetComponent<UISprite> ().atlas = AssetLoader.GetItemAtlas ();
								// 合わせて装備アイコン作成
								slot.GetComponent<UISprite> ().spriteName = item.getIconName ();
								//アイテム額縁作成
								GameObject itemFrame = o.transform.Find ("Page1/Slot_" + (item.EquipSlot + 1) + "/SlotRareFrame").gameObject;
								itemFrame.SetActive (true);
								itemFrame.GetComponent<UISprite> ().spriteName = MenuCommon.GetItemRarityFrameSprName (item);
								//空き額縁非表示
								GameObject itemFrameEmpty = o.transform.Find ("Page1/Slot_" + (item.EquipSlot + 1) + "/Empty_SlotRareFrame").gameObject;
								itemFrameEmpty.SetActive (false);
								// アイコン1は補正の矢印確認
								GameObject slotIcon1 = o.transform.Find ("Page1/Slot_" + (item.EquipSlot + 1) + "/StateIcon_0").gameObject;
								slotIcon1.SetActive (true);
								slotIcon1.GetComponent<UISprite> ().spriteName = MenuCommon.GetBonusUpDown (bonusUpDown, specialyData.IsBonus);
								if (bonusUpDown == 0 && !specialyData.IsBonus) {
									slotIcon1.SetActive (false);
								}
							}
						}
						// ステータスの計算もしておく　装備はすべて無視
						charHp += req.getStatus (u_character.Status.HP, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);
						charInt += req.getStatus (u_character.Status.INT, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);
						charStartHp += req.getStatus (u_character.Status.HP, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);
						charStartInt += req.getStatus (u_character.Status.INT, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);

						// キャラクター
						GameObject character = o.transform.Find ("Character").gameObject;
						character.SetActive (true);
						character.GetComponent<UISprite> ().atlas = AssetLoader.GetCharaAtlas ();
						character.GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", req.getGid ());
						// キャラクター暗い
						GameObject characterOff = o.transform.Find ("Character_Off").gameObject;
						characterOff.SetActive (false);
						// キャラ名作成
						GameObject characterName = o.transform.Find ("Page1/Text_CharaName").gameObject;
						// The guest name goes through AutoScaleLabel. Alpha is reset to 1 and the
						// label shown, because the name cross-fade may have left it faded or
						// hidden.
						characterName.GetComponent<AutoScaleLabel> ().setString (string.Format ("{0}", req.getName ()));
						characterName.GetComponent<UILabel> ().alpha = 1.0f;
						characterName.SetActive (true);
						// 称号。CrossFadeに外す
						CrossFadeObjectManager cfadeName = o.transform.Find ("Page1/NameFade").GetComponent<CrossFadeObjectManager> ();
						// The cross-fade list is rebuilt on every visit. Only a normal,
						// non-tutorial guest gets its name and player title alternating.
						cfadeName.ItemList.Clear ();
						GameObject goPlayerTitle = o.transform.Find ("Page1/TitleName").gameObject;
						if (!UseFixParty && !MainMenuScript.IsTutorial) {
							// ゲスト系のみ表示
							// チュートリアルは称号なし
							cfadeName.ItemList.Add (characterName);
							cfadeName.ItemList.Add (goPlayerTitle);
							goPlayerTitle.SetActive (true);

							UILabel labelTitle = o.transform.Find ("Page1/TitleName/Title").GetComponent<UILabel> ();
							UILabel labelUser = o.transform.Find ("Page1/TitleName/UserName").GetComponent<UILabel> ();
							labelUser.text = Menu_GuestSelectScript.GuestName;
							// A known title is bracketed, and the user name is placed just after
							// it: title x plus relative width times scale. For example, x -164,
							// width 2 and scale 40 put the name at x -84. An unknown title ID
							// leaves the title empty and puts the name at a fixed spot.
							if (MasterData.PlayerTitle.ContainsKey (titleRequest)) {
								labelTitle.text = string.Format ("【{0}】", MasterData.PlayerTitle [titleRequest].Name);
								labelUser.transform.localPosition = new Vector3 (labelTitle.transform.localPosition.x + labelTitle.relativeSize.x * labelTitle.transform.localScale.x, labelUser.transform.localPosition.y, labelUser.transform.localPosition.z);
							} else {
								labelTitle.text = string.Empty;
								labelUser.transform.localPosition = new Vector3 (-164, 32, -5);
							}
							// Initialize runs after the list is filled and before the animation
							// starts, so the fade cycles through the new items.
							cfadeName.Initialize ();
							cfadeName.startAnimation ();
						} else {
							// Fixed or tutorial guests hide the title, and only the name stays on
							// the plate.
							goPlayerTitle.SetActive (false);
							if (cfadeName.ItemList.Contains (goPlayerTitle)) {
								cfadeName.ItemList.Remove (goPlayerTitle);
							}
						}
						// レベル
						GameObject level = o.transform.Find ("Page1/HP/Text_LvNum").gameObject;
						string strLevel = "";
						// The level is shown the same way as on member plates.
						if (req.isLimitLv ()) {
							strLevel = MenuCommon.LvMaxString;
						} else {
							strLevel = "" + req.Lv;
						}
						level.GetComponent<UILabel> ().text = strLevel;
						// キャラ立ち絵グレード
						UISprite spGrade = o.transform.Find ("Page1/MemoriaGrade").GetComponent<UISprite> ();
						string buf = MenuCommon.getGradeIconName (req);
						if (!string.IsNullOrEmpty (buf)) {
							spGrade.spriteName = buf;
							spGrade.gameObject.SetActive (true);
						} else {
							spGrade.gameObject.SetActive (false);
						}
						// HP系作成
						GameObject hpNum = o.transform.Find ("Page1/HP/Text_HPNum").gameObject;
						// Same HP display, colouring and clamped totals as for members, using the
						// guest's values.
						hpNum.GetComponent<UILabel> ().text = string.Format ("{0}", Mathf.Max (Mathf.FloorToInt (charStartHp + sumStartHp), 1));
						hpNum.GetComponent<UILabel> ().color = Color.white;
						if (Mathf.Max (Mathf.FloorToInt (charHp + bounsHp), 1) < Mathf.Max (Mathf.FloorToInt (charStartHp + sumStartHp), 1)) {
							hpNum.GetComponent<UILabel> ().color = MenuCommon.colorParamUp;
						} else if (Mathf.Max (Mathf.FloorToInt (charHp + bounsHp), 1) > Mathf.Max (Mathf.FloorToInt (charStartHp + sumStartHp), 1)) {
							hpNum.GetComponent<UILabel> ().color = MenuCommon.colorParamDown;
						}
						totalHp += Mathf.Max (Mathf.FloorToInt (charStartHp + sumStartHp), 1);
						totalHeal += Mathf.Max (Mathf.FloorToInt (charStartInt + sumStartInt), 0);
						// キャラアイコン1作成。他キャラの情報から検索する必要がある
						GameObject slotIconStartUpDown = o.transform.Find ("StateIcon_0").gameObject;
						slotIconStartUpDown.SetActive (true);
						slotIconStartUpDown.GetComponent<UISprite> ().spriteName = MenuCommon.GetBonusUpDown (statusUpDown, false);
						if (statusUpDown == 0) {
							slotIconStartUpDown.SetActive (false);
						}

						// ジョブ技能
						m_unit_job_skill jobSkill = null;
						bool disable = false;
						if (!UseFixParty) {
							// A normal party's job skill is read from the guest selection's
							// character with its second flag set to true. A fixed party falls back
							// from req's SkillID to the master unit's SkillID.
							jobSkill = Menu_GuestSelectScript.GuestCharacterData.getUnitJobSkill (out disable, true, false, false, false);
						} else if (MasterData.UnitJobSkillData.ContainsKey (req.SkillID)) {
							jobSkill = MasterData.UnitJobSkillData [req.SkillID];
						} else if (MasterData.UnitJobSkillData.ContainsKey (dataCharacter.SkillID)) {
							jobSkill = MasterData.UnitJobSkillData [dataCharacter.SkillID];
						}
						GameObject objSkillIcon = o.transform.Find ("Page1/SkillIcon").gameObject;
						GameObject objSkillName = o.transform.Find ("Page1/Text_skill").gameObject;
						if (jobSkill != null) {
							objSkillIcon.SetActive (true);
							objSkillName.SetActive (true);
							objSkillName.GetComponent<UILabel> ().text = jobSkill.Name;
						} else {
							objSkillIcon.SetActive (false);
							objSkillName.SetActive (false);
						}

						// リーダー特性
						m_unit_leader_skill leaderSkill = req.getUnitLeaderSkill ();
						// The guest shows a leader frame, cursor and particles only when it has a
						// leader skill and IsGuestFriend is set.
						if (leaderSkill != null && Menu_GuestSelectScript.IsGuestFriend) {
							o.transform.Find ("LeaderSelect").gameObject.SetActive (true);

							o.transform.Find ("Cursor").gameObject.SetActive (true);
							o.transform.Find ("Particle").gameObject.SetActive (true);
							o.transform.Find ("Particle/Particle1").GetComponent<ParticleSystem> ().Play ();
							// リーダー特性フレーム
							o.transform.Find ("CharacteristicFrameFilter").gameObject.SetActive (true);
						} else {
							o.transform.Find ("LeaderSelect").gameObject.SetActive (false);
							o.transform.Find ("Cursor").gameObject.SetActive (false);
							o.transform.Find ("Particle").gameObject.SetActive (false);
							o.transform.Find ("Particle/Particle1").GetComponent<ParticleSystem> ().Stop ();
							// リーダー特性フレーム消去
							o.transform.Find ("CharacteristicFrameFilter").gameObject.SetActive (false);
						}
						// リーダー特性詳細
						if (leaderSkill != null && Menu_GuestSelectScript.IsGuestFriend) {
							o.transform.Find ("Page2/LeaderCharacteristic").gameObject.SetActive (true);
							o.transform.Find ("Page2/LeaderCharacteristic/Text_LeaderCharacteristicData").GetComponent<AutoScaleLabel> ().setString (leaderSkill.getInfoText (false));
							// The leader selector's collider follows the same condition, so the
							// detail page can only be opened for a friend's leader skill.
							o.transform.Find ("LeaderSelect").GetComponent<BoxCollider> ().enabled = true;
						} else {
							o.transform.Find ("Page2/LeaderCharacteristic").gameObject.SetActive (false);
							o.transform.Find ("LeaderSelect").GetComponent<BoxCollider> ().enabled = false;
						}
						// メモリアル技能このパーティ以外から技能バフ取得
						MainMenuScript.SetPremiumSkill (req, i);
						// 真装備オーバーフラグ 0なら全部ダメタイプ（初期化も兼ねる
						if (dataCharacter.OverFusionLimit > 0) {
							// Over-fusion pips work as on member plates, using the guest's limit
							// and count.
							for (int j = 1; j <= 5; j++) {
								if (j > dataCharacter.OverFusionLimit) {
									o.transform.Find ("Page1/OverFusion/OverFusionLv_" + j).gameObject.SetActive (false);
								} else {
									o.transform.Find ("Page1/OverFusion/OverFusionLv_" + j).gameObject.SetActive (true);
									UISprite levelSprite = o.transform.Find ("Page1/OverFusion/OverFusionLv_" + j).GetComponent<UISprite> ();
									
									if (req.OverFusionNum >= j) {
										levelSprite.spriteName = "Menu_OverFusionLv_1";
									} else {
										levelSprite.spriteName = "Menu_OverFusionLv_0";
									}
								}
							}
						} else {
							o.transform.Find ("Page1/OverFusion/OverFusionLv_1").gameObject.SetActive (false);
							o.transform.Find ("Page1/OverFusion/OverFusionLv_2").gameObject.SetActive (false);
							o.transform.Find ("Page1/OverFusion/OverFusionLv_3").gameObject.SetActive (false);
							o.transform.Find ("Page1/OverFusion/OverFusionLv_4").gameObject.SetActive (false);
							o.transform.Find ("Page1/OverFusion/OverFusionLv_5").gameObject.SetActive (false);
						}
						// メモリアル技能常時表示
						m_unit_premium_skill pSkill = req.getPremiumSkillData ();
						// As on member plates, a memento of -1 keeps the premium icon's current
						// sprite.
						if (pSkill != null) {
							o.transform.Find ("Page1/PremiumSkillIcon").gameObject.SetActive (true);
							int me = pSkill.getMemento ();
							if (me != -1) {
								o.transform.Find ("Page1/PremiumSkillIcon").GetComponent<UISprite> ().spriteName = string.Format ("Menu_MeIcon_{0}", me);
							}
						} else {
							o.transform.Find ("Page1/PremiumSkillIcon").gameObject.SetActive (false);
						}
						// チュートリアル時の装備詳細操作を禁止する
						if (MainMenuScript.IsTutorial) {
							// The tutorial locks every guest slot; otherwise only the first slot
							// takes taps.
							o.transform.Find ("Page1/Slot_1").GetComponent<BoxCollider> ().enabled = false;
							o.transform.Find ("Page1/Slot_2").GetComponent<BoxCollider> ().enabled = false;
							o.transform.Find ("Page1/Slot_3").GetComponent<BoxCollider> ().enabled = false;
							o.transform.Find ("Page1/Slot_4").GetComponent<BoxCollider> ().enabled = false;
							o.transform.Find ("Page1/Slot_5").GetComponent<BoxCollider> ().enabled = false;
						} else {
							o.transform.Find ("Page1/Slot_1").GetComponent<BoxCollider> ().enabled = true;
						}
					} else {
						// ボタンにステータス情報を渡しておく
						o.GetComponent<CatalogItemOption> ().CharacterStatus = null;
						// アイコンクリーン
						for (int j = 0; j < 5; ++j) {
							// アイコン
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/SlotIcon").gameObject.SetActive (false);
							// アイテム額縁非表示
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/SlotRareFrame").gameObject.SetActive (false);
							// 空き額縁表示
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/Empty_SlotRareFrame").gameObject.SetActive (true);
							// アイコン1は非表示
							o.transform.Find ("Page1/Slot_" + (j + 1) + "/StateIcon_0").gameObject.SetActive (false);
						}
						// キャラクター
						GameObject character = o.transform.Find ("Character").gameObject;
						// An empty guest plate shows a dimmed placeholder. Its cross-fade list is
						// emptied and its title hidden, so the no-display name stays still.
						character.SetActive (false);
						// キャラクター暗い
						GameObject characterOff = o.transform.Find ("Character_Off").gameObject;
						characterOff.SetActive (true);
						// キャラ名作成
						GameObject characterName = o.transform.Find ("Page1/Text_CharaName").gameObject;
						characterName.GetComponent<UILabel> ().text = MenuCommon.NoDispString;
						characterName.GetComponent<UILabel> ().alpha = 1.0f;
						characterName.SetActive (true);
						o.transform.Find ("Page1/NameFade").GetComponent<CrossFadeObjectManager> ().ItemList.Clear ();
						o.transform.Find ("Page1/TitleName").gameObject.SetActive (false);
						// レベル
						GameObject level = o.transform.Find ("Page1/HP/Text_LvNum").gameObject;
						level.GetComponent<UILabel> ().text = MenuCommon.NoDispString;
						// キャラ立ち絵グレード
						UISprite spGrade = o.transform.Find ("Page1/MemoriaGrade").GetComponent<UISprite> ();
						spGrade.gameObject.SetActive (false);
						// HP系作成
						GameObject hpNum = o.transform.Find ("Page1/HP/Text_HPNum").gameObject;
						hpNum.GetComponent<UILabel> ().text = MenuCommon.NoDispString;
						// キャラステート表示
						GameObject slotIconStartUpDown = o.transform.Find ("StateIcon_0").gameObject;
						slotIconStartUpDown.SetActive (false);
						// 技能
						GameObject objSkillIcon = o.transform.Find ("Page1/SkillIcon").gameObject;
						objSkillIcon.SetActive (false);
						GameObject objSkillName = o.transform.Find ("Page1/Text_skill").gameObject;
						objSkillName.SetActive (false);
						// フレームOFF
						o.transform.Find ("Cursor").gameObject.SetActive (false);
						o.transform.Find ("Particle").gameObject.SetActive (false);
						// リーダー特性フレーム
						o.transform.Find ("CharacteristicFrameFilter").gameObject.SetActive (false);
						// リーダー特性
						o.transform.Find ("Page2/LeaderCharacteristic").gameObject.SetActive (false);
						// リーダー特性
						o.transform.Find ("LeaderSelect").gameObject.SetActive (false);
						// メモリアル技能初期化
						GameResData.player [i].premiumData.Initialize ();
						// Over-fusion pips, the premium icon and the first slot's collider are
						// reset, as on an empty member plate.
						o.transform.Find ("Page1/OverFusion/OverFusionLv_1").gameObject.SetActive (false);
						o.transform.Find ("Page1/OverFusion/OverFusionLv_2").gameObject.SetActive (false);
						o.transform.Find ("Page1/OverFusion/OverFusionLv_3").gameObject.SetActive (false);
						o.transform.Find ("Page1/OverFusion/OverFusionLv_4").gameObject.SetActive (false);
						o.transform.Find ("Page1/OverFusion/OverFusionLv_5").gameObject.SetActive (false);
						o.transform.Find ("Page1/PremiumSkillIcon").gameObject.SetActive (false);
						o.transform.Find ("Page1/Slot_1").GetComponent<BoxCollider> ().enabled = false;
					}
				}
			}
		}

		// 固定クエストならタッチ防止(表示だけ)
		// マルチ固定
		
		if (UseFixParty) {
			// Runs after every plate is built, so it overrides all earlier enabling. Fixed-party
			// plates stay display-only, with no plate, first-slot or button input, and no leader
			// selector.
			for (int i = 0; i < 5; i++) {
				GameObject o;
				if (i != 4) {
					o = startingQuestObject.transform.Find ("Plate_" + i).gameObject;
				} else {
					o = startingQuestObject.transform.Find ("Plate_Guest").gameObject;
				}
				o.GetComponent<BoxCollider> ().enabled = false;					// タッチボックスを無効にしておく
				o.transform.Find ("Page1/Slot_1").GetComponent<BoxCollider> ().enabled = false;
				o.GetComponent<UIButton> ().isEnabled = false;
				o.transform.Find ("LeaderSelect").gameObject.SetActive (false);
			}
		}

		// Both extended display modes are turned off and their panels redrawn in the normal state.
		isStartLeaderExtDispMode = false;
		setDispStartLeader (false);
		isStartFriendExtDispMode = false;
		setDispStartFriend (false);
		// Runs after the plates have written premium data into the shared slots.
		MainMenuScript.QuestPartyUpdate (true);

		// Checks leader skill awakening without the flag that its false argument turns off.
		LeaderSkill.CheckSkillAwake (false);

		// パーティ系パラメータ挿入
		GameObject aaaa = startingQuestObject.transform.Find ("PartyParam/Text_TotalHPNum").gameObject;
		UILabel labelTotalHP = aaaa.GetComponent<UILabel> ();
		// Sum of the clamped start HP of every filled plate, guest included.
		labelTotalHP.text = "" + totalHp;
		GameObject bbbb = startingQuestObject.transform.Find ("PartyParam/Text_TotalHealNum").gameObject;
		UILabel labelHeal = bbbb.GetComponent<UILabel> ();
		// Heal is not the raw Int sum. It is derived from total HP and total heal through
		// BattleCommon.GetHealRate at a rate of 1.0.
		labelHeal.text = "" + BattleCommon.GetHealRate (totalHp, totalHeal, 1.0f);

		// The scroll view is reset once all plates have their final content.
		scrollReset();
	}
}
