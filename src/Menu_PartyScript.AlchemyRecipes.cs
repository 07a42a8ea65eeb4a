/*
 * Builds the fusion and EX alchemy screens of the party menu. execFusion starts the server request
 * and hands off to a fusion API component, while finishFusionServer and failureFusionServer handle
 * the two outcomes. The two setAlchemyRecipeMenu variants list the recipes for an item target or a
 * stock target. For each recipe row they rebuild the shared MaterialBox and the protected lists,
 * fill the material slots from the player's owned units and items, and turn on a row's EXOk mark
 * only when every gate passes. dispAfterFusionData then shows a preview of what an EX recipe
 * creates.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class Menu_PartyScript : BodyMenuBase {

	// Parent内のItemを全てクリアする
	void clearFusionMaterialItem() {
		// Children are destroyed from the last index down, so each GetChild(i) still refers to a
		// child that is present; Destroy only takes effect at the end of the frame, so the
		// childCount read here stays valid for the whole loop.
		int childCount = Menu_PartyScript.exFusionItemsParent.transform.childCount;
		// Example: with three children, indices 2, 1 and 0 are destroyed in that order.
		for (int i = childCount - 1; i >= 0; i--) {
			Destroy(Menu_PartyScript.exFusionItemsParent.transform.GetChild(i).gameObject);
		}
	}


	// 選択した合成メニューをEX錬金用に初期化する
	void execFusion() {
		// メインメニューを閉じる
		MainMenuScript.closeMenuWindow();
		
		// メニューの表示を更新
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		// The UI is set to None so no header or scroll controls stay visible behind the fusion
		// screen while the request runs.
		MainMenuScript.setUI(MenuCommon.UI.None, MenuCommon.UI2.None);
		SoundDrv.PlaySe("se1001");
		
		// 必要なメニューをOpenさせる
		allPartyMenuObjectDisable();
		// The fusion screen is reset to the local origin before it is shown, because the other
		// party panels are only disabled and keep their own positions.
		Menu_PartyScript.execFusionObject.transform.localPosition = Vector3.zero;
		Menu_PartyScript.execFusionObject.SetActive(true);
		
		// 入力を受け付けないようにする（APIの通信中の再入力防止のため）
		MainMenuScript.dispMenuInputMask();

		// IsExFusion picks the request type. EX fusion sends a recipe id with both characters and
		// items, while normal fusion sends only characters.
		if(IsExFusion) {
			// SelectRecipeIndex must be a valid index into FusionRecipeList, or this lookup throws
			// before any request is sent.
			m_recipe_fusion recipe = FusionRecipeList[SelectRecipeIndex];
			List<string> mbCharacter = new List<string>();
			List<string> mbItem = new List<string>();
			// Null slots are skipped. Character and item ids are sent in separate lists, following
			// MaterialBox key order.
			foreach(KeyValuePair<int,RecipeMaterial> entry in MaterialBox)
			{
				if(entry.Value != null) {
					if(entry.Value.IsCharacter) {
						mbCharacter.Add(entry.Value.CharacterData.Id);
					} else if(entry.Value.IsItem) {
						mbItem.Add(entry.Value.ItemData.Id);
					}
				}
			}
			
			// Only Cid and Rare of the target are saved before the request, so the result effect
			// can compare the target before and after the fusion.
			Menu_PartyScript.OldFusionTarget = new u_character();
			Menu_PartyScript.OldFusionTarget.Cid = Menu_PartyScript.FusionTarget.Cid;
			Menu_PartyScript.OldFusionTarget.Rare = Menu_PartyScript.FusionTarget.Rare;
			
			// A new GameObject carries each request component, and the request is only started
			// here. This method returns without waiting for the server.
			GameObject sltObject = new GameObject("character_exfusion_apiobj");
			Character_exfusion api_ex_fusion = sltObject.AddComponent<Character_exfusion>();
			// The target is sent by its Id, while OldFusionTarget keeps only Cid and Rare from the
			// same FusionTarget object.
			api_ex_fusion.startExFusion(recipe.Id,FusionTarget.Id,mbCharacter,mbItem);
		} else {
			// Normal fusion ignores any item slots in MaterialBox. Only non-null character slots
			// are collected, in key order.
			List<string> mbCharacter = new List<string>();
			foreach(KeyValuePair<int,RecipeMaterial> entry in MaterialBox)
			{
				if(entry.Value != null && entry.Value.IsCharacter) {
					mbCharacter.Add(entry.Value.CharacterData.Id);
				}
			}
	
			// This snapshot matches the EX branch, so the result effect has a before state
			// whichever request was sent.
			Menu_PartyScript.OldFusionTarget = new u_character();
			Menu_PartyScript.OldFusionTarget.Cid = Menu_PartyScript.FusionTarget.Cid;
			Menu_PartyScript.OldFusionTarget.Rare = Menu_PartyScript.FusionTarget.Rare;

			GameObject sltObject = new GameObject("character_fusion_apiobj");
			Character_fusion api_fusion = sltObject.AddComponent<Character_fusion>();
			// startFusion takes no recipe id, so SelectRecipeIndex and FusionRecipeList are not
			// read on this path.
			api_fusion.startFusion(FusionTarget.Id, mbCharacter);
		}

		// スクロール位置を始めに戻す
		scrollReset();
	}

	// もし合成APIが正常に完了しない場合は、パーティのトップメニューに戻す
	public static void failureFusionServer() {
		// メインメニューを閉じる
		MainMenuScript.closeMenuWindow();

		// パーティのトップメニューに戻る
		MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setPartyTopMenu", null, true, true);
	}

	// 合成成功時に更新されたフィールドデータに合わせて演出を開始させる
	public void finishFusionServer() {
		// 合成中演出（入力を受け付けないようにする）のためにマスクの濃度を変える
		MainMenuScript.dispMenuInputMaskAlpha();

		// The coroutines are started by name as strings, so renaming loadTexture_ExFusion or
		// loadTexture_Fusion breaks this call without a compile error.
		if(IsExFusion) {
			// テクスチャーを読み込むコルーチンを開始する
			StartCoroutine("loadTexture_ExFusion");
		}

		else {
			// テクスチャーを読み込むコルーチンを開始する
			StartCoroutine("loadTexture_Fusion");
			
		}
	}
	
	// MaterialBoxが空かチェック
	public static bool isMaterialBoxBlank() {
		// Returns true when no slot holds a character or an item, including when every slot is
		// null. A non-null slot that is neither still leaves the box blank.
		bool isBlank = true;
		// MaterialBox is static and is read as it stands, so it must already have been built, as
		// the recipe menus below do for each row.
		foreach(KeyValuePair<int,RecipeMaterial> entry in MaterialBox)
		{
			if(entry.Value != null) {
				// The character test checks for CharacterData being present, while the item test
				// relies on the IsItem flag. A slot that holds ItemData but has IsItem false
				// counts as blank.
				if(entry.Value.CharacterData != null) {
					isBlank = false;
					break;
				} else if (entry.Value.IsItem) {
					isBlank = false;
					break;
				} else {
					if(!isBlank) {
						break;
					}
				}
			}
		}
		// Example: slots {0: null, 1: item with IsItem true, 2..9: null} return false. Ten null
		// slots return true.
		return isBlank;
	}

	// 合成完了後の演出の後に作成結果を表示する
	void dispAfterFusionData() {
		// dispAfterFusionData only acts for EX fusion. For normal fusion it does nothing, so no
		// result screen is opened here.
		if(IsExFusion) {
			// SEを追加
			SoundDrv.PlaySe("se1001");
	
			// 取得したデータを取り出す
			m_recipe_fusion recipe = FusionRecipeList[SelectRecipeIndex];
			// ResKind is cast straight to RecipeItemKind. A kind outside Character, Weapon,
			// Ability and MaterialObject falls through both branches and only the sound plays.
			MasterData.RecipeItemKind exitemkind = (MasterData.RecipeItemKind)recipe.ResKind;
			
			// 作成する物がキャラクターの場合
			if(exitemkind == MasterData.RecipeItemKind.Character) {
				// ResID is read from UnitCharacterData without a ContainsKey check, so the
				// recipe's result id must exist in that master table.
				m_unit_character ch = MasterData.UnitCharacterData[recipe.ResID];
				u_character chInfo = new u_character();
				// Negative placeholder ids mark a preview unit built from master data, not one the
				// player owns.
				chInfo.Id = "-9999";
				// The preview starts at level 1 with zero experience, and its stats are copied
				// from the master row. It reflects a fresh unit, not the player's fused one.
				chInfo.Uid = 0;
				chInfo.Cid = ch.Cid;
				chInfo.Rare = ch.Rare;
				chInfo.Exp = 0;
				chInfo.Lv = 1;
				chInfo.Hp = ch.Hp;
				chInfo.Str = ch.Str;
				chInfo.Int = ch.Int;
				chInfo.Agi = ch.Agi;
				chInfo.Luk = ch.Luk;
				// 二刀流のキャラクターだけ武器設定をする
				if(chInfo.Cid == Define.CID_GILGAMESH) {
					chInfo.WeaponType = ch.StrWeapon[0];
				}
	
				// The preview unit is passed as the argument of setSlotEquipMenu, which
				// changeBodyMenu invokes by name on the party menu object.
				MainMenuScript.changeBodyMenu("Menu_Party", Menu_PartyScript.MenuPartyScriptObject, "setSlotEquipMenu", chInfo, false, true);
			} // 作成する物がアイテムの場合
			else if(exitemkind == MasterData.RecipeItemKind.Weapon || exitemkind == MasterData.RecipeItemKind.Ability || exitemkind == MasterData.RecipeItemKind.MaterialObject) {
				// Item previews are shown in a detail window instead of a menu change, so the
				// current body menu stays in place underneath.
				u_item itemInfo = new u_item();
				itemInfo.Id = "-999";
				itemInfo.Uid = 0;
				itemInfo.Iid = recipe.ResID;
				itemInfo.Exp = 0;
				itemInfo.Lv = 1;
				if(exitemkind == MasterData.RecipeItemKind.Weapon) {
					// Only weapons copy stats from master data. Ability and MaterialObject
					// previews keep the default stat values of a new u_item and get only their
					// Kind set.
					m_unit_weapon wp = MasterData.UnitWeaponData[recipe.ResID];
					itemInfo.Kind = (int)MasterData.SlotItemKind.Weapon;
					itemInfo.Hp = wp.Hp;
					itemInfo.Str = wp.Str;
					itemInfo.Int = wp.Int;
					itemInfo.Agi = wp.Agi;
					itemInfo.Luk = wp.Luk;
					itemInfo.Def = wp.Def;
					itemInfo.Mdef = wp.Mdef;
				} // 作成する物がアビリティの場合
				else if(exitemkind == MasterData.RecipeItemKind.Ability) {
					itemInfo.Kind = (int)MasterData.SlotItemKind.Ability;
				} // 作成する物がマテリアルの場合
				else if(exitemkind == MasterData.RecipeItemKind.MaterialObject) {
					itemInfo.Kind = (int)MasterData.SlotItemKind.MaterialObject;
				}
				// The null argument and the three false flags are passed through to
				// dispItemDetailWindow unchanged.
				MainMenuScript.dispItemDetailWindow(itemInfo, null, false, false, false);
			}
		}
	}

	/// <summary>
	/// Lists the EX alchemy recipes for the item in AlchemyTarget. MaterialBox,
	/// NonMaterialList_Character, NonMaterialList_Item and IsNotEnoughMaterial are shared fields
	/// that are rebuilt for every row. When the loop ends they hold the state of the last row
	/// built, or stay as they were if no recipe was listed.
	/// </summary>
	void setAlchemyRecipeMenu() {
		// ヘッダーにアイテムのサムネイルを設置する
		MainMenuScript.setSelectThumbnail(null, AlchemyTarget, null);
	
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton |  MenuCommon.UI.SelectThumbnail | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		// The window text is taken from a fixed key in ActivityTextDataDict, and that key must be
		// present.
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[28]);
		alchemyRecipeListObject.GetComponent<BodyCommonDraggableSetting>().changeDispDetail(false);
		MainMenuScript.setScrollBarLength(Menu_PartyScript.alchemyRecipeListObject.GetComponent<BodyCommonDraggableSetting>());
		MainMenuScript.setSubCategoryName("EX錬金", false);
		allPartyMenuObjectDisable();
		alchemyRecipeListObject.transform.localPosition = Vector3.zero;
		alchemyRecipeListObject.SetActive(true);

		// 現在表示されている物をクリアする
		clearAlchemyRecipeItem();

		// リストの初期化
		if(AlchemyRecipeList == null) {
			// The list is kept and emptied instead of replaced, so any holder of the same list
			// reference sees it cleared.
			AlchemyRecipeList = new List<m_recipe_alchemy>();
		}
		AlchemyRecipeList.Clear();

		// Fusionチェック用のフラグをリセット
		MatInitFlag = false;

		// ミスティック作成フラグをリセット
		IsCreateMystic = false;

		// Kinds other than Weapon, Ability and MaterialBject return early. The old rows have
		// already been cleared and the recipe list emptied by then, so the screen is left with no
		// rows and its scroll position is not reset.
		switch((MasterData.SlotItemKind)AlchemyTarget.Kind)
		{
			case MasterData.SlotItemKind.Weapon:
				// A weapon with no entry in UnitWeaponRecipeData leaves the list empty. The
				// template loop then builds no rows, but the scroll is still reset.
				if(MasterData.UnitWeaponRecipeData.ContainsKey(AlchemyTarget.Iid)) {
					m_unit_recipe recipeInfo = MasterData.UnitWeaponRecipeData[AlchemyTarget.Iid];
					
					// Recipe ids missing from RecipeAlchemyData are skipped, so row indices follow
					// the filtered list, not recipeInfo.RecipeID.
					for(int i = 0; i < recipeInfo.RecipeID.Count; i++ ) {
						if(MasterData.RecipeAlchemyData.ContainsKey(recipeInfo.RecipeID[i])) {
							m_recipe_alchemy target = MasterData.RecipeAlchemyData[recipeInfo.RecipeID[i]];
							AlchemyRecipeList.Add(target);
						}
					}
				}
				break;
			
			case MasterData.SlotItemKind.Ability:
				// Same filtering as the weapon case, but keyed into the ability recipe table.
				if(MasterData.UnitAbilityRecipeData.ContainsKey(AlchemyTarget.Iid)) {
					m_unit_recipe recipeInfo = MasterData.UnitAbilityRecipeData[AlchemyTarget.Iid];
					
					for(int i = 0; i < recipeInfo.RecipeID.Count; i++ ) {
						if(MasterData.RecipeAlchemyData.ContainsKey(recipeInfo.RecipeID[i])) {
							m_recipe_alchemy target = MasterData.RecipeAlchemyData[recipeInfo.RecipeID[i]];
							AlchemyRecipeList.Add(target);
						}
					}
				}
				break;
				
			case MasterData.SlotItemKind.MaterialObject:
				// Same filtering again, keyed into the material recipe table.
				if(MasterData.UnitMaterialRecipeData.ContainsKey(AlchemyTarget.Iid)) {
					m_unit_recipe recipeInfo = MasterData.UnitMaterialRecipeData[AlchemyTarget.Iid];
					
					for(int i = 0; i < recipeInfo.RecipeID.Count; i++ ) {
						if(MasterData.RecipeAlchemyData.ContainsKey(recipeInfo.RecipeID[i])) {
							m_recipe_alchemy target = MasterData.RecipeAlchemyData[recipeInfo.RecipeID[i]];
							AlchemyRecipeList.Add(target);
						}
					}
				}
				break;
			
			default:
				// Returning here also skips the scroll reset at the end of the method.
				return;
		
		}
		
		// The template is turned on only while it is being cloned, so each copy starts active. It
		// is turned off again afterwards so it never shows in the list.
		alchemyRecipeItemTemplate.SetActive(true);
		
		for(int i = 0; i < AlchemyRecipeList.Count; i++) {
			// Every clone copies the template's current child state, including the Menu_EX and
			// EXOk children that are set explicitly further down.
			GameObject alchemyRecipeInstance = (GameObject)GameObject.Instantiate(alchemyRecipeItemTemplate);
			alchemyRecipeInstance.SetActive(true);
			// Assigning transform.parent keeps the world transform, so the local position and
			// scale are set again right after the object is reparented.
			alchemyRecipeInstance.transform.parent = alchemyRecipeListParent.transform;
			alchemyRecipeInstance.name = "RecipeItem" + (i).ToString();
			Vector3 bPos = RecipeItemBasePosition;
			// Rows are stacked by index, so row i sits at RecipeItemSetOffsetHeight times i from
			// the base position. mUtil.id ties the row back to its AlchemyRecipeList index.
			alchemyRecipeInstance.transform.localPosition = new Vector3(bPos.x, bPos.y + (RecipeItemSetOffsetHeight * i), bPos.z );
			alchemyRecipeInstance.transform.localScale = alchemyRecipeItemTemplate.transform.localScale;
			MenuItemUtility mUtil = alchemyRecipeInstance.GetComponent<MenuItemUtility>();
			mUtil.id = i;
			
			// The template must have children named Name, Menu_EX and EXOk, because Find returns
			// null otherwise and these calls throw.
			alchemyRecipeInstance.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(AlchemyRecipeList[i].Title);

			alchemyRecipeInstance.transform.Find("Menu_EX").gameObject.SetActive(true);

			// 素材が足りているかのチェック用
			IsNotEnoughMaterial = false;
			
			// 現在表示されている物をクリアする
			clearAlchemyMaterialItem();

			// 素材のリスト作成
			MaterialBox = new Dictionary<int, RecipeMaterial>();
			// There are ten slots, keys 0 to 9, indexed by the recipe's material position j. A
			// recipe with more than ten MatKind entries would index a missing key.
			for(int j = 0; j < 10; j++) {
				MaterialBox.Add(j, null);
			}
			
			// キャラクターのリスト作成
			NonMaterialList_Character = new List<u_character>();
			u_user_party party = MenuCommon.UserUnit.getCurrentParty();
			// The current party has four slots. Ids that are not in PossData, such as empty slots,
			// are skipped by the ContainsKey test.
			for(int k = 0; k < 4; k++) {
				if(MenuCommon.UserUnit.PossData.ContainsKey(party.chara[k])) {
					u_character ch = MenuCommon.UserUnit.PossData[party.chara[k]];
					if(ch != null && !NonMaterialList_Character.Contains(ch)) {
						NonMaterialList_Character.Add(ch);
					}
				}
			}

			// Party members from the four current party slots and characters marked Favorite go on
			// the protected list. Duplicates are skipped with Contains, since a party member can
			// also be a favorite.
			foreach(KeyValuePair<string,u_character> entry in MenuCommon.UserUnit.PossData) {
				if(entry.Value.Favorite && !NonMaterialList_Character.Contains(entry.Value)) {
					NonMaterialList_Character.Add(entry.Value);
				}
			}

			// アイテムのリスト作成
			NonMaterialList_Item = new List<u_item>();
			// The alchemy target goes on the non-material list so it is kept apart from materials.
			// The item scans below also skip it directly through the AlchemyTarget != check.
			NonMaterialList_Item.Add(AlchemyTarget);

			// EX錬金リストの項目
			for(int j = 0; j < AlchemyRecipeList[i].MatKind.Count; j++) {

				// MatKind, MatID and MatParam are parallel lists read at the same index j, so
				// MatID and MatParam must be at least as long as MatKind.
				MasterData.RecipeItemKind alchemyMatKind = (MasterData.RecipeItemKind)AlchemyRecipeList[i].MatKind[j];
				int alchemyMatID = AlchemyRecipeList[i].MatID[j];
				int alchemyMatParam = AlchemyRecipeList[i].MatParam[j];

				// A MatKind of 0 marks an unused recipe slot. Its MaterialBox entry stays null,
				// and isMaterialBoxBlank ignores it.
				if(alchemyMatKind == 0) {
				continue;
				}				

				// 判定用のユーザーキャラ
				m_unit_character unitCh = null;

				switch(alchemyMatKind) {
					// キャラクターだった場合の判定
					case MasterData.RecipeItemKind.Character:
						// 対象のレベルを満たしている物を抽出
						if(MaterialBox[j] == null) {
							// The first owned character with a matching Cid and Lv at or above
							// MatParam that is neither protected nor already placed in another
							// slot is taken. Iteration order of PossData decides which one is
							// chosen when several qualify.
							foreach(KeyValuePair<string, u_character> entryCh in MenuCommon.UserUnit.PossData)
							{
								// Protected characters, meaning party members and favorites, are
								// never taken as material, even when they match the Cid and level.
								if (entryCh.Value.Cid == alchemyMatID && !NonMaterialList_Character.Contains(entryCh.Value)) {
									if (entryCh.Value.Lv >= alchemyMatParam) {
										// 既に選択しているかのチェック
										if(isAlreadySelectedMaterialBox(entryCh.Value.Id, true) == -1) {
											RecipeMaterial rmt = new RecipeMaterial();
											rmt.IsCharacter = true;
											rmt.IsItem = false;
											rmt.CharacterData = entryCh.Value;
											MaterialBox[j] = rmt;
											break;
										}
									}
								}
							}
							if(MaterialBox[j] == null) {	
								// Once IsNotEnoughMaterial is set it stays true for the rest of
								// this row, because it is only reset at the start of each row.
								IsNotEnoughMaterial = true;
							}
						}
						break;
					// 武器だった場合の判定
					case MasterData.RecipeItemKind.Weapon:
						// 対象の物を抽出
						if(MaterialBox[j] == null) {
							foreach(KeyValuePair<string, u_item> entryWp in MenuCommon.UserItem.PossData)
							{
								// 装備している物はチェックしない
								if (string.IsNullOrEmpty(entryWp.Value.OwnerId)) {
									if (entryWp.Value.Kind == (int)MasterData.SlotItemKind.Weapon) {
										if (entryWp.Value.Iid == alchemyMatID) {
											// 既に選択しているかのチェック
											if(isAlreadySelectedMaterialBox(entryWp.Value.Id, false) == -1) {
												// 合成対象と被れるかのチェック
												if(AlchemyTarget != entryWp.Value) {
													RecipeMaterial rmt = new RecipeMaterial();
													rmt.IsCharacter = false;
													rmt.IsItem = true;
													rmt.ItemData = entryWp.Value;
													MaterialBox[j] = rmt;
													break;
												}
											}
										}
									}
								}
							}
							if(MaterialBox[j] == null) {	
								IsNotEnoughMaterial = true;
							}
						}
						break;
					// アビリティだった場合の判定
					case MasterData.RecipeItemKind.Ability:
						// 対象の物を抽出
						if(MaterialBox[j] == null) {
							// Same selection as weapons, but for items whose Kind is Ability.
							foreach(KeyValuePair<string, u_item> entryAb in MenuCommon.UserItem.PossData)
							{
								// 装備している物はチェックしない
								if (string.IsNullOrEmpty(entryAb.Value.OwnerId)) {
									if (entryAb.Value.Kind == (int)MasterData.SlotItemKind.Ability) {
										if (entryAb.Value.Iid == alchemyMatID) {
											// 既に選択しているかのチェック
											if(isAlreadySelectedMaterialBox(entryAb.Value.Id, false) == -1) {
												// 合成対象と被れるかのチェック
												if(AlchemyTarget != entryAb.Value) {
													RecipeMaterial rmt = new RecipeMaterial();
													rmt.IsCharacter = false;
													rmt.IsItem = true;
													rmt.ItemData = entryAb.Value;
													MaterialBox[j] = rmt;
													break;
												}
											}
										}
									}
								}
							}
							if(MaterialBox[j] == null) {	
								IsNotEnoughMaterial = true;
							}
						}
						break;
					// マテリアルだった場合の判定
					case MasterData.RecipeItemKind.MaterialObject:
						// 対象の物を抽出
						if(MaterialBox[j] == null) {
							// Same selection as weapons, but for items whose Kind is
							// MaterialObject.
							foreach(KeyValuePair<string, u_item> entryMt in MenuCommon.UserItem.PossData)
							{
								// 装備している物はチェックしない
								if (string.IsNullOrEmpty(entryMt.Value.OwnerId)) {
									if (entryMt.Value.Kind == (int)MasterData.SlotItemKind.MaterialObject) {
										if (entryMt.Value.Iid == alchemyMatID) {
											// 既に選択しているかのチェック
											if(isAlreadySelectedMaterialBox(entryMt.Value.Id, false) == -1) {
												// 合成対象と被れるかのチェック
												if(AlchemyTarget != entryMt.Value) {
													RecipeMaterial rmt = new RecipeMaterial();
													rmt.IsCharacter = false;
													rmt.IsItem = true;
													rmt.ItemData = entryMt.Value;
													MaterialBox[j] = rmt;
													break;
												}
											}
										}
									}
								}
							}
							if(MaterialBox[j] == null) {	
								IsNotEnoughMaterial = true;
							}
						}
						break;
					// クラスだった場合の判定
					case MasterData.RecipeItemKind.Class:
						// 対応するキャラクターを取る
						foreach(KeyValuePair<int, m_unit_character> entryClObj in MasterData.UnitCharacterData) {
							if(entryClObj.Value.Gid == alchemyMatID) {
								unitCh = entryClObj.Value;
								break;
							}
						}
	
						// 対象のClassのキャラクターがいるかチェックする
						if(unitCh != null) {
							if(MaterialBox[j] == null) {
								foreach(KeyValuePair<string,u_character> entryChCl in MenuCommon.UserUnit.PossData)
								{
									// Owned characters are matched by getGid against the recipe's
									// MatID, with the same protected-list, level and
									// already-selected checks as the Character case.
									if(entryChCl.Value.getGid() == alchemyMatID && !NonMaterialList_Character.Contains(entryChCl.Value)) {
										if(entryChCl.Value.Lv >= alchemyMatParam) {
											// 既に選択しているかのチェック
											if(isAlreadySelectedMaterialBox(entryChCl.Value.Id, true) == -1) {
												RecipeMaterial rm = new RecipeMaterial();
												rm.IsCharacter = true;
												rm.IsItem = false;
												rm.CharacterData = entryChCl.Value;
												MaterialBox[j] = rm;
												break;
											}
										}
									}
								}
								if(MaterialBox[j] == null) {
									IsNotEnoughMaterial = true;
								}
							}
						}
						break;
						
					default:
						break;
				} // switch
			} // for
			
			bool isElement = false;
			// 素材元素の条件をチェック（EX錬金リストの項目)
			for(int j = 0; j < 6; j++) {
				// 素材元素が1つでも足りなければ押せなくなる
				if(AlchemyRecipeList[i].ElementCost[j] > MenuCommon.UserPoint.Element[j]) {
					isElement = true;
					break;
				}
			}
			
			#region MaterialBox更新。表示用・実装用
			// Gates are tested in this order, so the first one that fails decides the hidden EXOk
			// mark. An item below its limit level is never craftable, whatever materials or
			// elements it has.
			if(AlchemyTarget.Lv < AlchemyTarget.getLimitLv()) {
				// レベルが最大に達していない
				alchemyRecipeInstance.transform.Find("EXOk").gameObject.SetActive(false);
			} else if(isElement) {
				// 元素が足りない
				alchemyRecipeInstance.transform.Find("EXOk").gameObject.SetActive(false);
			} else if(isMaterialBoxBlank()) {
				// 第1素材が空になっている
				alchemyRecipeInstance.transform.Find("EXOk").gameObject.SetActive(false);
			} else if(IsNotEnoughMaterial) {
				// 素材が足りない
				alchemyRecipeInstance.transform.Find("EXOk").gameObject.SetActive(false);
			} else {
				// クリアしていない条件はない
				alchemyRecipeInstance.transform.Find("EXOk").gameObject.SetActive(true);
			}
			#endregion
		}
		
		// The template is switched off even when no rows were built, so it never stays visible.
		alchemyRecipeItemTemplate.SetActive(false);
		
		// スクロール位置を始めに戻す
		scrollReset();
	}

	/// <summary>
	/// Stock version of the recipe list, driven by AlchemyTargetStock instead of an item. It has no
	/// level gate. It checks the stock count against each recipe's BaseParam, and its item material
	/// scans have no target comparison. The shared fields are rebuilt per row in the same way as in
	/// the item version.
	/// </summary>
	void setAlchemyRecipeMenu_Stock() {
		// ヘッダーにアイテムのサムネイルを設置する
		MainMenuScript.setSelectThumbnail(null, null, AlchemyTargetStock);
	
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton |  MenuCommon.UI.SelectThumbnail | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[28]);
		alchemyRecipeListObject.GetComponent<BodyCommonDraggableSetting>().changeDispDetail(false);
		MainMenuScript.setScrollBarLength(Menu_PartyScript.alchemyRecipeListObject.GetComponent<BodyCommonDraggableSetting>());
		MainMenuScript.setSubCategoryName("EX錬金", false);
		allPartyMenuObjectDisable();
		alchemyRecipeListObject.transform.localPosition = Vector3.zero;
		alchemyRecipeListObject.SetActive(true);

		// 現在表示されている物をクリアする
		clearAlchemyRecipeItem();

		// リストの初期化
		if(AlchemyRecipeList == null) {
			// Same keep-and-clear handling of AlchemyRecipeList as in the item version.
			AlchemyRecipeList = new List<m_recipe_alchemy>();
		}
		AlchemyRecipeList.Clear();

		// Fusionチェック用のフラグをリセット
		MatInitFlag = false;

		// ミスティック作成フラグをリセット
		IsCreateMystic = false;

		// This indexer throws KeyNotFoundException when the stock's Iid has no recipe entry; the
		// item path checks ContainsKey first, but this path has no such check.
		m_unit_recipe recipeInfo = MasterData.UnitStockRecipeData[AlchemyTargetStock.Iid];
		
		// Recipe ids missing from RecipeAlchemyData are skipped here as well.
		for(int i = 0; i < recipeInfo.RecipeID.Count; i++ ) {
			if(MasterData.RecipeAlchemyData.ContainsKey(recipeInfo.RecipeID[i])) {
				m_recipe_alchemy target = MasterData.RecipeAlchemyData[recipeInfo.RecipeID[i]];
				AlchemyRecipeList.Add(target);
			}
		}

		// The template is active only during cloning, as in the item version.
		alchemyRecipeItemTemplate.SetActive(true);
		
		for(int i = 0; i < AlchemyRecipeList.Count; i++) {
			GameObject alchemyRecipeInstance = (GameObject)GameObject.Instantiate(alchemyRecipeItemTemplate);
			alchemyRecipeInstance.SetActive(true);
			alchemyRecipeInstance.transform.parent = alchemyRecipeListParent.transform;
			alchemyRecipeInstance.name = "RecipeItem" + (i).ToString();
			Vector3 bPos = RecipeItemBasePosition;
			// Rows are stacked with the same base position and offset rule as the item list.
			alchemyRecipeInstance.transform.localPosition = new Vector3(bPos.x, bPos.y + (RecipeItemSetOffsetHeight * i), bPos.z );
			alchemyRecipeInstance.transform.localScale = alchemyRecipeItemTemplate.transform.localScale;
			MenuItemUtility mUtil = alchemyRecipeInstance.GetComponent<MenuItemUtility>();
			mUtil.id = i;
			
			alchemyRecipeInstance.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(AlchemyRecipeList[i].Title);

			alchemyRecipeInstance.transform.Find("Menu_EX").gameObject.SetActive(true);

			// 素材が足りているかのチェック用
			IsNotEnoughMaterial = false;
			
			// 現在表示されている物をクリアする
			clearAlchemyMaterialItem();

			// 素材のリスト作成
			MaterialBox = new Dictionary<int, RecipeMaterial>();
			for(int j = 0; j < 10; j++) {
				MaterialBox.Add(j, null);
			}
			
			// キャラクターのリスト作成
			NonMaterialList_Character = new List<u_character>();
			u_user_party party = MenuCommon.UserUnit.getCurrentParty();
			for(int k = 0; k < 4; k++) {
				if(MenuCommon.UserUnit.PossData.ContainsKey(party.chara[k])) {
					u_character ch = MenuCommon.UserUnit.PossData[party.chara[k]];
					if(ch != null && !NonMaterialList_Character.Contains(ch)) {
						NonMaterialList_Character.Add(ch);
					}
				}
			}

			foreach(KeyValuePair<string,u_character> entry in MenuCommon.UserUnit.PossData) {
				if(entry.Value.Favorite && !NonMaterialList_Character.Contains(entry.Value)) {
					NonMaterialList_Character.Add(entry.Value);
				}
			}

			// アイテムのリスト作成
			NonMaterialList_Item = new List<u_item>();

			// EX錬金リストの項目をチェック
			if(AlchemyRecipeList[i].BaseParam > AlchemyTargetStock.Num) {
				IsNotEnoughMaterial = true;
			}
			// isNotItem stays true only when every MatKind entry is 0, meaning the recipe has no
			// material slots at all.
			bool isNotItem = true;
			for(int j = 0; j < AlchemyRecipeList[i].MatKind.Count; j++) {

				MasterData.RecipeItemKind alchemyMatKind = (MasterData.RecipeItemKind)AlchemyRecipeList[i].MatKind[j];
				int alchemyMatID = AlchemyRecipeList[i].MatID[j];
				int alchemyMatParam = AlchemyRecipeList[i].MatParam[j];

				if(alchemyMatKind == 0) {
				continue;
				}
				
				// Any real material slot clears isNotItem, which brings the blank-box gate below
				// back into play.
				isNotItem = false;

				// 判定用のユーザーキャラ
				m_unit_character unitCh = null;

				switch(alchemyMatKind) {
					// キャラクターだった場合の判定
					case MasterData.RecipeItemKind.Character:
						// 対象のレベルを満たしている物を抽出
						if(MaterialBox[j] == null) {
							foreach(KeyValuePair<string, u_character> entryCh in MenuCommon.UserUnit.PossData)
							{
								// Character materials follow the same protected-list, Cid, level
								// and already-selected rules as the item version.
								if (entryCh.Value.Cid == alchemyMatID && !NonMaterialList_Character.Contains(entryCh.Value)) {
									if (entryCh.Value.Lv >= alchemyMatParam) {
										// 既に選択しているかのチェック
										if(isAlreadySelectedMaterialBox(entryCh.Value.Id, true) == -1) {
											RecipeMaterial rmt = new RecipeMaterial();
											rmt.IsCharacter = true;
											rmt.IsItem = false;
											rmt.CharacterData = entryCh.Value;
											MaterialBox[j] = rmt;
											break;
										}
									}
								}
							}
							if(MaterialBox[j] == null) {	
								IsNotEnoughMaterial = true;
							}
						}
						break;
					// 武器だった場合の判定
					case MasterData.RecipeItemKind.Weapon:
						// 対象の物を抽出
						if(MaterialBox[j] == null) {
							foreach(KeyValuePair<string, u_item> entryWp in MenuCommon.UserItem.PossData)
							{
								// 装備している物はチェックしない
								if (string.IsNullOrEmpty(entryWp.Value.OwnerId)) {
									if (entryWp.Value.Kind == (int)MasterData.SlotItemKind.Weapon) {
										if (entryWp.Value.Iid == alchemyMatID) {
											// 既に選択しているかのチェック
											if(isAlreadySelectedMaterialBox(entryWp.Value.Id, false) == -1) {
												RecipeMaterial rmt = new RecipeMaterial();
												rmt.IsCharacter = false;
												rmt.IsItem = true;
												rmt.ItemData = entryWp.Value;
												MaterialBox[j] = rmt;
												break;
											}
										}
									}
								}
							}
							if(MaterialBox[j] == null) {	
								IsNotEnoughMaterial = true;
							}
						}
						break;
					// アビリティだった場合の判定
					case MasterData.RecipeItemKind.Ability:
						// 対象の物を抽出
						if(MaterialBox[j] == null) {
							// Ability materials use the same unequipped, Kind and Iid filters as
							// weapons.
							foreach(KeyValuePair<string, u_item> entryAb in MenuCommon.UserItem.PossData)
							{
								// 装備している物はチェックしない
								if (string.IsNullOrEmpty(entryAb.Value.OwnerId)) {
									if (entryAb.Value.Kind == (int)MasterData.SlotItemKind.Ability) {
										if (entryAb.Value.Iid == alchemyMatID) {
											// 既に選択しているかのチェック
											if(isAlreadySelectedMaterialBox(entryAb.Value.Id, false) == -1) {
												RecipeMaterial rmt = new RecipeMaterial();
												rmt.IsCharacter = false;
												rmt.IsItem = true;
												rmt.ItemData = entryAb.Value;
												MaterialBox[j] = rmt;
												break;
											}
										}
									}
								}
							}
							if(MaterialBox[j] == null) {	
								IsNotEnoughMaterial = true;
							}
						}
						break;
					// マテリアルだった場合の判定
					case MasterData.RecipeItemKind.MaterialObject:
						// 対象の物を抽出
						if(MaterialBox[j] == null) {
							// MaterialObject materials use the same unequipped, Kind and Iid
							// filters as weapons.
							foreach(KeyValuePair<string, u_item> entryMt in MenuCommon.UserItem.PossData)
							{
								// 装備している物はチェックしない
								if (string.IsNullOrEmpty(entryMt.Value.OwnerId)) {
									if (entryMt.Value.Kind == (int)MasterData.SlotItemKind.MaterialObject) {
										if (entryMt.Value.Iid == alchemyMatID) {
											// 既に選択しているかのチェック
											if(isAlreadySelectedMaterialBox(entryMt.Value.Id, false) == -1) {
												RecipeMaterial rmt = new RecipeMaterial();
												rmt.IsCharacter = false;
												rmt.IsItem = true;
												rmt.ItemData = entryMt.Value;
												MaterialBox[j] = rmt;
												break;
											}
										}
									}
								}
							}
							if(MaterialBox[j] == null) {	
								IsNotEnoughMaterial = true;
							}
						}
						break;
					// クラスだった場合の判定
					case MasterData.RecipeItemKind.Class:
						// 対応するキャラクターを取る
						foreach(KeyValuePair<int, m_unit_character> entryClObj in MasterData.UnitCharacterData) {
							if(entryClObj.Value.Gid == alchemyMatID) {
								unitCh = entryClObj.Value;
								break;
							}
						}
	
						// 対象のClassのキャラクターがいるかチェックする
						if(unitCh != null) {
							if(MaterialBox[j] == null) {
								foreach(KeyValuePair<string,u_character> entryChCl in MenuCommon.UserUnit.PossData)
								{
									// Owned characters of the class must pass the protected, level
									// and already-selected checks.
									if(entryChCl.Value.getGid() == alchemyMatID && !NonMaterialList_Character.Contains(entryChCl.Value)) {
										if(entryChCl.Value.Lv >= alchemyMatParam) {
											// 既に選択しているかのチェック
											if(isAlreadySelectedMaterialBox(entryChCl.Value.Id, true) == -1) {
												RecipeMaterial rm = new RecipeMaterial();
												rm.IsCharacter = true;
												rm.IsItem = false;
												rm.CharacterData = entryChCl.Value;
												MaterialBox[j] = rm;
												break;
											}
										}
									}
								}
								if(MaterialBox[j] == null) {
									IsNotEnoughMaterial = true;
								}
							}
						}
						break;
						
					default:
						break;
				} // switch
			} // for
			
			bool isElement = false;
			// 素材元素の条件をチェック（EX錬金リストの項目)
			for(int j = 0; j < 6; j++) {
				// 素材元素が1つでも足りなければ押せなくなる
				if(AlchemyRecipeList[i].ElementCost[j] > MenuCommon.UserPoint.Element[j]) {
					isElement = true;
					break;
				}
			}
			
			#region MaterialBox更新。表示用・実装用
			// The gates run in this order: elements, then a blank box, then missing material. A
			// recipe with no material slots skips the blank-box gate and can pass on elements and
			// stock count alone.
			if(isElement) {
				// 元素が足りない
				alchemyRecipeInstance.transform.Find("EXOk").gameObject.SetActive(false);
			} else if(!isNotItem && isMaterialBoxBlank()) {
				// 第1素材が空になっている
				alchemyRecipeInstance.transform.Find("EXOk").gameObject.SetActive(false);
			} else if(IsNotEnoughMaterial) {
				// 素材が足りない
				alchemyRecipeInstance.transform.Find("EXOk").gameObject.SetActive(false);
			} else {
				// クリアしていない条件はない
				alchemyRecipeInstance.transform.Find("EXOk").gameObject.SetActive(true);
			}
			#endregion
		}
		
		// The template is switched off again after cloning, whatever the number of rows.
		alchemyRecipeItemTemplate.SetActive(false);
		
		// スクロール位置を始めに戻す
		scrollReset();

	}
}
