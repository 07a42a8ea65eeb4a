/*
 * Runs the party menu's alchemy and skill-fusion screens: it gathers chosen materials, starts
 * server requests through short-lived GameObjects carrying an API component, and builds
 * before/after preview windows. For alchemy, execAlchemy or execAlchemy_Stock snapshot the target
 * into OldAlchemyTarget or OldAlchemyTargetStock and send the request; finishAlchemyServer then
 * starts a texture coroutine chosen by IsSpecialAlchemy. For skill fusion,
 * setSkillFusionRecipeList lists FusionTarget's inheritable skills, setSkillFusionMenu reads the
 * entry at SelectRecipeIndex and picks a material once per MatInitFlag cycle, execSkillFusion
 * sends the request, and finishSkillFusionServer plays the effect. Most steps share MaterialBox,
 * AlchemyTarget, FusionTarget and the SkillFusionMat pair.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Menu_PartyScript : BodyMenuBase
{
	/// <summary>
	/// Removes every row under alchemyItemsParent. GameObject.Destroy only takes effect at the end
	/// of the frame, so childCount and the child indices stay valid while the loop runs.
	/// </summary>
	private void clearAlchemyMaterialItem()
	{
		int childCount = alchemyItemsParent.transform.childCount;
		for (int i = (childCount-1); i >= 0; i--) {
			GameObject.Destroy(alchemyItemsParent.transform.GetChild(i).gameObject);
		}
	}
	
	/// <summary>
	/// Switches the screen to the alchemy-in-progress view and sends either a special or a normal
	/// alchemy request for AlchemyTarget. The request is carried by a new GameObject with the
	/// matching API component, so the menu itself holds no request state beyond the snapshot taken
	/// here.
	/// </summary>
	private void execAlchemy()
	{
		MainMenuScript.closeMenuWindow();
		
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.None, MenuCommon.UI2.None);
		SoundDrv.PlaySe("se1001");
		
		allPartyMenuObjectDisable();
		execAlchemyObject.transform.localPosition = Vector3.zero;
		execAlchemyObject.SetActive(true);
		
		// Masks menu input for the whole request; finishAlchemyServer later switches to the alpha
		// mask.
		MainMenuScript.dispMenuInputMask();
		
		if (IsSpecialAlchemy) {
			m_recipe_alchemy selRecipeData = AlchemyRecipeList[SelectRecipeIndex];
			List<string> characterIDs = new List<string>();
			List<string> itemIDs = new List<string>();
			// Null MaterialBox entries are empty slots and are skipped. Character materials go to
			// characterIDs and item materials to itemIDs; an entry that is neither is dropped.
			foreach (KeyValuePair<int, RecipeMaterial> entry in MaterialBox) {
				if (entry.Value != null) {
					if (entry.Value.IsCharacter) {
						characterIDs.Add(entry.Value.CharacterData.Id);
					} else if (entry.Value.IsItem) {
						itemIDs.Add(entry.Value.ItemData.Id);
					}
				}
			}
			
			// Only Iid and Kind are copied, and they go into a new u_item, so OldAlchemyTarget
			// does not share an object with AlchemyTarget.
			OldAlchemyTarget = new u_item();
			OldAlchemyTarget.Iid = AlchemyTarget.Iid;
			OldAlchemyTarget.Kind = AlchemyTarget.Kind;
			
			GameObject apiObj = new GameObject("item_spalchemy_apiobj");
			Item_spalchemy alchemy = apiObj.AddComponent<Item_spalchemy>();
			// The final argument is true here and false in execAlchemy_Stock; it is the only
			// difference in how the same Item_spalchemy call is made for an item target and a
			// stock target.
			alchemy.startSpAlchemy(selRecipeData.Id, AlchemyTarget.Id, characterIDs, itemIDs, true);
		} else {
			// Normal alchemy sends item materials only; character entries in MaterialBox are
			// ignored on this path.
			List<string> itemIDs = new List<string>();
			foreach (KeyValuePair<int, RecipeMaterial> entry in MaterialBox) {
				if (entry.Value != null) {
					if (entry.Value.IsItem) {
						itemIDs.Add(entry.Value.ItemData.Id);
					}
				}
			}
			
			OldAlchemyTarget = new u_item();
			OldAlchemyTarget.Iid = AlchemyTarget.Iid;
			OldAlchemyTarget.Kind = AlchemyTarget.Kind;
			
			GameObject apiObj = new GameObject("item_alchemy_apiobj");
			Item_alchemy alchemy = apiObj.AddComponent<Item_alchemy>();
			alchemy.startAlchemy(AlchemyTarget.Id, itemIDs);
		}
		
		scrollReset();
	}

	/// <summary>
	/// Same screen setup as execAlchemy, but it always takes the special-alchemy path and targets
	/// AlchemyTargetStock. It snapshots only Iid, because u_stock has no Kind copied here.
	/// </summary>
	private void execAlchemy_Stock()
	{
		MainMenuScript.closeMenuWindow();
		
		MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
		MainMenuScript.setUI(MenuCommon.UI.None, MenuCommon.UI2.None);
		SoundDrv.PlaySe("se1001");
		
		allPartyMenuObjectDisable();
		execAlchemyObject.transform.localPosition = Vector3.zero;
		execAlchemyObject.SetActive(true);
		
		MainMenuScript.dispMenuInputMask();
		
		m_recipe_alchemy selRecipeData = AlchemyRecipeList[SelectRecipeIndex];
		List<string> characterIDs = new List<string>();
		List<string> itemIDs = new List<string>();
		foreach (KeyValuePair<int, RecipeMaterial> entry in MaterialBox) {
			if (entry.Value != null) {
				if (entry.Value.IsCharacter) {
					characterIDs.Add(entry.Value.CharacterData.Id);
				} else if (entry.Value.IsItem) {
					itemIDs.Add(entry.Value.ItemData.Id);
				}
			}
		}
		
		OldAlchemyTargetStock = new u_stock();
		OldAlchemyTargetStock.Iid = AlchemyTargetStock.Iid;
		
		GameObject apiObj = new GameObject("item_spalchemy_apiobj");
		Item_spalchemy alchemy = apiObj.AddComponent<Item_spalchemy>();
		alchemy.startSpAlchemy(selRecipeData.Id, AlchemyTargetStock.Id, characterIDs, itemIDs, false);
		
		scrollReset();
	}

	/// <summary>
	/// Static, so it cannot use instance fields. It closes the window and rebuilds the party top
	/// menu through MenuPartyScriptObject with setPartyTopMenu.
	/// </summary>
	public static void failureAlchemyServer()
	{
		MainMenuScript.closeMenuWindow();
		
		MainMenuScript.changeBodyMenu("Menu_Party", MenuPartyScriptObject, "setPartyTopMenu", null, true, true);
	}

	/// <summary>
	/// Stores is_normal (default true) in isNormalAlchemy and starts a coroutine by its string
	/// name. The coroutine must exist on this MonoBehaviour under exactly that name, or nothing
	/// runs.
	/// </summary>
	public void finishAlchemyServer(bool is_normal = true)
	{
		isNormalAlchemy = is_normal;
		MainMenuScript.dispMenuInputMaskAlpha();
		if (IsSpecialAlchemy) {
			StartCoroutine("loadTexture_ExAlchemy");
		} else {
			StartCoroutine("loadTexture_Alchemy");
		}
	}
	
	/// <summary>
	/// Shows the result of a special alchemy only. It builds a preview object from the recipe's
	/// ResKind and ResID with Uid 0 and level 1. A Character result opens the slot-equip menu with
	/// base stats; Weapon, Ability and MaterialObject open the item detail window; Stock opens the
	/// stock detail. Any other kind plays the sound and shows nothing.
	/// </summary>
	private void dispAfterAlchemyData()
	{
		if (IsSpecialAlchemy) {
			SoundDrv.PlaySe("se1001");
			
			m_recipe_alchemy	selRecipeData = AlchemyRecipeList[SelectRecipeIndex];
			MasterData.RecipeItemKind		resKind = (MasterData.RecipeItemKind)selRecipeData.ResKind;
			
			if (resKind == MasterData.RecipeItemKind.Character) {
				m_unit_character charaData = MasterData.UnitCharacterData[selRecipeData.ResID];
				u_character charaExtend = new u_character();
				charaExtend.Id = "-999";			// ダミーIDをセット.
				charaExtend.Uid = 0;
				charaExtend.Cid = charaData.Cid;
				charaExtend.Rare = charaData.Rare;
				charaExtend.Exp = 0;
				charaExtend.Lv = 1;
				charaExtend.Hp = charaData.Hp;
				charaExtend.Str = charaData.Str;
				charaExtend.Int = charaData.Int;
				charaExtend.Agi = charaData.Agi;
				charaExtend.Luk = charaData.Luk;
				MainMenuScript.changeBodyMenu("Menu_Party", MenuPartyScriptObject, "setSlotEquipMenu", charaExtend, false, true);
			} else if (resKind == MasterData.RecipeItemKind.Weapon ||
						resKind == MasterData.RecipeItemKind.Ability ||
						resKind == MasterData.RecipeItemKind.MaterialObject) {
				u_item itemExtend = new u_item();
				itemExtend.Id = "-999";			// ダミーIDをセット.
				itemExtend.Uid = 0;
				itemExtend.Iid = selRecipeData.ResID;
				itemExtend.Exp = 0;
				itemExtend.Lv = 1;
				
				// Kind is set to 0 for weapons, 2 for abilities and 3 for materials. The value 3
				// matches the Kind == 3 material filter used by the skill-fusion code below.
				if (resKind == MasterData.RecipeItemKind.Weapon) {
					// Only weapons carry stats into the preview; ability and material previews
					// keep the u_item defaults.
					m_unit_weapon itemData = MasterData.UnitWeaponData[selRecipeData.ResID];
					itemExtend.Kind = 0;
					itemExtend.Hp = itemData.Hp;
					itemExtend.Str = itemData.Str;
					itemExtend.Int = itemData.Int;
					itemExtend.Agi = itemData.Agi;
					itemExtend.Luk = itemData.Luk;
					itemExtend.Def = itemData.Def;
					itemExtend.Mdef = itemData.Mdef;
				} else if (resKind == MasterData.RecipeItemKind.Ability ) {
					itemExtend.Kind = 2;
				} else if (resKind == MasterData.RecipeItemKind.MaterialObject ) {
					itemExtend.Kind = 3;
				}
				
				MainMenuScript.dispItemDetailWindow(itemExtend, null, false, false, false);
			} else if (resKind == MasterData.RecipeItemKind.Stock) {
				u_stock stockExtend = new u_stock();
				stockExtend.Id = "-999";			// ダミーIDをセット.
				stockExtend.Iid = selRecipeData.ResID;
				// A stock preview always shows a count of 1, whatever the recipe produces.
				stockExtend.Num = 1;
				MainMenuScript.dispItemDetailWindow(stockExtend);
			}
		}
	}
	
	/// <summary>
	/// Before-view for special alchemy. An item target takes precedence over a stock target, and if
	/// both are null only the sound plays.
	/// </summary>
	private void dispBeforeAlchemyData()
	{
		if (IsSpecialAlchemy) {
			SoundDrv.PlaySe("se1001");
            if (AlchemyTarget != null)
                MainMenuScript.dispItemDetailWindow(AlchemyTarget, null, false, false, false);
            else if (AlchemyTargetStock != null)
                MainMenuScript.dispItemDetailWindow(AlchemyTargetStock);
		}
	}

	/// <summary>
	/// Unlike the alchemy before-view, this does not check IsSpecialAlchemy; it only needs
	/// AlchemyTarget.
	/// </summary>
	private void dispBeforeRecycleData()
	{
		if (AlchemyTarget != null) {
			SoundDrv.PlaySe("se1001");
			
			MainMenuScript.dispItemDetailWindow(AlchemyTarget, null, false, false, false);
		}
	}
	
	/// <summary>
	/// Builds the after-recycle preview by copying AlchemyTarget's level and stats into a dummy
	/// weapon (Kind 0). It then removes the bonus of every learned mystic additional. For example,
	/// Str 120 with one learned additional worth Str +15 previews as Str 105.
	/// </summary>
	private void dispAfterRecycleData()
	{
		if (AlchemyTarget != null) {
			SoundDrv.PlaySe("se1001");
			
			u_item itemExtend = new u_item();
			itemExtend.Id = "-999";			// ダミーIDをセット.
			itemExtend.Uid = 0;
			itemExtend.Iid = AlchemyTarget.Iid;
			itemExtend.Exp = 0;			// もう今回確認上げないのでなんでもいい.
			itemExtend.Lv = AlchemyTarget.Lv;
			itemExtend.Kind = 0;
			itemExtend.Hp = AlchemyTarget.Hp;
			itemExtend.Str = AlchemyTarget.Str;
			itemExtend.Int = AlchemyTarget.Int;
			itemExtend.Agi = AlchemyTarget.Agi;
			itemExtend.Luk = AlchemyTarget.Luk;
			itemExtend.Def = AlchemyTarget.Def;
			itemExtend.Mdef = AlchemyTarget.Mdef;
			// IDs missing from MysticAdditionalData, or with no status-up data for this Iid, are
			// skipped and leave the stats unchanged.
			foreach (int mid in AlchemyTarget.LearningAdditional) {
				if (MasterData.MysticAdditionalData.ContainsKey(mid)) {
					m_mystic_additional addData = MasterData.MysticAdditionalData[mid];
					m_mystic_status_up statusUpData = m_mystic_status_up.getStatusUpData(AlchemyTarget.Iid, addData);
					if (statusUpData != null) {
						itemExtend.Hp -= statusUpData.Hp;
						itemExtend.Str -= statusUpData.Str;
						itemExtend.Int -= statusUpData.Int;
						itemExtend.Agi -= statusUpData.Agi;
						itemExtend.Luk -= statusUpData.Luk;
						itemExtend.Def -= statusUpData.Def;
						itemExtend.Mdef -= statusUpData.Mdef;
					}
				}
			}
			MainMenuScript.dispItemDetailWindow(itemExtend, null, false, false, false);
		}
	}

    /// <summary>
    /// Builds the skill-fusion recipe list: one row per SkillSet entry of FusionTarget's Cid in
    /// PremiumInheritanceData. If that Cid is absent, the old rows are still cleared and the list
    /// stays empty. Each row's MenuItemUtility.id is its SkillSet index, which setSkillFusionMenu
    /// later reads back through SelectRecipeIndex.
    /// </summary>
    private void setSkillFusionRecipeList()
    {
        MainMenuScript.setSelectThumbnail(FusionTarget, null, null);

        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);

        MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.SelectThumbnail |
                             MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
        MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[33]);
        BodyCommonDraggableSetting		draggableSetting = skillFusionRecipeListObject.GetComponent<BodyCommonDraggableSetting>();
        draggableSetting.changeDispDetail(false);
        MainMenuScript.setScrollBarLength(draggableSetting);
        MainMenuScript.setSubCategoryName("スキルフュージョン", false);

        // 各オブジェクトを非表示に
        allPartyMenuObjectDisable();

        skillFusionRecipeListObject.transform.localPosition = Vector3.zero;
        skillFusionRecipeListObject.SetActive(true);

        // Clears rows left from a previous visit. Destroy is deferred, so the indices stay valid
        // throughout the loop.
        int childCount = skillFusionRecipeListParent.transform.childCount;
        for (int i = (childCount - 1); i >= 0; i--)
        {
            GameObject.Destroy(skillFusionRecipeListParent.transform.GetChild(i).gameObject);
        }
        // Resets the material pick, so the next setSkillFusionMenu call chooses
        // SkillFusionMatMaterial again and clears SkillFusionMat.
        MatInitFlag = false;
        m_unit_character unit = FusionTarget.getUnitData();
        if (MasterData.PremiumInheritanceData.ContainsKey(unit.Cid))
        {
            m_premium_inheritance inheritanceData = MasterData.PremiumInheritanceData[unit.Cid];
            for (int i = 0; i < inheritanceData.SkillSet.Count; i++)
            {
                m_premium_inheritance.skill_set skill = inheritanceData.SkillSet[i];
                GameObject item = (GameObject)GameObject.Instantiate(skillFusionRecipeItemTemplate);
                item.SetActive(true);
                item.transform.parent = skillFusionRecipeListParent.transform;
                item.name = "RecipeItem" + i;
                // Rows are stacked by index. For example, with RecipeItemSetOffsetHeight of -100,
                // row 2 sits at basePos.y - 200.
                Vector3 basePos = RecipeItemBasePosition;
                item.transform.localPosition = new Vector3(basePos.x,
                                                            basePos.y + RecipeItemSetOffsetHeight*i,
                                                            basePos.z);

                // Assigning transform.parent keeps the world scale, so the local scale is reset to
                // the template's value to match the other rows.
                item.transform.localScale = skillFusionRecipeItemTemplate.transform.localScale;

                MenuItemUtility menuItemUtility = item.GetComponent<MenuItemUtility>();
                menuItemUtility.id = i;
                m_unit_job_skill skillData = MasterData.UnitJobSkillData[skill.SkillID];
                item.transform.Find("SkillName").GetComponent<AutoScaleLabel> ().setString(skillData.Name);

                // The first GID that uses the skill supplies the portrait, zero-padded to three
                // digits; GID 7 gives "Menu_Job_007_0". If no GID is found, the portrait object is
                // hidden.
                List<int> CharaList = m_unit_character.getSkillUserGid(skill.SkillID);
                if (CharaList.Count > 0)
                {
                    item.transform.Find("JobSkillChara").GetComponent<UISprite>().atlas =
                        AssetLoader.GetCharaAtlas();
                    item.transform.Find("JobSkillChara").GetComponent<UISprite>().spriteName =
                        String.Format("Menu_Job_{0:D3}_0", CharaList[0]);
                }
                else
                {
                    item.transform.Find("JobSkillChara").gameObject.SetActive(false);
                }

                item.transform.Find("Text_PercentNum").GetComponent<UILabel>().text = skill.getRateString();

                // Window Sprite
                GameObject window = item.transform.Find("Window").gameObject;
                GameObject icon = item.transform.Find("JobSkillIcon").gameObject;
                // Rate levels 0, 1 and 2 choose the plate and icon sprites; any other value falls
                // back to the level-0 look.
                switch (skill.getRateLevel()) {
                    case 0:
                        window.GetComponent<UISprite>().spriteName = "Menu_PlateButton_6";
                        icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_0";
                        break;
                    case 1:
                        window.GetComponent<UISprite>().spriteName = "Menu_PlateButton_7";
                        icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_1";
                        break;
                    case 2:
                        window.GetComponent<UISprite>().spriteName = "Menu_PlateButton_8";
                        icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_2";
                        break;
                    default:
                        window.GetComponent<UISprite>().spriteName = "Menu_PlateButton_6";
                        icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_0";
                        break;
                }
                // The skill FusionTarget already has is greyed out, and its collider is disabled
                // so the row cannot be tapped.
                if (FusionTarget.SkillID == skill.SkillID)
                {
                    window.GetComponent<UISprite>().color = Color.gray;
                    item.GetComponent<BoxCollider>().enabled = false;
                    icon.GetComponent<UISprite>().color = Color.gray;
                    item.transform.Find("SkillName").GetComponent<UILabel>().color = Color.gray;
                    item.transform.Find("JobSkillChara").GetComponent<UISprite>().color = Color.gray;
                }
                else
                {
                    // The OK badge appears only when three checks pass: the user owns a
                    // non-premium unit with this SkillID, owns any Kind 3 item with
                    // SkillFusionRatio above 0, and has at least SkillFusionCost Gil. The badge is
                    // only a marker; other rows stay tappable without it.
                    bool isAll = true;
                    //覚えてるキャラの中にユーザが同じユニットを持っててかつプレミアムじゃなかったらOK
                    bool haveChara = false;
                    foreach (KeyValuePair<string, u_character> unitEntry in MenuCommon.UserUnit.PossData) {
                        var unitData = unitEntry.Value.getUnitData();
                        if (unitData.SkillID == skill.SkillID && !unitData.IsPremium) {
                            haveChara = true;
                            break;
                        }
                    }
                    if (!haveChara) {
                        isAll = false;
                    }
                    
                    //スキル素材持っててかつ最低でも1%は上昇するものがあれば OK
                    var haveMat = false;
                    // Unlike setSkillFusionMenu, this scan includes Favorite items and accepts any
                    // positive ratio.
                    foreach (KeyValuePair<string, u_item> itemEntry in MenuCommon.UserItem.PossData) {
                        if (itemEntry.Value.Kind == 3) {
                            // The cast relies on every Kind 3 item returning m_unit_material from
                            // getEquipData.
                            m_unit_material itemData = (m_unit_material)itemEntry.Value.getEquipData();
                            if (itemData.SkillFusionRatio > 0)
                            {
                                haveMat = true;
                                break;
                            }
                        }
                    }
                    if (!haveMat)
                    {
                        isAll = false;
                    }

                    //ギル持ってたらOK
                    if (MenuCommon.UserPoint.Gil < MasterData.UserDefaultData.SkillFusionCost)
                    {
                        isAll = false;
                    }
                    if (isAll) {
                        item.transform.Find("SkillFusionOk").gameObject.SetActive(true);
                    }
                }
            }
        }

        // Hides the template after cloning; each clone was activated on its own and stays visible.
        skillFusionRecipeItemTemplate.SetActive(false);

        scrollReset();
    }

    /// <summary>
    /// Detail screen for the skill at SelectRecipeIndex. Its preconditions are that FusionTarget's
    /// Cid is in PremiumInheritanceData and that SelectRecipeIndex is inside its SkillSet, since
    /// both are read by indexer with no check. It also sets the error text, material icons, rate
    /// display and fusion button state from the current picks.
    /// </summary>
    private void setSkillFusionMenu()
    {
        MainMenuScript.setSubCategoryName("スキルフュージョン", false);
        MainMenuScript.setSelectThumbnail(FusionTarget, null, null);
        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
        MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.SelectThumbnail |
                             MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
        MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[34]);
        allPartyMenuObjectDisable();

        skillFusionMenuObject.transform.localPosition = Vector3.zero;
        skillFusionMenuObject.SetActive(true);
        
        m_unit_character unit = FusionTarget.getUnitData();
        m_premium_inheritance inheritanceData = MasterData.PremiumInheritanceData[unit.Cid];
        m_premium_inheritance.skill_set skill = inheritanceData.SkillSet[SelectRecipeIndex];
        m_unit_job_skill skillData = MasterData.UnitJobSkillData[skill.SkillID];
        // Kept for execSkillFusion, which hands it to FAResult_Script.MixSkillID.
        fusionSkillID = skill.SkillID;

        m_unit_material mat = MasterData.UnitMaterialData[MasterData.UserDefaultData.SkillFusionMaterialID];
        Utility.Log(String.Format("MatInitFlag:{0}", MatInitFlag));

        // Auto-pick runs once after each recipe-list build; later calls keep the current
        // SkillFusionMat and SkillFusionMatMaterial. The first choice is a non-favorite Kind 3
        // item whose Iid equals SkillFusionMaterialID. Failing that, it takes the first
        // non-favorite Kind 3 item with SkillFusionRatio above 1.0. SkillFusionMat is always
        // cleared here.
        if (!MatInitFlag) {
            MatInitFlag = true;
            SkillFusionMat = null;
            SkillFusionMatMaterial = null;
            foreach (KeyValuePair<string, u_item> entry in MenuCommon.UserItem.PossData) {
                if (!entry.Value.Favorite) {
                    if (entry.Value.Kind == 3 && entry.Value.Iid == MasterData.UserDefaultData.SkillFusionMaterialID) {
                        SkillFusionMatMaterial = entry.Value;
                        break;
                    }
                }
            }
            if (SkillFusionMatMaterial == null) {
                foreach (KeyValuePair<string, u_item> entry in MenuCommon.UserItem.PossData) {
                    if (!entry.Value.Favorite) {
                        if (entry.Value.Kind == 3) {
                            m_unit_material itemData = (m_unit_material)entry.Value.getEquipData();
                            if (itemData.SkillFusionRatio > 1.0m) {
                                SkillFusionMatMaterial = entry.Value;
                                break;
                            }
                        }
                    }
                }
            }
        }
        
        skillFusionMenuObject.transform.Find("Window/TextFont_SkillName").GetComponent<UILabel>().text =
            skillData.Name;
        skillFusionMenuObject.transform.Find("Window/TextFont_SkillData").GetComponent<AutoScaleLabel>().setString(
            skillData.Info);

        // Only one error is shown, in this priority: no material, then too little Gil, then no
        // SkillFusionMat set. The text is hidden only when all three are satisfied.
        if (SkillFusionMatMaterial == null) {
            skillFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(true);
            skillFusionMenuObject.transform.Find("ErrorText").GetComponent<UILabel>().text =
                string.Format("{0}を所持していません", mat.Name);
        }
        else if (MenuCommon.UserPoint.Gil < MasterData.UserDefaultData.SkillFusionCost){
            skillFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(true);
            skillFusionMenuObject.transform.Find("ErrorText").GetComponent<UILabel>().text =
                string.Format("ギルが足りません");
        }
        else if (SkillFusionMat == null) {
            skillFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(true);
            skillFusionMenuObject.transform.Find("ErrorText").GetComponent<UILabel>().text =
                string.Format("素材が設定されていません");
        } else {
            skillFusionMenuObject.transform.Find("ErrorText").gameObject.SetActive(false);
        }
        
        // The memoria slot shows SkillFusionMat's portrait and rarity frame, or hides both when
        // nothing is set.
        if (SkillFusionMat == null) {
            skillFusionMenuObject.transform.Find("MaterialMemoria/Character").gameObject.SetActive(false);
            skillFusionMenuObject.transform.Find("MaterialMemoria/Slot_RareFrame").gameObject.SetActive(false);
        } else {
            skillFusionMenuObject.transform.Find("MaterialMemoria/Character").gameObject.SetActive(true);
            skillFusionMenuObject.transform.Find("MaterialMemoria/Character").GetComponent<UISprite>().atlas =
                AssetLoader.GetCharaAtlas();
            skillFusionMenuObject.transform.Find("MaterialMemoria/Character").GetComponent<UISprite>().spriteName =
                String.Format("Menu_Job_{0:D3}_0", SkillFusionMat.getGid());
            skillFusionMenuObject.transform.Find("MaterialMemoria/Slot_RareFrame").gameObject.SetActive(true);
            skillFusionMenuObject.transform.Find("MaterialMemoria/Slot_RareFrame").GetComponent<UISprite>().spriteName =
                MenuCommon.GetRarityFrameSprName(1, SkillFusionMat.getMasterID());
        }
        // The sample icon always shows the configured fusion material, while ItemIcon shows the
        // item actually picked. That may be a fallback with a different Iid.
        skillFusionMenuObject.transform.Find("PictPrism/ItemIconSample").GetComponent<UISprite>().atlas =
            AssetLoader.GetItemAtlas();
        skillFusionMenuObject.transform.Find("PictPrism/ItemIconSample").GetComponent<UISprite>().spriteName =
            MenuCommon.GetIconSprName(9, mat.Id);

        
        if (SkillFusionMatMaterial != null) {
            skillFusionMenuObject.transform.Find("PictPrism/ItemIcon").gameObject.SetActive(true);
            skillFusionMenuObject.transform.Find("PictPrism/ItemIcon").GetComponent<UISprite>().atlas =
                AssetLoader.GetItemAtlas();
            skillFusionMenuObject.transform.Find("PictPrism/ItemIcon").GetComponent<UISprite>().spriteName =
                MenuCommon.GetIconSprName(9, SkillFusionMatMaterial.Iid);
            skillFusionMenuObject.transform.Find("PictPrism/Slot_RareFrame").gameObject.SetActive(true);
            skillFusionMenuObject.transform.Find("PictPrism/Slot_RareFrame").GetComponent<UISprite>().spriteName =
                MenuCommon.GetItemRarityFrameSprName(SkillFusionMatMaterial);
        }
        else {
            skillFusionMenuObject.transform.Find("PictPrism/ItemIcon").gameObject.SetActive(false);
            skillFusionMenuObject.transform.Find("PictPrism/Slot_RareFrame").gameObject.SetActive(false);
        }

        // Memoria1 and Memoria2 show at most the first two GIDs that have the skill. When a GID is
        // missing, that sprite is left as it was. Slot_RareFrame's sprite is overwritten here with
        // the rarity number, but whether it is visible still follows the SkillFusionMat check
        // above.
        List<int> gids = m_unit_character.getSkillUserGid(skill.SkillID);
        int rare = m_unit_character.getRareUserGid(skill.SkillID);
        if (gids.Count > 0) {
            skillFusionMenuObject.transform.Find("MaterialMemoria/Memoria1").GetComponent<UISprite>().atlas =
                AssetLoader.GetCharaAtlas();
            skillFusionMenuObject.transform.Find("MaterialMemoria/Memoria1").GetComponent<UISprite>().spriteName =
                String.Format("Menu_Job_{0:D3}_0", gids[0]);
            skillFusionMenuObject.transform.Find("MaterialMemoria/Slot_RareFrame").GetComponent<UISprite>().spriteName = string.Format("Chara_RareNum_{0}", rare);
        } 
        if (gids.Count > 1) {
            skillFusionMenuObject.transform.Find("MaterialMemoria/Memoria2").GetComponent<UISprite>().atlas =
                AssetLoader.GetCharaAtlas();
            skillFusionMenuObject.transform.Find("MaterialMemoria/Memoria2").GetComponent<UISprite>().spriteName =
                String.Format("Menu_Job_{0:D3}_0", gids[1]);
        }
 
        GameObject icon = skillFusionMenuObject.transform.Find("JobSkillIcon").gameObject;

        // Same rate-level-to-icon mapping as the recipe list, with the level-0 icon as fallback.
        switch (skill.getRateLevel()) {
            case 0:
                icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_0";
                break;
            case 1:
                icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_1";
                break;
            case 2:
                icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_2";
                break;
            default:
                icon.GetComponent<UISprite>().spriteName = "Menu_JobSkillIcon_0";
                break;
        }
        
        // The cost label always shows SkillFusionCost, whether or not the user can afford it.
        skillFusionMenuObject.transform.Find("Window/Gil/Num").GetComponent<UILabel>().text =
            MasterData.UserDefaultData.SkillFusionCost.ToString();

        //次の説明表示
        bool isNoJump = true;
        // A picked material with SkillFusionRatio of at least 7.0 hides the percentage and shows
        // SkillFusionFixation instead. For example, 7.0 shows the fixation view and 6.5 shows the
        // skill's rate string.
        if (SkillFusionMatMaterial != null) {
            m_unit_material itemData = (m_unit_material)SkillFusionMatMaterial.getEquipData();
            if (itemData.SkillFusionRatio >= 7.0m) {
                isNoJump = false;
            }
        }
        
        if (isNoJump) {
            skillFusionMenuObject.transform.Find("Text_Percent").gameObject.SetActive(true);
            skillFusionMenuObject.transform.Find("Text_PercentNum").gameObject.SetActive(true);
            skillFusionMenuObject.transform.Find("Text_PercentNum").GetComponent<UILabel>().text = skill.getRateString();
            skillFusionMenuObject.transform.Find("SkillFusionFixation").gameObject.SetActive(false);
        } else {
            skillFusionMenuObject.transform.Find("Text_Percent").gameObject.SetActive(false);
            skillFusionMenuObject.transform.Find("Text_PercentNum").gameObject.SetActive(false);
            skillFusionMenuObject.transform.Find("SkillFusionFixation").gameObject.SetActive(true);
        }
        // The button is enabled under exactly the conditions that hide ErrorText: a material, a
        // SkillFusionMat and enough Gil. Otherwise its collider is disabled and it is greyed.
        if (SkillFusionMatMaterial != null 
            && SkillFusionMat != null 
            && MenuCommon.UserPoint.Gil >= MasterData.UserDefaultData.SkillFusionCost) 
        {
            skillFusionMenuObject.transform.Find("SkillFusionButton").GetComponent<BoxCollider>().enabled = true;
            skillFusionMenuObject.transform.Find("SkillFusionButton/Window").GetComponent<UISprite>().color = Color.white;
        } else {
            skillFusionMenuObject.transform.Find("SkillFusionButton").GetComponent<BoxCollider>().enabled = false;
            skillFusionMenuObject.transform.Find("SkillFusionButton/Window").GetComponent<UISprite>().color = Color.gray;
        }

        scrollReset();

    }


    /// <summary>
    /// Sends the skill-fusion request. It expects both SkillFusionMat and SkillFusionMatMaterial to
    /// be non-null, which is the only state in which setSkillFusionMenu enables SkillFusionButton.
    /// </summary>
    private void execSkillFusion() {
        MainMenuScript.closeMenuWindow();

        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
        MainMenuScript.setUI(MenuCommon.UI.None, MenuCommon.UI2.None);
        SoundDrv.PlaySe("se1001");

        // 各オブジェクトを非表示に
        allPartyMenuObjectDisable();

        // The static result fields are filled before the request, so the result screen knows the
        // target's master ID and the skill being fused.
        FAResult_Script.ResultType = FAResult_Script.FAResultType.SkillFusion;
        FAResult_Script.ResultID = FusionTarget.getMasterID();
        FAResult_Script.MixSkillID = fusionSkillID;

        GameObject apiObj = new GameObject("skill_fusion_apiobj");
        Character_skillfusion skillfusion = apiObj.AddComponent<Character_skillfusion>();
        // Passes this menu instance along with the target, memoria and material IDs.
        skillfusion.startFusion(FusionTarget.Id, SkillFusionMat.Id, SkillFusionMatMaterial.Id, this);

    }

    /// <summary>
    /// Records is_success as IsExcellent and restarts the fusion effect. The effect prefab is
    /// instantiated only while the effect holder has no children; after that, the existing child is
    /// found by its name. The illustration load is requested before the texture coroutine is
    /// started by name.
    /// </summary>
    public void finishSkillFusionServer(bool is_success)
    {
        FAResult_Script.IsExcellent = is_success;
        MainMenuScript.dispMenuInputMaskAlpha();


        MainMenuScript.SkillFusionEffect.transform.localPosition = Vector3.zero;
        MainMenuScript.SkillFusionEffect.SetActive(false);

        GameObject effect;
        // Reuse depends on the instantiated child keeping the name set below, since Find looks it
        // up by that exact string.
        if (MainMenuScript.SkillFusionEffect.transform.childCount==0) {
            effect = GameObject.Instantiate(MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().skillFusionEffectPrefab) as GameObject;
            // Copies the holder's layer so the new effect is drawn on the same layer as its
            // parent.
            effect.layer = MainMenuScript.SkillFusionEffect.layer;
            effect.transform.parent = MainMenuScript.SkillFusionEffect.transform;
            Vector3 pos = new Vector3(0, 0, -1000f);
            effect.transform.localPosition = pos;
            effect.transform.localScale = Vector3.one;
            effect.name = "Ensyutu_Skillfusion";
        } else {
            effect = MainMenuScript.SkillFusionEffect.transform.Find("Ensyutu_Skillfusion").gameObject;
        }
        Script_SpriteStudio_Root[] root_list = effect.GetComponentsInChildren<Script_SpriteStudio_Root>();


        // Restarts every SpriteStudio root under the effect, so a reused effect plays from its
        // start again.
        foreach( Script_SpriteStudio_Root root in root_list ){
            root.AnimationPlay( -1,1,-1, 0.0f,Script_SpriteStudio_Root.PlayStyle.NO_CHANGE, string.Empty,int.MinValue,string.Empty, int.MaxValue );
        }
        AssetLoader.LoadIllust(FusionTarget.getGid());
        StartCoroutine("loadTexture_SkillFusion");
    }
}
