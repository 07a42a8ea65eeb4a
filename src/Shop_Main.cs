/*
 * Opens the shop top screen. ShopTopActive masks input, starts the indicator and requests the sale
 * event. Both the success and failure handlers rebuild the scrip categories and start a coroutine
 * that loads the category atlas from an asset bundle. After a download error, a null bundle or a
 * failed atlas lookup, finishLoadScripShopBanner still runs, which ends the indicator, unmasks
 * input and loads the top prefab. Static fields hold the sale state, categories and atlas for
 * other screens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Shop用 メインメニュー制御スクリプト
/// <summary>ショップメニュー画面を表示する時に使用するスクリプト。</summary>
public class Shop_Main : BodyMenuBase
{
    /// <summary>自オブジェクト格納用 static</summary>
    private static GameObject gobjMyself;
    /// <summary>ショップでセールをしているか</summary>
    public static bool isSale = false;
    /// <summary>
    /// Set from the sale response's "salelimit" entry; it is empty when that key is missing or the
    /// request fails.
    /// </summary>
    public static string salelimit;
    /// <summary>JSON問い合わせ用スクリプト格納コンポーネント</summary>
    public API_Access apiAcs;
    /// <summary>自身のアンカーオブジェクト格納コンポーネント</summary>
    public Menu_Root rootAnc;
    /// <summary>
    /// Keyed by category_no and cleared before each rebuild.
    /// </summary>
    public static Dictionary<int, m_scrip_category> scripCategoryData = new Dictionary<int, m_scrip_category>();
    public static Dictionary<int, m_scrip_tab> scripTabData = new Dictionary<int, m_scrip_tab>();
    public static Dictionary<int, m_scrip_limit_target> scripLimitTarget = new Dictionary<int, m_scrip_limit_target>();
    public static UIAtlas scripCategoryAtlas = null;
    /// <summary>自分自身をオブジェクト型で返 返り値はthis.gameobject</summary>
    public static GameObject GobjMyself { get { return Shop_Main.gobjMyself; } }

    /// <summary>自分のゲームオブジェクトを取得する</summary>
    private void Awake(){
        // Static, so the last instance to wake replaces any earlier one.
        gobjMyself = this.gameObject;
    }

    /// <summary>ボディ側メニュー初期化処理</summary>
    /// <returns>自身のゲームオブジェクト</returns>
	public override GameObject Initialize()
	{
		return this.gameObject;
	}
	// 最初に開く画面
	private void ShopTopActive()
	{
		rootAnc.setActive(null,false);
		// Cleared so the previous atlas is not used while the new one loads.
		scripCategoryAtlas = null;
		// インディケーター開始
		Menu_DownloadingScript.startIndicator();
		MainMenuScript.dispMenuInputMask();
		// Reset here so that only a successful sale response sets it true.
		isSale = false;
		MainMenuScript.changeCategory(MenuCommon.MenuType.Shop);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ScrollActivity, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName(string.Empty,false);
		// セールステータスの取得
		var dat = new Dictionary<string,object>();
		dat.Clear();
		apiAcs.StartAccess(DefineURL.SHOP_GET_SALE_EVENT,dat,successSaleEvent,failureSaleEvent,false,false);
	}
	private void successSaleEvent(Dictionary<string,object> retDat)
	{
		isSale = true;
		salelimit = string.Empty;
		if(retDat.ContainsKey("salelimit")) {
			salelimit = retDat["salelimit"].ToString();
		}
		// スクリップ情報のクリア
		scripCategoryData.Clear();
		if(retDat.ContainsKey("scrip")){
			// The cast needs an array of dictionaries; any other type throws.
			getScripShopCategory((Dictionary<string,object>[])retDat["scrip"]);
		}
		// Started by name, so the string must match the coroutine method.
		StartCoroutine("LoadScripShopBanner");
	}
	private void failureSaleEvent(Dictionary<string,object> retDat)
	{
		// isSale stays false, as set in ShopTopActive.
		salelimit = string.Empty;
		// スクリップ情報のクリア
		scripCategoryData.Clear();
		if(retDat.ContainsKey("scrip")){
			getScripShopCategory((Dictionary<string,object>[])retDat["scrip"]);
		}
		StartCoroutine("LoadScripShopBanner");
	}

	/// <summary>
	/// スクリップショップのカテゴリを取得する
	/// </summary>
	/// <param name='data'></param>
	private void getScripShopCategory(Dictionary<string,object>[] data)
	{
		foreach(var d in data){
			m_scrip_category m_data = new m_scrip_category();
			// A repeated category_no makes Add throw.
			m_data.Category = System.Convert.ToInt32(d["category_no"]);
			m_data.Name = System.Convert.ToString(d["name"]);
			// Only the value 1 counts as a notification; 0, 2 or any other value gives false.
			m_data.Notif = (System.Convert.ToInt32(d["notification"])==1) ? true : false;
			scripCategoryData.Add(m_data.Category,m_data);
		}
	}

		/// <summary>スクリップショップのカテゴリ用アトラスをロード</summary>
	public IEnumerator LoadScripShopBanner()
	{
		// キャッシュの準備待ち
		while (!Caching.ready) {
			yield return null;
		}
		int id = AssetLoader.GetMasterId("ScripBanner");
		var asD = MasterData.AssetData[id].AssetDay;
		int asV = MasterData.AssetData[id].AssetVersion;
		// The name is "menu/", then AssetDay, then "ScripBanner"; the URL adds the bundle base in
		// front and ".unity3d" after.
		string asName = "menu/" + asD + "ScripBanner";
		string url = DefineURL.AssetBundleURL + asName + ".unity3d";
		// The cached bundle is reused only when the cached version matches asV; a different
		// version downloads again.
		using(WWW www = WWW.LoadFromCacheOrDownload(url, asV))
		{
			yield return www;

			if (www.error != null) {
				Utility.Log ("Download error:" + www.error + url);
				finishLoadScripShopBanner ();
				yield break;
			}
			Utility.Log ("Load Success");
			AssetBundle bundle = www.assetBundle;
			if (bundle != null) {
				AssetBundleRequest request = bundle.LoadAssetAsync<GameObject>("ScripBanner_0.prefab");
				yield return request;
				try {
					// A missing asset casts to null and GetComponent then throws. The catch turns
					// this into a null atlas so the screen can still open.
					scripCategoryAtlas = ((GameObject)request.asset).GetComponent<UIAtlas> ();
				} catch (Exception e) {
					Utility.Log ("Exception: " + e.Message);
					scripCategoryAtlas = null;
				} finally {
					// Unload(false) frees the bundle but keeps the loaded atlas alive.
					bundle.Unload (false);
					bundle = null;
					www.Dispose ();
				}
			}
			finishLoadScripShopBanner ();
		}
	}

	private void finishLoadScripShopBanner()
	{
		//インジケーター表示（データ取得終了確認用）終了
		Menu_DownloadingScript.endIndicator();
		// スレープがとかれる　タッチイベント許可
		MainMenuScript.closeMenuInputMask();
		rootAnc.loadPrefab("Shop_Top");
	}

	/// <summary>ジェムショップのプレゼントのタブを開く時に開かれる</summary>
    public void TapGemShop(){
        // GemShopActive is passed by name, so renaming it breaks this call.
        MainMenuScript.changeBodyMenu("Menu_Shop",GobjMyself,"GemShopActive",null, false,true);
    }

	/// <summary>ジェムショップのプレゼントのタブを開く</summary>
	private void GemShopActive(){
		MainMenuScript.changeCategory(MenuCommon.MenuType.Shop);
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollActivity | MenuCommon.UI.ScrollBar,MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName("ジェムショップ",false);
		rootAnc.loadPrefab("Shop_Gem");
	}
}
