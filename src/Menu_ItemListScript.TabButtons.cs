/*
 * Handles presses on catalog tabs 2 through 7, each tied to one FilterType, so one tab picks one
 * item filter for the current catalog category. Every handler first compares the category's stored
 * filter in MenuCommon.Sort.FilterSortSetting with its own type and does nothing on a match.
 * Otherwise it plays a sound, switches the tab, closes any open weapon or job-skill filter panel,
 * resets the category's saved scroll to 0, and rebuilds the list.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;

public partial class Menu_ItemListScript : BodyMenuBase
{
    private void pushTab2()
    {
        // The stored filter is looked up by catalogCategory cast to Int32, so each category keeps
        // its own setting; pressing the tab whose filter is already Memoria_Premium is ignored,
        // with no sound and no reload.
        if (MenuCommon.Sort.FilterSortSetting[(Int32)catalogCategory].filter != Menu_ItemListScript.FilterType.Memoria_Premium)
        {
            SoundDrv.PlaySe("se1001");
            this.setTab(2);
            if (isDispWeaponFilter || isDispJobSkillFilter)
            {
                // Both panels are closed by one call and both flags cleared together, even when
                // only one of the two was showing, so no filter panel stays open over the new
                // list.
                MainMenuScript.removeUI(MenuCommon.UI.WeaponFilter, MenuCommon.UI2.JobSkillFilter);
                this.isDispWeaponFilter = false;
                this.isDispJobSkillFilter = false;
            }
            // The scroll key joins "catalog" with the category number, so category 1 writes
            // "catalog1"; zero puts the rebuilt list at its top.
            dragSetting.saveScroll("catalog" + (Int32)catalogCategory, 0);
            // Runs last, after the tab, panels and scroll are set, so the list is rebuilt from
            // that state.
            updateListData();
        }
    }

    private void pushTab3()
    {
        // Same steps as tab 2, guarded on Memoria_JobSkill.
        if (MenuCommon.Sort.FilterSortSetting[(Int32)catalogCategory].filter != Menu_ItemListScript.FilterType.Memoria_JobSkill)
        {
            SoundDrv.PlaySe("se1001");
            this.setTab(3);
            if (isDispWeaponFilter || isDispJobSkillFilter)
            {
                MainMenuScript.removeUI(MenuCommon.UI.WeaponFilter, MenuCommon.UI2.JobSkillFilter);
                this.isDispWeaponFilter = false;
                this.isDispJobSkillFilter = false;
            }
            dragSetting.saveScroll("catalog" + (Int32)catalogCategory, 0);
            updateListData();
        }
    }

    private void pushTab4()
    {
        // Same steps, guarded on Memoria_Other.
        if (MenuCommon.Sort.FilterSortSetting[(Int32)catalogCategory].filter != Menu_ItemListScript.FilterType.Memoria_Other)
        {
            SoundDrv.PlaySe("se1001");
            this.setTab(4);
            if (isDispWeaponFilter || isDispJobSkillFilter)
            {
                MainMenuScript.removeUI(MenuCommon.UI.WeaponFilter, MenuCommon.UI2.JobSkillFilter);
                this.isDispWeaponFilter = false;
                this.isDispJobSkillFilter = false;
            }
            dragSetting.saveScroll("catalog" + (Int32)catalogCategory, 0);
            updateListData();
        }
    }

    private void pushTab5()
    {
        // Same steps, guarded on Memoria_Max.
        if (MenuCommon.Sort.FilterSortSetting[(Int32)catalogCategory].filter != Menu_ItemListScript.FilterType.Memoria_Max)
        {
            SoundDrv.PlaySe("se1001");
            this.setTab(5);
            if (isDispWeaponFilter || isDispJobSkillFilter)
            {
                MainMenuScript.removeUI(MenuCommon.UI.WeaponFilter, MenuCommon.UI2.JobSkillFilter);
                this.isDispWeaponFilter = false;
                this.isDispJobSkillFilter = false;
            }
            dragSetting.saveScroll("catalog" + (Int32)catalogCategory, 0);
            updateListData();
        }
    }

    private void pushTab6()
    {
        // Same steps, guarded on Support_Premium.
        if (MenuCommon.Sort.FilterSortSetting[(Int32)catalogCategory].filter != Menu_ItemListScript.FilterType.Support_Premium)
        {
            SoundDrv.PlaySe("se1001");
            this.setTab(6);
            if (isDispWeaponFilter || isDispJobSkillFilter)
            {
                MainMenuScript.removeUI(MenuCommon.UI.WeaponFilter, MenuCommon.UI2.JobSkillFilter);
                this.isDispWeaponFilter = false;
                this.isDispJobSkillFilter = false;
            }
            dragSetting.saveScroll("catalog" + (Int32)catalogCategory, 0);
            updateListData();
        }
    }

    private void pushTab7()
    {
        // Same steps, guarded on Support_Other.
        if (MenuCommon.Sort.FilterSortSetting[(Int32)catalogCategory].filter != Menu_ItemListScript.FilterType.Support_Other)
        {
            SoundDrv.PlaySe("se1001");
            this.setTab(7);
            if (isDispWeaponFilter || isDispJobSkillFilter)
            {
                MainMenuScript.removeUI(MenuCommon.UI.WeaponFilter, MenuCommon.UI2.JobSkillFilter);
                this.isDispWeaponFilter = false;
                this.isDispJobSkillFilter = false;
            }
            dragSetting.saveScroll("catalog" + (Int32)catalogCategory, 0);
            updateListData();
        }
    }
}
