/*
 * Builds the shop's top page: OnStart shows the sale banner from Shop_Main's static sale fields,
 * replaces the scrip category rows with one instantiated row per entry in
 * Shop_Main.scripCategoryData, and sets up the shared menu UI and scroll bar. Update then waits
 * until the BodyCommonDraggableSetting reports it is initialized, and applies clipping and scroll
 * loading once. ClickGemShop hands off to the Shop_Main found above this object.
 */
using UnityEngine;

public class Shop_Top : MonoBehaviour {

	/// <summary>
	/// Blocks repeat taps on the gem shop button; only OnStart clears it, so one tap is accepted
	/// per OnStart.
	/// </summary>
	private bool isClick;

	public GameObject goSale;
	public UILabel ulSaleLimit;

	public GameObject scripItemTemplate;
	public Transform scripShopParent;
	
	public void OnStart(){
		isClick = false;
		goSale.SetActive(Shop_Main.isSale);
		if (goSale.activeSelf){
			ulSaleLimit.text = Shop_Main.salelimit;
		}
		
		MainMenuScript.MainMenuScriptObject.GetComponent<MainMenuScript>().tabManager.SelectTab = 0;
		int childCount = scripShopParent.childCount;
		// Rows from an earlier OnStart are destroyed so repeated calls don't stack duplicate rows.
		for (int i = childCount - 1; i >= 0; i--){
			GameObject.Destroy(scripShopParent.GetChild(i).gameObject);
		}
		ScripShop_Category.notifCount = 0;
		int num2 = 0;
		foreach (var pair in Shop_Main.scripCategoryData){
			GameObject obj2 = GameObject.Instantiate(scripItemTemplate) as GameObject;
			Vector3 localPosition = obj2.transform.localPosition;
			obj2.transform.parent = scripShopParent;
			obj2.transform.localScale = Vector3.one;
			// Each row sits 120 units below the previous one: row 0 keeps the template's y, and
			// row 3 is at y - 360.
			obj2.transform.localPosition = new Vector3(localPosition.x, localPosition.y + (-120 * num2), localPosition.z);
			obj2.GetComponent<ScripShop_Category>().Initialize(num2, pair.Value);
			num2++;
			if (pair.Value.Notif){
				ScripShop_Category.notifCount++;
			}
		}

		if (Shop_Main.scripCategoryData.Count > 0){
			MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[0x39]);
		}else{
			MainMenuScript.updateMaterialWindow(MenuCommon.ActivityTextDataDict[0x38]);
		}
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		base.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		dragSetting = base.GetComponent<BodyCommonDraggableSetting>();
		base.GetComponent<BodyCommonDraggableSetting>().changeDispDetail(false);
		base.transform.localPosition = Vector3.zero;
		// Cleared so that Update redoes the clipping reset for the newly built list.
		isDragSettingInit = false;
		if (!(MainMenuScript.IsTutorial)){
			MenuCommon.SetMenuTutorial(TutorialCommon.eMenuTuto.shop);
		}
		ShopSaleCheck.IconOff();
	}

	private bool isDragSettingInit;
	private BodyCommonDraggableSetting dragSetting;
	private void Update(){
		if (!(isDragSettingInit) && dragSetting.IsAlreadyInit){
			isDragSettingInit = true;
			base.transform.localPosition = Vector3.zero;
			base.GetComponent<BodyCommonDraggableSetting>().clippingReset();
			base.GetComponent<BodyCommonDraggableSetting>().loadScrollLater(5);
		}
	}
	
	private void ClickGemShop(){
		if (isClick) return;
		isClick = true;
		JalvodexUtility.PlaySE_OK();

		Transform parenttran = Find.FindParent(this.gameObject.transform,"Menu_Shop");
		Shop_Main main = parenttran.GetComponent<Shop_Main>();
		main.TapGemShop();
	}
}
