/*
 * Records which filter tab is selected for the current catalog category and redraws the tab bars
 * to match. setTab stores the index as the category's filter, updates the tab visuals, and then
 * saves the sort settings. Indices 0–4 drive two parallel bars, ListTabObject and ListTab2Object,
 * with the same five tabs. Indices 5–7 drive a three-tab bar, listTab3Object, reached through the
 * MainMenuScript component. pushWeaponFilter and pushJobSkillFilter open or close a filter panel
 * from a button on tab 0 or tab 3, swap that button's sprite, flip a display flag, and rebuild the
 * list.
 */
using UnityEngine;

public partial class Menu_ItemListScript : BodyMenuBase
{
	/// <summary>
	/// The index is both the stored filter value and the switch selector, so tab order on screen
	/// must match the FilterType order. Example: setTab(3) stores (FilterType)3 for the current
	/// category. It shows LINE on ListTab_3 in both bars, shows ListTab_3/Button on the first bar,
	/// hides both ListTab_0 buttons, and saves. An index outside 0–7 matches no case, so it is
	/// still stored and saved but no visual changes.
	/// </summary>
	private void setTab(int index)
	{
		// FilterSortSetting is indexed by the static catalogCategory, so each category keeps its
		// own filter. This line runs before the switch, so the value is written even when no case
		// matches.
		MenuCommon.Sort.FilterSortSetting[(int)Menu_ItemListScript.catalogCategory].filter = (Menu_ItemListScript.FilterType)index;
		// In every case, each tab's ON child is set active and its OFF child inactive. Only the
		// LINE child marks the selection, and the Button children show or hide the filter buttons.
		// A case must set every tab on its bar, because nothing clears the previous selection
		// first.
		switch (index)
		{
		// Tab 0 is selected, so its LINE shows. Its Button stays visible because pushWeaponFilter
		// works on that button. The ListTab_3 button is hidden on the first bar.
		case 0:
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/LINE").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/Button").gameObject.SetActive(true);
			// The other tabs on the first bar get LINE off. Tab 3 also has its Button hidden,
			// since that button belongs only to tab 3's selected state.
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/Button").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/OFF").gameObject.SetActive(false);
			// The second bar is given the same state as the first, so both stay in step whichever
			// one is on screen. Only ListTab_0/Button is switched on this bar; no ListTab_3/Button
			// is touched here.
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/LINE").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/Button").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/OFF").gameObject.SetActive(false);
			break;
		// Tab 1 is selected. Both filter buttons on the first bar, and the tab 0 button on the
		// second bar, are hidden.
		case 1:
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			// The weapon-filter button is hidden on any tab other than 0. isDispWeaponFilter is
			// not changed here, and no panel is removed by setTab.
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/Button").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/LINE").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/OFF").gameObject.SetActive(false);
			// The tab 3 button is hidden outside tab 3. As with the weapon button,
			// isDispJobSkillFilter is left unchanged.
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/Button").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/OFF").gameObject.SetActive(false);
			// Second-bar copy of the case 1 state: LINE on ListTab_1, tab 0 button hidden.
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/Button").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/LINE").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/OFF").gameObject.SetActive(false);
			break;
		// Tab 2 is selected. Apart from the LINE moving to ListTab_2, the pattern is the same as
		// case 1, with both filter buttons hidden.
		case 2:
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/Button").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/LINE").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/Button").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/OFF").gameObject.SetActive(false);
			// The second bar mirrors the first for tab 2.
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/Button").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/LINE").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/OFF").gameObject.SetActive(false);
			break;
		// Tab 3 is selected. LINE shows on ListTab_3, and the tab 0 button is hidden.
		case 3:
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/Button").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/LINE").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/OFF").gameObject.SetActive(false);
			// The first bar's ListTab_3 button is shown only in this case. It is the sprite that
			// pushJobSkillFilter changes.
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/Button").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/OFF").gameObject.SetActive(false);
			// Second-bar copy for tab 3. This bar has no ListTab_3 button handled, so the
			// job-skill toggle appears on the first bar only.
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/Button").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/LINE").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/OFF").gameObject.SetActive(false);
			break;
		// Tab 4 is selected. LINE moves to ListTab_4, and both filter buttons on the first bar are
		// hidden.
		case 4:
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_0/Button").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_3/Button").gameObject.SetActive(false);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/LINE").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/ON").gameObject.SetActive(true);
			MainMenuScript.ListTabObject.transform.Find("ListTab_4/OFF").gameObject.SetActive(false);
			// The second bar mirrors the first for tab 4.
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_0/Button").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/LINE").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_3/OFF").gameObject.SetActive(false);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/LINE").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/ON").gameObject.SetActive(true);
			MainMenuScript.ListTab2Object.transform.Find("ListTab_4/OFF").gameObject.SetActive(false);
			break;
		// Cases 5–7 use a separate bar reached through GetComponent on MainMenuScriptObject, not
		// the static tab fields. Its tabs are numbered from 0, so index 5 maps to ListTab_0. The
		// first two bars are not touched, and this bar has no Button children set.
		case 5:
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_0/LINE").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_1/LINE").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_2/LINE").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			break;
		// Index 6 maps to ListTab_1 on the third bar. The other two tabs there get LINE off.
		case 6:
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_0/LINE").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_1/LINE").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_2/LINE").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			break;
		// Index 7 maps to ListTab_2 on the third bar, the last tab that bar has.
		case 7:
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_0/LINE").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_0/ON").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_0/OFF").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_1/LINE").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_1/ON").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_1/OFF").gameObject.SetActive(false);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_2/LINE").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_2/ON").gameObject.SetActive(true);
			MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().listTab3Object.transform.Find("ListTab_2/OFF").gameObject.SetActive(false);
			break;
		}
		// Saving comes after both the stored filter and the visuals are set. It runs for every
		// index, including ones no case handles.
		MenuCommon.SaveSort();
	}

	/// <summary>
	/// Opens the weapon filter panel if it is closed and closes it if it is open. It does this by
	/// reading isDispWeaponFilter before flipping it.
	/// </summary>
	private void pushWeaponFilter()
	{
		// The button sprite is fetched from both bars so the two copies never show different
		// states.
		UISprite component = MainMenuScript.ListTabObject.transform.Find("ListTab_0/Button").GetComponent<UISprite>();
		UISprite component2 = MainMenuScript.ListTab2Object.transform.Find("ListTab_0/Button").GetComponent<UISprite>();
		// A true flag means the panel is currently shown, so this branch closes it. Sprite _0 is
		// the closed look and _1 the open look.
		if (this.isDispWeaponFilter)
		{
			// The chained assignment sets the second bar's sprite to the same name as the first
			// bar's.
			component2.spriteName = (component.spriteName = "Menu_SortingBtn_0");
			// WeaponFilter is passed in the UI slot with UI2.None. The job-skill toggle does the
			// reverse, placing its panel in the UI2 slot.
			MainMenuScript.removeUI(MenuCommon.UI.WeaponFilter, MenuCommon.UI2.None);
		}
		else
		{
			component2.spriteName = (component.spriteName = "Menu_SortingBtn_1");
			// Adds the panel with the same enum pair used to remove it. Add and remove must pass
			// matching values for the toggle to pair up.
			MainMenuScript.addUI(MenuCommon.UI.WeaponFilter, MenuCommon.UI2.None);
		}
		// The flag is flipped only after the add or remove. Two presses in a row therefore
		// alternate between adding and removing.
		this.isDispWeaponFilter = !this.isDispWeaponFilter;
		// The list is rebuilt after every toggle, whether the panel opened or closed.
		this.updateListData();
	}

	/// <summary>
	/// Follows the same toggle pattern as pushWeaponFilter, but for the job-skill panel. It changes
	/// only the first bar's ListTab_3 button, the only copy setTab ever shows.
	/// </summary>
	private void pushJobSkillFilter()
	{
		UISprite component = MainMenuScript.ListTabObject.transform.Find("ListTab_3/Button").GetComponent<UISprite>();
		// A true flag means the panel is open, so it is removed and the sprite reset to _0.
		if (this.isDispJobSkillFilter)
		{
			component.spriteName = "Menu_SortingBtn_0";
			// JobSkillFilter goes in the UI2 slot with UI.None in the first slot, the reverse of
			// the weapon filter's arrangement.
			MainMenuScript.removeUI(MenuCommon.UI.None, MenuCommon.UI2.JobSkillFilter);
		}
		else
		{
			component.spriteName = "Menu_SortingBtn_1";
			// Opening uses the same enum pair as closing, and sets sprite _1.
			MainMenuScript.addUI(MenuCommon.UI.None, MenuCommon.UI2.JobSkillFilter);
		}
		// Flipping after the UI call keeps the flag equal to whether the panel was last added.
		this.isDispJobSkillFilter = !this.isDispJobSkillFilter;
		// The list is rebuilt on both open and close, the same as after the weapon toggle.
		this.updateListData();
	}
}
