/*
 * Shows one ranking in two views: a top view (goTop) and a paged normal view (goNormal) that can
 * jump to the player's own position. Each view change sends a request through apiAcs.StartAccess.
 * The success handler rebuilds the shared Menu_ExaBattlia.rankingDataList from the response, and
 * makeContents clones a template row into the grid for each entry. The Reset coroutine then waits
 * frames before it lays out the grid, sets the scroll bar and, for the self view, scrolls to the
 * player's row. OnStart resets the flags and aligns the button and text rows; setData then stores
 * the accessor and ranking index and loads the top view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_ExaRankingMain : MonoBehaviour
{
	#region class member

	//トップランキングフラグ
	bool					is_top 					= true;
	//自分のランキングフラグ
	bool					is_self 				= false;
	
	//元データフラグ
	bool					is_before 				= false;
	
	//ページ管理用変数
	int 					page 					= 1;
	//ランキングIDコード
	int						ranking_id				= 0;
	/// <summary>
	/// Start at 1000 and 50 in setData and are replaced by slide_max and row_max from each top-view
	/// response; OnSliderChange divides one by the other to get the page count.
	/// </summary>
	int						max_ranking_order		= 0;
	int 					row_max					= 0;
	/// <summary>
	/// Set by the button handlers and on slider release, and cleared only in Reset or
	/// pushBackButton; while it is true, every button and slider handler returns at once.
	/// </summary>
	bool					isClick					= false;

	/// <summary>
	/// Holds the makeday value of the last response; Reset copies it to update_text, so the label
	/// changes together with the rebuilt rows.
	/// </summary>
	string					upd_text				= string.Empty;

	API_Access				apiAcs					= null;
	
	/// <summary>
	/// InitContents looks these up again from whichever view it is given, so they always refer to
	/// the view shown last.
	/// </summary>
	GameObject				panelObj				= null;
	GameObject				originalObj				= null;
	GameObject				gridObj					= null;

	#endregion
	#region inspector member
	
	//表示オブジェクト
	public GameObject		goNormal				= null;
	public GameObject		goTop					= null;

	//ボタンオブジェクト
	public GameObject 		buttonSet				= null;		//表示ボタンライン
	public UIButton 		forward					= null;
	public UIButton 		self_btn				= null;
	public UILabel			self_btn_label			= null;
	
	//テキストオブジェクト
	public GameObject		textBelt				= null;		//テキストベルトオブジェクト
	public UILabel 			update_text				= null;
	
	//順位スライダー
	public GameObject		goSlider				= null;
	public UISlider			slider					= null;
	public GameObject		goOderText				= null;
	public UILabel			oderText				= null;

	//自分のデータ
	int						my_index;
	/// <summary>
	/// Filled by successRankingNor; Reset uses my_index / my_row_max as the scroll fraction when
	/// the self view is shown.
	/// </summary>
	int						my_row_max;

	#endregion
	#region function

	public void OnStart()
	{
		//ページ戻しておく
		page = 1;
		
		//トップランキングにしておく
		is_top = true;
		
		//自分を非表示に
		is_self = false;

		// When this copied flag is true, both request builders add bef=1 to the post data.
		is_before = Menu_ExaBattlia.isBefore;

		isClick = false;

		//パネルの表示
		goNormal.SetActive(true);
		// The panels are switched on so that GetComponentInChildren, which skips inactive objects
		// by default, can find their UIDraggablePanel; they are switched off again just below.
		goTop.SetActive(true);

		//スクロール
		goNormal.GetComponentInChildren<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		goTop.GetComponentInChildren<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();

		//初期化
		goNormal.SetActive(false);
		goTop.SetActive(false);

		buttonSet.SetActive(true);
		textBelt.SetActive(true);

		update_text.text = string.Empty;


		//ボタンセットの位置変更
		Vector3 brPos = MainMenuScript.MenuBodyBR.transform.parent.localPosition + MainMenuScript.MenuBodyBR.transform.localPosition;
		buttonSet.transform.localPosition = new Vector3(buttonSet.transform.localPosition.x, brPos.y, buttonSet.transform.localPosition.z);

		Vector3 tlPos = MainMenuScript.MenuBodyTL.transform.parent.localPosition + MainMenuScript.MenuBodyTL.transform.localPosition;
		textBelt.transform.localPosition = new Vector3(textBelt.transform.localPosition.x, tlPos.y, textBelt.transform.localPosition.z);

		//スライダー初期化
		slider.sliderValue = 0.0f;
		goOderText.SetActive(false);
	}


	/// <summary>
	/// RankngID is an index into Menu_ExaBattlia.rankingItemList, not the id that is sent; the
	/// requests send that item's id field.
	/// </summary>
	public void setData(API_Access api, int RankngID)
	{
		apiAcs = api;
		ranking_id = RankngID;
		max_ranking_order = 1000;
		row_max = 50;

		RankingTopPanelActive();
	}


	/// <summary>
	/// Hides both views, caches the scroll panel, template row and grid of go, empties the grid,
	/// and leaves go hidden until makeContents shows it. forward is disabled on the top view and
	/// self_btn is disabled while the self view is requested.
	/// </summary>
	void InitContents(GameObject go)
	{
		goNormal.SetActive(false);
		goTop.SetActive(false);

		go.SetActive(true);
		panelObj = go.transform.FindChild("ScrollPanel").gameObject;
		originalObj = go.transform.FindChild("RankingDragContents").gameObject;
		gridObj = panelObj.transform.FindChild("ScrollGrid").gameObject;

		int cnt = gridObj.transform.childCount;
		if(cnt > 0)
		{
			for(int i=cnt-1; i>=0; i--)
			{
				GameObject.Destroy(gridObj.transform.GetChild(i).gameObject);
			}
		}

		//ボタン
		go.SetActive(false);
		forward.isEnabled = !is_top;
		self_btn.isEnabled = !is_self;
	}

	/// <summary>
	/// Activates the template so the clones start active, and hides it again after the loop. The
	/// clone position x=1000, y=200*cnt is only temporary until UIGrid.Reposition runs in Reset.
	/// is_top decides whether each row gets Menu_ExaRankingTopData or Menu_ExaRankingDragContents.
	/// </summary>
	void makeContents(GameObject go)
	{
		go.SetActive(true);
		originalObj.SetActive(true);
		int cnt = 0;
		foreach(Menu_ExaBattlia.RankingData data in Menu_ExaBattlia.rankingDataList)
		{
			GameObject obj = Instantiate(originalObj) as GameObject;
			obj.transform.parent = gridObj.transform;

			obj.transform.localPosition = new Vector3(1000.0f, 200*cnt, 0.0f);
			obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			obj.name = "Contents" + cnt;
			
			if(is_top == true)
			{
				
				Menu_ExaRankingTopData contents = obj.GetComponent<Menu_ExaRankingTopData>();
				contents.setData(data);
					
			}
			else
			{

				obj.GetComponent<Menu_ExaRankingDragContents>().setData(data);
				
			}
			cnt++;
		}
		
		originalObj.SetActive(false);
		
		// Reset is started by name, so renaming the coroutine would break this call.
		StartCoroutine("Reset");
	}


	/// <summary>
	/// Requests the top page with top=1 and part=0 for the selected item's turn; the reply goes to
	/// successRankingTop, and any failure goes to failureRanking.
	/// </summary>
	void RankingTopPanelActive()
	{
		
		page = 1;

		//自分を非表示に
		is_self = false;
		is_top = true;
		
		InitContents(goTop);

		string text = "ランキング ： ";

		MainMenuScript.setUI(MenuCommon.UI.Categorie|MenuCommon.UI.ReturnButton|MenuCommon.UI.ScrollBar);
		MainMenuScript.setSubCategoryName(text + Menu_ExaBattlia.rankingItemList[ranking_id].name);

		// Paired with closeInvalid at the start of both callbacks.
		Menu_ExaBattlia.showInvalid();
		//アクセス
		Utility.Log("Exabattlia Ranking Top Access Start");
		Dictionary<string, object> postData = new Dictionary<string, object>();
		postData.Clear();
		postData.Add("ranking_id", Menu_ExaBattlia.rankingItemList[ranking_id].id);
		postData.Add("top", 1);
		postData.Add("part", 0);
		postData.Add("turn", Menu_ExaBattlia.rankingItemList[ranking_id].turn);
		if(is_before == true)
		{
			postData.Add("bef", 1);
		}
		apiAcs.StartAccess(DefineURL.EXABATTLIA_GET_RANKING_DATA, postData, new DelegateSuccess(successRankingTop), new DelegateFailure(failureRanking), false, false);
	}


	/// <summary>
	/// Expects returnData to hold rankDat plus name and party arrays that line up with it by index.
	/// A party entry whose string is EMPTY leaves that row's party list empty. slide_max and
	/// row_max replace the slider bounds, so with row_max 50 the order label is reset to "1-50".
	/// </summary>
	void successRankingTop(Dictionary<string, object> table)
	{
		Menu_ExaBattlia.closeInvalid();
		Utility.Log("Exabattlia Exa_Ranking Start");
		Dictionary<string, object> retDat = (Dictionary<string, object>)table["returnData"];

		Dictionary<string, object>[] rankDat = (Dictionary<string, object>[])retDat["rankDat"];

		//初期化
		Menu_ExaBattlia.rankingDataList.Clear();

		//データ整理
		foreach(Dictionary<string, object> data in rankDat)
		{
			Menu_ExaBattlia.RankingData d = new Menu_ExaBattlia.RankingData();
			d.uid = uint.Parse(data["uid"].ToString());
			d.point = uint.Parse(data["data"].ToString());
			d.order = uint.Parse(data["order_num"].ToString());

			Menu_ExaBattlia.rankingDataList.Add(d);
		}

		//プレイヤー名、UID取得
		object[] nameDat = (object[])retDat["name"];
		object[] partyDat = (object[])retDat["party"];
		// nameDat and partyDat are indexed by row, so each must have at least as many entries as
		// rankDat.
		for(int i=0; i<Menu_ExaBattlia.rankingDataList.Count; i++)
		{
			Menu_ExaBattlia.rankingDataList[i].name = nameDat[i].ToString();

			//初期化処理
			Menu_ExaBattlia.rankingDataList[i].partyList.Clear();
			//パーティー編成の割り当て
			if(partyDat[i].ToString().CompareTo("EMPTY") != 0)
			{
				Dictionary<string, object>[] charas = (Dictionary<string, object>[])partyDat[i];
				foreach(Dictionary<string, object> chara in charas)
				{
					u_character tmpChara = new u_character(chara);
					Menu_ExaBattlia.rankingDataList[i].partyList.Add(tmpChara);
				}
			}

			Utility.Log(Menu_ExaBattlia.rankingDataList[i].partyList.Count);
		}

		//更新日時を取得
		upd_text = retDat["makeday"].ToString();
		max_ranking_order = int.Parse(retDat["slide_max"].ToString());
		row_max = int.Parse(retDat["row_max"].ToString());
		oderText.text = "1-" + row_max;

		makeContents(goTop);
	}
	

	/// <summary>
	/// Uses the current page and is_self; with self=1 the server's reply decides which page comes
	/// back.
	/// </summary>
	void NormalRankingPanelActive()
	{
		//自分を非表示に
		
		is_top = false;
		InitContents(goNormal);

		MainMenuScript.setUI(MenuCommon.UI.Categorie|MenuCommon.UI.ReturnButton|MenuCommon.UI.ScrollBar);
		string text = "ランキング ： ";
		MainMenuScript.setSubCategoryName(text + Menu_ExaBattlia.rankingItemList[ranking_id].name);

		Menu_ExaBattlia.showInvalid();
		//アクセス
		Dictionary<string, object> postData = new Dictionary<string, object>();
		postData.Clear();
		postData.Add("ranking_id", Menu_ExaBattlia.rankingItemList[ranking_id].id);
		postData.Add("top", 0);
		postData.Add("part", 0);
		postData.Add("self", is_self==false?0:1);
		postData.Add("page", page);
		postData.Add("turn", Menu_ExaBattlia.rankingItemList[ranking_id].turn);
		if(is_before)
		{
			postData.Add("bef", 1);
		}
		apiAcs.StartAccess(DefineURL.EXABATTLIA_GET_RANKING_DATA, postData, new DelegateSuccess(successRankingNor), new DelegateFailure(failureRanking), false, false);
	}
	
	
	/// <summary>
	/// Same parsing as the top view, but without party data. When is_self is true it also records
	/// the index of the row whose uid matches the player's native user ID. page is taken from the
	/// response, so a self request learns which page holds the player.
	/// </summary>
	void successRankingNor(Dictionary<string, object> table)
	{
		Utility.Log("Exabattlia Exa_Ranking Start");
		Menu_ExaBattlia.closeInvalid();
		Dictionary<string, object> retDat = (Dictionary<string, object>)table["returnData"];

		Dictionary<string, object>[] rankDat = (Dictionary<string, object>[])retDat["rankDat"];

		//初期化
		Menu_ExaBattlia.rankingDataList.Clear();
		// If no row matches, my_index stays 0 and Reset scrolls to the top.
		my_index = 0;

		//データ整理
		int cnt = 0;
		foreach(Dictionary<string, object> data in rankDat)
		{
			Menu_ExaBattlia.RankingData d = new Menu_ExaBattlia.RankingData();
			d.uid = uint.Parse(data["uid"].ToString());
			d.point = uint.Parse(data["data"].ToString());
			d.order = uint.Parse(data["order_num"].ToString());

			Menu_ExaBattlia.rankingDataList.Add(d);

			if(is_self && d.uid == MenuCommon.UserCore.NativeUserID)
			{
				my_index = cnt;
			}
			cnt++;
		}
		my_row_max = cnt;

		//プレイヤー名、UID取得
		object[] nameDat = (object[])retDat["name"];

		for(int i=0; i<Menu_ExaBattlia.rankingDataList.Count; i++)
		{
			Menu_ExaBattlia.rankingDataList[i].name = nameDat[i].ToString();

			//初期化処理
			Menu_ExaBattlia.rankingDataList[i].partyList.Clear();
		}

		//ページ更新
		page = int.Parse(retDat["page"].ToString());
		//更新日時を取得
		upd_text = retDat["makeday"].ToString();

		//コンテンツ生成
		makeContents(goNormal);
	}
	
	
	/// <summary>
	/// A timeout or error flag gives the communication-failed message; any other failure shows the
	/// still-aggregating message. The dialog calls pushBackButton on this object, which clears
	/// isClick.
	/// </summary>
	void failureRanking(Dictionary<string, object> table)
	{
		Utility.Log("Exabattlia API TEST Failure");
		Menu_ExaBattlia.closeInvalid();

		string text = string.Empty;
		if(table.ContainsKey("isTimeout") || table.ContainsKey("isError"))
		{
			text = "通信に失敗しました";
		}
		else
		{
			text = "集計中です\n今しばらくお待ちください";
		}

		MainMenuScript.dispMenuWindow(MenuCommon.WindowType.OK, text, Vector2.zero, this.gameObject, "pushBackButton", "はい", null, null, "いいえ", false, "プレミアムメモリアを返喚する");
	}

	/// <summary>
	/// Yielding a non-null value waits one frame, so the rows destroyed in InitContents are gone
	/// before UIGrid.Reposition lays out the new clones.
	/// </summary>
	IEnumerator Reset()
	{
		int cnt = 0;
		while(cnt < 1)
		{
			cnt++;
			yield return cnt;
		}

		panelObj.transform.localPosition = Vector3.zero;
		
		gridObj.GetComponentInChildren<UIGrid>().Reposition();
		panelObj.GetComponent<BodyCommonDraggableSetting>().clippingReset(new Vector2(200,-80), new Vector2(0,0));

		//スクロールバーの長さを初期化
		MainMenuScript.setScrollBarLength(panelObj.GetComponentInChildren<BodyCommonDraggableSetting>());

		//クリックできなくしたのを解除
		isClick = false;

		update_text.text = upd_text;

		// A second frame passes after the scroll bar length is set and before any scroll to the
		// player's row.
		cnt = 0;
		while(cnt < 1)
		{
			cnt++;
			yield return cnt;
		}

		//スクロールバーのスクロール
		if(is_self)
		{
			//スクロールバーのスクロール
			if(panelObj.GetComponent<UIDraggablePanel>().shouldMoveVertically == true)
			{
				// For example, with 50 rows and the player at index 10, the scroll fraction is
				// 1/50 * 10 = 0.2.
				panelObj.GetComponent<BodyCommonDraggableSetting>().setScroll(1.0f/my_row_max * my_index);
			}
		}
	}

	#region ButtonMethod

	void pushBackButton()
	{
		JalvodexUtility.PlaySE_OK();
		MainMenuScript.closeMenuWindow();
		//クリックできなくしたのを解除
		isClick = false;
	}

	/// <summary>
	/// RankingTopPanelActive sets page back to 1 itself.
	/// </summary>
	void TopRanking()
	{
		if(isClick == true) return;
		isClick = true;
		
		JalvodexUtility.PlaySE_OK();
		is_self = false;
		page = 0;
		RankingTopPanelActive();
	}

	void SelfRanking()
	{
		if(isClick == true) return;
		isClick = true;
		
		JalvodexUtility.PlaySE_OK();
		is_self = true;
		NormalRankingPanelActive();
	}

	/// <summary>
	/// Integer division gives page_max. For example, 1000/50 = 20: slider 0.5 gives page 11 and the
	/// label "501-550", while slider 1.0 gives 21, which is clamped to 20 ("951-1000"). When
	/// max_ranking_order is below row_max, page_max is 0 and the label falls back to "1-row_max".
	/// </summary>
	void OnSliderChange()
	{
		if(isClick == true) return;

		int page_max = max_ranking_order / row_max;
		//ページ更新
		this.page = (int)(slider.sliderValue*(float)page_max) + 1;
		if(this.page > page_max)
			this.page = page_max;

		if(page_max == 0)
		{
			oderText.text = "1-" + row_max;
		}
		else
		{
			oderText.text = (((page*row_max)-row_max)+1) + "-" + (page*row_max);
		}
	}

	void OnSliderBtnPress()
	{
		if(isClick == true) return;
		goOderText.SetActive(true);
	}
	
	/// <summary>
	/// Recomputes the page from the final slider value, locks input and loads that page of the
	/// normal view, not the self view.
	/// </summary>
	void OnSliderBtnRelease()
	{
		if(isClick == true) return;

		OnSliderChange();

		isClick = true;
		is_self = false;
		goOderText.SetActive(false);
		NormalRankingPanelActive();
	}

	#endregion

	#endregion
}
