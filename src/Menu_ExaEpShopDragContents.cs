/*
 * Shows one eP shop entry's eP amount and gem price, and passes that entry to epWindow.selectItem
 * on tap.
 */
using UnityEngine;

public class Menu_ExaEpShopDragContents : MonoBehaviour {

	public MEnu_ExaEpWindow epWindow;
	public UILabel ulEP;
	public UILabel ulGem;
	public Menu_ExaBattlia.ePShop e_shop;

	public void setData( Menu_ExaBattlia.ePShop es ){
		ulEP.text = es.ep.ToString()+"eP";
		ulGem.text = es.price.ToString();
		e_shop = es;
	}

	void OnButton(){
		epWindow.selectItem(e_shop);
	}
}
