/*
 * Builds the alchemy screen for the recipe at SelectRecipeIndex, applied to AlchemyTarget, in one
 * pass that redraws the whole screen on every call. A recipe Id of 9999999 takes the normal path,
 * which levels up the target with experience from the items in MaterialBox and previews the level
 * gained. Any other Id takes the special recipe path, which shows the master-data result and fills
 * each required material slot from the player's owned characters or items. Fields such as
 * MaterialBox, MatInitFlag, the NonMaterialList exclusion lists, IsSpecialAlchemy,
 * IsNotEnoughMaterial, IsNoMaterialRecipe and AlchemyCost are kept on the class, so later calls
 * and helpers such as isMaterialBoxBlank and isAlreadySelectedMaterialBox read what this pass
 * leaves. The result screen's FAResult_Script static "before" values are also set here, from the
 * preview data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Menu_PartyScript : BodyMenuBase
{
    #region 描画更新系

    /// <summary>
    /// Order matters here: the mode flag must be set before the first-entry block that builds
    /// MaterialBox, the slot objects are created only after the old ones are cleared, and
    /// AlchemyCost must be filled in both branches before the element check near the end reads it
    /// by index. The start button's state and error text are decided last, from flags set in the
    /// earlier steps.
    /// </summary>
    private void setAlchemyMenu()
    {
        //カテゴリ名変更
        MainMenuScript.setSubCategoryName(AlchemyRecipeList[SelectRecipeIndex].Title, false);

        //メニュー変更
        MainMenuScript.changeCategory(MenuCommon.MenuType.Party);

        // 左右のスクロールパネルは使わないので解放しておく
        MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);

        // Hides the other party sub-screens so that only the alchemy panel is shown, and moves
        // that panel back to the origin of its parent.
        allPartyMenuObjectDisable();
        alchemyMenuObject.transform.localPosition = Vector3.zero;
        alchemyMenuObject.SetActive(true);

        // This must run before the slot loops below, because those loops add new clones of
        // alchemyItemTemplate under alchemyItemsParent on every call.
        clearAlchemyMaterialItem();     // 錬金素材クリア

        // The same recipe row decides the mode here and again in the slot-building section further
        // down, where both flags are set once more from the same Id test.
        m_recipe_alchemy data = AlchemyRecipeList[SelectRecipeIndex];

        // 通常錬金or特殊錬金を判別
        if (data.Id == 9999999)
        {
            IsSpecialAlchemy = false;
        }
        else
        {
            IsSpecialAlchemy = true;
        }

        // MatInitFlag makes this block run only once. After that, MaterialBox and the exclusion
        // lists stay as they are across calls, so materials the player chose survive a redraw, and
        // the else branch only prunes entries that are no longer allowed.
        if (!MatInitFlag)
        {
            MatInitFlag = true;

            // Slots are keyed 0 to 9 with null meaning empty. These keys match the index i that
            // both slot-building loops use for MaterialBox lookups.
            MaterialBox = new Dictionary<int, RecipeMaterial>();
            for (int i = 0; i < 10; i++)
            {
                MaterialBox.Add(i, null);
            }

            // The exclusion lists are built only on this first entry, so their contents follow the
            // mode of the recipe shown at that time.
            if (IsSpecialAlchemy == true)
            {
                // Characters in this list are never picked automatically as special-recipe
                // materials; the pick loops compare against it by reference.
                NonMaterialList_Character = new List<u_character>();

                // Members of the current party come first: each of the four chara ids is looked up
                // in PossData, ids with no owned entry are skipped, and the Contains check keeps a
                // character listed twice in the party from being added twice.
                u_user_party   uup = MenuCommon.UserUnit.getCurrentParty();
                u_character ua;
                for (int i = 0; i < 4; i++)
                {
                    if (MenuCommon.UserUnit.PossData.ContainsKey(uup.chara[i]))
                    {
                        ua = MenuCommon.UserUnit.PossData[uup.chara[i]];

                        if (ua != null && !NonMaterialList_Character.Contains(ua))
                        {
                            NonMaterialList_Character.Add(ua);
                        }
                    }
                }

                // Then every owned character flagged Favorite is added, again without duplicates,
                // so favorites can't be consumed either.
                foreach (KeyValuePair<string, u_character> pc in MenuCommon.UserUnit.PossData)
                {
                    if (pc.Value.Favorite == true && !NonMaterialList_Character.Contains(pc.Value))
                    {
                        NonMaterialList_Character.Add(pc.Value);
                    }
                }

                // The target goes in first so it can never be chosen as its own material. Items
                // with a non-empty OwnerId and favorite items are added next; an item that is both
                // is added once, since the else-if stops the second test.
                NonMaterialList_Item = new List<u_item>();
                NonMaterialList_Item.Add(AlchemyTarget);
                foreach (KeyValuePair<string, u_item> pi in MenuCommon.UserItem.PossData)
                {
                    if (string.IsNullOrEmpty(pi.Value.OwnerId) != true)
                    {
                        NonMaterialList_Item.Add(pi.Value);
                    }
                    else if (pi.Value.Favorite == true)
                    {
                        NonMaterialList_Item.Add(pi.Value);
                    }
                }
            }
            else
            {
                // In normal mode no character list is needed, and only the target plus items with
                // a non-empty OwnerId are excluded; favorite items are not added here.
                NonMaterialList_Character = new List<u_character>();
                NonMaterialList_Item = new List<u_item>();

                NonMaterialList_Item.Add(AlchemyTarget);
                foreach (KeyValuePair<string, u_item> pi in MenuCommon.UserItem.PossData)
                {
                    if (string.IsNullOrEmpty(pi.Value.OwnerId) != true)
                    {
                        NonMaterialList_Item.Add(pi.Value);
                    }
                }
            }
        }
        else
        {
            // On later entries, item materials already in MaterialBox are checked again against
            // the current state. Keys are gathered first and nulled in a second pass, so the
            // dictionary isn't changed while foreach is still walking it.
            List<int> list = new List<int>();

            foreach (KeyValuePair<int, RecipeMaterial> pm in MaterialBox)
            {
                // Only item entries are checked; character entries placed by the special-recipe
                // path stay in their slots.
                if (pm.Value != null && pm.Value.IsItem == true)
                {
                    u_item uitem = pm.Value.ItemData;
                    // A slotted item is dropped if it has since been marked favorite, has an
                    // OwnerId, or is reported as equipped by the party through isPartyEquipItem;
                    // any one of these is enough.
                    if ((uitem.Favorite == true)
                    || (string.IsNullOrEmpty(uitem.OwnerId) != true)
                    || (MenuCommon.isPartyEquipItem(uitem.Id) == true))
                    {
                        list.Add(pm.Key);
                    }
                }
            }

            foreach (int lid in list)
            {
                MaterialBox[lid] = null;
            }
        }

        // Special path: shows the target on the "before" side and the recipe's result on the
        // "after" side, and stores the result's starting stats for the result screen.
        if (IsSpecialAlchemy == true)
        {
            MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[(int)(TextID.TERM_ID.ALCHEMY)]);   //錬金素材表示

            alchemyPowerUpObject.SetActive(false);
            alchemySlotPlusObject.SetActive(true);

            // The before icon uses the target's own icon and rarity frame; both count labels are
            // hidden because this path doesn't show a count.
            alchemySlotPlusObject.transform.Find("AlchemyBase/BeforeIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
            alchemySlotPlusObject.transform.Find("AlchemyBase/BeforeIcon").GetComponent<UISprite>().spriteName = AlchemyTarget.getIconName();
            alchemySlotPlusObject.transform.Find("AlchemyBase/Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetItemRarityFrameSprName(AlchemyTarget);
            alchemySlotPlusObject.transform.Find("AlchemyBase/Num").gameObject.SetActive(false);
            alchemySlotPlusObject.transform.Find("AlchemyBase/Num2").gameObject.SetActive(false);

            // Only Character, Weapon, Ability and MaterialObject results change the preview; for
            // any other ResKind the after side and FAResult_Script keep their earlier values.
            switch ((MasterData.RecipeItemKind)data.ResKind)
            {
                case MasterData.RecipeItemKind.Character:
                    // Master-data lookups use the dictionary indexer, so a ResID that is missing
                    // from the table throws KeyNotFoundException and stops the redraw.
                    m_unit_character unit_character = MasterData.UnitCharacterData[data.ResID];

                    alchemySlotPlusObject.transform.Find("AlchemyAfter/Character").gameObject.SetActive(true);
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/AfterIcon").gameObject.SetActive(false);

                    alchemySlotPlusObject.transform.Find("AlchemyAfter/Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
                    // The job sprite name pads Gid to three digits, so Gid 7 gives
                    // "Menu_Job_007_0".
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", unit_character.Gid);
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)MasterData.RecipeItemKind.Character, unit_character.Id);

                    // The grade badge is shown only when getGradeIconName returns a non-empty
                    // name; otherwise it is hidden so an old sprite isn't left showing.
                    UISprite spr = alchemySlotPlusObject.transform.Find("AlchemyAfter/MemoriaGrade").GetComponent<UISprite>();
                    string iconNameStr = MenuCommon.getGradeIconName(unit_character);
                    if (string.IsNullOrEmpty(iconNameStr) != true)
                    {
                        spr.spriteName = iconNameStr;
                        spr.gameObject.SetActive(true);
                    }
                    else
                    {
                        spr.gameObject.SetActive(false);
                    }

                    // A newly made result starts at level 1 with 0 experience, so the before-stats
                    // come straight from the master row; Def and Mdef are set to 0 for characters.
                    FAResult_Script.ResultType = FAResult_Script.FAResultType.AlchemySp;
                    FAResult_Script.ResultID = data.ResID;
                    FAResult_Script.ResultKind = MasterData.SlotItemKind.None;
                    FAResult_Script.ResultBeforeExp = 0;
                    FAResult_Script.ResultBeforeLv = 1;
                    FAResult_Script.ResultBeforeHP = unit_character.Hp;
                    FAResult_Script.ResultBeforeStr = unit_character.Str;
                    FAResult_Script.ResultBeforeInt = unit_character.Int;
                    FAResult_Script.ResultBeforeAgi = unit_character.Agi;
                    FAResult_Script.ResultBeforeLuk = unit_character.Luk;
                    FAResult_Script.ResultBeforeDef = 0;
                    FAResult_Script.ResultBeforeMdef = 0;
                    break;
                case MasterData.RecipeItemKind.Weapon:
                    m_unit_weapon unit_weapon = MasterData.UnitWeaponData[data.ResID];

                    alchemySlotPlusObject.transform.Find("AlchemyAfter/Character").gameObject.SetActive(false);
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/AfterIcon").gameObject.SetActive(true);

                    alchemySlotPlusObject.transform.Find("AlchemyAfter/AfterIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/AfterIcon").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName((int)MasterData.RecipeItemKind.Weapon, data.ResID);
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)MasterData.RecipeItemKind.Weapon, unit_weapon.Id);
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/MemoriaGrade").gameObject.SetActive(false);

                    // Weapon results also carry Def and Mdef from the master row, and their charge
                    // count starts at 0.
                    FAResult_Script.ResultType = FAResult_Script.FAResultType.AlchemySp;
                    FAResult_Script.ResultID = data.ResID;
                    FAResult_Script.ResultKind = MasterData.SlotItemKind.Weapon;
                    FAResult_Script.ResultBeforeExp = 0;
                    FAResult_Script.ResultBeforeLv = 1;
                    FAResult_Script.ResultBeforeHP = unit_weapon.Hp;
                    FAResult_Script.ResultBeforeStr = unit_weapon.Str;
                    FAResult_Script.ResultBeforeInt = unit_weapon.Int;
                    FAResult_Script.ResultBeforeAgi = unit_weapon.Agi;
                    FAResult_Script.ResultBeforeLuk = unit_weapon.Luk;
                    FAResult_Script.ResultBeforeDef = unit_weapon.Def;
                    FAResult_Script.ResultBeforeMdef = unit_weapon.Mdef;
                    FAResult_Script.ResultBeforeCharge = 0;
                    break;
                case MasterData.RecipeItemKind.Ability:
                    m_unit_ability unit_ability = MasterData.UnitAbilityData[data.ResID];

                    alchemySlotPlusObject.transform.Find("AlchemyAfter/Character").gameObject.SetActive(false);
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/AfterIcon").gameObject.SetActive(true);

                    alchemySlotPlusObject.transform.Find("AlchemyAfter/AfterIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/AfterIcon").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName((int)MasterData.RecipeItemKind.Ability, data.ResID);
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)MasterData.RecipeItemKind.Ability, unit_ability.Id);
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/MemoriaGrade").gameObject.SetActive(false);

                    // Ability results take their starting charge count from the master InvocCount.
                    FAResult_Script.ResultType = FAResult_Script.FAResultType.AlchemySp;
                    FAResult_Script.ResultID = data.ResID;
                    FAResult_Script.ResultKind = MasterData.SlotItemKind.Ability;
                    FAResult_Script.ResultBeforeExp = 0;
                    FAResult_Script.ResultBeforeLv = 1;
                    FAResult_Script.ResultBeforeHP = unit_ability.Hp;
                    FAResult_Script.ResultBeforeStr = unit_ability.Str;
                    FAResult_Script.ResultBeforeInt = unit_ability.Int;
                    FAResult_Script.ResultBeforeAgi = unit_ability.Agi;
                    FAResult_Script.ResultBeforeLuk = unit_ability.Luk;
                    FAResult_Script.ResultBeforeDef = unit_ability.Def;
                    FAResult_Script.ResultBeforeMdef = unit_ability.Mdef;
                    FAResult_Script.ResultBeforeCharge = unit_ability.InvocCount;
                    break;
                case MasterData.RecipeItemKind.MaterialObject:
                    m_unit_material unit_material = MasterData.UnitMaterialData[data.ResID];

                    alchemySlotPlusObject.transform.Find("AlchemyAfter/Character").gameObject.SetActive(false);
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/AfterIcon").gameObject.SetActive(true);

                    alchemySlotPlusObject.transform.Find("AlchemyAfter/AfterIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/AfterIcon").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName((int)MasterData.RecipeItemKind.MaterialObject, data.ResID);
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/Slot_RareFrame").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)MasterData.RecipeItemKind.MaterialObject, unit_material.Id);
                    alchemySlotPlusObject.transform.Find("AlchemyAfter/MemoriaGrade").gameObject.SetActive(false);

                    // A material result has no stats, so every before-value except the level is 0.
                    FAResult_Script.ResultType = FAResult_Script.FAResultType.AlchemySp;
                    FAResult_Script.ResultID = data.ResID;
                    FAResult_Script.ResultKind = MasterData.SlotItemKind.MaterialObject;
                    FAResult_Script.ResultBeforeExp = 0;
                    FAResult_Script.ResultBeforeLv = 1;
                    FAResult_Script.ResultBeforeHP = 0;
                    FAResult_Script.ResultBeforeStr = 0;
                    FAResult_Script.ResultBeforeInt = 0;
                    FAResult_Script.ResultBeforeAgi = 0;
                    FAResult_Script.ResultBeforeLuk = 0;
                    FAResult_Script.ResultBeforeDef = 0;
                    FAResult_Script.ResultBeforeMdef = 0;
                    FAResult_Script.ResultBeforeCharge = 0;
                    break;
            }
        }
        else
        {
            // Normal path: adds up the experience the slotted items would give and previews the
            // level the target reaches.
            MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[(int)(TextID.TERM_ID.POWER_UP)]);   //強化素材表示

            alchemyPowerUpObject.SetActive(true);
            alchemySlotPlusObject.SetActive(false);

            // Running total of experience from all item materials; an empty box leaves it at 0.
            int all_exp = 0;

            foreach (KeyValuePair<int, RecipeMaterial> pm in MaterialBox)
            {
                // Character entries and empty slots give no experience here.
                if (pm.Value != null && pm.Value.IsItem == true)
                {
                    int exp = 0;

                    // Base experience comes from the master row for the item's kind; any kind
                    // other than these three leaves it at 0.
                    switch ((MasterData.SlotItemKind)pm.Value.ItemData.Kind)
                    {
                        case MasterData.SlotItemKind.Weapon:
                            exp = MasterData.UnitWeaponData[pm.Value.ItemData.Iid].BaseExp;
                            break;
                        case MasterData.SlotItemKind.Ability:
                            exp = MasterData.UnitAbilityData[pm.Value.ItemData.Iid].BaseExp;
                            break;
                        case MasterData.SlotItemKind.MaterialObject:
                            exp = MasterData.UnitMaterialData[pm.Value.ItemData.Iid].BaseExp;
                            break;
                    }

                    // Each material gives its base experience plus its own stored Exp divided by
                    // DivAccumExp, cut to an int. For example, BaseExp 100, stored Exp 250 and
                    // DivAccumExp 10 give 100 + 25 = 125.
                    int my_exp = exp + (int)(pm.Value.ItemData.Exp / MasterData.FusionDefineData.DivAccumExp);

                    //錬金対象が強化対象と同じなら倍率をかける
                    if ((pm.Value.ItemData.Iid == AlchemyTarget.Iid) && (pm.Value.ItemData.Kind == AlchemyTarget.Kind))
                    {
                        // A material with the same Iid and Kind as the target is multiplied by
                        // MulSameCharacter and truncated; 125 with a rate of 1.5 becomes 187.
                        my_exp = (int)(my_exp * MasterData.FusionDefineData.MulSameCharacter);
                    }

                    all_exp += my_exp;
                }
            }

            // The event bonus is applied once to the total, through decimal, and truncated; for
            // example 300 with a rate of 1.5 gives 450.
            all_exp = (int)((decimal)(double)all_exp * MenuCommon.EventParameter.AlchemyExp);

            //強化後テーブル取り出し
            int need_exp = MenuCommon.NeedExp_Item(AlchemyTarget.Id, AlchemyTarget.Lv);    //次のレベルまでに必要な経験値
            int rest_exp = MenuCommon.RestExp_Item(AlchemyTarget.Id);    //次のレベルまでの残り経験値

            // old_exp is how far the target already is into its current level. For example,
            // need_exp 200 and rest_exp 50 give 150.
            int old_exp = need_exp - rest_exp;
            int after_lv = AlchemyTarget.Lv;
            // left_exp is the experience not yet spent, diff_next_exp is the cost of the next
            // level-up, and next_need_exp is the size of the level being filled when the loop
            // stops.
            int left_exp = all_exp;         // 経験値
            int diff_next_exp = rest_exp;   // 次のレベルアップまで
            int next_need_exp = rest_exp;

            // Spends experience one level at a time. With rest_exp 50, a total of 120 and a
            // next-level cost of 100, the first pass reaches the next level with 70 left; then 100
            // <= 70 is false, so the loop stops with 30 still needed.
            while (diff_next_exp <= left_exp)
            {
                after_lv += 1;

                left_exp -= diff_next_exp;
                next_need_exp = MenuCommon.NeedExp_Item(AlchemyTarget.Id, after_lv);
                diff_next_exp = next_need_exp;

                // A required amount of 0 means there is no further level to reach. Without this
                // break, diff_next_exp of 0 would meet the loop condition forever.
                if (next_need_exp == 0)
                {
                    break;
                }
            }

            //表示
            alchemyPowerUpObject.transform.Find("ItemIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
            alchemyPowerUpObject.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = AlchemyTarget.getIconName();   //画像
            alchemyPowerUpObject.transform.Find("LvInfo/Text_Max").GetComponent<UILabel>().text = string.Format("( Max Lv.{0} )", AlchemyTarget.getLimitLv());   //MAXレベル表記
            alchemyPowerUpObject.transform.Find("LvInfo/Text_Lv").GetComponent<UILabel>().text = "Lv." + AlchemyTarget.Lv;    //強化前レベル
            // At or past the limit level the "exp to next level" labels are hidden, since there is
            // no next level to show.
            if (AlchemyTarget.getLimitLv() <= after_lv)
            {
                alchemyPowerUpObject.transform.Find("LvInfo/NextLvUp").gameObject.SetActive(false);
                alchemyPowerUpObject.transform.Find("LvInfo/NextLvNum").gameObject.SetActive(false);
                alchemyPowerUpObject.transform.Find("LvInfo/TextFont_EXP").gameObject.SetActive(false);
            }
            else
            {
                alchemyPowerUpObject.transform.Find("LvInfo/NextLvUp").gameObject.SetActive(true);
                alchemyPowerUpObject.transform.Find("LvInfo/NextLvNum").gameObject.SetActive(true);
                alchemyPowerUpObject.transform.Find("LvInfo/TextFont_EXP").gameObject.SetActive(true);
                // Remaining experience to the next level: in the traced example 100 - 70 = 30.
                // With no level gained, it is rest_exp minus the total, for example 50 - 20 = 30.
                alchemyPowerUpObject.transform.Find("LvInfo/NextLvNum").GetComponent<UILabel>().text = (next_need_exp - left_exp).ToString();  //強化後残り経験値
            }

            GameObject exp_gauge = alchemyPowerUpObject.transform.Find("LvInfo/ExpGauge").gameObject;
            // The current-progress gauge is shown only when the materials don't raise the level,
            // filled to old_exp / need_exp, for example 150 / 200 = 0.75.
            if (AlchemyTarget.Lv == after_lv)
            {
                exp_gauge.SetActive(true);
                exp_gauge.GetComponent<SimpleGauge>().setGauge((float)old_exp / (float)need_exp, 0, 0);    //経験値ゲージ
            }
            else
            {
                exp_gauge.SetActive(false);
            }

            GameObject exp_gauge2 = alchemyPowerUpObject.transform.Find("LvInfo/ExpGauge2").gameObject;
            if (AlchemyTarget.Lv == after_lv)
            {
                // With no level gained, the second gauge starts where the first one's drawn length
                // ends, so it shows the added experience after the current progress; 20 of 200
                // fills 0.1.
                exp_gauge2.transform.localPosition = new Vector3(exp_gauge.transform.localPosition.x + exp_gauge.GetComponent<SimpleGauge>().getGaugeLength(), exp_gauge.transform.localPosition.y, exp_gauge.transform.localPosition.z);

                if (all_exp >= rest_exp)
                {
                    exp_gauge2.GetComponent<SimpleGauge>().setGauge((float)rest_exp / (float)need_exp, 0, 0);
                }
                else
                {
                    exp_gauge2.GetComponent<SimpleGauge>().setGauge((float)all_exp / (float)need_exp, 0, 0);
                }
            }
            else
            {
                // After a level-up, the second gauge starts at the first gauge's position and
                // shows progress into the new level, for example 70 / 100 = 0.7, or a full bar at
                // the limit level.
                exp_gauge2.transform.localPosition = new Vector3(exp_gauge.transform.localPosition.x, exp_gauge.transform.localPosition.y, exp_gauge.transform.localPosition.z);
                if (AlchemyTarget.getLimitLv() <= after_lv)
                {
                    exp_gauge2.GetComponent<SimpleGauge>().setGauge(1.0f, 0, 0);
                }
                else
                {
                    exp_gauge2.GetComponent<SimpleGauge>().setGauge((float)left_exp / (float)next_need_exp, 0, 0);
                }
            }

            // The after-level label reads "Lv.MAX" whenever the previewed level reaches the
            // target's limit level.
            if (AlchemyTarget.getLimitLv() <= after_lv)
            {
                alchemyPowerUpObject.transform.Find("LvInfo/Text_NextLv").GetComponent<UILabel>().text = "Lv.MAX";
            }
            else
            {
                alchemyPowerUpObject.transform.Find("LvInfo/Text_NextLv").GetComponent<UILabel>().text = "Lv." + after_lv;      //強化後レベル
            }

            // For a level-up, the "before" values on the result screen are the target's own
            // current level, experience and stats.
            FAResult_Script.ResultType = FAResult_Script.FAResultType.Alchemy;
            FAResult_Script.ResultID = AlchemyTarget.Iid;
            FAResult_Script.ResultKind = (MasterData.SlotItemKind)AlchemyTarget.Kind;
            FAResult_Script.ResultBeforeExp = AlchemyTarget.Exp;
            FAResult_Script.ResultBeforeLv = AlchemyTarget.Lv;
            FAResult_Script.ResultBeforeHP = AlchemyTarget.Hp;
            FAResult_Script.ResultBeforeStr = AlchemyTarget.Str;
            FAResult_Script.ResultBeforeInt = AlchemyTarget.Int;
            FAResult_Script.ResultBeforeAgi = AlchemyTarget.Agi;
            FAResult_Script.ResultBeforeLuk = AlchemyTarget.Luk;
            FAResult_Script.ResultBeforeDef = AlchemyTarget.Def;
            FAResult_Script.ResultBeforeMdef = AlchemyTarget.Mdef;
            // Only abilities have a charge count; it is worked out from the target's Iid at its
            // current level.
            if (AlchemyTarget.Kind == (int)MasterData.SlotItemKind.Ability)
            {
                FAResult_Script.ResultBeforeCharge = MenuCommon.CalcInvocCount(AlchemyTarget.Iid, AlchemyTarget.Lv);
            }
            else
            {
                FAResult_Script.ResultBeforeCharge = 0;
            }
        }

        // The template is switched on only while it is being cloned, so the clones start active;
        // it is switched off again after both slot-building branches.
        alchemyItemTemplate.SetActive(true);

        // Only the special path's equipment-limit check below sets this flag.
        bool isError = false;

        // 通常の錬金
        if (data.Id == 9999999)
        {
            // These flags are reset on every call, so the results of an earlier redraw don't carry
            // over.
            IsNotEnoughMaterial = false;

            IsSpecialAlchemy = false;
            IsNoMaterialRecipe = false;

            // 錬金素材設定
            for (int i = 0; i < 10; i++)
            {
                GameObject itemObject = GameObject.Instantiate(alchemyItemTemplate) as GameObject;
                itemObject.transform.parent = alchemyItemsParent.transform;
                itemObject.name = "Material" + i;
                Vector3 vec = FusionMaterialItemBasePosition;
                itemObject.transform.localPosition = new Vector3(vec.x + FusionMaterialItemSetInterval.x * (i % 5), vec.y + FusionMaterialItemSetInterval.y * (i / 5), vec.z);
                itemObject.transform.localScale = alchemyItemTemplate.transform.localScale;

                MenuItemUtility item = itemObject.GetComponent<MenuItemUtility>();
                // The clone stores its slot index, the same number used as the MaterialBox key.
                item.id = i;


                // Normal slots have no number badge; the special path shows one.
                itemObject.transform.Find("Index").gameObject.SetActive(false);

                // A filled slot reads ItemData, so slots on this path are expected to hold item
                // entries; the character picture is hidden for every slot further down.
                if (MaterialBox[i] != null)
                {
                    itemObject.transform.Find("ItemIcon").gameObject.SetActive(true);

                    itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                    itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = MaterialBox[i].ItemData.getIconName();   //アイテムアイコン表示
                    itemObject.transform.Find("NonSetting").gameObject.SetActive(false);

                    itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().spriteName = MenuCommon.GetItemRarityFrameSprName(MaterialBox[i].ItemData);
                }
                else
                {
                    itemObject.transform.Find("NonSetting").gameObject.SetActive(true);
                    itemObject.transform.Find("ItemIcon").gameObject.SetActive(false);
                    // Empty slots get the frame for kind 0 and id 0, and show the "not set" marker
                    // instead of an icon.
                    itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName(0, 0);
                }

                itemObject.transform.Find("Character").gameObject.SetActive(false);
                itemObject.SetActive(true);
            }

            // 錬金消費素材設定
            AlchemyCost = new List<uint>();
            m_unit_weapon unit_weapon = null;
            m_unit_ability unit_ability = null;
            // The master row is looked up only for weapons and abilities; for any other kind both
            // stay null, and the cost loops below don't run.
            switch ((MasterData.SlotItemKind)AlchemyTarget.Kind)
            {
                case MasterData.SlotItemKind.Weapon:
                    unit_weapon = MasterData.UnitWeaponData[AlchemyTarget.Iid];
                    break;
                case MasterData.SlotItemKind.Ability:
                    unit_ability = MasterData.UnitAbilityData[AlchemyTarget.Iid];
                    break;
            }

            // 一旦0を詰めておく
            for (int i = 0; i < (int)Define.eElement.max; ++i)
            {
                uint num = 0;
                AlchemyCost.Add(num);
            }

            // 消費元素を足していく
            switch ((MasterData.SlotItemKind)AlchemyTarget.Kind)
            {
                case MasterData.SlotItemKind.Weapon:
                    // AlchemyElementType, AlchemyElementLv and AlchemyElementCoefficient are read
                    // as parallel lists by the same index. An entry counts only if it names an
                    // element and its unlock level is at or below the target's level.
                    for (int i = 0; i < unit_weapon.AlchemyElementType.Count; ++i)
                    {
                        Define.eElement element_kind = (Define.eElement)unit_weapon.AlchemyElementType[i];
                        int element_lv = unit_weapon.AlchemyElementLv[i];
                        float element_rate = unit_weapon.AlchemyElementCoefficient[i];

                        if (element_kind != Define.eElement.none && element_lv <= AlchemyTarget.Lv)
                        {
                            // Cost is level × coefficient with a floor of 1, truncated to uint.
                            // Level 20 with 0.25 gives 5; level 2 with 0.1 gives 0.2, which is
                            // raised to 1. Entries for the same element add up.
                            AlchemyCost[(int)element_kind] += (uint)Mathf.Max(((float)AlchemyTarget.Lv * element_rate), 1.0f);
                        }
                    }
                    break;
                case MasterData.SlotItemKind.Ability:
                    for (int i = 0; i < unit_ability.AlchemyElementType.Count; ++i)
                    {
                        Define.eElement element_kind = (Define.eElement)unit_ability.AlchemyElementType[i];
                        int element_lv = unit_ability.AlchemyElementLv[i];
                        float element_rate = unit_ability.AlchemyElementCoefficient[i];

                        if (element_kind != Define.eElement.none && element_lv <= AlchemyTarget.Lv)
                        {
                            AlchemyCost[(int)element_kind] += (uint)Mathf.Max(((float)AlchemyTarget.Lv * element_rate), 1.0f);
                        }
                    }
                    break;

            }

            // alchemyElementCost needs at least one label per element, in the same order as
            // eElement.
            for (int i = 0; i < (int)Define.eElement.max; ++i)
            {
                alchemyElementCost[i].GetComponent<UILabel>().text = AlchemyCost[i].ToString();
            }
        }
        else // 特殊錬金
        {
            IsNotEnoughMaterial = false;

            IsSpecialAlchemy = true;
            // IsNoMaterialRecipe stays true only if every MatKind entry is 0; the first real
            // requirement clears it, and that changes which errors apply further down.
            IsNoMaterialRecipe = true;

            // 錬金素材設定
            for (int i = 0; i < data.MatKind.Count; i++)
            {
                MasterData.RecipeItemKind kind = (MasterData.RecipeItemKind)data.MatKind[i];
                int mat_id = data.MatID[i];
                int param = data.MatParam[i];

                if ((int)kind == 0)
                {
                    continue;
                }

                IsNoMaterialRecipe = false;

                GameObject itemObject = GameObject.Instantiate(alchemyItemTemplate) as GameObject;
                itemObject.transform.parent = alchemyItemsParent.transform;
                itemObject.name = "Material" + i;
                // Same five-per-row layout as the normal path, but starting from the special base
                // position.
                Vector3 vec = ExAlchemyMaterialItemBasePosition;
                itemObject.transform.localPosition = new Vector3(vec.x + FusionMaterialItemSetInterval.x * (i % 5), vec.y + FusionMaterialItemSetInterval.y * (i / 5), vec.z);
                itemObject.transform.localScale = alchemyItemTemplate.transform.localScale;

                MenuItemUtility item = itemObject.GetComponent<MenuItemUtility>();
                item.id = i;

                itemObject.transform.Find("NonSetting").gameObject.SetActive(false);

                itemObject.transform.Find("Index").gameObject.SetActive(true);
                // The badge sprite is numbered from 1, so slot 0 shows "Menu_SellNum_1".
                itemObject.transform.Find("Index").GetComponent<UISprite>().spriteName = string.Format("Menu_SellNum_{0}", (i + 1));

                m_unit_character unit_character = null;

                switch (kind)
                {
                    // A Character requirement needs an owned character with a matching Cid and a
                    // level of at least MatParam.
                    case MasterData.RecipeItemKind.Character:
                        unit_character = MasterData.UnitCharacterData[mat_id];

                        itemObject.transform.Find("Character").gameObject.SetActive(true);
                        itemObject.transform.Find("Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
                        itemObject.transform.Find("Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", unit_character.Gid);

                        itemObject.transform.Find("ItemIcon").gameObject.SetActive(false);
                        itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)MasterData.RecipeItemKind.Character, unit_character.Id);

                        // Auto-filling runs only for an empty slot; a slot that already holds a
                        // material keeps it, and its colors are left as the clone's.
                        if (MaterialBox[i] == null)
                        {
                            foreach (KeyValuePair<string, u_character> p in MenuCommon.UserUnit.PossData)
                            {
                                // The target itself is never its own material; owned entries are
                                // compared with the target's Id.
                                if (p.Value.Id == AlchemyTarget.Id) continue;

                                if (p.Value.Cid == mat_id && p.Value.Lv >= param)
                                {
                                    // A return value of -1 means the character isn't in any other
                                    // slot; any other value means it is already in use, so the
                                    // next candidate is tried.
                                    int ret_select_id = isAlreadySelectedMaterialBox(p.Value.Id, true);
                                    if (ret_select_id != -1)
                                    {
                                        continue;
                                    }

                                    bool hit = false;
                                    foreach (u_character uc in NonMaterialList_Character)
                                    {
                                        // The exclusion test compares references, which matches
                                        // because both lists hold the same instances taken from
                                        // PossData.
                                        if ((object)(p.Value) == (object)uc)
                                        {
                                            hit = true;
                                        }
                                    }

                                    if (hit == true)
                                    {
                                        continue;
                                    }
                                    RecipeMaterial m = new RecipeMaterial();
                                    m.IsCharacter = true;
                                    m.IsItem = false;
                                    m.CharacterData = p.Value;

                                    MaterialBox[i] = m;

                                    // The first candidate that passes, in PossData enumeration
                                    // order, fills the slot.
                                    break;
                                }
                            }

                            // When nothing fits, the slot is greyed and IsNotEnoughMaterial is
                            // set. That blocks the start button unless the recipe needs no
                            // materials.
                            if (MaterialBox[i] == null)
                            {
                                IsNotEnoughMaterial = true;
                                itemObject.transform.Find("Character").GetComponent<UISprite>().color = Color.gray;
                                itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.gray;
                                itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().color = Color.gray;
                            }
                            else
                            {
                                itemObject.transform.Find("Character").GetComponent<UISprite>().color = Color.white;
                                itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.white;
                                itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().color = Color.white;
                            }
                        }
                        break;

                    // Weapon requirements match owned items by Kind Weapon and Iid equal to MatID,
                    // with the same checks for target, duplicates and exclusions as for
                    // characters; MatParam isn't used.
                    case MasterData.RecipeItemKind.Weapon:
                        m_unit_weapon unit_weapon = MasterData.UnitWeaponData[mat_id];

                        itemObject.transform.Find("ItemIcon").gameObject.SetActive(true);
                        itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                        itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName((int)MasterData.RecipeItemKind.Weapon, mat_id);

                        itemObject.transform.Find("Character").gameObject.SetActive(false);
                        itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)MasterData.RecipeItemKind.Weapon, unit_weapon.Id);

                        if (MaterialBox[i] == null)
                        {
                            foreach (KeyValuePair<string, u_item> p in MenuCommon.UserItem.PossData)
                            {
                                if (p.Value.Id == AlchemyTarget.Id) continue;
                                if (p.Value.Kind == (int)MasterData.SlotItemKind.Weapon && p.Value.Iid == mat_id)
                                {
                                    int ret_select_id = isAlreadySelectedMaterialBox(p.Value.Id, false);
                                    if (ret_select_id != -1)
                                    {
                                        continue;
                                    }

                                    bool hit = false;
                                    foreach (u_item u in NonMaterialList_Item)
                                    {
                                        if ((object)(p.Value) == (object)u)
                                        {
                                            hit = true;
                                        }
                                    }

                                    if (hit == true)
                                    {
                                        continue;
                                    }
                                    RecipeMaterial m = new RecipeMaterial();
                                    m.IsCharacter = false;
                                    m.IsItem = true;
                                    m.ItemData = p.Value;

                                    MaterialBox[i] = m;
                                    break;
                                }
                            }

                            if (MaterialBox[i] == null)
                            {
                                IsNotEnoughMaterial = true;
                                itemObject.transform.Find("Character").GetComponent<UISprite>().color = Color.gray;
                                itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.gray;
                                itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().color = Color.gray;
                            }
                            else
                            {
                                itemObject.transform.Find("Character").GetComponent<UISprite>().color = Color.white;
                                itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.white;
                                itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().color = Color.white;
                            }
                        }
                        break;

                    // An Equip requirement is always reported as missing, and no icon is set for
                    // it.
                    case MasterData.RecipeItemKind.Equip:
                        IsNotEnoughMaterial = true;
                        itemObject.transform.Find("Character").gameObject.SetActive(false);
                        break;

                    // Ability requirements follow the same matching as weapons, but with Kind
                    // Ability.
                    case MasterData.RecipeItemKind.Ability:
                        m_unit_ability unit_ability = MasterData.UnitAbilityData[mat_id];

                        itemObject.transform.Find("ItemIcon").gameObject.SetActive(true);
                        itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                        itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName((int)MasterData.RecipeItemKind.Ability, mat_id);

                        itemObject.transform.Find("Character").gameObject.SetActive(false);
                        itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)MasterData.RecipeItemKind.Ability, unit_ability.Id);

                        if (MaterialBox[i] == null)
                        {
                            foreach (KeyValuePair<string, u_item> p in MenuCommon.UserItem.PossData)
                            {
                                if (p.Value.Id == AlchemyTarget.Id) continue;
                                if (p.Value.Kind == (int)MasterData.SlotItemKind.Ability && p.Value.Iid == mat_id)
                                {
                                    int ret_select_id = isAlreadySelectedMaterialBox(p.Value.Id, false);
                                    if (ret_select_id != -1)
                                    {
                                        continue;
                                    }

                                    bool hit = false;
                                    foreach (u_item u in NonMaterialList_Item)
                                    {
                                        if ((object)(p.Value) == (object)u)
                                        {
                                            hit = true;
                                        }
                                    }

                                    if (hit == true)
                                    {
                                        continue;
                                    }
                                    RecipeMaterial m = new RecipeMaterial();
                                    m.IsCharacter = false;
                                    m.IsItem = true;
                                    m.ItemData = p.Value;

                                    MaterialBox[i] = m;

                                    break;
                                }
                            }

                            if (MaterialBox[i] == null)
                            {
                                IsNotEnoughMaterial = true;
                                itemObject.transform.Find("Character").GetComponent<UISprite>().color = Color.gray;
                                itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.gray;
                                itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().color = Color.gray;
                            }
                            else
                            {
                                itemObject.transform.Find("Character").GetComponent<UISprite>().color = Color.white;
                                itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.white;
                                itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().color = Color.white;
                            }
                        }
                        break;

                    // A Drop requirement only shows an icon named from MatID, for example
                    // "Slot_Drop_3" for MatID 3. It fills no MaterialBox slot and never marks
                    // materials as missing.
                    case MasterData.RecipeItemKind.Drop:
                        itemObject.transform.Find("ItemIcon").gameObject.SetActive(true);
                        itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = string.Format("Slot_Drop_{0}", mat_id);

                        itemObject.transform.Find("Character").gameObject.SetActive(false);
                        break;

                    case MasterData.RecipeItemKind.Class:
                        // A Class slot shows the first master character with a matching Gid, and
                        // owned characters are matched by getGid() == MatID, combined with the
                        // level floor. If no master row matches, the slot stays blank and does not
                        // count as missing.
                        foreach (KeyValuePair<int, m_unit_character> p in MasterData.UnitCharacterData)
                        {
                            // The first matching row in dictionary enumeration order decides which
                            // picture and frame are shown.
                            if (p.Value.Gid == mat_id)
                            {
                                unit_character = p.Value;
                                break;
                            }
                        }

                        if (unit_character != null)
                        {
                            itemObject.transform.Find("Character").gameObject.SetActive(true);
                            itemObject.transform.Find("Character").GetComponent<UISprite>().atlas = AssetLoader.GetCharaAtlas();
                            itemObject.transform.Find("Character").GetComponent<UISprite>().spriteName = string.Format("Menu_Job_{0:D3}_0", unit_character.Gid);

                            itemObject.transform.Find("ItemIcon").gameObject.SetActive(false);
                            itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)MasterData.RecipeItemKind.Character, unit_character.Id);

                            if (MaterialBox[i] == null)
                            {
                                foreach (KeyValuePair<string, u_character> p in MenuCommon.UserUnit.PossData)
                                {
                                    if (p.Value.Id == AlchemyTarget.Id) continue;

                                    // Owned characters match by their class id from getGid()
                                    // instead of Cid, with MatParam again as the minimum level.
                                    if ((p.Value.getGid() == mat_id) && p.Value.Lv >= param)
                                    {
                                        int ret_select_id = isAlreadySelectedMaterialBox(p.Value.Id, true);
                                        if (ret_select_id != -1)
                                        {
                                            continue;
                                        }

                                        bool hit = false;
                                        foreach (u_character uc in NonMaterialList_Character)
                                        {
                                            if ((object)(p.Value) == (object)uc)
                                            {
                                                hit = true;
                                            }
                                        }

                                        if (hit == true)
                                        {
                                            continue;
                                        }

                                        RecipeMaterial m = new RecipeMaterial();
                                        m.IsCharacter = true;
                                        m.IsItem = false;
                                        m.CharacterData = p.Value;

                                        MaterialBox[i] = m;

                                        break;
                                    }
                                }

                                if (MaterialBox[i] == null)
                                {
                                    IsNotEnoughMaterial = true;
                                    itemObject.transform.Find("Character").GetComponent<UISprite>().color = Color.gray;
                                    itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.gray;
                                    itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().color = Color.gray;
                                }
                                else
                                {
                                    itemObject.transform.Find("Character").GetComponent<UISprite>().color = Color.white;
                                    itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.white;
                                    itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().color = Color.white;
                                }
                            }
                        }
                        break;

                    // MaterialObject requirements follow the same matching as weapons, but with
                    // Kind MaterialObject.
                    case MasterData.RecipeItemKind.MaterialObject:
                        m_unit_material unit_material = MasterData.UnitMaterialData[mat_id];

                        itemObject.transform.Find("ItemIcon").gameObject.SetActive(true);
                        itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().atlas = AssetLoader.GetItemAtlas();
                        itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().spriteName = MenuCommon.GetIconSprName((int)MasterData.RecipeItemKind.MaterialObject, mat_id);

                        itemObject.transform.Find("Character").gameObject.SetActive(false);
                        itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().spriteName = MenuCommon.GetRarityFrameSprName((int)MasterData.RecipeItemKind.MaterialObject, unit_material.Id);

                        if (MaterialBox[i] == null)
                        {
                            foreach (KeyValuePair<string, u_item> p in MenuCommon.UserItem.PossData)
                            {
                                if (p.Value.Id == AlchemyTarget.Id) continue;
                                if (p.Value.Kind == (int)MasterData.SlotItemKind.MaterialObject && p.Value.Iid == mat_id)
                                {
                                    int ret_select_id = isAlreadySelectedMaterialBox(p.Value.Id, false);
                                    if (ret_select_id != -1)
                                    {
                                        continue;
                                    }

                                    bool hit = false;
                                    foreach (u_item u in NonMaterialList_Item)
                                    {
                                        if ((object)(p.Value) == (object)u)
                                        {
                                            hit = true;
                                        }
                                    }

                                    if (hit == true)
                                    {
                                        continue;
                                    }
                                    RecipeMaterial m = new RecipeMaterial();
                                    m.IsCharacter = false;
                                    m.IsItem = true;
                                    m.ItemData = p.Value;

                                    MaterialBox[i] = m;
                                    break;
                                }
                            }

                            if (MaterialBox[i] == null)
                            {
                                IsNotEnoughMaterial = true;
                                itemObject.transform.Find("Character").GetComponent<UISprite>().color = Color.gray;
                                itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.gray;
                                itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().color = Color.gray;
                            }
                            else
                            {
                                itemObject.transform.Find("Character").GetComponent<UISprite>().color = Color.white;
                                itemObject.transform.Find("ItemIcon").GetComponent<UISprite>().color = Color.white;
                                itemObject.transform.Find("Slot_RareFrame_0").GetComponent<UISprite>().color = Color.white;
                            }
                        }
                        break;
                }
            }

            // 錬金消費素材設定
            AlchemyCost = new List<uint>();

            // The special path takes the element cost straight from the recipe row; ElementCost
            // needs at least one entry per element, or the label loop below reads past its end.
            for (int i = 0; i < data.ElementCost.Count; i++)
            {
                AlchemyCost.Add((uint)data.ElementCost[i]);
            }

            for (int i = 0; i < (int)Define.eElement.max; i++)
            {
                alchemyElementCost[i].GetComponent<UILabel>().text = AlchemyCost[i].ToString();
            }

            // 装備融合の場合は装備者情報を見て判定を行う
            // 複数の装備が装備出来る場合は判定を行わなかったので判定が出ない
            if ((data.ResKind == (int)MasterData.RecipeItemKind.Weapon) || (data.ResKind == (int)MasterData.RecipeItemKind.Ability))
            {
                // 装備フィルタ取得
                int filter_eequip_id = 0;
                if (data.ResKind == (int)MasterData.RecipeItemKind.Weapon)
                {
                    // 武器なので武器データから取得
                    filter_eequip_id = MasterData.UnitWeaponData[data.ResID].Limits;
                }
                else if (data.ResKind == (int)MasterData.RecipeItemKind.Ability)
                {
                    // アビリティなのでアビリティデータから取得
                    filter_eequip_id = MasterData.UnitAbilityData[data.ResID].Limits;
                }

                // ０はフィルタなしなので取得しない
                if (filter_eequip_id != 0)
                {
                    // 錬金対象のキャラ情報を取得
                    List<string> combinList = MenuCommon.getPresetEquipList(AlchemyTarget.Id);

                    // 装備キャラ条件と装備者情報が、違ったらだめ
                    foreach (string combinId in combinList)
                    {
                        // Ids from the equip list that aren't in PossData are skipped, so an empty
                        // or unknown list never fails the check.
                        if (MenuCommon.UserUnit.PossData.ContainsKey(combinId) == true)
                        {
                            m_unit_character combinChara = MenuCommon.UserUnit.PossData[combinId].getUnitData();

                            if (filter_eequip_id == -1)
                            {
                                // 女性の場合
                                if (combinChara.Female == true)
                                {
                                    isError = true;
                                }
                            }
                            else if (filter_eequip_id == -2)
                            {
                                // 男性の場合
                                if (combinChara.Male == true)
                                {
                                    isError = true;
                                }
                            }
                            else if (filter_eequip_id != combinChara.Cid)
                            {
                                // 違ったら錬金失敗
                                isError = true;
                            }
                        }
                    }
                }
            }
        }

        // Switching the template off again keeps the hidden original from showing among its active
        // clones.
        alchemyItemTemplate.SetActive(false);

        //元素が足りているか確認
        bool isNotEnoughElement = false;
        // Stops at the first element whose cost is higher than the player's stock; for example, a
        // cost of 5 against 3 owned sets the flag.
        for (int i = 0; i < (int)Define.eElement.max; i++)
        {
            if ((int)(AlchemyCost[i]) > MenuCommon.UserPoint.Element[i])
            {
                isNotEnoughElement = true;
                break;
            }
        }

        string button_text = String.Empty;

        // The button label changes only when the target is a MaterialObject whose Iid equals
        // Define.IID_ROSETTA.
        if ((AlchemyTarget.Kind == (int)MasterData.SlotItemKind.MaterialObject) && (AlchemyTarget.Iid == Define.IID_ROSETTA))
        {
            button_text = "封印をとく";
        }
        else
        {
            button_text = "錬金する";
        }
        alchemyStartButton.transform.Find("ButtonText").GetComponent<UILabel>().text = button_text;



        // The checks run in order and only the first failing one is shown. The special path first
        // needs the target at its limit level, then comes element stock, then an empty or short
        // material box, and last the equipment limit.
        if (IsSpecialAlchemy == true && AlchemyTarget.Lv < AlchemyTarget.getLimitLv())
        {
            alchemyStartButton.GetComponent<UIButton>().isEnabled = false;
            alchemyErrorText.SetActive(true);
            alchemyErrorText.GetComponent<UILabel>().text = "EXにはLv.MAXが必要です";
        }
        else if (isNotEnoughElement == true)
        {
            alchemyStartButton.GetComponent<UIButton>().isEnabled = false;
            alchemyErrorText.SetActive(true);
            alchemyErrorText.GetComponent<UILabel>().text = "元素が不足しています";
        }
        else if (isMaterialBoxBlank() == true && IsNoMaterialRecipe != true)  // 素材リストが空、かつ素材なしレシピではない
        {
            if (IsSpecialAlchemy == true)
            {
                alchemyStartButton.GetComponent<UIButton>().isEnabled = false;
                alchemyErrorText.SetActive(true);
                alchemyErrorText.GetComponent<UILabel>().text = "素材が不足しています";
            }
            else
            {
                alchemyStartButton.GetComponent<UIButton>().isEnabled = false;
                alchemyErrorText.SetActive(true);
                alchemyErrorText.GetComponent<UILabel>().text = "素材が設定されていません";
            }
        }
        else if (IsNotEnoughMaterial == true && IsNoMaterialRecipe != true)  // 素材リストに空欄、かつ素材なしレシピではない
        {
            alchemyStartButton.GetComponent<UIButton>().isEnabled = false;
            alchemyErrorText.SetActive(true);
            alchemyErrorText.GetComponent<UILabel>().text = "素材が不足しています";
        }
        else if (isError == true)
        {
            alchemyStartButton.GetComponent<UIButton>().isEnabled = false;
            alchemyErrorText.SetActive(true);
            alchemyErrorText.GetComponent<UILabel>().text = "装備を解除してください";
        }
        else
        {
            // The button is enabled only when none of the checks above failed, and the error label
            // is then hidden.
            alchemyStartButton.GetComponent<UIButton>().isEnabled = true;
            alchemyErrorText.SetActive(false);
        }

        // The error label's position depends on the mode, because the two paths lay out their slot
        // grids from different base positions.
        if (alchemyErrorText.activeSelf == true)
        {
            if (IsSpecialAlchemy)
            {
                alchemyErrorText.transform.localPosition = ExAlchemyErrorTextPosition;
            }
            else
            {
                alchemyErrorText.transform.localPosition = AlchemyErrorTextPosition;
            }
        }

        // The scroll view is reset after all the new slot objects are in place.
        scrollReset();
    }

    #endregion
}
