/*
 * Runs the gem shop. OnStart fetches the product list along with the age and monthly spending
 * state, then builds one row per product from a template. A tap starts a chain of server calls
 * tied together by buyIndex and transactionID: age entry if needed, a limit check, creating a
 * transaction, paying through StoreBilling, then either cancelling the unpaid transaction or
 * verifying the receipt. isBuying blocks new taps until the result window closes or age entry is
 * cancelled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ジェムショップ。商品一覧の表示と購入(年齢確認・購入上限の確認・取引の作成・ストアでの支払い・レシートの検証)
/// </summary>
public class ShopScript : MonoBehaviour
{
	public enum ShopItemStatus
	{
		Non = 0,		// 通常
		Limited = 1,	// 期間限定・回数限定
	}

	/// <summary>商品一つ分</summary>
	public class ItemParam
	{
		public string ProductID { get; set; }
		public string Name { get; set; }
		public int Price { get; set; }
		public int Gem { get; set; }
		public string Description { get; set; }
		public ShopItemStatus Status { get; set; }
		public string Info { get; set; }
	}

	/// <summary>自オブジェクト(ショップを抜ける時に消される)</summary>
	public static GameObject goMySelf;

	/// <summary>年齢が登録済みか</summary>
	public static bool IsAgeSet { get; set; }
	/// <summary>今月の購入上限(円、0以下は上限なし)と今月の購入額</summary>
	public static int MonthLimit { get; set; }
	public static int MonthSpent { get; set; }

	public API_Access apiAcs;
	public GameObject itemTemplate;
	public GameObject itemGrid;

	private List<ItemParam> itemList = new List<ItemParam>();
	/// <summary>
	/// Set on a tap and cleared only by closeResult or cancelSetAge, so a second tap during a
	/// purchase is ignored.
	/// </summary>
	private bool isBuying = false;
	/// <summary>
	/// Index into itemList, used by every step of one purchase.
	/// </summary>
	private int buyIndex = -1;
	/// <summary>
	/// Issued by the server in successTransaction and sent back with the cancel or verify request.
	/// </summary>
	private string transactionID = string.Empty;

	public static ShopScript GetInstance()
	{
		if (goMySelf == null)
		{
			// AddComponent runs Awake at once on the new active object, which sets goMySelf before
			// it is read below.
			GameObject go = new GameObject("ShopScript");
			go.AddComponent<ShopScript>();
		}
		return goMySelf.GetComponent<ShopScript>();
	}

	private void Awake()
	{
		goMySelf = this.gameObject;
		// Keeps an accessor assigned in the scene; otherwise adds one.
		if (apiAcs == null)
		{
			apiAcs = this.gameObject.AddComponent<API_Access>();
		}
	}

	public List<ItemParam> ItemList { get { return itemList; } }

	// 画面を開いた時(Menu_Rootから)
	private void OnStart()
	{
		isBuying = false;
		Menu_DownloadingScript.startIndicator();
		MainMenuScript.dispMenuInputMask();
		apiAcs.StartAccess(DefineURL.SHOP_GET_ITEM_DAT, new Dictionary<string, object>(), successItemList, failure, false, false);
	}

	private void successItemList(Dictionary<string, object> retDat)
	{
		endWait();
		// Any value other than 1 counts as not set.
		IsAgeSet = Convert.ToInt32(retDat["age_set"]) == 1;
		MonthLimit = Convert.ToInt32(retDat["month_limit"]);
		MonthSpent = Convert.ToInt32(retDat["month_spent"]);
		itemList.Clear();
		foreach (Dictionary<string, object> d in (Dictionary<string, object>[])retDat["item"])
		{
			ItemParam p = new ItemParam();
			p.ProductID = Convert.ToString(d["product_id"]);
			p.Name = Convert.ToString(d["name"]);
			p.Price = Convert.ToInt32(d["price"]);
			p.Gem = Convert.ToInt32(d["gem"]);
			// description and info are optional keys; missing ones become empty strings.
			p.Description = d.ContainsKey("description") ? Convert.ToString(d["description"]) : string.Empty;
			// 限定販売中の商品(ShopSaleCheck.limitedID)は限定表示にする
			p.Status = (Convert.ToInt32(d["id"]) == ShopSaleCheck.limitedID) ? ShopItemStatus.Limited : ShopItemStatus.Non;
			p.Info = d.ContainsKey("info") ? Convert.ToString(d["info"]) : string.Empty;
			itemList.Add(p);
		}
		makeList();
	}

	private void makeList()
	{
		for (int i = itemGrid.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(itemGrid.transform.GetChild(i).gameObject);
		}
		// The template is switched on only while cloning, so the clones start active while the
		// template itself stays hidden.
		itemTemplate.SetActive(true);
		for (int i = 0; i < itemList.Count; i++)
		{
			GameObject obj = Instantiate(itemTemplate) as GameObject;
			// Setting parent this way keeps the world transform, which is why the local scale is
			// set back to one two lines below.
			obj.transform.parent = itemGrid.transform;
			// Rows step 130 units down: row 2 sits at y = -260.
			obj.transform.localPosition = new Vector3(0f, -130f * i, 0f);
			obj.transform.localScale = Vector3.one;
			obj.name = "ShopItem" + i;
			ShopItem item = obj.GetComponent<ShopItem>();
			item.ID = i;
			item.setLabel(itemList[i].Name, "￥" + itemList[i].Price, itemList[i].Description, this, itemList[i]);
		}
		itemTemplate.SetActive(false);
	}

	//==================================================================
	// 購入
	//==================================================================
	/// <summary>商品がタップされた</summary>
	public void OnClick(int id)
	{
		// Out-of-range ids and taps during a purchase are dropped without a sound.
		if (isBuying || id < 0 || id >= itemList.Count)
		{
			return;
		}
		isBuying = true;
		buyIndex = id;
		JalvodexUtility.PlaySE_OK();
		if (!IsAgeSet)
		{
			// 年齢が未登録なら先に年齢を入れてもらう
			GameObject win = Shop_AgeWindow.GetInstance();
			win.SetActive(true);
			win.GetComponent<Shop_AgeWindow>().OpenEditWindow(this);
			return;
		}
		checkLimit();
	}

	/// <summary>年齢の登録が済んだ(Shop_AgeWindowから)</summary>
	public void finishSetAge(int limit, int spent)
	{
		IsAgeSet = true;
		MonthLimit = limit;
		MonthSpent = spent;
		checkLimit();
	}

	/// <summary>年齢の登録をやめた</summary>
	public void cancelSetAge()
	{
		isBuying = false;
	}

	/// <summary>上限があって今月の購入額にこの商品を足すと超えるならfalse</summary>
	public static bool IsInLimit(int limit, int spent, int price)
	{
		// With a limit of 10000 and 9500 spent, a price of 480 gives 9980 and passes, while 980
		// gives 10480 and fails. A limit of 0 or less always passes.
		return limit <= 0 || spent + price <= limit;
	}

	private void checkLimit()
	{
		var post = new Dictionary<string, object>();
		post.Add("product_id", itemList[buyIndex].ProductID);
		startWait();
		apiAcs.StartAccess(DefineURL.SHOP_CHECK_LIMIT, post, successCheckLimit, failure, false, false);
	}

	private void successCheckLimit(Dictionary<string, object> retDat)
	{
		// The server's figures replace the ones from the list request before the check is made.
		MonthLimit = Convert.ToInt32(retDat["month_limit"]);
		MonthSpent = Convert.ToInt32(retDat["month_spent"]);
		if (!IsInLimit(MonthLimit, MonthSpent, itemList[buyIndex].Price))
		{
			endWait();
			showResult(string.Format("今月の購入上限({0}円)を超えるため\n購入できません", MonthLimit));
			return;
		}
		var post = new Dictionary<string, object>();
		post.Add("product_id", itemList[buyIndex].ProductID);
		// The wait indicator from checkLimit stays up through the transaction and the payment.
		apiAcs.StartAccess(DefineURL.SHOP_MAKE_TRANSACTION, post, successTransaction, failure, false, false);
	}

	private void successTransaction(Dictionary<string, object> retDat)
	{
		transactionID = Convert.ToString(retDat["transaction_id"]);
		StoreBilling.Purchase(itemList[buyIndex].ProductID, transactionID, finishPurchase);
	}

	private void finishPurchase(bool paid, string receipt)
	{
		var post = new Dictionary<string, object>();
		post.Add("transaction_id", transactionID);
		if (!paid)
		{
			// 支払われなかった取引は取り消す
			apiAcs.StartAccess(DefineURL.SHOP_CANCEL_TRANSACTION, post, (ret) => {
				endWait();
				showResult("購入を完了できませんでした");
			}, failure, false, false);
			return;
		}
		// A receipt is added only for a paid purchase and is sent together with the transaction
		// id.
		post.Add("receipt", receipt);
		apiAcs.StartAccess(DefineURL.SHOP_IAB_VERIFY, post, successVerify, failure, false, false);
	}

	private void successVerify(Dictionary<string, object> retDat)
	{
		endWait();
		// A reply that contains errorCode is reported as unconfirmed and changes neither gems nor
		// spending.
		if (retDat.ContainsKey("errorCode"))
		{
			showResult("購入を確認できませんでした");
			return;
		}
		// The gem count is taken from the server as a total, not added to the current one.
		MenuCommon.UserPoint.Gem = Convert.ToInt32(retDat["gem"]);
		MonthSpent = Convert.ToInt32(retDat["month_spent"]);
		MainMenuScript.MenuUINumUpdate = true;
		showResult(string.Format("{0}を購入しました", itemList[buyIndex].Name));
	}

	private void failure(Dictionary<string, object> retDat)
	{
		endWait();
		showResult("通信に失敗しました");
	}

	private void showResult(string message)
	{
		// closeResult, which clears isBuying, is named as the callback for the button.
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, message, Vector2.zero, gameObject, "closeResult", "はい", null, null, "いいえ", false);
	}

	private void closeResult()
	{
		MainMenuScript.closeMenuWindow();
		isBuying = false;
	}

	private void startWait()
	{
		Menu_DownloadingScript.startIndicator();
		MainMenuScript.dispMenuInputMask();
	}

	private void endWait()
	{
		Menu_DownloadingScript.endIndicator();
		MainMenuScript.closeMenuInputMask();
	}
}
