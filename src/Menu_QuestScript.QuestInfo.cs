/*
 * Fills the quest detail window from infoData and QuestClearBonusData, so both must be set before
 * the call. It puts the menu into quest-detail mode, hides the sibling panels and puts the scroll
 * panels back to their saved positions and clip ranges. It then writes the bonus badges, header
 * values, element icons, gil range and story text. Next it rebuilds the clear-reward and
 * monster-drop grids: it destroys the old children and clones QuestRewardTemplate once per entry,
 * in rows of QuestRewardItemSetSideNum. It ends by configuring the mission tab and calling
 * pushRewardTab.
 */
using System;
using UnityEngine;

public partial class Menu_QuestScript : BodyMenuBase
{
    /// <summary>
    /// クエスト情報
    /// </summary>
    /// <param name="set_bg">背景を入れ替えるか</param>
	private void dispQuestInfomation(object set_bg)
	{
        // The UI elements are bit flags combined with OR, so the category bar, return button and
        // next-quest button are all requested in one call.
        MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.QuestNextButton);
        questInfoWindow.SetActive(true);
        // Zeroing the local position places the window at its parent's origin, whatever offset an
        // earlier screen left on it.
        questInfoWindow.transform.localPosition = Vector3.zero;
        questDragPanel.SetActive(false);
        overItemInventory.SetActive(false);
        overCharacterInventory.SetActive(false);
        dailyMissionList.SetActive(false);
		
        MainMenuScript.changeCategory(MenuCommon.MenuType.Quest);
        MainMenuScript.setSubCategoryName("クエスト詳細");
		
        // The saved positions and clip ranges of the three scroll panels are put back so a scroll
        // offset from the last quest viewed does not carry over.
        questInfoWindow.transform.Find("RewardInfo/ClearReward").localPosition = questRewardPos;
        questInfoWindow.transform.Find("RewardInfo/ClearReward").GetComponent<UIPanel>().clipRange = questRewardClip;
        questInfoWindow.transform.Find("RewardInfo/MonsterDrop").localPosition = questDropPos;
        questInfoWindow.transform.Find("RewardInfo/MonsterDrop").GetComponent<UIPanel>().clipRange = questDropClip;
		questInfoWindow.transform.Find("StoryWindow/TextField").localPosition = questStoryPos;
        questInfoWindow.transform.Find("StoryWindow/TextField").GetComponent<UIPanel>().clipRange = questStoryClip;
		
        // set_bg arrives as object and is unboxed. A non-bool argument throws
        // InvalidCastException, and null throws NullReferenceException.
        if ((bool)set_bg)
        {
            MainMenuScript.dispQuestBG(bgNumber);
        }
		// tabMode is reset before pushRewardTab runs at the end of the method, so the tab state
		// starts from None on every display.
		tabMode = InfoTabMode.None;
		
		
		// クエスト情報を表示
		// 獲得量UP
		string gilClass = "[FFFFFF]";
		// Each multiplier is compared with exactly 1.0, so any other value, including one below 1,
		// shows its badge. Decimal keeps its scale when formatted: 1.5 prints as "元素入手量 1.5倍!!"
		// and 2.0 prints as "2.0倍".
		if (infoData.UpElement != (decimal)1.0)
		{
			questInfoWindow.transform.Find("RewardInfo/ElementUP").gameObject.SetActive(true);
			questInfoWindow.transform.Find("RewardInfo/ElementUP/ElementUP").GetComponent<UILabel>().text = string.Format("元素入手量 {0}倍!!", infoData.UpElement);
		}
		else
		{
			questInfoWindow.transform.Find("RewardInfo/ElementUP").gameObject.SetActive(false);
		}
		
		// Besides showing the badge, a gil bonus switches gilClass to the green colour tag that
		// prefixes the gil amount text further down.
		if (infoData.UpGil != (decimal)1.0)
		{
			questInfoWindow.transform.Find("RewardInfo/GilUP").gameObject.SetActive(true);
			gilClass = "[00FF00]";
			questInfoWindow.transform.Find("RewardInfo/GilUP/GilUP").GetComponent<UILabel>().text = string.Format("ギル入手量 {0}倍!!", infoData.UpGil);
		}
		else
		{
			questInfoWindow.transform.Find("RewardInfo/GilUP").gameObject.SetActive(false);
		}
		
		// This badge can be hidden again later when the quest has no monster drops, even if the
		// multiplier differs from 1.
		if (infoData.UpDrop != (decimal)1.0)
		{
			questInfoWindow.transform.Find("RewardInfo/DropUP").gameObject.SetActive(true);
			questInfoWindow.transform.Find("RewardInfo/DropUP/DropUP").GetComponent<UILabel>().text = string.Format("ドロップ率 {0}倍!!", infoData.UpDrop);
		}
		else
		{
			questInfoWindow.transform.Find("RewardInfo/DropUP").gameObject.SetActive(false);
		}
		if(infoData.IsNew)
		{
			questInfoWindow.transform.Find("NEW").gameObject.SetActive(true);
		}
		else
		{
			questInfoWindow.transform.Find("NEW").gameObject.SetActive(false);
		}
		
		// The sprite name is built from the difficulty value; for example, Difficult 3 gives
		// "Menu_Questlevel_3".
		questInfoWindow.transform.Find("Questlevel").GetComponent<UISprite>().spriteName = "Menu_Questlevel_" + infoData.Difficult.ToString();
		questInfoWindow.transform.Find("QuestName/TextFont").GetComponent<UILabel>().text = infoData.QuestName;
		
		// When MitStamina is set, the stamina number gets a green colour tag prefix; otherwise it
		// is shown as a plain number.
		if (infoData.MitStamina)
		{
			questInfoWindow.transform.Find("QuestName/StaminaNum").GetComponent<UILabel>().text = string.Format("[00FF00]{0}", infoData.Stamina);
		}
		else
		{
			questInfoWindow.transform.Find("QuestName/StaminaNum").GetComponent<UILabel>().text = infoData.Stamina.ToString();
		}
		questInfoWindow.transform.Find("QuestName/BattleTime").GetComponent<UILabel>().text = infoData.BattleNum.ToString();
		
		// クリア回数
		questInfoWindow.transform.Find("ClearNum_Text").GetComponent<UILabel>().text = string.Format("クリア回数: {0}", infoData.ClearNum);

		// ゲットできる元素
		int element_get_count = 0;
		// There are six fixed element slots, so infoData.Element needs at least six entries.
		// Visible slots are packed from the left: if only elements 1 and 4 are above zero, element
		// 1 sits at the base x and element 4 sits at base x plus one QuestInfo_ItemInterval.
		for(int e = 0; e < 6; e++)
		{
			GameObject now_get_obj = questInfoWindow.transform.Find("RewardInfo/Element_Get/Element_" + e).gameObject;
			if(infoData.Element[e] > 0)
			{
				now_get_obj.SetActive(true);
				now_get_obj.transform.localPosition = new Vector3(QuestInfoElementBasePosition.x + (QuestInfo_ItemInterval * element_get_count), QuestInfoElementBasePosition.y, QuestInfoElementBasePosition.z);
				element_get_count++;
			}
			else
			{
				now_get_obj.SetActive(false);
			}
		}
		
		// ギル表示
		if(infoData.GilMin == infoData.GilMax)
		{
			// Equal bounds show one number, for example "[00FF00]100" when there is a gil bonus.
			questInfoWindow.transform.Find("RewardInfo/Gill_Get/GillNum_Text").GetComponent<AutoScaleLabel>().setString(string.Format("{0}{1}", gilClass, infoData.GilMin));
		}
		else
		{
			// Unequal bounds show a range, for example "[FFFFFF]50～80" when there is no gil bonus.
			questInfoWindow.transform.Find("RewardInfo/Gill_Get/GillNum_Text").GetComponent<AutoScaleLabel>().setString(string.Format("{0}{1}～{2}", gilClass, infoData.GilMin, infoData.GilMax));
		}

		// ストーリー表示
		string story = string.Empty;
		// The separator is added only when the ending text exists. If the opening text is empty
		// but the ending is not, the story starts with the separator line.
		if(!string.IsNullOrEmpty(infoData.QuestOP))
		{
			story += infoData.QuestOP;
		}
		if(!string.IsNullOrEmpty(infoData.QuestED))
		{
			story += "\n\n---------------------------------------------------\n\n";
			story += infoData.QuestED;
		}
		
		questInfoWindow.transform.Find("StoryWindow/TextField/Label").GetComponent<UILabel>().text = story;
		// ResetPosition runs after the new text is assigned, so the scroll extent is measured
		// against the current story rather than the previous one.
		questInfoWindow.transform.Find("StoryWindow/TextField").GetComponent<UIDraggablePanel>().ResetPosition();
		questInfoWindow.transform.Find("StoryWindow/TextField").GetComponent<UIDraggablePanel>().repositionClipping = true;
		
		// クエストクリア報酬欄に表示していた物を削除
        int child_count = questInfoWindow.transform.Find("RewardInfo/ClearReward").childCount;
        // Children are destroyed from the last index down. Object.Destroy takes effect at the end
        // of the frame, so the old children stay under the panel alongside the newly created ones
        // until then.
        for (int i = child_count - 1; i >= 0; --i)
        {
            GameObject.Destroy(questInfoWindow.transform.Find("RewardInfo/ClearReward").GetChild(i).gameObject);
        }
		
		// クエストクリア報酬アイテム表示
		int itemCount = 0;
		// This becomes true if any clear reward matches an entry in QuestClearBonusData, and it
		// decides whether the QuestClearBonus marker is shown after the loop.
		bool isFindQuestClearBonus = false;
		if (infoData.QuestReward.Count > 0)
        {
            questInfoWindow.transform.Find("RewardInfo/ClearRewardBoard").gameObject.SetActive(true);
			foreach (QuestRewardInfo info in infoData.QuestReward)
			{
				// The clone is reparented through transform.parent, which keeps its world
				// transform. The local scale is therefore set back to the template's scale a few
				// lines below.
				GameObject obj_ = (GameObject)UnityEngine.Object.Instantiate(QuestRewardTemplate);
				obj_.SetActive(true);
				obj_.transform.parent = questInfoWindow.transform.Find("RewardInfo/ClearReward").transform;
				
				obj_.name = "RewardItem" + itemCount;
				
				Vector3 basePos = QuestRewardBasePosition;
				// Items fill a grid row by row. For example, with QuestRewardItemSetSideNum 4,
				// item index 5 gets x = 1 and y = 1, so it sits one column over on the second row.
				int x = itemCount % QuestRewardItemSetSideNum;
				int y = itemCount / QuestRewardItemSetSideNum;
				
				obj_.transform.localPosition = new Vector3(basePos.x + (QuestRewardItemIntervalWidth * x), basePos.y + (QuestRewardItemIntervalHeight * y), basePos.z);
				obj_.transform.localScale = QuestRewardTemplate.transform.localScale;
				
				// Every clear reward gets its Type, Id and Num copied onto QuestRewardTarget. Drop
				// entries get this only when they are revealed.
				QuestRewardTarget obj_comp = obj_.GetComponent<QuestRewardTarget>();
				obj_comp.Type = info.Type;
				obj_comp.Id = info.Id;
                obj_comp.Num = info.Num;
				
				bool isNoData = false;
				// クエストクリア報酬アイテムスプライト指定
				if (info.Type == Define.eItemType.plate)
				{
					m_unit_character charaData = MasterData.UnitCharacterData[info.Id];
					obj_.transform.Find("Job").gameObject.SetActive(true);
					obj_.transform.Find("Job").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
					// D3 pads the Gid to three digits; for example, Gid 7 gives "Menu_Job_007_0".
					obj_.transform.Find("Job").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", charaData.Gid);
					obj_.transform.Find("Item").gameObject.SetActive(false);
					obj_.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)Define.eItemType.plate, info.Id);
					
					obj_.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(charaData.Name);
					
					// メモリアグレード表示
					if(charaData.Grade > 0)
					{
						obj_.transform.Find("MemoriaGrade").gameObject.SetActive(true);
						obj_.transform.Find("MemoriaGrade").GetComponent<UISprite>().spriteName = MenuCommon.getGradeIconName(charaData);
					}
					else
					{
						obj_.transform.Find("MemoriaGrade").gameObject.SetActive(false);
					}

					// Status text is chosen in this order: already obtained (the limit is reached,
					// or a first-clear reward has been taken), then first-clear only, then limited
					// count, then nothing. For example, Limit 3 with GetNum 3 shows "獲得済み", and
					// Limit 3 with GetNum 1 shows "3体まで". When text is shown, dmy is hidden; when
					// it is empty, dmy2 is hidden.
					if ((info.Limit > 0 && (info.Limit == info.GetNum)) || (info.IsFirstClearReward && info.IsAlreadyGetted))
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = "獲得済み";
						obj_.transform.Find("dmy").gameObject.SetActive(false);
						// isNoData stops info.Info from replacing the "獲得済み" label further down.
						isNoData = true;
					}
					else if (info.IsFirstClearReward)
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = "初回のみ";
						obj_.transform.Find("dmy").gameObject.SetActive(false);
					}
					else if (info.Limit > 0)
					{
						// The count suffix differs by branch: 体 for plates, 個 for weapons,
						// abilities, materials and stock, and 回 for the remaining types.
						obj_.transform.Find("Text").GetComponent<UILabel>().text = string.Format("{0}体まで", info.Limit);
						obj_.transform.Find("dmy").gameObject.SetActive(false);
					}
					else
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
						obj_.transform.Find("dmy2").gameObject.SetActive(false);
					}
				}
				else if(info.Type == Define.eItemType.weapon || info.Type == Define.eItemType.ability || info.Type == Define.eItemType.material)
				{
					string tmpSpr = string.Empty;
					string tmpname = string.Empty;
					int rare = 0;
					if(info.Type == Define.eItemType.weapon)
					{
						m_unit_weapon tmpData = MasterData.UnitWeaponData[info.Id];
						tmpSpr = MenuCommon.GetIconSprName((int)Define.eItemType.weapon, info.Id);
						tmpname = tmpData.Name;
						rare = tmpData.Rare;
					}
					else if(info.Type == Define.eItemType.ability)
					{
						m_unit_ability tmpData = MasterData.UnitAbilityData[info.Id];
						tmpSpr = MenuCommon.GetIconSprName((int)Define.eItemType.ability, info.Id);
						tmpname = tmpData.Name;
						rare = tmpData.Rare;
					}
					else if (info.Type == Define.eItemType.material)
					{
                        m_unit_material tmpData = MasterData.UnitMaterialData[info.Id];
						tmpSpr = MenuCommon.GetIconSprName((int)Define.eItemType.material, info.Id);
						tmpname = tmpData.Name;
						rare = tmpData.Rare;
					}

					obj_.transform.Find("Job").gameObject.SetActive(false);
					obj_.transform.Find("Item").gameObject.SetActive(true);
					obj_.transform.Find("Item").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
					obj_.transform.Find("Item").GetComponent<UISprite>().spriteName = tmpSpr;
					// The rarity frame is looked up by the entry's own type and Id, so a single
					// call covers weapon, ability and material.
					obj_.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)(info.Type), info.Id);
					obj_.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(tmpname);
					obj_.transform.Find("MemoriaGrade").gameObject.SetActive(false);

					if ((info.Limit > 0 && (info.Limit == info.GetNum)) || (info.IsFirstClearReward && info.IsAlreadyGetted))
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = "獲得済み";
						obj_.transform.Find("dmy").gameObject.SetActive(false);
						isNoData = true;
					}
					else if (info.IsFirstClearReward)
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = "初回のみ";
						obj_.transform.Find("dmy").gameObject.SetActive(false);
					}
					else if (info.Limit > 0)
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = string.Format("{0}個まで", info.Limit);
						obj_.transform.Find("dmy").gameObject.SetActive(false);
					}
					else
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
						obj_.transform.Find("dmy2").gameObject.SetActive(false);
					}
				}
				else if (info.Type == Define.eItemType.stock)
				{
					obj_.transform.Find("Job").gameObject.SetActive(false);
					obj_.transform.Find("Item").gameObject.SetActive(true);

					obj_.transform.Find("Item").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
					obj_.transform.Find("Item").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName((int)Define.eItemType.stock, info.Id);
					obj_.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)info.Type, info.Id);
					// The stock name includes the amount; for example, a stock named X with Num 3
					// is shown as "X3個".
					obj_.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(string.Format("{0}{1}個", MasterData.UnitStockData[info.Id].Name, info.Num));
					obj_.transform.Find("MemoriaGrade").gameObject.SetActive(false);

					if ((info.Limit > 0 && (info.Limit == info.GetNum)) || (info.IsFirstClearReward && info.IsAlreadyGetted))
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = "獲得済み";
						obj_.transform.Find("dmy").gameObject.SetActive(false);
						isNoData = true;
					}
					else if (info.IsFirstClearReward)
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = "初回のみ";
						obj_.transform.Find("dmy").gameObject.SetActive(false);
					}
					else if (info.Limit > 0)
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = string.Format("{0}個まで", info.Limit);
						obj_.transform.Find("dmy").gameObject.SetActive(false);
					}
					else
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
						obj_.transform.Find("dmy2").gameObject.SetActive(false);
					}
				}
				else
				{
					// These remaining types build the name from Num alone. A type not matched
					// below leaves the name empty. No atlas is assigned here, so the sprite name
					// resolves against the atlas the fresh clone inherited from the template.
					string tmpSpr = string.Empty;
					string tmpname = string.Empty;
					int rare = 0;
					tmpSpr = MenuCommon.GetIconSprName((int)(info.Type), info.Id);
					if (info.Type == Define.eItemType.gil)
                    {
                        tmpname = string.Format("{0}ギル", info.Num);
                    }
                    else if (info.Type == Define.eItemType.gem)
                    {
                        tmpname = string.Format("{0}ジェム", info.Num);
                    }
                    else if (info.Type == Define.eItemType.unitExtension)
                    {
                        tmpname = string.Format("メモリア枠+{0}", info.Num);
                    }
					else if (info.Type == Define.eItemType.itemExtension)
					{
						tmpname = string.Format("アイテム枠+{0}", info.Num);
					}
                    else if (info.Type == Define.eItemType.eP)
                    {
                        tmpname = string.Format("eP+{0}", info.Num);
                    }
                    else if (info.Type == Define.eItemType.mogNut)
					{
						tmpname = string.Format("クポの実{0}個", info.Num);
					}
					
                    obj_.transform.Find("Job").gameObject.SetActive(false);
                    obj_.transform.Find("Item").gameObject.SetActive(true);
					obj_.transform.Find("Item").GetComponent<UISprite>().spriteName = tmpSpr;
					obj_.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)(info.Type), info.Id);
					obj_.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(tmpname);
					obj_.transform.Find("MemoriaGrade").gameObject.SetActive(false);

					if ((info.Limit > 0 && (info.Limit == info.GetNum)) || (info.IsFirstClearReward && info.IsAlreadyGetted))
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = "獲得済み";
						obj_.transform.Find("dmy").gameObject.SetActive(false);
						isNoData = true;
					}
					else if (info.IsFirstClearReward)
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = "初回のみ";
						obj_.transform.Find("dmy").gameObject.SetActive(false);
					}
					else if (info.Limit > 0)
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = string.Format("{0}回まで", info.Limit);
						obj_.transform.Find("dmy").gameObject.SetActive(false);
					}
					else
					{
						obj_.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
						obj_.transform.Find("dmy2").gameObject.SetActive(false);
					}
				}

				// プラテナ印
				if(!string.IsNullOrEmpty(info.Info) && !isNoData)
				{
					// A non-empty info.Info replaces the status label, unless the reward is
					// already marked as obtained.
					obj_.transform.Find("Text").GetComponent<UILabel>().text = info.Info;
				}
				
				// Only the first bonus entry matching both Type and Id is used. The gauge fill is
				// Numerator/Denominator rounded to one decimal away from zero: 1/4 = 0.25 becomes
				// 0.3, and 2/3 becomes 0.7. A zero Denominator makes the decimal division throw
				// DivideByZeroException.
				foreach(QuestClearBonus bonusData in QuestClearBonusData)
                {
					if(bonusData.Type == info.Type && bonusData.Id == info.Id)
					{
						isFindQuestClearBonus = true;
						obj_.transform.Find("DropGauge").gameObject.SetActive(true);
						obj_.transform.Find("DropGauge/DropGauge_1").GetComponent<UISprite>().fillAmount = Convert.ToSingle(Math.Round((decimal)bonusData.Numerator / (decimal)bonusData.Denominator, 1, MidpointRounding.AwayFromZero));
						break;
					}
				}
				
				itemCount++;
			}
			// The scroll panel is reset only after every reward has been added, so its bounds
			// cover the whole new grid.
			questInfoWindow.transform.Find("RewardInfo/ClearReward").GetComponent<UIDraggablePanel>().ResetPosition();
			questInfoWindow.transform.Find("RewardInfo/ClearReward").GetComponent<UIDraggablePanel>().repositionClipping = true;
		}
		else
		{
			questInfoWindow.transform.Find("RewardInfo/ClearRewardBoard").gameObject.SetActive(false);
		}
		
		// This is set whether or not the board is active. If the board is hidden because there are
		// no rewards, the flag is false anyway.
		questInfoWindow.transform.Find("RewardInfo/ClearRewardBoard/QuestClearBonus").gameObject.SetActive(isFindQuestClearBonus);
		
		// モンスタードロップ品欄に表示していた物を削除
        child_count = questInfoWindow.transform.Find("RewardInfo/MonsterDrop").childCount;
        // The same deferred destruction applies here, clearing the drop items left over from the
        // previous display.
        for (int i = child_count - 1; i >= 0; --i)
        {
            GameObject.Destroy(questInfoWindow.transform.Find("RewardInfo/MonsterDrop").GetChild(i).gameObject);
        }
		
		// モンスタードロップ品アイテム表示
		itemCount = 0;
		// Drop entries reuse the reward template and grid layout but start from their own base
		// position, QuestDropBasePosition.
		if (infoData.QuestDrop.Count > 0)
        {
            questInfoWindow.transform.Find("RewardInfo/MonsterDropBoard").gameObject.SetActive(true);
			foreach (QuestRewardInfo info in infoData.QuestDrop)
			{
				GameObject obj_ = (GameObject)UnityEngine.Object.Instantiate(QuestRewardTemplate);
				obj_.SetActive(true);
				obj_.transform.parent = questInfoWindow.transform.Find("RewardInfo/MonsterDrop").transform;
				
				obj_.name = "DropItem" + itemCount;
				
				Vector3 basePos = QuestDropBasePosition;
				int x = itemCount % QuestRewardItemSetSideNum;
				int y = itemCount / QuestRewardItemSetSideNum;
				
				obj_.transform.localPosition = new Vector3(basePos.x + (QuestRewardItemIntervalWidth * x), basePos.y + (QuestRewardItemIntervalHeight * y), basePos.z);
				obj_.transform.localScale = QuestRewardTemplate.transform.localScale;
				
				// isNotPlaId marks an entry the player has not obtained yet. For such entries the
				// QuestRewardTarget fields are left at the template's values, and only a
				// placeholder is shown.
				bool isNotPlaId = false;
				// スプライト指定
				if (info.Type == Define.eItemType.plate)
				{
					m_unit_character charaData = MasterData.UnitCharacterData[info.Id];
					// Only obtained plates reveal the character icon, name and grade; the others
					// show the unknown item sprite and "?????".
					if (info.IsAlreadyGetted)
					{
						obj_.transform.Find("Job").gameObject.SetActive(true);
						obj_.transform.Find("Item").gameObject.SetActive(false);
						obj_.transform.Find("Job").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
						obj_.transform.Find("Job").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", charaData.Gid);
						
						obj_.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(charaData.Name);
						// メモリアグレード表示
						if(charaData.Grade > 0)
						{
							obj_.transform.Find("MemoriaGrade").gameObject.SetActive(true);
							obj_.transform.Find("MemoriaGrade").GetComponent<UISprite>().spriteName = MenuCommon.getGradeIconName(charaData);
						}
						else
						{
							obj_.transform.Find("MemoriaGrade").gameObject.SetActive(false);
						}
					}
					else
					{
						obj_.transform.Find("Job").gameObject.SetActive(false);
						obj_.transform.Find("Item").gameObject.SetActive(true);
						obj_.transform.Find("Item").GetComponent<UISprite>().spriteName = "Slot_Unknown_Item_00";
						
						obj_.transform.Find("Name").GetComponent<AutoScaleLabel>().setString("?????");
						obj_.transform.Find("MemoriaGrade").gameObject.SetActive(false);
						
						isNotPlaId = true;
					}
					
					obj_.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)Define.eItemType.plate, info.Id);
					obj_.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
					// Drop plates never show status text; clearing the label and hiding dmy2
					// matches the empty-text case used for rewards.
					obj_.transform.Find("dmy2").gameObject.SetActive(false);
				}
				else if(info.Type == Define.eItemType.weapon || info.Type == Define.eItemType.ability || info.Type == Define.eItemType.material)
				{
					string tmpSpr = string.Empty;
					string tmpname = string.Empty;
					int rare = 0;
					if(info.Type == Define.eItemType.weapon)
					{
						m_unit_weapon tmpData = MasterData.UnitWeaponData[info.Id];
						if (info.IsAlreadyGetted)
						{
							tmpSpr = MenuCommon.GetIconSprName((int)Define.eItemType.weapon, info.Id);
							tmpname = tmpData.Name;
						}
						else
						{
							// An unknown weapon's placeholder is picked from the thousands part of
							// its Id; for example, Id 3012 gives "Slot_Unknown_Arms_03".
							tmpSpr = string.Format("Slot_Unknown_Arms_{0:D2}", info.Id / 1000);
							tmpname = "?????";
							isNotPlaId = true;
						}
						rare = tmpData.Rare;
					}
					else if(info.Type == Define.eItemType.ability)
					{
						m_unit_ability tmpData = MasterData.UnitAbilityData[info.Id];
						if (info.IsAlreadyGetted)
						{
							tmpSpr = MenuCommon.GetIconSprName((int)Define.eItemType.ability, info.Id);
							tmpname = tmpData.Name;
						}
						else
						{
							// The thousands part of the Id picks the placeholder: 0 gives Magic, 1
							// Beast, 2 Assist, and any other value Protect. For example, Id 2105
							// shows "Slot_Unknown_Assist_00".
							int sprNumber = info.Id / 1000;
							if(sprNumber == 0)
							{
								tmpSpr = "Slot_Unknown_Magic_00";
							}
							else if (sprNumber == 1)
							{
								tmpSpr = "Slot_Unknown_Beast_00";
							}
							else if (sprNumber == 2)
							{
								tmpSpr = "Slot_Unknown_Assist_00";
							}
							else
							{
								tmpSpr = "Slot_Unknown_Protect_00";
							}
							tmpname = "?????";
							isNotPlaId = true;
						}
						rare = tmpData.Rare;
					}
                    else if (info.Type == Define.eItemType.material)
					{
                        m_unit_material tmpData = MasterData.UnitMaterialData[info.Id];
						if (info.IsAlreadyGetted)
						{
							tmpSpr = MenuCommon.GetIconSprName((int)Define.eItemType.material, info.Id);
							tmpname = tmpData.Name;
						}
						else
						{
							// An unknown material uses the same thousands-based numbering as
							// weapons; for example, Id 1004 gives "Slot_Unknown_Item_01".
							tmpSpr = string.Format("Slot_Unknown_Item_{0:D2}", info.Id / 1000);
							tmpname = "?????";
							isNotPlaId = true;
						}
						rare = tmpData.Rare;
					}

					obj_.transform.Find("Job").gameObject.SetActive(false);
					obj_.transform.Find("Item").gameObject.SetActive(true);

					// The item atlas is assigned only for revealed entries. Placeholder sprite
					// names resolve against the atlas the clone inherited from the template.
					if (info.IsAlreadyGetted)
					{
						obj_.transform.Find("Item").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
					}
					obj_.transform.Find("Item").GetComponent<UISprite>().spriteName = tmpSpr;
					obj_.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)(info.Type), info.Id);
					obj_.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(tmpname);
					obj_.transform.Find("MemoriaGrade").gameObject.SetActive(false);

					// Weapons, abilities and materials in the drop list never show limit or
					// first-clear text.
					obj_.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
					obj_.transform.Find("dmy2").gameObject.SetActive(false);
				}
				else if (info.Type == Define.eItemType.stock)
				{
					obj_.transform.Find("Job").gameObject.SetActive(false);
					obj_.transform.Find("Item").gameObject.SetActive(true);

					if (info.IsAlreadyGetted)
					{
						obj_.transform.Find("Item").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
						obj_.transform.Find("Item").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName((int)(info.Type), info.Id);
						obj_.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(string.Format("{0}{1}個", MasterData.UnitStockData[info.Id].Name, info.Num));
					}
					else
					{
						obj_.transform.Find("Item").GetComponent<UISprite>().spriteName = "Slot_Unknown_Item_00";
						obj_.transform.Find("Name").GetComponent<AutoScaleLabel>().setString("?????");
						isNotPlaId = true;
					}
					
					obj_.transform.Find("Rare").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)info.Type, info.Id);
					obj_.transform.Find("MemoriaGrade").gameObject.SetActive(false);
					
					obj_.transform.Find("Text").GetComponent<UILabel>().text = string.Empty;
					obj_.transform.Find("dmy2").gameObject.SetActive(false);
				}

				// Drop types outside plate, weapon, ability, material and stock match no branch
				// above, so their clone keeps the template's child setup. Their target data is
				// still copied here, because isNotPlaId stays false.
				if(!isNotPlaId)
				{
					QuestRewardTarget obj_comp = obj_.GetComponent<QuestRewardTarget>();
					obj_comp.Type = info.Type;
					obj_comp.Id = info.Id;
					obj_comp.Num = info.Num;
				}
				
				itemCount++;
			}
			questInfoWindow.transform.Find("RewardInfo/MonsterDrop").GetComponent<UIDraggablePanel>().ResetPosition();
			questInfoWindow.transform.Find("RewardInfo/MonsterDrop").GetComponent<UIDraggablePanel>().repositionClipping = true;
		}
		else
		{
			questInfoWindow.transform.Find("RewardInfo/MonsterDropBoard").gameObject.SetActive(false);
			// With no drops, the drop-rate badge set earlier is hidden as well, even when UpDrop
			// differs from 1.
			questInfoWindow.transform.Find("RewardInfo/DropUP").gameObject.SetActive(false);
		}
		
		// The mission tab is enabled and clickable only when the quest has missions. Otherwise its
		// collider is turned off so it cannot be tapped, and the mission list keeps whatever items
		// it already held.
		if(infoData.QuestMission.Count > 0)
		{
			questInfoWindow.transform.Find("Tab_Mission").GetComponent<ItemTemplateEnabledManager>().setEnabled(true);
			questInfoWindow.transform.Find("Tab_Mission/OFF").GetComponent<BoxCollider>().enabled = true;
			questInfoWindow.transform.Find("QuestMissionList/MissionList").GetComponent<QuestMissionListItemManager>().setItems(infoData.QuestMission, true);
		}
        else
        {
            questInfoWindow.transform.Find("Tab_Mission").GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
            questInfoWindow.transform.Find("Tab_Mission/OFF").GetComponent<BoxCollider>().enabled = false;
        }
        // pushRewardTab runs after tabMode was set to None at the top and after both grids are
        // built.
        pushRewardTab();
        // The tutorial state of the next-quest button is refreshed last, from
        // MainMenuScript.IsTutorial.
        MainMenuScript.setQuestNextButtonTutorial(MainMenuScript.IsTutorial);
	}
}
