/*
 * One tappable row for a scrip exchange category. Initialize fills its name, banner and notice
 * icon from the category data, and a tap opens the scrip shop on that category's first tab.
 */
using UnityEngine;

/// <summary>
/// ショップトップのスクリップ交換カテゴリの一行。タップでそのカテゴリの交換一覧へ
/// </summary>
public class ScripShop_Category : MonoBehaviour
{
	/// <summary>通知のあるカテゴリの数(ショップトップが数え直す)</summary>
	public static int notifCount = 0;

	public UILabel categoryName;
	public UISprite banner;
	public GameObject notifIcon;

	private int index;
	private m_scrip_category categoryData;

	public void Initialize(int idx, m_scrip_category data)
	{
		index = idx;
		categoryData = data;
		this.gameObject.name = "ScripCategory" + idx;
		this.gameObject.SetActive(true);
		categoryName.text = data.Name;
		// バナーのアトラスが読めていなければ名前だけ出す
		if (Shop_Main.scripCategoryAtlas != null)
		{
			banner.atlas = Shop_Main.scripCategoryAtlas;
			// A Category of 3, for example, gives the sprite name ScripBanner_3.
			banner.spriteName = string.Format("ScripBanner_{0}", data.Category);
		}
		notifIcon.SetActive(data.Notif);
	}

	private void OnClick()
	{
		// Ignores taps that arrive before Initialize has supplied data.
		if (categoryData == null)
		{
			return;
		}
		JalvodexUtility.PlaySE_OK();
		Menu_ScripShop.CategoryTabSet param = new Menu_ScripShop.CategoryTabSet();
		param.category = categoryData.Category;
		param.tab_id = 0;
		MainMenuScript.changeBodyMenu("Menu_ScripShop", Menu_ScripShop.MenuScripShopObject, "getCatalog", param, false, true);
	}
}
