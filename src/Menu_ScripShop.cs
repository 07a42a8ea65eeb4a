/*
 * Scrip-exchange body menu. getCatalog receives a CategoryTabSet and requests that catalog,
 * successCatalog turns the reply into m_scrip_trade entries, and makeList clones one row per
 * entry, disabling the collider of rows CanTrade rejects. A row press opens a yes/no window whose
 * はい runs execTrade, and its reply is applied to local stock, items, characters and counts before
 * the list is rebuilt. startWait and endWait bracket each request with an indicator and input
 * mask, and every reply path calls endWait.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// スクリップ交換(素材を払って品物と交換する)のボディメニュー
/// </summary>
public class Menu_ScripShop : BodyMenuBase
{
	/// <summary>開くカテゴリとタブ</summary>
	public class CategoryTabSet
	{
		public int category;
		public int tab_id;
	}

	public static GameObject MenuScripShopObject { get; private set; }

	public API_Access apiAcs;
	public GameObject tradeTemplate;
	public GameObject tradeGrid;

	/// <summary>
	/// Last requested category and tab, replaced by getCatalog with the object it is passed.
	/// </summary>
	private CategoryTabSet nowParam = new CategoryTabSet();
	private List<m_scrip_trade> tradeList = new List<m_scrip_trade>();
	/// <summary>
	/// Trade chosen in pushTrade and used by execTrade and successTrade; it is one of the entries
	/// in tradeList.
	/// </summary>
	private m_scrip_trade selectTrade;

	private void Awake()
	{
		MenuScripShopObject = this.gameObject;
	}

	public override GameObject Initialize()
	{
		return this.gameObject;
	}

	/// <summary>素材(mat_id)の所持数</summary>
	public static uint GetMaterialNum(int mat_id)
	{
		uint num = 0;
		// Adds up every stock entry whose Iid matches; 0 when none does.
		foreach (u_stock stock in MenuCommon.UserItem.Stock.Values)
		{
			if (stock.Iid == mat_id)
			{
				num += stock.Num;
			}
		}
		return num;
	}

	/// <summary>交換できるか(素材が足り、交換回数が残っている)</summary>
	public static bool CanTrade(m_scrip_trade trade, uint mat_num)
	{
		// A TradeLimit of 0 means no limit. Example: a limit of 3 with 3 trades done is refused.
		if (trade.TradeLimit > 0 && trade.UserTradedNum >= trade.TradeLimit)
		{
			return false;
		}
		// Uses the device clock, so a trade past its LimitedEnd is refused.
		if (trade.LimitedEnd.HasValue && trade.LimitedEnd.Value < DateTime.Now)
		{
			return false;
		}
		// Example: 5 owned against a MatAmount of 5 passes.
		return mat_num >= trade.MatAmount;
	}

	private void getCatalog(object param)
	{
		nowParam = (CategoryTabSet)param;
		MainMenuScript.changeCategory(MenuCommon.MenuType.Shop);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		// Falls back to the default title when scripCategoryData has no entry for the category.
		string name = Shop_Main.scripCategoryData.ContainsKey(nowParam.category) ? Shop_Main.scripCategoryData[nowParam.category].Name : "スクリップ交換";
		MainMenuScript.setSubCategoryName(name, false);
		var post = new Dictionary<string, object>();
		post.Add("category_no", nowParam.category);
		post.Add("tab_id", nowParam.tab_id);
		startWait();
		apiAcs.StartAccess(DefineURL.MOGSHOP_GET_CATALOG, post, successCatalog, failure, false, false);
	}

	private void successCatalog(Dictionary<string, object> retDat)
	{
		endWait();
		tradeList.Clear();
		if (retDat.ContainsKey("catalog"))
		{
			foreach (Dictionary<string, object> d in (Dictionary<string, object>[])retDat["catalog"])
			{
				tradeList.Add(new m_scrip_trade(d));
			}
		}
		makeList();
	}

	private void makeList()
	{
		for (int i = tradeGrid.transform.childCount - 1; i >= 0; i--)
		{
			Destroy(tradeGrid.transform.GetChild(i).gameObject);
		}
		tradeTemplate.SetActive(true);
		for (int i = 0; i < tradeList.Count; i++)
		{
			m_scrip_trade trade = tradeList[i];
			GameObject obj = Instantiate(tradeTemplate) as GameObject;
			obj.transform.parent = tradeGrid.transform;
			obj.transform.localPosition = new Vector3(0f, -120f * i, 0f);
			obj.transform.localScale = Vector3.one;
			obj.name = "Trade" + i;
			obj.transform.Find("Name").GetComponent<UILabel>().text = MenuCommon.GetItemName((int)trade.ResKind, trade.ResId);
			obj.transform.Find("Cost").GetComponent<UILabel>().text = string.Format("{0} x{1}", MenuCommon.GetItemName((int)Define.eItemType.stock, trade.MatId), trade.MatAmount);
			// Example: a limit of 5 with 2 done shows あと3回; unlimited trades show nothing.
			string limit = trade.TradeLimit > 0 ? string.Format("あと{0}回", trade.TradeLimit - trade.UserTradedNum) : string.Empty;
			obj.transform.Find("Limit").GetComponent<UILabel>().text = limit;
			bool enable = CanTrade(trade, GetMaterialNum(trade.MatId));
			// Rows that fail CanTrade stay visible but take no presses.
			obj.GetComponent<Collider>().enabled = enable;
			UIButtonMessage ubm = obj.GetComponent<UIButtonMessage>();
			ubm.target = this.gameObject;
			ubm.functionName = "pushTrade";
		}
		tradeTemplate.SetActive(false);
	}

	private void pushTrade(GameObject row)
	{
		// By the time a row can be pressed the destroyed rows are gone, so its sibling index is
		// its tradeList index.
		int index = row.transform.GetSiblingIndex();
		if (index < 0 || index >= tradeList.Count)
		{
			return;
		}
		JalvodexUtility.PlaySE_OK();
		selectTrade = tradeList[index];
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.YES_NO,
			string.Format("{0}と交換しますか？", MenuCommon.GetItemName((int)selectTrade.ResKind, selectTrade.ResId)),
			Vector2.zero, gameObject, "execTrade", "はい", gameObject, "closeWindow", "いいえ", false);
	}

	private void closeWindow()
	{
		MainMenuScript.closeMenuWindow();
	}

	private void execTrade()
	{
		MainMenuScript.closeMenuWindow();
		JalvodexUtility.PlaySE_OK();
		var post = new Dictionary<string, object>();
		post.Add("trade_id", selectTrade.Id);
		startWait();
		apiAcs.StartAccess(DefineURL.MOGSHOP_ITEM_EXCHANGE, post, successTrade, failure, false, false);
	}

	private void successTrade(Dictionary<string, object> retDat)
	{
		endWait();
		// An error reply changes no local data and only shows the failure message.
		if (retDat.ContainsKey("errorCode"))
		{
			MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "交換できませんでした", Vector2.zero, gameObject, "closeWindow", "はい", null, null, "いいえ", false);
			return;
		}
		// 払った素材・もらった品物を反映
		if (retDat.ContainsKey("stock_data"))
		{
			foreach (Dictionary<string, object> d in (Dictionary<string, object>[])retDat["stock_data"])
			{
				MenuCommon.getScripForLocal(d);
			}
		}
		if (retDat.ContainsKey("item_data"))
		{
			foreach (Dictionary<string, object> d in (Dictionary<string, object>[])retDat["item_data"])
			{
				MenuCommon.getItemForLocal(d);
			}
		}
		if (retDat.ContainsKey("char_data"))
		{
			foreach (Dictionary<string, object> d in (Dictionary<string, object>[])retDat["char_data"])
			{
				MenuCommon.getCharacterForLocal(d);
			}
		}
		MenuCommon.getNumForLocal(retDat);
		// The traded count is raised locally so the rebuilt list's limit text and CanTrade include
		// this trade.
		selectTrade.UserTradedNum++;
		makeList();
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "交換しました", Vector2.zero, gameObject, "closeWindow", "はい", null, null, "いいえ", false);
	}

	private void failure(Dictionary<string, object> retDat)
	{
		endWait();
		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, "通信に失敗しました", Vector2.zero, gameObject, "closeWindow", "はい", null, null, "いいえ", false);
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
