/*
 * Builds the party organize screen shown inside the menu, and provides lookups into the material
 * boxes. The root method first resets the menu bar, tabs and edit flags. It then fills each of
 * four plates from the current party: portrait, name, level, grade, equipment slots, skills,
 * leader marker, over-fusion pips and premium skill icon. A plate whose unit id is not in the
 * owned-unit data is blanked instead. Along the way it adds each unit's HP and INT, counting
 * fusion gains and equipment bonuses, into party totals, and the INT total is shown as a heal
 * value from BattleCommon.GetHealRate. Two static helpers return the first material box slot
 * holding a given id, or -1, and two small handlers close the alert window, one of them also going
 * back.
 */
using System;
using System.Linq;

using UnityEngine;


/// <summary>
/// パーティー編成画面(メニュー内)
/// </summary>
public partial class Menu_PartyScript : BodyMenuBase
{
	/// <summary>
	/// パーティー編成ルート
	/// </summary>
	private void setPartyOrganizeRootMenu()
	{
		MainMenuScript.closeMenuInputMask();
		MainMenuScript.setSubCategoryName("パーティー編成", false);
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		// The UI flags are combined as a bitmask: category bar, return button, scroll activity and
		// the party preset tab are turned on, and no UI2 elements are shown.
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity | MenuCommon.UI.PartyPresetTab, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[14]);

		// Every other party-menu object is hidden before this root is placed at the origin and
		// shown, so only one party sub-screen is visible at a time.
		allPartyMenuObjectDisable();
		partyOrganizeRootObject.transform.localPosition = Vector3.zero;
		partyOrganizeRootObject.SetActive(true);

		isQuestStartEdit = false;

		SkipLeaderReopen = false;  //パーティー編集で表示更新時、リーダー選択ウィンドウ表示の是非を判定するフラグ(戦闘準備で判定しないと無効)

		tabInitialize();

		//現在のパーティー
		u_user_party party = MenuCommon.UserUnit.getCurrentParty();

		//全体のHP、回復
		int totalHP = 0;
		// Despite its name, this sums each unit's INT (clamped at 0), not a heal amount; the
		// conversion to a heal figure happens once, at the end, in GetHealRate.
		int totalHheal = 0;

		// Plates are named Plate_0 to Plate_3 under the root; if a child is missing, Find returns
		// null and the .gameObject access throws.
		for (var i = 0; i < 4; i++)
		{
			var characterObject = partyOrganizeRootObject.transform.Find("Plate_" + i).gameObject;
			// Button and collider are re-enabled on every rebuild, for filled and empty plates
			// alike.
			characterObject.GetComponent<UIButtonMessage>().enabled = true;
			characterObject.GetComponent<BoxCollider>().enabled = true;

			//ユニット表示
			if (MenuCommon.UserUnit.PossData.ContainsKey(party.chara[i]))  //全て選択されてなくても出力できるようnullチェックを追加しています
			{
				var unit = MenuCommon.UserUnit.PossData[party.chara[i]] as u_character;
				var charaData = unit.getUnitData();

				// The plate's CatalogItemOption carries the unit shown on it; the empty-plate
				// branch sets it to null.
				characterObject.GetComponent<CatalogItemOption>().CharacterStatus = unit;

				//装備補正
				var hPPlus = unit.Hp;
				var intPlus = unit.Int;
				// Item bonuses are floats because the percentage bonuses at the end of the ability
				// branch add fractional values; the sum is floored only when the totals are taken.
				var hPItemPlus = 0f;
				var intItemPlus = 0f;

				//装備画像
				for (var j = 0; j < 5; j++)
				{
					//キー値が有効
					if (MenuCommon.UserItem.PossData.ContainsKey(party.equip[i][j]))
					{
						var equipItem = MenuCommon.UserItem.PossData[party.equip[i][j]];
						// Starts as a default record so that equipData.IsBonus can still be read
						// when no lookup runs, as happens for leader-status abilities.
						var equipData = new m_unit_specialy();

						// Kind 0 is handled as a weapon and any other kind as an ability.
						if (equipItem.Kind == 0)
						{
							var buki = equipItem.getEquipData() as m_unit_weapon;

							var weaponBonus = unit.getWeaponStatusRatio(buki.Kind);
							equipData = MenuCommon.GetCharaSpecialyData(charaData.Cid, equipItem.Kind, equipItem.Iid);

							// A matching item gives the full weapon-ratio bonus, any other item
							// half of it; e.g. Hp 100 with ratio 1.2 adds 120, or FloorToInt(100 *
							// 1.2 / 2) = 60.
							if (charaData.isStringItem(equipItem))
							{
								hPItemPlus += (int)Mathf.FloorToInt(equipItem.Hp * weaponBonus);
								intItemPlus += (int)Mathf.FloorToInt(equipItem.Int * weaponBonus);
							}
							else
							{
								hPItemPlus += (int)Mathf.FloorToInt(equipItem.Hp * weaponBonus/2);
								intItemPlus += (int)Mathf.FloorToInt(equipItem.Int * weaponBonus/2);
							}
						}
						else
						{
							var abi = equipItem.getEquipData() as m_unit_ability;
							// Only abilities without LeaderStatus add stats or look up bonus data;
							// a leader-status ability adds nothing to HP or INT here.
							if (abi.LeaderStatus == false)
							{
								// The lookup passes 2 as the kind instead of equipItem.Kind, the
								// same value passed to GetUnitQuestBonus below.
								equipData = MenuCommon.GetCharaSpecialyData(charaData.Cid, 2, abi.Id);

								var questBonus = MenuCommon.GetUnitQuestBonus(-1, 2, abi.Id, -1);
								hPItemPlus += (int)Mathf.FloorToInt(abi.Hp * questBonus.hp);
								intItemPlus += (int)Mathf.FloorToInt(abi.Int * questBonus.inte);
								// Rates are percentages of the unit's base stat and are not
								// floored here: HpRate 10 on a base Hp of 505 adds 50.5.
								hPItemPlus += unit.Hp * (abi.HpRate / 100.0f);
								intItemPlus += unit.Int * (abi.IntRate / 100.0f);
							}
						}

						// UI slots are numbered 1 to 5, so index j maps to Slot_{j+1}; icons come
						// from the item atlas.
						var itemIcon = characterObject.transform.Find(string.Format("Page1/Slot_{0}/SlotIcon", j + 1)).gameObject;
						itemIcon.SetActive(true);
						itemIcon.GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
						itemIcon.GetComponent<UISprite>().spriteName = equipItem.getIconName();

						var itemFrame = characterObject.transform.Find(string.Format("Page1/Slot_{0}/SlotRareFrame", j + 1)).gameObject;
						itemFrame.SetActive(true);
						itemFrame.GetComponent<UISprite>().spriteName = MenuCommon.GetItemRarityFrameSprName(equipItem);

						characterObject.transform.Find(string.Format("Page1/Slot_{0}/Empty_SlotRareFrame", j + 1)).gameObject.SetActive(false);

						var bonusIcon = characterObject.transform.Find(string.Format("Page1/Slot_{0}/StateIcon_0", j + 1)).gameObject;
						bonusIcon.SetActive(true);
						// The up/down sprite is chosen from IsBonus, and the icon is then hidden
						// again when there is no bonus, so only bonus items show it.
						bonusIcon.GetComponent<UISprite>().spriteName = MenuCommon.GetBonusUpDown(0, equipData.IsBonus);

						if (!equipData.IsBonus)
							bonusIcon.SetActive(false);
					}
					else
					{
						characterObject.transform.Find(string.Format("Page1/Slot_{0}/SlotIcon", j + 1)).gameObject.SetActive(false);
						characterObject.transform.Find(string.Format("Page1/Slot_{0}/SlotRareFrame", j + 1)).gameObject.SetActive(false);
						characterObject.transform.Find(string.Format("Page1/Slot_{0}/Empty_SlotRareFrame", j + 1)).gameObject.SetActive(true);
						characterObject.transform.Find(string.Format("Page1/Slot_{0}/StateIcon_0", j + 1)).gameObject.SetActive(false);
					}
				}

				//ステータス補正
				hPPlus += unit.getStatus(u_character.Status.HP, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);
				intPlus += unit.getStatus(u_character.Status.INT, u_character.GetArea.OVERFUSION | u_character.GetArea.PLUSFUSION);

				var characterIcon = characterObject.transform.Find("Character").gameObject;
				characterIcon.SetActive(true);
				characterIcon.GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
				// The gid is zero-padded to three digits, e.g. gid 7 gives "Menu_Job_007_0".
				characterIcon.GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", unit.getGid());

				var characterOffIcon = characterObject.transform.Find("Character_Off").gameObject;  //キャラロック時の顔イラストのデータ取得
				characterOffIcon.SetActive(false);

				//キャラ名
				var name = characterObject.transform.Find("Page1/Text_CharaName").gameObject;
				name.GetComponent<UILabel>().text = string.Format("{0}", unit.getName());

				//レベル
				var levelObject = characterObject.transform.Find("Page1/HP/Text_LvNum").gameObject;
				var dispLv = "";
				// A unit at its level limit shows LvMaxString instead of the number.
				if (unit.isLimitLv())
				{
					dispLv = MenuCommon.LvMaxString;
				}
				else
				{
					dispLv = unit.Lv.ToString();
				}
				levelObject.GetComponent<UILabel>().text = dispLv;

				//グレード
				var gradeImage = characterObject.transform.Find("Page1/MemoriaGrade").GetComponent<UISprite>();
				var gradeIconName = MenuCommon.getGradeIconName(unit);
				// Units without a grade icon name have the grade sprite hidden.
				if (!String.IsNullOrEmpty(gradeIconName))
				{
					gradeImage.spriteName = gradeIconName;
					gradeImage.gameObject.SetActive(true);
				}
				else
				{
					gradeImage.gameObject.SetActive(false);
				}


				// HP is floored and clamped to at least 1, INT to at least 0; e.g. hPPlus 500 +
				// hPItemPlus 180.5 adds 680. The label below repeats the same HP expression, so
				// both must be changed together.
				totalHP += Mathf.Max(Mathf.FloorToInt((hPPlus + hPItemPlus)), 1);  //合計HPデータ
				totalHheal += Mathf.Max(Mathf.FloorToInt((intPlus + intItemPlus)), 0);  //合計回復データ

				var hpObject = characterObject.transform.Find("Page1/HP/Text_HPNum").gameObject;
				hpObject.GetComponent<UILabel>().text = string.Format("{0}", Mathf.Max(Mathf.FloorToInt((hPPlus + hPItemPlus)), 1));

                // ジョブスキル
                bool jobSkillFlag;
                var skilldata = unit.getUnitJobSkill(out jobSkillFlag, false, false, false, false);

                var skillIcon = characterObject.transform.Find("Page1/SkillIcon").gameObject;
				var skillText = characterObject.transform.Find("Page1/Text_skill").gameObject;

				// The job skill icon and name are shown only when the unit returns skill data.
				if (skilldata != null)
				{
					skillIcon.SetActive(true);
					skillText.SetActive(true);
					skillText.GetComponent<UILabel>().text = skilldata.Name;
				}
				else
				{
					skillIcon.SetActive(false);
					skillText.SetActive(false);
				}

                // リーダースキル
                var leaderSkillData = unit.getUnitLeaderSkill();

                characterObject.transform.Find("LeaderSelect").gameObject.SetActive(true);

                // Only the plate at LeaderIndex gets the selected button sprite, and its cursor
                // and frame filter show only if that unit also has a leader skill.
                if (i == party.LeaderIndex)
				{
					characterObject.transform.Find("LeaderSelect").GetComponent<UISprite>().spriteName = "Menu_LeaderSelectBtn_1";
					if (leaderSkillData != null)
					{
						characterObject.transform.Find("Cursor").gameObject.SetActive(true);
						characterObject.transform.Find("CharacteristicFrameFilter").gameObject.SetActive(true);
					}
					else
					{
						characterObject.transform.Find("Cursor").gameObject.SetActive(false);
						characterObject.transform.Find("CharacteristicFrameFilter").gameObject.SetActive(false);
					}
				}
				else
				{
					characterObject.transform.Find("LeaderSelect").GetComponent<UISprite>().spriteName = "Menu_LeaderSelectBtn_0";
					characterObject.transform.Find("Cursor").gameObject.SetActive(false);
					characterObject.transform.Find("CharacteristicFrameFilter").gameObject.SetActive(false);
				}

				// Page 2 lists the leader skill text for every unit that has one, whether or not
				// it is the current leader.
				if (leaderSkillData != null)
				{
					characterObject.transform.Find("Page2/LeaderCharacteristic").gameObject.SetActive(true);
					characterObject.transform.Find("Page2/LeaderCharacteristic/Text_LeaderCharacteristicData").GetComponent<AutoScaleLabel>().setString(leaderSkillData.getInfoText(false));
				}
				else
				{
					characterObject.transform.Find("Page2/LeaderCharacteristic").gameObject.SetActive(false);
				}

                // オーバーフュージョンレベル
                if (charaData.OverFusionLimit > 0)
				{
					for (var j = 1; j <= 5; j++)
					{
						if (j > charaData.OverFusionLimit)
						{
							characterObject.transform.Find("Page1/OverFusion/OverFusionLv_" + j).gameObject.SetActive(false);
						}
						else
						{
							characterObject.transform.Find("Page1/OverFusion/OverFusionLv_" + j).gameObject.SetActive(true);
							var overFusionLvIcon = characterObject.transform.Find("Page1/OverFusion/OverFusionLv_" + j).GetComponent<UISprite>();
							if (unit.OverFusionNum >= j)
							{
								overFusionLvIcon.spriteName = "Menu_OverFusionLv_1";
							}
							else
							{
								overFusionLvIcon.spriteName = "Menu_OverFusionLv_0";
							}
						}
					}
				}
				else
				{
					characterObject.transform.Find("Page1/OverFusion/OverFusionLv_1").gameObject.SetActive(false);
					characterObject.transform.Find("Page1/OverFusion/OverFusionLv_2").gameObject.SetActive(false);
					characterObject.transform.Find("Page1/OverFusion/OverFusionLv_3").gameObject.SetActive(false);
					characterObject.transform.Find("Page1/OverFusion/OverFusionLv_4").gameObject.SetActive(false);
					characterObject.transform.Find("Page1/OverFusion/OverFusionLv_5").gameObject.SetActive(false);
				}

				// プレミアムスキル
				var premiumSkillData = unit.getPremiumSkillData();
				if (premiumSkillData != null)
				{
					characterObject.transform.Find("Page1/PremiumSkillIcon").gameObject.SetActive(true);
					int memoriaId = premiumSkillData.getMemento();
					// A memento id of -1 leaves the icon visible with whatever sprite name it
					// already had.
					if (memoriaId != -1)
					{
						characterObject.transform.Find("Page1/PremiumSkillIcon").GetComponent<UISprite>().spriteName = string.Format("Menu_MeIcon_{0}", memoriaId);
					}
				}
				else
				{
					characterObject.transform.Find("Page1/PremiumSkillIcon").gameObject.SetActive(false);
				}

				// During the tutorial the first equipment slot takes no taps.
				if (MainMenuScript.IsTutorial)
				{
					characterObject.transform.Find("Page1/Slot_1").GetComponent<BoxCollider>().enabled = false;
				}
				else
				{
					characterObject.transform.Find("Page1/Slot_1").GetComponent<BoxCollider>().enabled = true;
				}
			}

			else
			{
				// Empty plate: every field falls back to NoDispString or is hidden, the locked
				// face is shown, and the leader button and first slot collider are turned off.
				characterObject.GetComponent<CatalogItemOption>().CharacterStatus = null;

				for (var j = 0; j < 5; j++)
				{
					characterObject.transform.Find(string.Format("Page1/Slot_{0}/SlotIcon", j + 1)).gameObject.SetActive(false);
					characterObject.transform.Find(string.Format("Page1/Slot_{0}/SlotRareFrame", j + 1)).gameObject.SetActive(false);
					characterObject.transform.Find(string.Format("Page1/Slot_{0}/Empty_SlotRareFrame", j + 1)).gameObject.SetActive(true);
					characterObject.transform.Find(string.Format("Page1/Slot_{0}/StateIcon_0", j + 1)).gameObject.SetActive(false);
				}

				var characterIcon = characterObject.transform.Find("Character").gameObject;
				characterIcon.SetActive(false);
				var characterOffIcon = characterObject.transform.Find("Character_Off").gameObject;
				characterOffIcon.SetActive(true);

				var name = characterObject.transform.Find("Page1/Text_CharaName").gameObject;
				name.GetComponent<UILabel>().text = MenuCommon.NoDispString;

				var levelObject = characterObject.transform.Find("Page1/HP/Text_LvNum").gameObject;
				levelObject.GetComponent<UILabel>().text = MenuCommon.NoDispString;

				//グレード
				var gradeImage = characterObject.transform.Find("Page1/MemoriaGrade").GetComponent<UISprite>();
				gradeImage.gameObject.SetActive(false);

				var hpObject = characterObject.transform.Find("Page1/HP/Text_HPNum").gameObject;
				hpObject.GetComponent<UILabel>().text = MenuCommon.NoDispString;

				//ジョブスキルと文字データは非表示
				var skillIcon = characterObject.transform.Find("Page1/SkillIcon").gameObject;
				skillIcon.SetActive(false);

				var skillText = characterObject.transform.Find("Page1/Text_skill").gameObject;
				skillText.SetActive(false);

				characterObject.transform.Find("Cursor").gameObject.SetActive(false);
				characterObject.transform.Find("CharacteristicFrameFilter").gameObject.SetActive(false);

				// リーダースキル
				characterObject.transform.Find("Page2/LeaderCharacteristic").gameObject.SetActive(false);
				characterObject.transform.Find("LeaderSelect").gameObject.SetActive(false);

				// オーバーフュージョンレベル
				characterObject.transform.Find("Page1/OverFusion/OverFusionLv_1").gameObject.SetActive(false);
				characterObject.transform.Find("Page1/OverFusion/OverFusionLv_2").gameObject.SetActive(false);
				characterObject.transform.Find("Page1/OverFusion/OverFusionLv_3").gameObject.SetActive(false);
				characterObject.transform.Find("Page1/OverFusion/OverFusionLv_4").gameObject.SetActive(false);
				characterObject.transform.Find("Page1/OverFusion/OverFusionLv_5").gameObject.SetActive(false);

				// プレミアムスキル
				characterObject.transform.Find("Page1/PremiumSkillIcon").gameObject.SetActive(false);

				// The first slot's collider stays off for an empty plate even outside the
				// tutorial.
				characterObject.transform.Find("Page1/Slot_1").GetComponent<BoxCollider>().enabled = false;

			}
		}

		//総HP
		var totalHPObject = partyOrganizeRootObject.transform.Find("PartyParam/Text_TotalHPNum").gameObject;
		var totalHPObjectLabel = totalHPObject.GetComponent<UILabel>();
		// Sum of the clamped per-unit HP values; an all-empty party shows 0.
		totalHPObjectLabel.text = totalHP.ToString();
		//総回復
		var totalHealObject = partyOrganizeRootObject.transform.Find("PartyParam/Text_TotalHealNum").gameObject;
		var totalHealObjectLabel = totalHealObject.GetComponent<UILabel>();
		// The INT sum is turned into the heal figure together with the party HP, with a factor of
		// 1.0.
		totalHealObjectLabel.text = BattleCommon.GetHealRate(totalHP, totalHheal, 1.0f).ToString();

		isEditLeaderExtDispMode = false; //リーダー表示フラグをOFF
		setDispEditLeader(false); //パーティー編成の第2ページ目を表示している場合、リーダーの詳細表示をOFF

		scrollReset();

		var editSupport = partyOrganizeRootObject.transform.Find("EditSupport").gameObject;
		// The support edit object is shown or hidden only by isSupportMemoriaEnabled.
		editSupport.SetActive(MenuCommon.isSupportMemoriaEnabled);

		// The support window is re-initialised with this party only when support is enabled and
		// IsReturnSupport was set, and the flag is cleared right after so a later rebuild does not
		// repeat it.
		if (MenuCommon.isSupportMemoriaEnabled && IsReturnSupport)
		{
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().editSupportWindow.Initialize(party);
		}

		//フラグの初期化
		IsReturnSupport = false;
	}


	/// <summary>
	/// 素材入れ箱が選択済みか
	/// </summary>
	/// <param name="id"></param>
	/// <param name="is_character"></param>
	/// <returns></returns>
	public static int isAlreadySelectedMaterialBox(string id, bool is_character)
	{
		// 未選択は -1。 0 は選択可能
		int result = -1;

		// Boxes are scanned in order and the first match wins, returning its index, or -1 if none
		// matches. A character box is compared only when is_character is set; the item test runs
		// whenever the character test fails. Null boxes are skipped.
		for (int i = 0; i < MaterialBox.Count; ++i)
		{
			// 箱が中身無しに成っている時もあるのでnullもチェックする
			if (MaterialBox[i] != null)
			{
				// キャラクター
				if (is_character && MaterialBox[i].IsCharacter)
				{
					// The string == operator compares id values, not references.
					if (MaterialBox[i].CharacterData.Id == id)
					{
						result = i;
						break;
					}

				}
				// アイテム
				else if (MaterialBox[i].IsItem && MaterialBox[i].ItemData.Id == id)
				{
					result = i;
					break;
				}
			}

		}

		return result;
	}


	/// <summary>
	/// 素材入れ箱が選択済みか(仮入れ選択用)
	/// </summary>
	/// <param name="id"></param>
	/// <param name="is_character"></param>
	/// <returns></returns>
	public static int isAlreadySelectedTempMaterialBox(string id, bool is_character)
	{
		// 未選択は -1。 0 は選択可能
		int result = -1;

		// 素材入れ箱の個数固定
		for (int i = 0; i < 10; ++i)
		{
			// 箱が中身無しに成っている時もあるのでnullもチェックする
			if (TempMaterialBox[i] != null)
			{
				// キャラクター
				if (is_character && TempMaterialBox[i].IsCharacter)
				{
					// Same matching rule as isAlreadySelectedMaterialBox, but over the temporary
					// boxes, always indexes 0 to 9, so TempMaterialBox must hold at least 10
					// entries.
					if (TempMaterialBox[i].CharacterData.Id == id)
					{
						result = i;
						break;
					}

				}
				// アイテム
				else if (TempMaterialBox[i].IsItem && TempMaterialBox[i].ItemData.Id == id)
				{
					result = i;
					break;
				}
			}

		}

		return result;
	}

    /// <summary>
    /// Closes the menu window and plays se1001 itself, then runs the back action through its NoSE
    /// variant.
    /// </summary>
    private void closeAlertWindow()
	{
		MainMenuScript.closeMenuWindow();
		SoundDrv.PlaySe("se1001");
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButtonNoSE();
	}


	/// <summary>
	/// Same close and sound as closeAlertWindow, but stays on the current screen.
	/// </summary>
	private void closeAlertWindowNoReturn()
	{
		MainMenuScript.closeMenuWindow();
		SoundDrv.PlaySe("se1001");
	}
}
