/*
 * Confirmation window for using an item. dispWindow stores the item and shows the window. Yes
 * starts Item_usecommand with the item id and this window, which calls finishUseItem to hide it
 * and flag the menu numbers for refresh; No only hides it.
 */
using UnityEngine;

/// <summary>
/// アイテム(使用できる所持品)を使うかの確認ウィンドウ
/// </summary>
public class ItemUseWindow : MonoBehaviour
{
	public UILabel itemName;
	public UILabel message;

	private u_item targetItem;

	/// <summary>item を使うか確認する</summary>
	public void dispWindow(u_item item)
	{
		targetItem = item;
		itemName.text = item.getItemName();
		message.text = "このアイテムを使用しますか？";
		this.gameObject.SetActive(true);
	}

	public bool isEnableWindow()
	{
		return this.gameObject.activeSelf;
	}

	public void selectYes()
	{
		SoundDrv.PlaySe("se1001");
		GameObject apiObj = new GameObject("item_usecommand_apiobj");
		Item_usecommand api = apiObj.AddComponent<Item_usecommand>();
		// The window stays open until finishUseItem is called.
		api.startUse(targetItem.Id, this);
	}

	public void selectNo()
	{
		SoundDrv.PlaySe("se1001");
		this.gameObject.SetActive(false);
	}

	/// <summary>使い終わった(Item_usecommandから)</summary>
	public void finishUseItem()
	{
		this.gameObject.SetActive(false);
		MainMenuScript.MenuUINumUpdate = true;
	}
}
