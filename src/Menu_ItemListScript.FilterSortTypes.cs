/*
 * Defines the filter and sort settings the item list keeps per catalog category, plus a holder for
 * a category, an index and a character. It also provides a static getter for the list camera and
 * two handlers. One toggles support mode and moves the category's filter into the matching range;
 * the other applies search text. Filter and sort names in different groups share numbers, so a
 * stored value means different things depending on the list mode that reads it.
 */
using System;
using UnityEngine;
using Global = Database;

public partial class Menu_ItemListScript : BodyMenuBase
{
    /// <summary>
    /// When support mode changes, the stored instance is replaced by a new one rather than edited
    /// in place.
    /// </summary>
    public class FilterSortSet
    {
        public FilterType filter;
        public int weapon;
        public int jobskill;
        public SortType sort;
        public bool is_reverse = false;

        public FilterSortSet()
        {
            filter = FilterType.Memoria_Weapon;
            weapon = -1;
            jobskill = -1;
            sort = SortType.Memoria_Favorite;
            is_reverse = false;
        }

        public FilterSortSet(FilterType fil, int wea, int js, SortType sor, bool is_rev = false)
        {
            filter = fil;
            weapon = wea;
            jobskill = js;
            sort = sor;
            is_reverse = is_rev;
        }
    }
	/// <summary>
	/// The groups share values. Item_Weapon equals Memoria_Weapon (0), and Support_Job equals
	/// Memoria_Max (5), so the memoria range 0 to 4 and the support range 5 to 7 sit side by side
	/// and range checks work on the numbers alone.
	/// </summary>
	public enum FilterType
	{
		Memoria_Weapon = 0,
		Memoria_Job = 1,
		Memoria_Premium = 2,
		Memoria_JobSkill = 3,
		Memoria_Other = 4,
		Memoria_Max = 5,
		Item_Weapon = 0,
		Item_Ability = 1,
		Item_Accessory = 2,
		Item_Material = 3,
		Item_Stock = 4,
		Support_Job = 5,
		Support_Premium = 6,
		Support_Other = 7,
		Support_Max = 8,
	}
	/// <summary>
	/// Memoria and Item sort names reuse the same numbers; for example, Memoria_Lv and Item_Lv are
	/// both 1.
	/// </summary>
	public enum SortType
	{
		Memoria_Favorite = 0,
		Memoria_Lv = 1,
		Memoria_Register = 2,
		Memoria_Id = 3,
		Memoria_Hp = 4,
		Memoria_Str = 5,
		Memoria_Int = 6,
		Memoria_Agi = 7,
		Memoria_Luk = 8,
		Memoria_Grade = 9,
		Memoria_Party = 10,
		Memoria_OverFusion = 11,
		Memoria_Blank3 = 12,
		Memoria_Blank4 = 13,
		Memoria_Blank5 = 14,
		Item_Favorite = 0,
		Item_Lv = 1,
		Item_Register = 2,
		Item_Equip = 3,
		Item_Type = 4,
		Item_Rare = 5,
		Item_Exp = 6,
		Item_Hp = 7,
		Item_Str = 8,
		Item_Int = 9,
		Item_Agi = 10,
		Item_Luk = 11,
		Item_Def = 12,
		Item_Mdef = 13,
		Item_Avoid = 14,
		Item_Critical = 15,
		Item_Element = 16,
		Item_Charge = 17,
		Item_SlotPlus = 18,
		Item_LimitBreak = 19,
		Item_Special = 20,
	}

    /// <summary>
    /// With the shorter constructors, Index defaults to 0 and Character to null.
    /// </summary>
    public class ItemListCategoryIndexSet
    {
        public MenuCommon.ItemCatalogCategory Category { get; set; }
        public int Index { get; set; }
        public u_character Character { get; set; }

        public ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory cat)
        {
            this.Category = cat;
            this.Index = 0;
            this.Character = null;
        }

        public ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory cat, int idx)
        {
            this.Category = cat;
            this.Index = idx;
            this.Character = null;
        }

        public ItemListCategoryIndexSet(MenuCommon.ItemCatalogCategory cat, int idx, u_character cdata)
        {
            this.Category = cat;
            this.Index = idx;
            this.Character = cdata;
        }
    }

    /// <summary>
    /// Static, so it reaches the camera through the Menu_ItemListScript component on
    /// MenuItemListScriptObject. That object must exist and carry the component.
    /// </summary>
    public static Camera getCamera()
    {
        return MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().itemListCamera;
    }

    private void pushNormalSupportChangeButton()
    {
        SoundDrv.PlaySe("se1001");
        this.isSupportMode = !this.isSupportMode;
        this.mainMenuScript.supportChangeSetting(this.isSupportMode);
        // Entering support mode moves a filter in 0 to 4 to 5, the first support value, so
        // Memoria_Job (1) becomes Support_Job. Leaving it moves a filter in 5 to 7 back to 0.
        // Weapon, jobskill, sort and reverse carry over unchanged.
        if (this.isSupportMode)
        {
            if (MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].filter >= FilterType.Memoria_Weapon && MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].filter < FilterType.Memoria_Max)
            {
                MenuCommon.Sort.FilterSortSetting[(int)catalogCategory] = new FilterSortSet(FilterType.Memoria_Max, MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].weapon, MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].jobskill, MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].sort, MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].is_reverse);
            }
        }
        else if (MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].filter >= FilterType.Support_Job && MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].filter < FilterType.Support_Max)
        {
            MenuCommon.Sort.FilterSortSetting[(int)catalogCategory] = new FilterSortSet(FilterType.Memoria_Weapon, MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].weapon, MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].jobskill, MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].sort, MenuCommon.Sort.FilterSortSetting[(int)catalogCategory].is_reverse);
        }
        // The list is rebuilt after the filter change so it matches the new mode.
        this.updateItemList();
    }

    public void setSearchText(string text)
    {
        this.searchText = text;
        // The scroll saved under the category key is reset to 0 (the key is "catalog2" for
        // category 2). The filtered list then starts at the top before its data is rebuilt.
        this.dragSetting.saveScroll("catalog" + (int)catalogCategory, 0f);
        this.updateListData();
    }
}
