/*
 * Drives the status area of the slot equip edit panel, whose children are all found by path under
 * slotEquipEditMenuObject. Each tab handler records the new tab in statusTabMode, lights that
 * tab's Tab_On marker and shows only its content group. The page handlers change dispPageOne,
 * dispPremiumPageOne or dispCosmosPage, and on the premium tab they leave checkPremiumPage to
 * clamp the index and set the DetaCursor_L/R arrows. The static helpers colour status values and
 * bonus icons by comparing numbers, and pushSlotItemEquip sends the chosen item to a slot.
 */
using UnityEngine;

public partial class Menu_PartyScript : BodyMenuBase
{
    /**
     * クエストステータスバフデバフ色.
     */
    private static void SetQuestUnitBonusColor(GameObject colObj, int id, int page, int baseNum, int sumNum)
    {
        // The child path built from page and id must exist, because .gameObject is read from the
        // Find result directly.
        GameObject bonusObj = slotEquipEditMenuObject.transform.Find("StatusScroll/Status_Page" + page + "/Status_" + id + "/StateIcon_0").gameObject;
        // Resets to white and a visible icon before comparing, because the equal case sets no
        // colour and would otherwise keep the colour from an earlier call; e.g. base 100 and sum
        // 120 gives the up colour and up sprite, sum 80 the down pair, and sum 100 white with the
        // icon hidden.
        colObj.GetComponent<UILabel>().color = Color.white;
        bonusObj.SetActive(true);
        if (sumNum > baseNum)
        {
            colObj.GetComponent<UILabel>().color = MenuCommon.colorParamUp;
            bonusObj.GetComponent<UISprite>().spriteName = MenuCommon.bonusSprNameUp;
        }
        else if (sumNum < baseNum)
        {
            colObj.GetComponent<UILabel>().color = MenuCommon.colorParamDown;
            bonusObj.GetComponent<UISprite>().spriteName = MenuCommon.bonusSprNameDown;
        }
        else
        {
            bonusObj.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the state icon on Slot_id and hides it only when updown is 0 and isBonus is false; any
    /// other pair gets its sprite from MenuCommon.GetBonusUpDown.
    /// </summary>
    private static void SetQuestWeaponBonusIcon(int id, int updown, bool isBonus)
    {
        GameObject bonusObj = slotEquipEditMenuObject.transform.Find("Slot_" + id + "/StateIcon_0").gameObject;
        bonusObj.SetActive(true);

        if (updown == 0 && isBonus == false)
        {
            bonusObj.SetActive(false);
            return;
        }

        // ステータス変動.
        bonusObj.GetComponent<UISprite>().spriteName = MenuCommon.GetBonusUpDown(updown, isBonus);
    }

    /// <summary>
    /// Adds an Item_setequip component to a new GameObject and starts it with selectItemID, the Id
    /// of the selected unit and Menu_ItemListScript.SelectSlotIndex, then goes back through the
    /// main menu's back action, which plays no sound effect; the new object is not kept here.
    /// </summary>
    public static void pushSlotItemEquip()
    {
        GameObject apiObj = new GameObject("item_setequip_apiobj");
        Item_setequip item_seq_scr = apiObj.AddComponent<Item_setequip>();
        item_seq_scr.startSet(selectItemID, selectStatusDetail.Id, Menu_ItemListScript.SelectSlotIndex, false, false);

        MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().pushBackButtonNoSE();
    }

    /// <summary>
    /// Acts only when the tab actually changes, so tapping the active tab keeps the current page;
    /// switching in always returns to page one, with the left arrow hidden, the right arrow shown
    /// and both pages put back at their base positions.
    /// </summary>
    private void pushTab_Status()
    {
        if (statusTabMode != StatusTabType.Status)
        {
            statusTabMode = StatusTabType.Status;

            // Sets all six tab markers, so this handler serves both the skill-side tab row and the
            // support-side tab row.
            slotEquipEditMenuObject.transform.Find("Tab_Status/Tab_On").gameObject.SetActive(true);
            slotEquipEditMenuObject.transform.Find("Tab_Skill/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_Leader/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_PremiumSkill/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_Support/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_Sinansyo/Tab_On").gameObject.SetActive(false);

            slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(true);
            dispPageOne = true;
            // Sets statusPageMove to StatusPageMoveMax and snaps both pages to their base
            // positions in the same step, so a page slide in progress does not resume from an old
            // position.
            statusPageMove = StatusPageMoveMax;
            statusPage1Object.transform.localPosition = StatusPage1BasePosition;
            statusPage2Object.transform.localPosition = StatusPage2BasePosition;
            
            slotEquipEditMenuObject.transform.Find("StatusScroll").gameObject.SetActive(true);
            
            slotEquipEditMenuObject.transform.Find("SkillSet_Normal").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("SkillSet_Premium").gameObject.SetActive(false);
            
            slotEquipEditMenuObject.transform.Find("LeaderSkill").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("PremiumSkill").gameObject.SetActive(false);

            slotEquipEditMenuObject.transform.Find("SupportSet").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("SupportBookSet").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Hides both arrows because the skill view has no pages, and touches only the Status, Skill,
    /// Leader and PremiumSkill markers.
    /// </summary>
    private void pushTab_Skill()
    {
        if (statusTabMode != StatusTabType.Skill)
        {
            statusTabMode = StatusTabType.Skill;

            slotEquipEditMenuObject.transform.Find("Tab_Status/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_Skill/Tab_On").gameObject.SetActive(true);
            slotEquipEditMenuObject.transform.Find("Tab_Leader/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_PremiumSkill/Tab_On").gameObject.SetActive(false);

            slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(false);
            
            slotEquipEditMenuObject.transform.Find("StatusScroll").gameObject.SetActive(false);
            
            // Units marked as a skill fusion target show the SkillSet_Premium group; all others
            // show SkillSet_Normal.
            if (isSkillFusionTarget == true)
            {
                slotEquipEditMenuObject.transform.Find("SkillSet_Premium").gameObject.SetActive(true);
            }
            else
            {
                slotEquipEditMenuObject.transform.Find("SkillSet_Normal").gameObject.SetActive(true);
            }
            
            slotEquipEditMenuObject.transform.Find("LeaderSkill").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("PremiumSkill").gameObject.SetActive(false);

            slotEquipEditMenuObject.transform.Find("SupportSet").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("SupportBookSet").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Same pattern as the skill tab, showing only the LeaderSkill group with both arrows hidden.
    /// </summary>
    private void pushTab_Leader()
    {
        if (statusTabMode != StatusTabType.Leader)
        {
            statusTabMode = StatusTabType.Leader;

            slotEquipEditMenuObject.transform.Find("Tab_Status/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_Skill/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_Leader/Tab_On").gameObject.SetActive(true);
            slotEquipEditMenuObject.transform.Find("Tab_PremiumSkill/Tab_On").gameObject.SetActive(false);

            slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(false);
            
            slotEquipEditMenuObject.transform.Find("StatusScroll").gameObject.SetActive(false);
            
            slotEquipEditMenuObject.transform.Find("SkillSet_Normal").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("SkillSet_Premium").gameObject.SetActive(false);
            
            slotEquipEditMenuObject.transform.Find("LeaderSkill").gameObject.SetActive(true);
            slotEquipEditMenuObject.transform.Find("PremiumSkill").gameObject.SetActive(false);

            slotEquipEditMenuObject.transform.Find("SupportSet").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("SupportBookSet").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Resets all premium paging state before it shows the group: the two-page flag goes back to
    /// page one, the cosmos index to 0, and all five premium pages to their base positions.
    /// </summary>
    private void pushTab_PremiumSkill()
    {
        if (statusTabMode != StatusTabType.PremiumSkill)
        {
            statusTabMode = StatusTabType.PremiumSkill;
            
            slotEquipEditMenuObject.transform.Find("Tab_Status/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_Skill/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_Leader/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_PremiumSkill/Tab_On").gameObject.SetActive(true);

            dispPremiumPageOne = true;
            dispCosmosPage = 0;
            premiumPageMove = StatusPageMoveMax;

            premiumPage1Object.transform.localPosition = StatusPage1BasePosition;
            premiumPage2Object.transform.localPosition = StatusPage2BasePosition;
            premiumPage3Object.transform.localPosition = StatusPage3BasePosition;
            premiumPage4Object.transform.localPosition = StatusPage4BasePosition;
            premiumPage5Object.transform.localPosition = StatusPage5BasePosition;
            
            slotEquipEditMenuObject.transform.Find("StatusScroll").gameObject.SetActive(false);
            
            slotEquipEditMenuObject.transform.Find("SkillSet_Normal").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("SkillSet_Premium").gameObject.SetActive(false);

            slotEquipEditMenuObject.transform.Find("LeaderSkill").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("PremiumSkill").gameObject.SetActive(true);

            slotEquipEditMenuObject.transform.Find("SupportSet").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("SupportBookSet").gameObject.SetActive(false);

            // Arrows are not set directly here; checkPremiumPage sets them from the reset indexes,
            // so it must run after those resets.
            checkPremiumPage();
        }
    }
    /// <summary>
    /// Touches only the Status, Support and Sinansyo markers, shows SupportSet and hides every
    /// other group, with both arrows off.
    /// </summary>
    private void pushTab_Support()
    {
        if (statusTabMode != StatusTabType.Support)
        {
            statusTabMode = StatusTabType.Support;
            
            slotEquipEditMenuObject.transform.Find("Tab_Status/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_Support/Tab_On").gameObject.SetActive(true);
            slotEquipEditMenuObject.transform.Find("Tab_Sinansyo/Tab_On").gameObject.SetActive(false);
            
            slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(false);
            
            slotEquipEditMenuObject.transform.Find("SupportSet").gameObject.SetActive(true);
            slotEquipEditMenuObject.transform.Find("StatusScroll").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("SkillSet_Normal").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("SkillSet_Premium").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("LeaderSkill").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("PremiumSkill").gameObject.SetActive(false);

            slotEquipEditMenuObject.transform.Find("SupportBookSet").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Mirror of the support tab that shows SupportBookSet and lights the Tab_Sinansyo marker.
    /// </summary>
    private void pushTab_SupportBook()
    {
        if (statusTabMode != StatusTabType.SupportBook)
        {
            statusTabMode = StatusTabType.SupportBook;

            slotEquipEditMenuObject.transform.Find("Tab_Status/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_Support/Tab_On").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("Tab_Sinansyo/Tab_On").gameObject.SetActive(true);

            slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(false);
            
            slotEquipEditMenuObject.transform.Find("SupportBookSet").gameObject.SetActive(true);
            slotEquipEditMenuObject.transform.Find("StatusScroll").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("SkillSet_Normal").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("SkillSet_Premium").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("LeaderSkill").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("PremiumSkill").gameObject.SetActive(false);

            slotEquipEditMenuObject.transform.Find("SupportSet").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Left page action, which does nothing on tabs other than Status and PremiumSkill; on Status
    /// it plays the sound and goes to page one only when page two is showing.
    /// </summary>
    private void pushStatusPage1()
    {
        if (statusTabMode == StatusTabType.Status)
        {
            if (!dispPageOne)
            {
                SoundDrv.PlaySe("se1001");
                dispPageOne = true;

                slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(false);
                slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(true);
            }
        }
        else if (statusTabMode == StatusTabType.PremiumSkill)
        {
            // Units with cosmos pages, or the CID_KINGLEO unit, step the index down without a
            // bounds check and play the sound even on the first page; checkPremiumPage then clamps
            // it, e.g. index 0 goes to -1 and comes back to 0.
            if (cosmosPremiumPageNum > 0 || selectStatusDetail.Cid == Define.CID_KINGLEO)
            {
                SoundDrv.PlaySe("se1001");
                dispCosmosPage--;
            }
            else if (!dispPremiumPageOne)
            {
                SoundDrv.PlaySe("se1001");
                dispPremiumPageOne = true;
            }
            // Runs even when nothing changed, so the arrows always match the current index
            // afterwards.
            checkPremiumPage();
        }
    }
    /// <summary>
    /// Right page action that mirrors pushStatusPage1; on Status it moves to page two and swaps the
    /// arrows.
    /// </summary>
    private void pushStatusPage2()
    {
        if (statusTabMode == StatusTabType.Status)
        {
            if (dispPageOne)
            {
                SoundDrv.PlaySe("se1001");
                dispPageOne = false;

                slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(true);
                slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(false);
            }
        }
        else if (statusTabMode == StatusTabType.PremiumSkill)
        {
            // Steps the index up without a bounds check; e.g. with 3 cosmos pages and index 2, it
            // becomes 3 and checkPremiumPage clamps it back to 2.
            if (cosmosPremiumPageNum > 0 || selectStatusDetail.Cid == Define.CID_KINGLEO)
            {
                SoundDrv.PlaySe("se1001");
                dispCosmosPage++;
            }
            else if (dispPremiumPageOne)
            {
                SoundDrv.PlaySe("se1001");
                dispPremiumPageOne = false;
            }
            checkPremiumPage();
        }
    }
    /// <summary>
    /// Picks the paging rules for the premium tab in priority order: a positive
    /// cosmosPremiumPageNum first, then the four two-page units, then CID_KINGLEO, and otherwise no
    /// paging. So the CID_KINGLEO rules apply only when the unit has no cosmos pages.
    /// </summary>
    private void checkPremiumPage()
    {
        if (cosmosPremiumPageNum > 0)
        {
            // Clamps the index to 0 through cosmosPremiumPageNum - 1; the opposite arrow is turned
            // on only when there is more than one page.
            if (dispCosmosPage <= 0)
            {
                dispCosmosPage = 0;

                slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(false);
                if (cosmosPremiumPageNum > 1)
                {
                    slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(true);
                }
            }
            else if (dispCosmosPage >= (cosmosPremiumPageNum - 1))
            {
                // Pulls an index that is past the end back to the last page; e.g. with 4 pages an
                // index of 5 becomes 3.
                dispCosmosPage = (cosmosPremiumPageNum - 1);

                slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(false);
                if (cosmosPremiumPageNum > 1)
                {
                    slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(true);
                }
            }
            else
            {
                // A middle page shows both arrows; e.g. index 1 of 3 pages.
                slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(true);
                slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(true);
            }

            // Only the page at the clamped index stays active; e.g. with index 1 of 3, page 1 is
            // shown and pages 0 and 2 are hidden.
            for (int i = 0; i < cosmosPremiumPageNum; ++i)
            {
                if (i == dispCosmosPage)
                {
                    cosmosPremiumPageObject[i].SetActive(true);
                }
                else
                {
                    cosmosPremiumPageObject[i].SetActive(false);
                }
            }
        }
        else if(selectStatusDetail.Cid == Define.CID_MASH || selectStatusDetail.Cid == Define.CID_SERAH || selectStatusDetail.Cid == Define.CID_QUINA || selectStatusDetail.Cid == Define.CID_URIANGER)
        {   // 2ページのみ.
            // Two-page units take the arrows from dispPremiumPageOne alone, since that flag can
            // only mean page one or page two.
            if (dispPremiumPageOne)
            {
                slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(false);
                slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(true);

                if (selectStatusDetail.Cid == Define.CID_QUINA)
                {   // キナの場合
                    // For CID_QUINA the shared SkillName label changes with the page: page one
                    // uses getPremiumSkillData and page two uses
                    // getPremiumSkillDataWithSkillID(1); a null result leaves the previous name in
                    // place.
                    m_unit_premium_skill skillDetail = selectStatusDetail.getPremiumSkillData();
                    if (skillDetail != null)
                    {
                        slotEquipEditMenuObject.transform.Find("PremiumSkill/SkillName").GetComponent<AutoScaleLabel>().setString(skillDetail.Name);
                    }
                }
            }
            else
            {
                slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(true);
                slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(false);

                if (selectStatusDetail.Cid == Define.CID_QUINA)
                {   // キナの場合
                    m_unit_premium_skill skillDetail = selectStatusDetail.getPremiumSkillDataWithSkillID(1);
                    if (skillDetail != null)
                    {
                        slotEquipEditMenuObject.transform.Find("PremiumSkill/SkillName").GetComponent<AutoScaleLabel>().setString(skillDetail.Name);
                    }
                }
            }
        }
        else if (selectStatusDetail.Cid == Define.CID_KINGLEO)
        {
            // CID_KINGLEO has a fixed range of 0 through 4, five positions, clamped and given
            // arrows the same way as cosmos pages; e.g. index 5 becomes 4 with only the left
            // arrow.
            if (dispCosmosPage <= 0)
            {
                dispCosmosPage = 0;

                slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(false);
                slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(true);
            }
            else if (dispCosmosPage >= 4)
            {
                dispCosmosPage = 4;

                slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(true);
                slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(false);
            }
            else
            {
                slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(true);
                slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(true);
            }
        }
        else
        {
            // Every other unit has one premium page, so both arrows are hidden.
            slotEquipEditMenuObject.transform.Find("DetaCursor_L").gameObject.SetActive(false);
            slotEquipEditMenuObject.transform.Find("DetaCursor_R").gameObject.SetActive(false);
        }
    }

    private void pushStatusIllust()
    {
        // Passes the PremiumIllust sprite of the panel to the main menu's illustration preview.
        MainMenuScript.dispIllustPreview(slotEquipEditMenuObject.transform.Find("CharaIllust/PremiumIllust").GetComponent<UISprite>());
    }

    /// <summary>
    /// Passes the long-tap button's jump to slot equip on to the button itself.
    /// </summary>
    public static void jumpSlotEquip(LongtapButton button)
    {
        button.toSlotEquip();
    }
}
