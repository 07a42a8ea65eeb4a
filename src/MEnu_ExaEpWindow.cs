/*
 * Runs a gem-for-eP shop as a lazily created singleton window. GetInstance loads the prefab once
 * into goMySelf, and InitEpWindow activates it and calls Open, which builds one row per
 * Menu_ExaBattlia.ePShopList entry. selectItem handles a chosen row: it checks gems, asks yes/no
 * and then buys through yesBuy, and every dialog ends in returnMenu, which shows the list again.
 * isMenu and isClick gate input so that only one selection is handled at a time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ePショップウィンドウ。ジェムを使ってePを購入する（エクサバトリア・エンドレス共通）
/// </summary>
public class MEnu_ExaEpWindow : MonoBehaviour
{
	public enum eStatus
	{
		startEp,	// 開いてから未購入
		buyEp,		// 購入済
	}

	private static GameObject goMySelf = null;
	/// <summary>
	/// Status is reset to startEp by each Open and set to buyEp by a successful purchase. Being
	/// static, it keeps its value after the window closes until the next Open.
	/// </summary>
	private static eStatus status = eStatus.startEp;

	public API_Access apiAcs;
	public GameObject windowParent;		// ショップ一覧ウィンドウ
	public GameObject ScrollGrid;
	public GameObject ScrollOriginalObj;
	public UILabel ulMessage;

	private EXA_EP_FROM_TYPE fromType;
	private Menu_ExaBattlia.ePShop selectShop;
	private bool isMenu;		// 一覧表示中（確認ダイアログ中はfalse）
	/// <summary>
	/// isClick is set by the first selection and cleared only when ShowMenu runs again, which
	/// blocks repeated taps while a dialog is up.
	/// </summary>
	private bool isClick;

	public static eStatus Status
	{
		get { return status; }
	}

	public static GameObject GetInstance()
	{
		if (goMySelf == null)
		{
			// The new instance starts inactive until InitEpWindow activates it.
			goMySelf = Instantiate(Resources.Load("Prefab/MEnu_ExaEpWindow")) as GameObject;
			goMySelf.name = "MEnu_ExaEpWindow";
			goMySelf.SetActive(false);
		}
		return goMySelf;
	}

	/// <summary>0:eP不足で開く 1:ボタンから開く</summary>
	public static void InitEpWindow(int from_type)
	{
		InitEpWindow((EXA_EP_FROM_TYPE)from_type);
	}

	public static void InitEpWindow(EXA_EP_FROM_TYPE from_type)
	{
		GameObject go = GetInstance();
		go.SetActive(true);
		go.GetComponent<MEnu_ExaEpWindow>().Open(from_type);
	}

	public static bool IsOpen()
	{
		return goMySelf != null && goMySelf.activeSelf;
	}

	public static bool IsMenuOpen()
	{
		return IsOpen() && goMySelf.GetComponent<MEnu_ExaEpWindow>().isMenu;
	}

	public static void DestroyMySelf()
	{
		if (goMySelf != null)
		{
			Destroy(goMySelf);
			goMySelf = null;
		}
	}

	private void Open(EXA_EP_FROM_TYPE from_type)
	{
		fromType = from_type;
		status = eStatus.startEp;
		isClick = false;
		MainMenuScript.EscapekeyEnabled = false;

		ScrollOriginalObj.SetActive(true);
		// Rows are destroyed from the last index down and then detached. Destroy takes effect
		// later, so without detaching, the old children would still sit under the grid while new
		// rows are added.
		for (int i = ScrollGrid.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(ScrollGrid.transform.GetChild(i).gameObject);
		}
		ScrollGrid.transform.DetachChildren();
		int index = 0;
		foreach (Menu_ExaBattlia.ePShop shop in Menu_ExaBattlia.ePShopList)
		{
			GameObject goCnt = (GameObject)Instantiate(ScrollOriginalObj);
			goCnt.transform.parent = ScrollGrid.transform;
			// Rows are placed by hand 100 units apart, so the third shop sits at y = -200.
			goCnt.transform.localPosition = new Vector3(0f, -100f * index, 0f);
			goCnt.transform.localScale = Vector3.one;
			goCnt.name = "Contents" + index;
			Menu_ExaEpShopDragContents contents = goCnt.GetComponent<Menu_ExaEpShopDragContents>();
			contents.epWindow = this;
			contents.setData(shop);
			index++;
		}
		ScrollOriginalObj.SetActive(false);
		ShowMenu();
	}

	private void ShowMenu()
	{
		isMenu = true;
		isClick = false;
		windowParent.SetActive(true);
		string msg = "ePを購入します\n所持eP：" + MenuCommon.UserPoint.FriendPoint;
		if (fromType == EXA_EP_FROM_TYPE.Shortage)
		{
			msg = "ePが足りません\n所持eP：" + MenuCommon.UserPoint.FriendPoint;
		}
		ulMessage.text = msg;
	}

	private void HideMenu()
	{
		isMenu = false;
		windowParent.SetActive(false);
	}

	/// <summary>Menu_ExaEpShopDragContents から呼ばれる</summary>
	public void selectItem(Menu_ExaBattlia.ePShop shop)
	{
		if (!isMenu || isClick || shop == null)
		{
			return;
		}
		isClick = true;
		JalvodexUtility.PlaySE_OK();
		selectShop = shop;
		HideMenu();
		// A price above the held gems gets an OK window instead of the purchase question. With 20
		// gems a price of 30 stops here, while a price equal to the gems goes on.
		if (shop.price > MenuCommon.UserPoint.Gem)
		{
			Utility.dispUtilityWindow(MenuCommon.WindowType.OK, "ジェムが足りません", Vector2.zero, gameObject, "returnMenu", "はい");
			return;
		}
		Utility.dispUtilityWindow(MenuCommon.WindowType.YES_NO,
			string.Format("ジェム{0}個を使って\n{1}ePを購入しますか？", shop.price, shop.ep), Vector2.zero,
			gameObject, "yesBuy", "はい", gameObject, "returnMenu", "いいえ", false);
	}

	private void yesBuy()
	{
		JalvodexUtility.PlaySE_OK();
		Utility.HideUtilityWindow();
		Utility.startIndicator();
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("id", selectShop.id);
		apiAcs.StartAccess(DefineURL.EXABATTLIA_BUY_EP, data, successBuy, failureBuy, false, false);
	}

	private void successBuy(Dictionary<string, object> retDat)
	{
		Utility.endIndicator();
		Dictionary<string, object> returnData = (Dictionary<string, object>)retDat["returnData"];
		// The gem and eP balances are taken from the reply rather than computed locally.
		MenuCommon.UserPoint.Gem = int.Parse(returnData["gem"].ToString());
		MenuCommon.UserPoint.FriendPoint = int.Parse(returnData["fp"].ToString());
		MainMenuScript.MenuUINumUpdate = true;
		status = eStatus.buyEp;
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, selectShop.ep + "ePを購入しました", Vector2.zero, gameObject, "returnMenu", "はい");
	}

	private void failureBuy(Dictionary<string, object> retDat)
	{
		Utility.endIndicator();
		string msg = "通信に失敗しました";
		// The reply's errorMessage replaces the fixed failure text whenever it is present.
		if (retDat.ContainsKey("returnData"))
		{
			Dictionary<string, object> returnData = retDat["returnData"] as Dictionary<string, object>;
			if (returnData != null && returnData.ContainsKey("errorMessage"))
			{
				msg = returnData["errorMessage"].ToString();
			}
		}
		Utility.dispUtilityWindow(MenuCommon.WindowType.OK, msg, Vector2.zero, gameObject, "returnMenu", "はい");
	}

	private void returnMenu()
	{
		JalvodexUtility.PlaySE_OK();
		Utility.HideUtilityWindow();
		ShowMenu();
	}

	private void ClickClose()
	{
		if (!isMenu || isClick)
		{
			return;
		}
		JalvodexUtility.PlaySE_OK();
		// Deactivating triggers OnDisable, which clears isMenu and sets
		// MainMenuScript.EscapekeyEnabled back to true.
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (isMenu && Input.GetKeyDown(KeyCode.Escape))
		{
			ClickClose();
		}
	}

	void OnDisable()
	{
		isMenu = false;
		MainMenuScript.EscapekeyEnabled = true;
	}
}
