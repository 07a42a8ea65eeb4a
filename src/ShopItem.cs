/*
 * Shows one shop entry. setLabel fills the name, price and optional description, picks the frame
 * sprite and sale pop from the item status, and stores the ShopScript so that a later click passes
 * this entry's ID to it.
 */
using System;
using UnityEngine;

/// <summary>ショップ項目を表示する。ショップ項目に関する処理をする</summary>
public class ShopItem : MonoBehaviour
{
	public int ID;
	private ShopScript shopScript;
	//アイテム名
	public UILabel Item;
	//価格
	public UILabel Price;
	//説明
	public UILabel Discription;
	/// <summary>セール中に表示されるポップGO</summary>
	public GameObject	goSalePop;
	/// <summary>入れ物のスプライト（制限付き）</summary>
	public UISprite usWindow;
	/// <summary>セール情報の表示テキスト用ラベル</summary>
	public UILabel ulSaleInfo;
	/// <summary>説明ボタンGO</summary>
	public GameObject goDiscription;

	private void OnClickShopList()
	{
		// Until setLabel has run, the reference is null and clicks are ignored.
		if (shopScript != null) {
			shopScript.OnClick(ID);
		}
	}
	//ラベル設定
	public void setLabel(string title, string price, string discription, ShopScript script, ShopScript.ItemParam i_param)
	{
		Item.text = title;
		Price.text = price;
		// Any status other than Non or Limited leaves the pop, frame sprite and sale text as they
		// were.
		switch (i_param.Status)
		{
			case ShopScript.ShopItemStatus.Non:
				goSalePop.SetActive(false);
				usWindow.spriteName = "Menu_SlotButton_0";
				break;
			case ShopScript.ShopItemStatus.Limited:
				goSalePop.SetActive(true);
				usWindow.spriteName = "Menu_ShopSaleFrame_0";
				// 表示情報の設定
				ulSaleInfo.text = i_param.Info;
				break;
		}
		// A null or empty description hides the button, and the label keeps its old text.
		if(String.IsNullOrEmpty(discription)){
			goDiscription.SetActive(false);
		}else{
			goDiscription.SetActive(true);
			Discription.text = discription;
		}
		shopScript = script;
	}


}
