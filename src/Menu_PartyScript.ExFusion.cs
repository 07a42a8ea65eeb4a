/*
 * Builds the fusion confirmation screen for FusionTarget and the recipe at SelectRecipeIndex,
 * choosing between a level-up view and an EX view by the recipe id. On first entry it creates the
 * ten-slot MaterialBox and the lists of owned characters and items that must not be consumed; both
 * persist while MatInitFlag stays set. The level-up view sums experience from the character
 * materials already in MaterialBox, walks levels forward to preview the new level and the gauges,
 * and prices the fusion from the target's level. The EX view shows the before and after result,
 * fills empty slots with the first eligible owned unit or item for each recipe entry, and takes
 * the cost from the recipe. Both views store before-values in FAResult_Script for the result
 * screen, then enable or disable the start button with an error message.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Menu_PartyScript : BodyMenuBase {
    /// <summary>
    /// Reads FusionRecipeList at SelectRecipeIndex and FusionTarget with no null or range checks,
    /// so both must be set before the call. State carried between calls lives in MaterialBox, the
    /// two NonMaterial lists and MatInitFlag; the material cells, IsExFusion, IsNotEnoughMaterial,
    /// IsNoMaterialRecipe, FusionCost and the FAResult_Script values are all set again on each
    /// call.
    /// </summary>
    private void setExFusionMenu() {
        MainMenuScript.setSubCategoryName(FusionRecipeList[SelectRecipeIndex].Title, false);
        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);
        MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
        // The other party sub-menus are hidden first, then the EX fusion panel is moved to the
        // origin of its parent and shown.
        this.allPartyMenuObjectDisable();
        exFusionMenuObject.transform.localPosition = Vector3.zero;
        exFusionMenuObject.SetActive(true);
        // Runs before any new material cell is instantiated under exFusionItemsParent further down
        // in this method.
        this.clearFusionMaterialItem();
        m_recipe_fusion recipe = FusionRecipeList[SelectRecipeIndex];
        // resource is the target's master data. Its LimitLv feeds the Max label in the level-up
        // view and the level check at the end.
        m_unit_character resource = FusionTarget.getUnitData();
        // The fixed recipe id 9999999 selects the level-up path with IsExFusion false; every other
        // id is handled as an EX recipe. The same id test is repeated further down to choose how
        // the material cells and the cost are built.
        if (recipe.Id == 9999999) {
            IsExFusion = false;
        }
        else {
            IsExFusion = true;
        }

        // マテリアル欄の初期化
        if (MatInitFlag == false)
        {
            // Because the flag is set here, the box and both exclusion lists are built once and
            // then reused, so materials placed in MaterialBox on an earlier call stay there until
            // MatInitFlag is cleared.
            MatInitFlag = true;
            // After this, keys 0 to 9 exist and a null value marks an empty slot. Later code
            // indexes MaterialBox[i] directly and depends on these keys being present.
            MaterialBox = new Dictionary<int, RecipeMaterial>();
            for (int i = 0; i < 10; i++)
            {
                MaterialBox.Add(i, null);
            }

            // マテリアルにならないリスト
            if (IsExFusion)
            {
                // EX exclusions are the target itself, the members of the current party and every
                // favorite character. The Contains checks keep each character in the list once.
                NonMaterialList_Character = new List<u_character>();
                NonMaterialList_Character.Add(FusionTarget);
                u_user_party tmpParty = MenuCommon.UserUnit.getCurrentParty();
                // Only the first four party slots are read. A slot id that is not a key in
                // PossData adds nothing, and a null entry is skipped.
                for (int i = 0; i < 4; i++)
                {
                    if (MenuCommon.UserUnit.PossData.ContainsKey(tmpParty.chara[i]))
                    {
                        u_character tmpChar = MenuCommon.UserUnit.PossData[tmpParty.chara[i]];
                        if (tmpChar != null && NonMaterialList_Character.Contains(tmpChar) == false)
                        {
                            NonMaterialList_Character.Add(tmpChar);
                        }
                    }
                }
                // Favorites are added after party members; Contains keeps a favorite who is also
                // in the party, or is the target, from appearing twice.
                foreach (KeyValuePair<string, u_character> pair in MenuCommon.UserUnit.PossData)
                {
                    if (pair.Value.Favorite && NonMaterialList_Character.Contains(pair.Value) == false)
                    {
                        NonMaterialList_Character.Add(pair.Value);
                    }
                }
                NonMaterialList_Item = new List<u_item>();
                foreach (KeyValuePair<string, u_item> pair in MenuCommon.UserItem.PossData)
                {
                    // An item is excluded from EX materials when it has a non-empty OwnerId or is
                    // marked Favorite; either condition on its own is enough.
                    if (string.IsNullOrEmpty(pair.Value.OwnerId) == false)
                    {
                        NonMaterialList_Item.Add(pair.Value);
                    }
                    else if (pair.Value.Favorite)
                    {
                        NonMaterialList_Item.Add(pair.Value);
                    }
                }
            }
            else
            {
                // 強化ならセットされているキャラと対象キャラだけ
                NonMaterialList_Character = new List<u_character>();
                // For level-up only the target and the current party members are protected;
                // favorites are not added here.
                NonMaterialList_Character.Add(FusionTarget);
                u_user_party tmpParty = MenuCommon.UserUnit.getCurrentParty();
                for (int i = 0; i < 4; i++)
                {
                    if (MenuCommon.UserUnit.PossData.ContainsKey(tmpParty.chara[i]))
                    {
                        u_character tmpChar = MenuCommon.UserUnit.PossData[tmpParty.chara[i]];
                        if (tmpChar != null && NonMaterialList_Character.Contains(tmpChar) == false)
                        {
                            NonMaterialList_Character.Add(tmpChar);
                        }
                    }
                }
                // The item exclusion list stays empty on this path; the experience sum below reads
                // only character materials.
                NonMaterialList_Item = new List<u_item>();
            }
        }

        // EX view: the level-up panel is hidden, the before/after slot panel is shown, and the
        // material window text is taken from ActivityTextDataDict by key.
        if (IsExFusion) {
            MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[24]);
            exFusionPowerUpObject.SetActive(false);
            exFusionSlotPlusObject.SetActive(true);

            // 素材枠ビフォー部分
            exFusionSlotPlusObject.transform.Find("FusionBefore/Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
            // The sprite name zero-pads the Gid to three digits, so Gid 7 gives Menu_Job_007_0 and
            // Gid 123 gives Menu_Job_123_0.
            exFusionSlotPlusObject.transform.Find("FusionBefore/Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", FusionTarget.getGid());
            exFusionSlotPlusObject.transform.Find("FusionBefore/Text_CharaName").GetComponent<UILabel>().text = FusionTarget.getUnitData().getGradeName();
            UISprite __gradeObj = exFusionSlotPlusObject.transform.Find("FusionBefore/MemoriaGrade").GetComponent<UISprite>();
            // A null or empty grade icon name hides the grade sprite, so a sprite name left from
            // an earlier call is not shown.
            string tmp = MenuCommon.getGradeIconName(FusionTarget);
            if (string.IsNullOrEmpty(tmp) == false)
            {
                __gradeObj.spriteName = tmp;
                __gradeObj.gameObject.SetActive(true);
            }
            else
            {
                __gradeObj.gameObject.SetActive(false);
            }

            // 素材枠アフター部分 EXの場合は、レシピにしたがって名前を表示
            m_unit_character target = null;
            // The after side depends on the recipe's result kind. Only the Character case sets
            // target; for other kinds target stays null, and for a kind not listed here the after
            // panel is left as it was.
            switch ((MasterData.RecipeItemKind)recipe.ResKind)
            {
            // キャラクター
            case MasterData.RecipeItemKind.Character:
                // target supplies the after sprite, name and grade icon here and the before stats
                // stored further down.
                target = MasterData.UnitCharacterData[recipe.ResID];
                exFusionSlotPlusObject.transform.Find("FusionAfter/Character").gameObject.SetActive(true);
                exFusionSlotPlusObject.transform.Find("FusionAfter/ItemIcon").gameObject.SetActive(false);
                exFusionSlotPlusObject.transform.Find("FusionAfter/Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
                exFusionSlotPlusObject.transform.Find("FusionAfter/Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", target.Gid);
                exFusionSlotPlusObject.transform.Find("FusionAfter/Text_CharaName").GetComponent<UILabel>().text = target.getGradeName();
                UISprite _gradeObj = exFusionSlotPlusObject.transform.Find("FusionAfter/MemoriaGrade").GetComponent<UISprite>();
                string _iconName = MenuCommon.getGradeIconName(target);
                if (string.IsNullOrEmpty(_iconName) == false)
                {
                    _gradeObj.spriteName = _iconName;
                    _gradeObj.gameObject.SetActive(true);
                }
                else
                {
                    _gradeObj.gameObject.SetActive(false);
                }
                break;

            // 武具
            case MasterData.RecipeItemKind.Weapon:
                exFusionSlotPlusObject.transform.Find("FusionAfter/Character").gameObject.SetActive(false);
                exFusionSlotPlusObject.transform.Find("FusionAfter/ItemIcon").gameObject.SetActive(true);
                exFusionSlotPlusObject.transform.Find("FusionAfter/ItemIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                // Weapon and ability results draw an item-atlas icon from the result id, differing
                // only in the kind argument passed to GetIconSprName. The name label and grade
                // icon are hidden for these item-type results.
                exFusionSlotPlusObject.transform.Find("FusionAfter/ItemIcon").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName(2, recipe.ResID);
                exFusionSlotPlusObject.transform.Find("FusionAfter/Text_CharaName").gameObject.SetActive(false);
                exFusionSlotPlusObject.transform.Find("FusionAfter/MemoriaGrade").gameObject.SetActive(false);
                break;

            // アビリティ
            case MasterData.RecipeItemKind.Ability:
                exFusionSlotPlusObject.transform.Find("FusionAfter/Character").gameObject.SetActive(false);
                exFusionSlotPlusObject.transform.Find("FusionAfter/ItemIcon").gameObject.SetActive(true);
                exFusionSlotPlusObject.transform.Find("FusionAfter/Text_CharaName").gameObject.SetActive(false);
                exFusionSlotPlusObject.transform.Find("FusionAfter/MemoriaGrade").gameObject.SetActive(false);
                exFusionSlotPlusObject.transform.Find("FusionAfter/ItemIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                exFusionSlotPlusObject.transform.Find("FusionAfter/ItemIcon").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName(4, recipe.ResID);
                break;
            }

            // MemoriaResultで使用する情報を格納
            FAResult_Script.ResultType = FAResult_Script.FAResultType.FusionEx;
            // Stores "before" values for the result screen. An EX result starts from level 1 and 0
            // experience, using the master stats of the recipe's character, or 0 when the result
            // is not a character.
            FAResult_Script.ResultID = recipe.ResID;
            FAResult_Script.ResultBeforeExp = 0;
            FAResult_Script.ResultBeforeLv = 1;
            FAResult_Script.ResultBeforeHP = target != null ? target.Hp : 0;
            FAResult_Script.ResultBeforeStr = target != null ? target.Str : 0;
            FAResult_Script.ResultBeforeInt = target != null ? target.Int : 0;
            FAResult_Script.ResultBeforeAgi = target != null ? target.Agi : 0;
            FAResult_Script.ResultBeforeLuk = target != null ? target.Luk : 0;
            FAResult_Script.ResultBeforeDef = 0;
            FAResult_Script.ResultBeforeMdef = 0;
        }
        else
        {
            // Level-up view: the opposite panel pair is shown and a different material window text
            // key is used.
            MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[23]);
            exFusionPowerUpObject.SetActive(true);
            exFusionSlotPlusObject.SetActive(false);

            // リミットブレイクに必要な経験値を算出
            int sumExp = 0;
            // Only character materials contribute. Each gives BaseExp plus its accumulated Exp
            // divided by DivAccumExp, truncated to int; one with the same Cid as the target is
            // then multiplied by MulSameCharacter and truncated again. Example: BaseExp 100, Exp
            // 500, DivAccumExp 10 gives 150; with MulSameCharacter 1.5 and a matching Cid it
            // becomes 225.
            foreach(KeyValuePair<int, RecipeMaterial> sets in MaterialBox) {
                if(sets.Value != null && sets.Value.IsCharacter)
                {
                    m_unit_character tmp = sets.Value.CharacterData.getUnitData();
                    int exp = tmp.BaseExp + (int)((float)sets.Value.CharacterData.Exp / MasterData.FusionDefineData.DivAccumExp);
                    if (sets.Value.CharacterData.Cid == FusionTarget.Cid)
                    {
                        exp = (int)((float)exp * MasterData.FusionDefineData.MulSameCharacter);
                    }
                    sumExp += exp;
                }
            }
            // The total is multiplied by MenuCommon.EventParameter.FusionExp in decimal and the
            // cast back to int truncates toward zero; for example 225 times 1.5 gives 337.5,
            // stored as 337.
            sumExp = (int)((decimal)sumExp * MenuCommon.EventParameter.FusionExp);
            // 経験値とレベルの増加情報を算出
            int nextExp = MenuCommon.NeedExp(FusionTarget.Id, FusionTarget.Lv);
            int currentRestExp = MenuCommon.RestExp(FusionTarget.Id);
            int currentExp = nextExp - currentRestExp;
            int tmpLv = FusionTarget.Lv;
            int laterAddExp = sumExp;
            int tmpNeedExp = currentRestExp;
            // Simulates the level-ups: while the leftover experience covers the next requirement,
            // it gains a level and pays that requirement. Example: rest 30, sumExp 100, next
            // levels needing 50 then 80: one level leaves 70, a second leaves 20, then 80 > 20
            // stops with tmpNeedExp 80 and laterAddExp 20.
            while (tmpNeedExp <= laterAddExp)
            {
                tmpLv++;
                laterAddExp -= tmpNeedExp;
                tmpNeedExp = MenuCommon.NeedExp(FusionTarget.Id, tmpLv);
                // A requirement of 0 would satisfy the loop condition forever, so it ends the
                // walk. The loop itself has no LimitLv check, so tmpLv can pass LimitLv; the
                // comparisons below use <= and >= for that reason.
                if (tmpNeedExp == 0)
                {
                    break;
                }
            }

            exFusionPowerUpObject.transform.Find("Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
            exFusionPowerUpObject.transform.Find("Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", FusionTarget.getGid());
            // The current level comes from the owned unit while the Max label uses LimitLv from
            // its master data.
            exFusionPowerUpObject.transform.Find("LvInfo/Text_Lv").GetComponent<UILabel>().text = "Lv." + FusionTarget.Lv;
            exFusionPowerUpObject.transform.Find("LvInfo/Text_Max").GetComponent<UILabel>().text = string.Format("( Max Lv.{0} )", resource.LimitLv);

            // リミットブレイク必要数
            if (FusionTarget.getUnitData().LimitLv <= tmpLv)
            {
                exFusionPowerUpObject.transform.Find("LvInfo/NextLvUp").gameObject.SetActive(false);
                exFusionPowerUpObject.transform.Find("LvInfo/NextLvNum").gameObject.SetActive(false);
                exFusionPowerUpObject.transform.Find("LvInfo/TextFont_EXP").gameObject.SetActive(false);
            }
            else
            {
                exFusionPowerUpObject.transform.Find("LvInfo/NextLvUp").gameObject.SetActive(true);
                exFusionPowerUpObject.transform.Find("LvInfo/NextLvNum").gameObject.SetActive(true);
                exFusionPowerUpObject.transform.Find("LvInfo/TextFont_EXP").gameObject.SetActive(true);
                exFusionPowerUpObject.transform.Find("LvInfo/NextLvNum").GetComponent<UILabel>().text = (tmpNeedExp-laterAddExp).ToString();
            }

            // 経験値ゲージ1 経験値増加分を表示
            GameObject gauge1 = exFusionPowerUpObject.transform.Find("LvInfo/ExpGauge").gameObject;
            // The first gauge shows progress inside the current level and appears only when no
            // level is gained; after a level-up it is hidden, as the old level's progress no
            // longer applies.
            if (FusionTarget.Lv == tmpLv)
            {
                gauge1.SetActive(true);
                gauge1.GetComponent<SimpleGauge>().setGauge((float)currentExp / (float)nextExp, 0, 0);
            }
            else
            {
                gauge1.SetActive(false);
            }

            // 経験値ゲージ2 最初のレベルの件は100％で、次のレベルのゲージのみ動かす
            GameObject gauge2 = exFusionPowerUpObject.transform.Find("LvInfo/ExpGauge2").gameObject;
            if (FusionTarget.Lv == tmpLv)
            {
                // With no level gained, the second gauge starts at the first gauge's position
                // shifted right by its getGaugeLength(), so the gain is drawn after the current
                // progress. Example: currentExp 60 of 100 and sumExp 25 give a 0.25 bar after a
                // 0.6 bar.
                gauge2.transform.localPosition = new Vector3(gauge1.transform.localPosition.x + gauge1.GetComponent<SimpleGauge>().getGaugeLength(), gauge1.transform.localPosition.y, gauge1.transform.localPosition.z);
                // The gain bar is capped at the part of the level that is still missing, as a
                // fraction of nextExp.
                if (sumExp >= currentRestExp)
                {
                    gauge2.GetComponent<SimpleGauge>().setGauge((float)currentRestExp / (float)nextExp, 0, 0);
                }
                else
                {
                    gauge2.GetComponent<SimpleGauge>().setGauge((float)sumExp / (float)nextExp, 0, 0);
                }

            }
            else
            {
                // After a level-up the second gauge takes the first gauge's place and shows
                // leftover progress into the new level, or a full bar at or above LimitLv; in the
                // loop example it shows 20 / 80 = 0.25.
                gauge2.transform.localPosition = new Vector3(gauge1.transform.localPosition.x, gauge1.transform.localPosition.y, gauge1.transform.localPosition.z);
                if (tmpLv >= FusionTarget.getUnitData().LimitLv)
                {
                    gauge2.GetComponent<SimpleGauge>().setGauge(1, 0, 0);
                }
                else
                {
                    gauge2.GetComponent<SimpleGauge>().setGauge((float)laterAddExp / (float)tmpNeedExp, 0, 0);
                }
            }

            // 次のレベルの表示
            if (FusionTarget.getUnitData().LimitLv <= tmpLv)
            {
                // The preview label shows Lv.MAX once tmpLv reaches LimitLv, otherwise the level
                // the chosen materials would reach.
                exFusionPowerUpObject.transform.Find("LvInfo/Text_NextLv").GetComponent<UILabel>().text = "Lv.MAX";
            }
            else
            {
                exFusionPowerUpObject.transform.Find("LvInfo/Text_NextLv").GetComponent<UILabel>().text = "Lv." + tmpLv;
            }

            // MemoriaResultで使用する情報を格納
            FAResult_Script.ResultType = FAResult_Script.FAResultType.Fusion;
            // Level-up results start from the target's current id, experience, level and stats,
            // unlike the EX path, which uses level 1 and master stats. Def and Mdef are stored as
            // 0 on both paths.
            FAResult_Script.ResultID = FusionTarget.getMasterID();
            FAResult_Script.ResultBeforeExp = FusionTarget.Exp;
            FAResult_Script.ResultBeforeLv = FusionTarget.Lv;
            FAResult_Script.ResultBeforeHP = FusionTarget.Hp;
            FAResult_Script.ResultBeforeStr = FusionTarget.Str;
            FAResult_Script.ResultBeforeInt = FusionTarget.Int;
            FAResult_Script.ResultBeforeAgi = FusionTarget.Agi;
            FAResult_Script.ResultBeforeLuk = FusionTarget.Luk;
            FAResult_Script.ResultBeforeDef = 0;
            FAResult_Script.ResultBeforeMdef = 0;
        }

        // 利用アイテム表示
        exFusionItemTemplate.SetActive(true);
        // Same id test as above: the level-up path draws all ten MaterialBox slots as they stand
        // and searches no inventory.
        if (recipe.Id == 9999999)
        {
            // ギルで強化できる場合
            IsNotEnoughMaterial = false;
            IsNoMaterialRecipe = false;
            for (int i = 0; i < 10; i++)
            {
                GameObject infoObj = GameObject.Instantiate(exFusionItemTemplate) as GameObject;
                infoObj.transform.parent = exFusionItemsParent.transform;
                infoObj.name = "Material" + i;
                Vector3 itemBasePosition = FusionMaterialItemBasePosition;
                // Cells are laid out in rows of five: column i % 5 and row i / 5 with integer
                // division. Example: i = 7 sits at column 2 of row 1, two x-intervals and one
                // y-interval from FusionMaterialItemBasePosition.
                infoObj.transform.localPosition = new Vector3(itemBasePosition.x + FusionMaterialItemSetInterval.x * (i % 5), itemBasePosition.y + FusionMaterialItemSetInterval.y * ((int)(i / 5)), itemBasePosition.z);
                infoObj.transform.localScale = exFusionItemTemplate.transform.localScale;
                MenuItemUtility itemCel = infoObj.GetComponent<MenuItemUtility>();
                // The cell id is set to the same index i that is the MaterialBox key and the grid
                // position.
                itemCel.id = i;

                // 素材情報を表示する
                if (MaterialBox[i] != null)
                {
                    // キャラアイコン表示
                    infoObj.transform.Find("Character").gameObject.SetActive(true);
                    // Filled slots on this path are drawn as characters from CharacterData, with
                    // the character atlas and a kind-1 rarity frame keyed by the unit's master id.
                    infoObj.transform.Find("Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
                    infoObj.transform.Find("Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", MaterialBox[i].CharacterData.getGid());
                    infoObj.transform.Find("NonSetting").gameObject.SetActive(false);
                    infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(1, MaterialBox[i].CharacterData.getMasterID());
                }
                else
                {
                    // 未登録アイテム
                    infoObj.transform.Find("NonSetting").gameObject.SetActive(true);
                    infoObj.transform.Find("Character").gameObject.SetActive(false);
                    // Empty slots show the NonSetting marker and the rarity frame for kind 0 and
                    // id 0.
                    infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(0, 0);
                }
                // The item icon is hidden in every cell on this path, as only characters are drawn
                // here.
                infoObj.transform.Find("ItemIcon").gameObject.SetActive(false);

                infoObj.SetActive(true);
            }

            // EX強化レシピを対象にしてギルの数を計算
            FusionCost = (uint)(FusionTarget.Lv * MasterData.FusionDefineData.MulGilLevel);
            exFusionGilCost.GetComponent<UILabel>().text = FusionCost.ToString();
        }
        else
        {
            // 指定素材で強化できる場合
            IsNotEnoughMaterial = false;
            // IsNoMaterialRecipe starts true and is cleared by the first non-Money entry, so it
            // stays true only when every entry is Money or the recipe lists none; such a recipe
            // skips both material checks at the end.
            IsNoMaterialRecipe = true;
            // MatKind, MatID and MatParam are read in parallel by index i, and i is also the
            // MaterialBox key and the grid position. Money entries create no cell and leave a gap
            // at their grid position.
            for (int i = 0; i < recipe.MatKind.Count; i++)
            {
                MasterData.RecipeItemKind recipeKind = (MasterData.RecipeItemKind)(recipe.MatKind[i]);
                int resId = recipe.MatID[i];
                // MatParam is used as a minimum level by the Character and Class entries; the item
                // searches do not read it.
                int resLv = recipe.MatParam[i];
                // ギル以外が見つかれば、ギルで強化できないものあつかいにする
                if (recipeKind != MasterData.RecipeItemKind.Money)
                {
                    IsNoMaterialRecipe = false;

                    GameObject infoObj = GameObject.Instantiate(exFusionItemTemplate) as GameObject;
                    infoObj.transform.parent = exFusionItemsParent.transform;
                    infoObj.name = "Material" + i;
                    Vector3 itemBasePosition = FusionMaterialItemBasePosition;
                    infoObj.transform.localPosition = new Vector3(itemBasePosition.x + FusionMaterialItemSetInterval.x * (i % 5), itemBasePosition.y + FusionMaterialItemSetInterval.y * ((int)(i / 5)), itemBasePosition.z);
                    infoObj.transform.localScale = exFusionItemTemplate.transform.localScale;
                    MenuItemUtility itemCel = infoObj.GetComponent<MenuItemUtility>();
                    itemCel.id = i;
                    // NonSetting is hidden on every EX cell, empty or not; a missing material is
                    // shown by graying the cell instead.
                    infoObj.transform.Find("NonSetting").gameObject.SetActive(false);

                    // 素材情報を表示する
                    m_unit_character matResource = null;
                    // Each case sets the required material's icon, then for a slot that is still
                    // empty takes the first owned match, in PossData enumeration order, that is
                    // neither already selected nor in the exclusion lists. A slot filled on an
                    // earlier call is kept as it is and its tint is not changed.
                    switch (recipeKind)
                    {
                    // キャラクター
                    case MasterData.RecipeItemKind.Character:
                        matResource = MasterData.UnitCharacterData[resId];
                        infoObj.transform.Find("Character").gameObject.SetActive(true);
                        infoObj.transform.Find("Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
                        infoObj.transform.Find("Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", matResource.Gid);
                        infoObj.transform.Find("ItemIcon").gameObject.SetActive(false);
                        infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(1, matResource.Id);
                        if (MaterialBox[i] == null)
                        {
                            foreach (KeyValuePair<string, u_character> targetChara in MenuCommon.UserUnit.PossData)
                            {
                                // A unit matches by Cid equal to the recipe id and a level of at
                                // least MatParam; with MatParam 40 a level 40 unit qualifies and a
                                // level 39 unit is passed over.
                                if (targetChara.Value.Cid == resId && targetChara.Value.Lv >= resLv)
                                {
                                    // 使用済みでないかチェック
                                    int possNum = isAlreadySelectedMaterialBox(targetChara.Value.Id, true);
                                    // Candidates for which isAlreadySelectedMaterialBox returns
                                    // anything other than -1 are skipped before the exclusion list
                                    // is checked.
                                    if (possNum != -1)
                                    {
                                        continue;
                                    }

                                    // マテリアルリストをチェックしてみる
                                    bool isContains = false;
                                    foreach(u_character sChara in NonMaterialList_Character)
                                    { 
                                        if(targetChara.Value == sChara)
                                        {
                                            isContains = true;
                                            break;
                                        }
                                    }
                                    if(isContains)
                                    {
                                        continue;
                                    }

                                    // マテリアル使用可能
                                    RecipeMaterial tmpMat = new RecipeMaterial();
                                    tmpMat.IsCharacter = true;
                                    tmpMat.IsItem = false;
                                    tmpMat.CharacterData = targetChara.Value;
                                    // The slot is filled here, so later entries in this loop and
                                    // later calls see this unit as already placed.
                                    MaterialBox[i] = tmpMat;
                                    break;
                                }

                            }
                            // No match leaves the slot null, sets IsNotEnoughMaterial and grays
                            // the cell; both sprites are tinted because either may be the visible
                            // one. A match tints them white, which clears gray left from an
                            // earlier call.
                            if (MaterialBox[i] == null)
                            {
                                IsNotEnoughMaterial = true;
                                infoObj.transform.Find("Character").GetComponent<UISprite>().color = Color.gray;
                                infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.gray;
                                infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().color = Color.gray;
                            }
                            else
                            {
                                infoObj.transform.Find("Character").GetComponent<UISprite>().color = Color.white;
                                infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.white;
                                infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().color = Color.white;
                            }
                        }
                        break;

                    // 武具
                    case MasterData.RecipeItemKind.Weapon:
                        // Weapon entries match owned items with an empty OwnerId, Kind 0 and Iid
                        // equal to the recipe id.
                        m_unit_weapon resourceWeapon = MasterData.UnitWeaponData[resId];
                        infoObj.transform.Find("ItemIcon").gameObject.SetActive(true);
                        infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                        infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName(2, resId);
                        infoObj.transform.Find("Character").gameObject.SetActive(false);
                        infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(2, resourceWeapon.Id);
                        if (MaterialBox[i] == null)
                        {
                            foreach (KeyValuePair<string, u_item> targetItem in MenuCommon.UserItem.PossData)
                            {
                                if (string.IsNullOrEmpty(targetItem.Value.OwnerId) == true && targetItem.Value.Kind == 0 && targetItem.Value.Iid == resId)
                                {
                                    // 使用済みでないかチェック
                                    int possNum = isAlreadySelectedMaterialBox(targetItem.Value.Id, false);
                                    if (possNum != -1)
                                    {
                                        continue;
                                    }

                                    // マテリアルリストをチェックしてみる
                                    bool isContains = false;
                                    foreach (u_item sItem in NonMaterialList_Item)
                                    {
                                        if (targetItem.Value == sItem)
                                        {
                                            isContains = true;
                                            break;
                                        }
                                    }
                                    if (isContains)
                                    {
                                        continue;
                                    }

                                    // マテリアル使用可能
                                    RecipeMaterial tmpMat = new RecipeMaterial();
                                    tmpMat.IsCharacter = false;
                                    tmpMat.IsItem = true;
                                    tmpMat.ItemData = targetItem.Value;
                                    MaterialBox[i] = tmpMat;
                                    break;
                                }
                            }

                            if (MaterialBox[i] == null)
                            {
                                IsNotEnoughMaterial = true;
                                infoObj.transform.Find("Character").GetComponent<UISprite>().color = Color.gray;
                                infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.gray;
                                infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().color = Color.gray;
                            }
                            else
                            {
                                infoObj.transform.Find("Character").GetComponent<UISprite>().color = Color.white;
                                infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.white;
                                infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().color = Color.white;
                            }
                        }
                        break;

                    // 武具の場合、現状は形状変化させない
                    case MasterData.RecipeItemKind.Equip:
                        // Equip entries get a cell but no icon setup and no inventory search. They
                        // set IsNotEnoughMaterial, so the start button ends disabled for any
                        // recipe containing one.
                        IsNotEnoughMaterial = true;
                        break;

                    // 技
                    case MasterData.RecipeItemKind.Ability:
                        // Ability entries use the same search as weapons, but match items of Kind
                        // 2.
                        m_unit_ability resourceAbility = MasterData.UnitAbilityData[resId];
                        infoObj.transform.Find("ItemIcon").gameObject.SetActive(true);
                        infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                        infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName(4, resId);
                        infoObj.transform.Find("Character").gameObject.SetActive(false);
                        infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(4, resourceAbility.Id);
                        if (MaterialBox[i] == null)
                        {
                            foreach (KeyValuePair<string, u_item> targetItem in MenuCommon.UserItem.PossData)
                            {
                                if (string.IsNullOrEmpty(targetItem.Value.OwnerId) == true && targetItem.Value.Kind == 2 && targetItem.Value.Iid == resId)
                                {
                                    // 使用済みでないかチェック
                                    int possNum = isAlreadySelectedMaterialBox(targetItem.Value.Id, false);
                                    if (possNum != -1)
                                    {
                                        continue;
                                    }

                                    // マテリアルリストをチェックしてみる
                                    bool isContains = false;
                                    foreach (u_item sItem in NonMaterialList_Item)
                                    {
                                        if (targetItem.Value == sItem)
                                        {
                                            isContains = true;
                                            break;
                                        }
                                    }
                                    if (isContains)
                                    {
                                        continue;
                                    }

                                    // マテリアル使用可能
                                    RecipeMaterial tmpMat = new RecipeMaterial();
                                    tmpMat.IsCharacter = false;
                                    tmpMat.IsItem = true;
                                    tmpMat.ItemData = targetItem.Value;
                                    MaterialBox[i] = tmpMat;
                                    break;
                                }
                            }

                            if (MaterialBox[i] == null)
                            {
                                IsNotEnoughMaterial = true;
                                infoObj.transform.Find("Character").GetComponent<UISprite>().color = Color.gray;
                                infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.gray;
                                infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().color = Color.gray;
                            }
                            else
                            {
                                infoObj.transform.Find("Character").GetComponent<UISprite>().color = Color.white;
                                infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.white;
                                infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().color = Color.white;
                            }
                        }
                        break;

                    // ドロップアイテム
                    case MasterData.RecipeItemKind.Drop:
                        // Drop entries behave like Equip: no search, and IsNotEnoughMaterial is
                        // set.
                        IsNotEnoughMaterial = true;
                        break;

                    // 素材
                    case MasterData.RecipeItemKind.MaterialObject:
                        // Material entries use the same search as weapons, but match items of Kind
                        // 3.
                        m_unit_material resourceMaterial = MasterData.UnitMaterialData[resId];
                        infoObj.transform.Find("ItemIcon").gameObject.SetActive(true);
                        infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                        infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName(9, resId);
                        infoObj.transform.Find("Character").gameObject.SetActive(false);
                        infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(9, resourceMaterial.Id);
                        if (MaterialBox[i] == null)
                        {
                            foreach (KeyValuePair<string, u_item> targetItem in MenuCommon.UserItem.PossData)
                            {
                                if (string.IsNullOrEmpty(targetItem.Value.OwnerId) == true && targetItem.Value.Kind == 3 && targetItem.Value.Iid == resId)
                                {
                                    // 使用済みでないかチェック
                                    int possNum = isAlreadySelectedMaterialBox(targetItem.Value.Id, false);
                                    if (possNum != -1)
                                    {
                                        continue;
                                    }

                                    // マテリアルリストをチェックしてみる
                                    bool isContains = false;
                                    foreach (u_item sItem in NonMaterialList_Item)
                                    {
                                        if (targetItem.Value == sItem)
                                        {
                                            isContains = true;
                                            break;
                                        }
                                    }
                                    if (isContains)
                                    {
                                        continue;
                                    }

                                    // マテリアル使用可能
                                    RecipeMaterial tmpMat = new RecipeMaterial();
                                    tmpMat.IsCharacter = false;
                                    tmpMat.IsItem = true;
                                    tmpMat.ItemData = targetItem.Value;
                                    MaterialBox[i] = tmpMat;
                                    break;
                                }
                            }

                            if (MaterialBox[i] == null)
                            {
                                IsNotEnoughMaterial = true;
                                infoObj.transform.Find("Character").GetComponent<UISprite>().color = Color.gray;
                                infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.gray;
                                infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().color = Color.gray;
                            }
                            else
                            {
                                infoObj.transform.Find("Character").GetComponent<UISprite>().color = Color.white;
                                infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.white;
                                infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().color = Color.white;
                            }
                        }
                        break;

                    // クラスチェンジ（通常使用したことない）
                    case MasterData.RecipeItemKind.Class:
                        // Class entries look up the master character by Gid, as owned units are
                        // matched further down. Both comparisons use the same recipe id.
                        foreach (KeyValuePair<int, m_unit_character> pair in MasterData.UnitCharacterData)
                        {
                            if (pair.Value.Gid == resId)
                            {
                                matResource = pair.Value;
                                break;
                            }
                        }
                        // If no master character has that Gid, the cell keeps only its template
                        // look, and the slot is never filled or flagged.
                        if (matResource != null)
                        {
                            // キャラアイコン表示
                            infoObj.transform.Find("Character").gameObject.SetActive(true);
                            infoObj.transform.Find("Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
                            infoObj.transform.Find("Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", matResource.Gid);
                            infoObj.transform.Find("ItemIcon").gameObject.SetActive(false);
                            infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(1, matResource.Id);
                            if (MaterialBox[i] == null)
                            {
                                foreach (KeyValuePair<string, u_character> targetChara in MenuCommon.UserUnit.PossData)
                                {
                                    // Owned units match by getGid() rather than by Cid, with the
                                    // same MatParam level floor, so any owned unit sharing the Gid
                                    // can fill the slot.
                                    if (targetChara.Value.getGid() == resId && targetChara.Value.Lv >= resLv)
                                    {
                                        // 使用済みでないかチェック
                                        int possNum = isAlreadySelectedMaterialBox(targetChara.Value.Id, true);
                                        if (possNum != -1)
                                        {
                                            continue;
                                        }

                                        // マテリアルリストをチェックしてみる
                                        bool isContains = false;
                                        foreach (u_character sChara in NonMaterialList_Character)
                                        {
                                            if (targetChara.Value == sChara)
                                            {
                                                isContains = true;
                                                break;
                                            }
                                        }
                                        if (isContains)
                                        {
                                            continue;
                                        }

                                        // マテリアル使用可能
                                        RecipeMaterial tmpMat = new RecipeMaterial();
                                        tmpMat.IsCharacter = true;
                                        tmpMat.IsItem = false;
                                        tmpMat.CharacterData = targetChara.Value;
                                        MaterialBox[i] = tmpMat;
                                        break;
                                    }

                                }
                                if (MaterialBox[i] == null)
                                {
                                    IsNotEnoughMaterial = true;
                                    infoObj.transform.Find("Character").GetComponent<UISprite>().color = Color.gray;
                                    infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.gray;
                                    infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().color = Color.gray;
                                }
                                else
                                {
                                    infoObj.transform.Find("Character").GetComponent<UISprite>().color = Color.white;
                                    infoObj.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.white;
                                    infoObj.transform.Find("Slot_RareFrame").GetComponent<UISprite>().color = Color.white;
                                }
                            }
                        }
                        break;
                    }
                }
            }

            // ギル必要数表示(あってもなくても指定アイテムの検査をする)
            FusionCost = (uint)recipe.Cost;
            // The cost comes straight from the recipe and is set whether or not the materials were
            // found.
            exFusionGilCost.GetComponent<UILabel>().text = FusionCost.ToString();
        }
        // Hidden again after all cells are built, so only the instantiated copies stay visible.
        exFusionItemTemplate.SetActive(false);

        // 条件チェック
        if (IsExFusion && FusionTarget.Lv < resource.LimitLv)
        {
            exFusionStartButton.GetComponent<UIButton>().isEnabled = false;
            exFusionErrorText.SetActive(true);
            exFusionErrorText.GetComponent<UILabel>().text = "EXにはLv.MAXが必要です";
        }
        else if ((long)FusionCost > MenuCommon.UserPoint.Gil)
        {
            exFusionStartButton.GetComponent<UIButton>().isEnabled = false;
            exFusionErrorText.SetActive(true);
            exFusionErrorText.GetComponent<UILabel>().text = "ギルが足りません";
        }
        else if (isMaterialBoxBlank()==true && IsNoMaterialRecipe==false)
        {
            if (IsExFusion)
            {
                exFusionStartButton.GetComponent<UIButton>().isEnabled = false;
                exFusionErrorText.SetActive(true);
                exFusionErrorText.GetComponent<UILabel>().text = "素材が不足しています";
            }
            else
            {
                exFusionStartButton.GetComponent<UIButton>().isEnabled = false;
                exFusionErrorText.SetActive(true);
                exFusionErrorText.GetComponent<UILabel>().text = "素材が設定されていません";
            }
        }
        else if (IsNotEnoughMaterial == true && IsNoMaterialRecipe == false)
        {
            exFusionStartButton.GetComponent<UIButton>().isEnabled = false;
            exFusionErrorText.SetActive(true);
            exFusionErrorText.GetComponent<UILabel>().text = "素材が不足しています";
        }
        else
        {
            // The start button is enabled only when none of the checks above applies.
            exFusionStartButton.GetComponent<UIButton>().isEnabled = true;
            exFusionErrorText.SetActive(false);
        }

        // Runs last, after all material cells for this call have been created.
        this.scrollReset();
    }
}
