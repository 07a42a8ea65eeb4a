/*
 * Binds a favorite toggle to one item. Initialize stores the item and its list entry and shows the
 * current state. setFavorite sends the inverted flag to an Item_setfavorite request and passes
 * this component along. settingIcon updates the toggle icons and the entry's mark and frame.
 * Unless skip_check is set, it also fixes the entry's selection or enabled state for the active
 * catalog category and closes the item detail window.
 */
using UnityEngine;

public class FavoriteSetting_Item : MonoBehaviour
{
	//アイテム
	private u_item itemData;

	private const float setAlpha = 0.5882353f;
	private const float favoAlpha = 0.6666667f;

	public GameObject onIcon;
	public GameObject offIcon;

	private GameObject itemObject;
	private CatalogItemOption catalogItemData;

	public void Initialize(u_item item_data, GameObject item_obj)
	{
		itemData = item_data;
		this.itemObject = item_obj;
		// A null item hides the toggle, but item_obj is still stored. catalogItemData stays unset
		// in that case.
		if (itemData != null)
		{
			// Later used by settingIcon to look up the entry's MenuItemUtility id when clearing
			// marks.
			this.catalogItemData = item_obj.transform.GetComponent<CatalogItemOption>();

			//表示
			this.gameObject.SetActive(true);
			//アイコン変更
			settingIcon(itemData.Favorite,true);
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}

	//アイテム
	void setFavorite()
	{
		if (itemData != null)
		{
			if (itemData.Favorite == false)
				SoundDrv.PlaySe("se1001");
			else
				SoundDrv.PlaySe("se1002");

			GameObject apiObj = new GameObject("setfavorite_apiobj");
			Item_setfavorite api = apiObj.AddComponent<Item_setfavorite>();
			api.startSet(itemData.Id, !itemData.Favorite, this);
		}
	}

	public void settingIcon(bool setting, bool skip_check = false)
	{
		if (setting)
		{
			onIcon.SetActive(true);
			offIcon.SetActive(false);
		}
		else
		{
			onIcon.SetActive(false);
			offIcon.SetActive(true);
		}

		// Without a list entry, only the toggle icons change.
		if (itemObject != null)
		{
			if (setting)
			{
				itemObject.transform.Find("FavoriteMark").gameObject.SetActive(true);
				itemObject.transform.Find("Window").GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_1";
			}
			else
			{
				itemObject.transform.Find("FavoriteMark").gameObject.SetActive(false);
				itemObject.transform.Find("Window").GetComponent<UISprite>().spriteName = "Menu_MemoriaFrame_0";
			}
		}

		if (!skip_check)
		{
			//注文可能状態の更新（再錬金素材）
			if (Menu_ItemListScript.CatalogCategory == MenuCommon.ItemCatalogCategory.LevelUpMaterial_alchemy)
			{
				//最終選択リストから削除
				int index = Menu_PartyScript.isAlreadySelectedMaterialBox(itemData.Id, false);
				// -1 means the item is not in the box. The slot is set to null rather than
				// removed, so the other entries keep their indices.
				if (index != -1) { Menu_PartyScript.MaterialBox[index] = null; }

				//素材としての選択状態を解除
				Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().setSelectMaterialMark( catalogItemData.gameObject.GetComponent<MenuItemUtility>().id, false, true );

				Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().checkEnableItemInList();

			}
			else if (Menu_ItemListScript.CatalogCategory == MenuCommon.ItemCatalogCategory.ItemList)
			{
				if (Menu_ItemListScript.IsSellMode == true)
				{
					Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().setSellMark(catalogItemData.gameObject.GetComponent<MenuItemUtility>().id, false, true);

					Menu_ItemListScript.MenuItemListScriptObject.GetComponent<Menu_ItemListScript>().checkSellItemList();
				}
			}
			else if(Menu_ItemListScript.CatalogCategory == MenuCommon.ItemCatalogCategory.SkillPrismMaterial ||
			        Menu_ItemListScript.CatalogCategory == MenuCommon.ItemCatalogCategory.RecycleWeapon)
			{
				if(itemObject != null)
				{
					DisableDisplayLabel dd = itemObject.GetComponent<DisableDisplayLabel>();
					
					// A favorite entry is disabled with a reason label. For RecycleWeapon, an
					// entry with no LearningAdditional entries is also disabled when it is not a
					// favorite. Every other case re-enables the entry.
					if(setting == true)
					{
						dd.isEnabled = true;
						dd.reason = "お気に入り";
						itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
					}
					else if(Menu_ItemListScript.CatalogCategory == MenuCommon.ItemCatalogCategory.RecycleWeapon &&
					        itemData.LearningAdditional.Count == 0)
					{
						dd.isEnabled = true;
						dd.reason = "選択不可";
						itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(false);
					}
					else
					{
						dd.isEnabled = false;
						itemObject.GetComponent<ItemTemplateEnabledManager>().setEnabled(true);
					}
				}
			}

			if (MainMenuScript.ItemDetailWindow.activeSelf) { MainMenuScript.closeItemDetailWindow(); }
		}
	}

}
