/*
 * Builds the EX fusion recipe screen for the character in FusionTarget. It switches the main menu
 * to the party category, shows a fixed set of UI parts, removes old rows, and collects the
 * target's recipes from master data. It then clones one row per recipe from a template. For each
 * recipe it reuses the shared fields MaterialBox, NonMaterialList_Character, IsNotEnoughMaterial
 * and FusionCost to auto-pick the first owned unit or item that fits each material slot. It hides
 * the row's "EXFusionOk" object when the level, gil or materials fall short. Because each recipe
 * overwrites those fields, after the call they hold the values of the last recipe processed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Menu_PartyScript : BodyMenuBase
{
    #region 他スクリプトから呼ばれるメソッド

    /// <summary>
    /// EXフュージョン　レシピ選択画面の表示
    /// </summary>
    private void setFusionRecipeList()
    {
        MainMenuScript.setSelectThumbnail(FusionTarget, null, null);

        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);

        MainMenuScript.setUI(
            MenuCommon.UI.Categorie
            | MenuCommon.UI.ReturnButton
            | MenuCommon.UI.SelectThumbnail
            | MenuCommon.UI.ScrollActivity
            | MenuCommon.UI.ScrollBar,
            MenuCommon.UI2.None);

        MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[22]);
        // Detail display on the list's draggable setting is turned off first, and that same
        // setting is then handed to the main menu to size the scroll bar.
        recipeListObject.GetComponent<BodyCommonDraggableSetting>().changeDispDetail(false);
        MainMenuScript.setScrollBarLength(recipeListObject.GetComponent<BodyCommonDraggableSetting>());
        MainMenuScript.setSubCategoryName("EXフュージョン", false);

        //　他の画面で使用したUIを非表示
        allPartyMenuObjectDisable();

        // Moving the list back to its local origin, together with scrollReset at the end, makes a
        // rebuilt list start from the top instead of keeping the earlier scroll offset.
        recipeListObject.transform.localPosition = Vector3.zero;
        recipeListObject.SetActive(true);
        // Old rows must be removed before cloning, or rows from an earlier visit would stay under
        // recipeListParent next to the new ones.
        clearRecipeItem();

        MatInitFlag = false;

        // The target's master entry is read once, and its LimitLv is the level gate applied to
        // every row below.
        m_unit_character fusionMaster = FusionTarget.getUnitData();
        // The list is created lazily and then reused, so Clear is what drops the recipes from the
        // previous call.
        if (FusionRecipeList == null)
        {
            FusionRecipeList = new List<m_recipe_fusion>();
        }
        FusionRecipeList.Clear();
        // Recipe IDs with no entry in RecipeFusionData are skipped. Row index i therefore points
        // into FusionRecipeList, not into mur.RecipeID. A target with no recipe entry gets an
        // empty list, apart from the special case below.
        if (MasterData.UnitCharacterRecipeData.ContainsKey(FusionTarget.getMasterID()))
        {
            m_unit_recipe mur = MasterData.UnitCharacterRecipeData[FusionTarget.getMasterID()];
            for (int i = 0; i < mur.RecipeID.Count; i++)
            {
                if (MasterData.RecipeFusionData.ContainsKey(mur.RecipeID[i]))
                {
                    m_recipe_fusion mrf = MasterData.RecipeFusionData[mur.RecipeID[i]];
                    FusionRecipeList.Add(mrf);
                }
            }
        }

        // ギル武器のウェポンマスタリー用　暫定処置
        if (FusionTarget.Cid == Define.CID_GILGAMESH)
        {
            // This extra entry sets only Id and Title, so it has no materials or cost. The Id
            // 8888888 check further down skips all material checks for it.
            m_recipe_fusion mrf = new m_recipe_fusion();
            mrf.Id = 8888888;
            mrf.Title = "ウェポンマスタリー";
            FusionRecipeList.Add(mrf);
        }

        // The template is active only while rows are being cloned and is hidden again once the
        // loop ends.
        recipeItemTemplate.SetActive(true);
        for (int i = 0; i < FusionRecipeList.Count; i++)
        {
            GameObject clone = Instantiate(recipeItemTemplate) as GameObject;
            clone.SetActive(true);
            clone.transform.parent = recipeListParent.transform;
            clone.name = "RecipeItem" + i;
            Vector3 offset = RecipeItemBasePosition;
            // Rows stack by a fixed step. For example, with a base y of 100 and
            // RecipeItemSetOffsetHeight of -80, row 0 sits at y 100 and row 2 at y -60.
            clone.transform.localPosition = new Vector3(offset.x, offset.y + (RecipeItemSetOffsetHeight * i), offset.z);
            clone.transform.localScale = recipeItemTemplate.transform.localScale;
            MenuItemUtility mItemUtility = clone.GetComponent<MenuItemUtility>();
            // The row id is the index into FusionRecipeList, so a selected row can be traced back
            // to its recipe.
            mItemUtility.id = i;

            clone.transform.Find("Name").GetComponent<AutoScaleLabel>().setString(FusionRecipeList[i].Title);
            clone.transform.Find("Menu_EX").gameObject.SetActive(true);

            // These per-recipe resets matter because each recipe is checked on its own. A shortage
            // flag or material slot left over from the previous recipe would otherwise carry into
            // this one.
            IsNotEnoughMaterial = false;
            clearFusionMaterialItem();
            MaterialBox = new Dictionary<int, RecipeMaterial>();
            // Slot j of MaterialBox matches material j of the recipe. Only keys 0 to 9 exist, so a
            // recipe with more than 10 material entries has no slot for entry 10 onward.
            for (int j = 0; j < 10; j++)
            {
                MaterialBox.Add(j, null);
            }

            if (FusionRecipeList[i].Id != 8888888)
            {
                // The excluded characters are the target itself, any of the current party's four
                // members found in PossData, and every favorite unit. None of these is ever
                // auto-picked as a material, and the Contains checks keep the list free of
                // duplicates.
                NonMaterialList_Character = new List<u_character>();
                NonMaterialList_Character.Add(FusionTarget);
                u_user_party party = MenuCommon.UserUnit.getCurrentParty();
                for (int n = 0; n < 4; n++)
                {
                    if (MenuCommon.UserUnit.PossData.ContainsKey(party.chara[n]))
                    {
                        u_character pt = MenuCommon.UserUnit.PossData[party.chara[n]];
                        if (pt != null && !NonMaterialList_Character.Contains(pt))
                        {
                            NonMaterialList_Character.Add(pt);
                        }
                    }
                }
                foreach (var io in MenuCommon.UserUnit.PossData)
                {
                    if (io.Value.Favorite)
                    {
                        if (!NonMaterialList_Character.Contains(io.Value))
                        {
                            NonMaterialList_Character.Add(io.Value);
                        }
                    }
                }
                // MatKind, MatID and MatParam are read at the same index, so the three lists are
                // parallel and each must be at least as long as MatKind.
                for (int k = 0; k < FusionRecipeList[i].MatKind.Count; k++)
                {
                    NonMaterialList_Item = new List<u_item>();
                    MasterData.RecipeItemKind matKind = (MasterData.RecipeItemKind)FusionRecipeList[i].MatKind[k];
                    int matID = FusionRecipeList[i].MatID[k];
                    int matParam = FusionRecipeList[i].MatParam[k];
                    // A None entry leaves its slot null and does not count as a shortage.
                    if (matKind == MasterData.RecipeItemKind.None)
                    {
                        continue;
                    }
                    switch (matKind)
                    {
                        case MasterData.RecipeItemKind.Character:
                            if (MaterialBox[k] == null)
                            {
                                foreach (var io in MenuCommon.UserUnit.PossData)
                                {
                                    // The first owned unit that matches the Cid, has Lv at least
                                    // matParam and is not excluded wins. For example, if a recipe
                                    // needs the same character in two slots, the second slot's
                                    // search skips the unit already placed in the first slot and
                                    // takes the next copy.
                                    if (io.Value.Cid == matID && io.Value.Lv >= matParam && !NonMaterialList_Character.Contains(io.Value))
                                    {
                                        // Any result other than -1 is treated as the id already
                                        // sitting in some slot, so the search moves on to the next
                                        // candidate.
                                        if (isAlreadySelectedMaterialBox(io.Value.Id, true) != -1)
                                        {
                                            continue;
                                        }
                                        RecipeMaterial rm = new RecipeMaterial();
                                        rm.IsCharacter = true;
                                        rm.IsItem = false;
                                        rm.CharacterData = io.Value;
                                        MaterialBox[k] = rm;
                                        break;
                                    }
                                }
                                // A slot with no match flags the recipe as short, but the loop
                                // still goes on filling its other slots.
                                if (MaterialBox[k] == null)
                                {
                                    IsNotEnoughMaterial = true;
                                }
                            }
                            break;
                        case MasterData.RecipeItemKind.Weapon:
                            if (MaterialBox[k] == null)
                            {
                                foreach (var io in MenuCommon.UserItem.PossData)
                                {
                                    // Only items with no OwnerId, of Weapon kind and with Iid
                                    // equal to matID qualify. matParam plays no part for item
                                    // materials.
                                    if (string.IsNullOrEmpty(io.Value.OwnerId)
                                        && io.Value.Kind == (uint)MasterData.UnitKind.Weapon
                                        && io.Value.Iid == matID
                                        )
                                    {
                                        if (isAlreadySelectedMaterialBox(io.Value.Id, false) != -1)
                                        {
                                            continue;
                                        }
                                        RecipeMaterial rm = new RecipeMaterial();
                                        rm.IsCharacter = false;
                                        rm.IsItem = true;
                                        rm.ItemData = io.Value;
                                        MaterialBox[k] = rm;
                                        break;
                                    }
                                }
                                if (MaterialBox[k] == null)
                                {
                                    IsNotEnoughMaterial = true;
                                }
                            }
                            break;
                        case MasterData.RecipeItemKind.Ability:
                            if (MaterialBox[k] == null)
                            {
                                foreach (var io in MenuCommon.UserItem.PossData)
                                {
                                    // The same rules as the weapon case apply here, for
                                    // Ability-kind items.
                                    if (string.IsNullOrEmpty(io.Value.OwnerId)
                                        && io.Value.Kind == (uint)MasterData.UnitKind.Ability
                                        && io.Value.Iid == matID
                                        )
                                    {
                                        if (isAlreadySelectedMaterialBox(io.Value.Id, false) != -1)
                                        {
                                            continue;
                                        }
                                        RecipeMaterial rm = new RecipeMaterial();
                                        rm.IsCharacter = false;
                                        rm.IsItem = true;
                                        rm.ItemData = io.Value;
                                        MaterialBox[k] = rm;
                                        break;
                                    }
                                }
                                if (MaterialBox[k] == null)
                                {
                                    IsNotEnoughMaterial = true;
                                }
                            }
                            break;
                        case MasterData.RecipeItemKind.MaterialObject:
                            if (MaterialBox[k] == null)
                            {
                                foreach (var io in MenuCommon.UserItem.PossData)
                                {
                                    // The same rules apply here, for MAT-kind items.
                                    if (string.IsNullOrEmpty(io.Value.OwnerId)
                                        && io.Value.Kind == (uint)MasterData.UnitKind.MAT
                                        && io.Value.Iid == matID
                                        )
                                    {
                                        if (isAlreadySelectedMaterialBox(io.Value.Id, false) != -1)
                                        {
                                            continue;
                                        }
                                        RecipeMaterial rm = new RecipeMaterial();
                                        rm.IsCharacter = false;
                                        rm.IsItem = true;
                                        rm.ItemData = io.Value;
                                        MaterialBox[k] = rm;
                                        break;
                                    }
                                }
                                if (MaterialBox[k] == null)
                                {
                                    IsNotEnoughMaterial = true;
                                }
                            }
                            break;
                        case MasterData.RecipeItemKind.Class:
                            // The Class entry only checks that some master character has Gid equal
                            // to matID. The owned units are then matched on getGid() against the
                            // same matID.
                            m_unit_character matUnit = null;
                            foreach (var at in MasterData.UnitCharacterData)
                            {
                                if (at.Value.Gid == matID)
                                {
                                    matUnit = at.Value;
                                    break;
                                }
                            }
                            // If no master character has this Gid, the slot stays null without
                            // setting IsNotEnoughMaterial. Only isMaterialBoxBlank can then catch
                            // it, and only when every slot is empty.
                            if (matUnit != null && MaterialBox[k] == null)
                            {
                                foreach (var io in MenuCommon.UserUnit.PossData)
                                {
                                    if (io.Value.getGid() == matID && io.Value.Lv >= matParam && !NonMaterialList_Character.Contains(io.Value))
                                    {
                                        if (isAlreadySelectedMaterialBox(io.Value.Id, true) != -1)
                                        {
                                            continue;
                                        }
                                        RecipeMaterial rm = new RecipeMaterial();
                                        rm.IsCharacter = true;
                                        rm.IsItem = false;
                                        rm.CharacterData = io.Value;
                                        MaterialBox[k] = rm;
                                        break;
                                    }
                                }
                                if (MaterialBox[k] == null)
                                {
                                    IsNotEnoughMaterial = true;
                                }
                            }
                            break;
                    }
                }
                // The recipe cost is cast to uint so it can be compared with the player's gil.
                FusionCost = (uint)FusionRecipeList[i].Cost;
                // The first failing test hides the marker; if none fails, the marker keeps the
                // state cloned from the template. For example, with LimitLv 80 and the target at
                // Lv 75, the marker is hidden whatever the gil or materials.
                if (FusionTarget.Lv < fusionMaster.LimitLv)
                {
                    clone.transform.Find("EXFusionOk").gameObject.SetActive(false);
                }
                else if (FusionCost > MenuCommon.UserPoint.Gil)
                {
                    clone.transform.Find("EXFusionOk").gameObject.SetActive(false);
                }
                else if (isMaterialBoxBlank())
                {
                    clone.transform.Find("EXFusionOk").gameObject.SetActive(false);
                }
                else if (IsNotEnoughMaterial)
                {
                    clone.transform.Find("EXFusionOk").gameObject.SetActive(false);
                }
            }
            else
            {
                // The synthetic entry never shows the EXFusionOk marker.
                clone.transform.Find("EXFusionOk").gameObject.SetActive(false);
            }
        }
        recipeItemTemplate.SetActive(false);

        // Scrolling is reset only after every row exists, so the reset works on the full list.
        scrollReset();
    }

    #endregion


    #region このスクリプト内でのみ使うメソッド

    /// <summary>
    /// 選択肢アイテムの初期化
    /// </summary>
    void clearRecipeItem()
    {
        // Children are destroyed from last to first so the indices stay valid. Unity's Destroy
        // takes effect at the end of the frame, so the old rows still count as children until
        // then.
        int itemCount = recipeListParent.transform.childCount;
        for (int i = (itemCount - 1); i >= 0; i--)
        {
            Destroy(recipeListParent.transform.GetChild(i).gameObject);
        }
    }

    #endregion

}
