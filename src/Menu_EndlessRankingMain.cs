/*
 * Shows one endless-mode ranking, either as a top page in goTop or as a numbered or
 * around-the-user page in goNormal. RankingTopPanelActive and NormalRankingPanelActive clear the
 * chosen panel, call Menu_Endless.showInvalid and request ENDLESS_GET_RANKING_DATA. The success
 * handlers refill the shared Menu_Endless.rankingDataList and call makeContents, which clones one
 * row per entry. makeContents then starts Reset to lay out and scroll the panel. A button press
 * sets isClick, which blocks the buttons and slider until Reset or the error dialog's button
 * clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_EndlessRankingMain : MonoBehaviour {

	//--- データ ---
	private bool is_top;
	private bool is_self;
	private bool is_before;
	private int page;
	private int ranking_id;
	private int max_ranking_order;
	private int row_max;
	private bool isClick = false;
	private string upd_text;

	private API_Access apiAcs;

	GameObject panelObj;
	GameObject originalObj;
	GameObject gridObj;
	
	public GameObject goNormal;
	public GameObject goTop;

	public GameObject buttonSet;
	public UIButton forward;
	public UIButton self_btn;
	public UILabel self_btn_label;

	public GameObject textBelt;
	public UILabel update_text;

	public GameObject goSlider;
	public UISlider slider;

	public GameObject goOderText;
	public UILabel oderText;

	private int my_index;
	private int my_row_max;

	/// <summary>
	/// Must run before setData. It resets state and hooks both panels to the shared menu scroll
	/// bar, activating each panel briefly so GetComponentInChildren can find its draggable panel.
	/// It also aligns the button set's y with the menu body's bottom-right marker and the text
	/// belt's y with the top-left marker.
	/// </summary>
	public void OnStart () {
		page = 1;
		is_top = true;
		is_self = false;
		is_before = false;
		isClick = false;

		goNormal.SetActive(true);
		goTop.SetActive(true);
		goNormal.GetComponentInChildren<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		goTop.GetComponentInChildren<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		goNormal.SetActive(false);
		goTop.SetActive(false);

		//--- ボタン座標リサイズ ---
		buttonSet.SetActive(true);
		textBelt.SetActive(true);
		update_text.text = string.Empty;
		Vector3 Sumi_VectorButton = Vector3.zero;
		Sumi_VectorButton = MainMenuScript.MenuBodyBR.transform.parent.localPosition + MainMenuScript.MenuBodyBR.transform.localPosition;
		buttonSet.transform.localPosition = new Vector3(buttonSet.transform.localPosition.x, Sumi_VectorButton.y, buttonSet.transform.localPosition.z);
		Vector3 SumiVector = Vector3.zero;
		SumiVector = MainMenuScript.MenuBodyTL.transform.parent.localPosition + MainMenuScript.MenuBodyTL.transform.localPosition;
		textBelt.transform.localPosition = new Vector3(textBelt.transform.localPosition.x, SumiVector.y, textBelt.transform.localPosition.z);
		
		slider.sliderValue = 0;
		goOderText.SetActive(false);
	}

	public void setData(API_Access api,int RankngID){
		apiAcs = api;
		ranking_id = RankngID;

		// These are the slider's defaults until a top-page response replaces them with slide_max
		// and row_max.
		max_ranking_order = 1000;
		row_max = 50;
		

		//--- デフォルトとしてトップを開く ---
		RankingTopPanelActive();
	}


	/// <summary>
	/// Makes go the only panel in use and caches its scroll panel, template row and grid, looked up
	/// by child name. It destroys the previous rows and leaves the panel inactive until
	/// makeContents fills it.
	/// </summary>
	private void InitContents(GameObject go){
		goNormal.SetActive(false);
		goTop.SetActive(false);
		go.SetActive(true);
		panelObj = go.transform.FindChild ("ScrollPanel").gameObject;
		originalObj = go.transform.FindChild ("RankingDragContents").gameObject;
		gridObj = panelObj.transform.FindChild ("ScrollGrid").gameObject;
		// 存在するすべての子を削除
		int numChildren = gridObj.transform.childCount;  
		if (numChildren > 0) {
			for (int i = numChildren - 1; i >= 0; i--) {  
				Destroy (gridObj.transform.GetChild(i).gameObject);  
			}  
		}
		go.SetActive(false);

		// The top button is disabled on the top page, and the self button while the user's own
		// area is shown.
		forward.isEnabled = !is_top;
		self_btn.isEnabled = !is_self;
	}

	private void makeContents(GameObject go){
		go.SetActive(true);
		originalObj.SetActive(true);
		
		int index=0;
		foreach(Menu_Endless.RankingData d in Menu_Endless.rankingDataList){
			GameObject obj = (GameObject)Instantiate(originalObj);
			obj.transform.parent = gridObj.transform;
			obj.transform.localPosition = new Vector3(1000f, 200 * index, 0f);
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			obj.name = string.Format("Contents{0}", index);

			// Top-page rows are filled through Menu_EndlessRankingTopData and all others through
			// Menu_EndlessRankingDragContents.
			if(is_top){
				Menu_EndlessRankingTopData contents = obj.GetComponent<Menu_EndlessRankingTopData>();
				contents.setData(d);
			}else{
				Menu_EndlessRankingDragContents contents = obj.GetComponent<Menu_EndlessRankingDragContents>();
				contents.setData(d);
			}
			
			index++;
		}
		originalObj.SetActive(false);

		// Row positions set above are provisional; Reset lays the rows out with UIGrid a frame
		// later.
		StartCoroutine("Reset");
	}

//--- ランキングのパネルのアクティブ化 ---
	void RankingTopPanelActive(){
		page = 1;
		is_self = false;
		is_top = true;
		
		//--- タブに応じて初期化する---
		InitContents(goTop);

		//--- title ---
		string tmp = "ランキング ： ";
		
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		MainMenuScript.setSubCategoryName(tmp + Menu_Endless.rankingItemList[ranking_id].name, false);

		Menu_Endless.showInvalid();
		
		//--- ここからが通信の関数だぜ ---
		Utility.Log("Exabattlia Ranking Top Access Start");

		//--- 送信パラメータ ---
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Clear();
		data.Add("ranking_id", Menu_Endless.rankingItemList[ranking_id].id);	//ランキングＩＤ
		// top=1 requests the first page; bef=1 requests the previously saved ranking instead.
		data.Add("top" , 1);		// 最初のページのデータをもらう
		if(is_before){
			data.Add("bef" , 1);	//前回保存分の専用ページとして送信
		}

		apiAcs.StartAccess(DefineURL.ENDLESS_GET_RANKING_DATA, data, new DelegateSuccess(successRankingTop), new DelegateFailure(failureRanking),false,false);
	}
	
	//--- ランキングトップ通信の受信 ---
	void successRankingTop( Dictionary<string, object> table )
	{
		Menu_Endless.closeInvalid();

		Utility.Log( "Endless Ranking Start" );
		Dictionary<string, object> returnDat = (Dictionary<string, object>)table["returnData"];

		Dictionary<string, object>[] rankList = (Dictionary<string, object>[])returnDat["rankDat"];
		Menu_Endless.rankingDataList.Clear();
		foreach(Dictionary<string, object> dict in rankList){
			Menu_Endless.RankingData d = new Menu_Endless.RankingData();
			d.uid = uint.Parse(dict["uid"].ToString());
			d.point = uint.Parse(dict["data"].ToString());
			d.order = uint.Parse(dict["order_num"].ToString());

			Menu_Endless.rankingDataList.Add(d);
		}

		// name and party are arrays parallel to rankDat, so element i belongs to
		// rankingDataList[i].
		object[] userName = (object[])returnDat["name"];
		object[] party = (object[])returnDat["party"];
		for(int i = 0; i < Menu_Endless.rankingDataList.Count;i ++){
			Menu_Endless.rankingDataList[i].name = userName[i].ToString();

			//--- party情報の実装 ---
			Menu_Endless.rankingDataList[i].partyList.Clear();
			// A party entry is either the string EMPTY or an array of character dictionaries, each
			// turned into a u_character.
			if(party[i].ToString().CompareTo("EMPTY") != 0){
				Dictionary<string, object>[] partyDic = (Dictionary<string, object>[])party[i];

				foreach(Dictionary<string, object> dict in partyDic){
					u_character d = new u_character(dict);
					Menu_Endless.rankingDataList[i].partyList.Add(d);
				}
			}
			Utility.Log(Menu_Endless.rankingDataList[i].partyList.Count);
		}

		upd_text = returnDat["makeday"].ToString();
		// slide_max is the deepest rank the slider can reach and row_max the rows per page;
		// OnSliderChange divides one by the other to get the page count.
		max_ranking_order = int.Parse(returnDat["slide_max"].ToString());
		row_max = int.Parse(returnDat["row_max"].ToString());
		oderText.text = "1-" + row_max;

		makeContents(goTop);
	}

	void NormalRankingPanelActive(){
		is_top = false;

		InitContents(goNormal);

		//--- title ---
		MainMenuScript.setUI(MenuCommon.UI.Categorie | MenuCommon.UI.ReturnButton | MenuCommon.UI.ScrollBar, MenuCommon.UI2.None);
		string tmp = "ランキング ： ";
		MainMenuScript.setSubCategoryName(tmp+Menu_Endless.rankingItemList[ranking_id].name, false);

		Menu_Endless.showInvalid();

		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Clear();
		data.Add("ranking_id", Menu_Endless.rankingItemList[ranking_id].id);	//ランキングＩＤ
		data.Add("top" , 0);		// トップページではない
		// self=1 requests the page around the current user; the page number is sent as well.
		data.Add("self" , is_self ? 1 : 0);		// 自分の周りのデータをもらう
		data.Add("page" , page);		// どのぺーじか送信
		if(is_before){
			data.Add("bef" , 1);	//前回保存分の専用ページとして送信
		}

		apiAcs.StartAccess(DefineURL.ENDLESS_GET_RANKING_DATA, data, new DelegateSuccess(successRankingNor), new DelegateFailure(failureRanking),false,false);
	}


	//--- ランキング通常通信の受信 ---
	void successRankingNor( Dictionary<string, object> table )
	{
		Utility.Log( "Exabattlia Exa_Ranking Start" );
		Menu_Endless.closeInvalid();
		Dictionary<string, object> returnDat = (Dictionary<string, object>)table["returnData"];

		Dictionary<string, object>[] rankList = (Dictionary<string, object>[])returnDat["rankDat"];
		Menu_Endless.rankingDataList.Clear();
		// my_index ends as the position of the user's own row, or stays 0 when it isn't found, and
		// my_row_max becomes the row count; Reset uses both to scroll.
		my_index = 0;
		int cnt = 0;
		foreach(Dictionary<string, object> dict in rankList){
			Menu_Endless.RankingData d = new Menu_Endless.RankingData();
			d.uid = uint.Parse(dict["uid"].ToString());
			d.point = uint.Parse(dict["data"].ToString());
			d.order = uint.Parse(dict["order_num"].ToString());

			Menu_Endless.rankingDataList.Add(d);

			if(is_self && d.uid == MenuCommon.UserCore.NativeUserID){
				my_index = cnt;
			}
			cnt ++;
		}
		my_row_max = cnt;

		object[] userName = (object[])returnDat["name"];
		for(int i = 0; i < Menu_Endless.rankingDataList.Count;i ++){
			Menu_Endless.rankingDataList[i].name = userName[i].ToString();

			// Normal pages carry no party data, so each party list is just emptied.
			Menu_Endless.rankingDataList[i].partyList.Clear();
		}

		// The returned page number replaces the one that was sent.
		page = int.Parse( returnDat["page"].ToString() );

		upd_text = returnDat["makeday"].ToString();

		makeContents(goNormal);
	}


	

	void failureRanking( Dictionary<string, object> table )
	{
		Utility.Log( "Exabattlia API TEST Failure" );
		Menu_Endless.closeInvalid();
		
		string errMsg = "通信に失敗しました";
		
		// The generic message is used unless the response carries its own errorMessage; the
		// dialog's button calls pushBackButton on this object.
		if( table.ContainsKey( "returnData" ) ) {
			Dictionary<string,object> returnDat = (Dictionary<string,object>)table[ "returnData" ];
			
			if( returnDat.ContainsKey( "errorMessage" ) ) {
				errMsg = returnDat[ "errorMessage" ].ToString();
			}
		}
		MainMenuScript.dispMenuWindow( MenuCommon.WindowType.OK, errMsg,Vector2.zero,base.gameObject,"pushBackButton","はい",null,null,"いいえ",false,"プレミアムメモリアを返喚する");
	}


	private IEnumerator Reset()
	{
		int cnt = 0;
		while(cnt < 1){
			cnt++;
			yield return cnt;
		}

		panelObj.transform.localPosition = Vector3.zero;
		gridObj.GetComponentInChildren<UIGrid>().Reposition();
		panelObj.GetComponent<BodyCommonDraggableSetting>().clippingReset(new Vector2(200.0f, -80f),new Vector2(0f,0f));

		//--- 縦スクロールバー設定 ---
		MainMenuScript.setScrollBarLength(panelObj.GetComponentInChildren<BodyCommonDraggableSetting>());

		// Buttons and slider unlock, and the update date appears, only after the new rows are laid
		// out.
		isClick = false;
		update_text.text = upd_text;

		//---　２フレーム待ってから自分のカードにスクロールを合わせる ---
		cnt = 0;
		// A second one-frame wait follows, after the scroll bar length has been set and before
		// scrolling.
		while(cnt < 1){
			cnt++;
			yield return cnt;
		}

		// Scrolls to the user's row as a fraction of the list: with 50 rows and the user at index
		// 10, setScroll gets 0.2. This is skipped when the content doesn't need vertical
		// scrolling.
		if(is_self && panelObj.GetComponent<UIDraggablePanel>().shouldMoveVertically)
		{
			panelObj.GetComponent<BodyCommonDraggableSetting>().setScroll((1.0f/my_row_max)*my_index);
		}
	}


	
	//--- ERRORボタン ---
	void pushBackButton()
	{
		JalvodexUtility.PlaySE_OK();
		MainMenuScript.closeMenuWindow();
		// Unlocks input after a failed request so the user can try again.
		isClick = false;
	}


	void TopRanking()
	{
		if (isClick) {
			return;
		}
		isClick = true;

		JalvodexUtility.PlaySE_OK ();
		is_self = false;
		page = 0;
		RankingTopPanelActive ();
	}

	void SelfRanking()
	{
		if (isClick) {
			return;
		}
		isClick = true;
		
		JalvodexUtility.PlaySE_OK ();
		is_self = true;
		NormalRankingPanelActive ();
	}

	/// <summary>
	/// Maps the slider to a page of row_max ranks. With max_ranking_order 1000 and row_max 50 there
	/// are 20 pages: a value of 0.5 gives page 11, shown as 501-550, and 1.0 gives 21, which is
	/// clamped to page 20 (951-1000). With fewer ranks than row_max, tmp_page is 0 and the text
	/// stays 1-row_max.
	/// </summary>
	void OnSliderChange()
	{
		if (isClick) {
			return;
		}
		//--- スライダーに応じて表示順位を変える ---
		int tmp_page = max_ranking_order / row_max;
		page = (int)(slider.sliderValue * tmp_page) + 1;
		if(page > tmp_page){
			page = tmp_page;
		}

		//--- テキストに反映 ---
		if(tmp_page == 0){
			oderText.text = "1-" + row_max;
		}else{
			oderText.text = (page*row_max-row_max+1) +"-"+ (page*row_max);
		}
	}

	void OnSliderBtnPress()
	{
		if (isClick) {
			return;
		}
		//--- スライダー中でないならテキストを表示 ---
		goOderText.SetActive(true);
	}

	/// <summary>
	/// Release recomputes the page from the slider's final value and requests that page, locking
	/// input until Reset finishes.
	/// </summary>
	void OnSliderBtnRelease()
	{
		if (isClick) {
			return;
		}
		OnSliderChange();

		//--- 通信を始める ---
		isClick = true;
		is_self = false;
		goOderText.SetActive(false);
		NormalRankingPanelActive();
	}
}
