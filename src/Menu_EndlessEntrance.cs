/*
 * Sets up the entrance to an endless dungeon that has two sides, the front (stage_side 0) and the
 * back (stage_side 1). OnStart fills the floor labels, remaining time, picture, description and
 * buff icons for the side chosen by statusData.side_open, and the arrow handlers switch sides
 * later. The chosen side is written to the shared Menu_Endless.stage_side, which OpenWeb and
 * BuffIconSet read. When the event has ended, the entry button is hidden and an optional message
 * window appears; otherwise the info web view opens on a first visit.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_EndlessEntrance : MonoBehaviour
{
	#region 定義
	public GameObject goDebug;
	public GameObject entryBtn;
	public GameObject rankingBtn;
	public GameObject eventInfoBtn;
	public GameObject rightBtn;
	public GameObject leftBtn;
	public GameObject webBtn;
	public GameObject goBuffWindow;			//バフ獲得ウィンドウ
	public GameObject goBuffIconOrigin;		//バフ獲得出現元
	public GameObject goBuffIconParent;		//バフ獲得親

	public GameObject description_win;
    public GameObject floorNumOmoteMax; //表ステージの最大階
	public UILabel ulFloorNumOmote;			//パネルナンバー表
	public UILabel ulFloorNumUra;			//パネルナンバー裏
	public UILabel discription;				//ダンジョンの説明文
	public UILabel ulRemTimeInfo;			//残り時間

	public Menu_EndlessTitlePict titlePict;	//背景画像

	/// <summary>
	/// Guards ClickEventInfo and ClickEntry. It is reset only in OnStart, so after one click both
	/// buttons stay locked until OnStart runs again.
	/// </summary>
	bool isClick;
	#endregion

	public void OnStart()
	{
		goDebug.SetActive(false);
		
		isClick = false;
		
		ulFloorNumOmote.gameObject.SetActive(true);
		ulFloorNumUra.gameObject.SetActive(true);
		// A floor is shown as block*10+floor; for example, block 3 and floor 7 give "37".
		ulFloorNumOmote.text = (Menu_Endless.statusData.m_block_omote*10+Menu_Endless.statusData.m_floor_omote).ToString();
		ulFloorNumUra.text = (Menu_Endless.statusData.m_block_ura*10+Menu_Endless.statusData.m_floor_ura).ToString();
		ulRemTimeInfo.text = Menu_Endless.mainData.remtimeText;
		// With the back side closed, only the front is offered: both arrows are hidden and entry
		// is enabled.
		if (Menu_Endless.statusData.side_open == false)
		{
			rightBtn.SetActive(false); // 右矢印非表示
			leftBtn.SetActive(false); // 左矢印非表示
			floorNumOmoteMax.SetActive(true);
			ulFloorNumOmote.gameObject.SetActive(true);
			ulFloorNumUra.gameObject.SetActive(false);
			ButtonSetEnable(entryBtn, true);
			titlePict.Load(Menu_Endless.mainData.omote_file_name);
			Menu_Endless.stage_side = 0;
			if (string.IsNullOrEmpty(Menu_Endless.mainData.omote_description)) {
				description_win.SetActive(false);
			}
			else{
				description_win.SetActive(true);
				discription.text = Menu_Endless.mainData.omote_description;
			}

		}
		else
		{
			rightBtn.SetActive(false); // 右矢印非表示
			leftBtn.SetActive(true); // 左矢印表示
			floorNumOmoteMax.SetActive(false);
			ulFloorNumOmote.gameObject.SetActive(false);
			ulFloorNumUra.gameObject.SetActive(true);
			// side_open is true in this branch, so entry is enabled on the back side.
			ButtonSetEnable(entryBtn, Menu_Endless.statusData.side_open);
			titlePict.Load(Menu_Endless.mainData.ura_file_name);
			Menu_Endless.stage_side = 1;
			if (string.IsNullOrEmpty(Menu_Endless.mainData.ura_description)) {
				description_win.SetActive(false);
			}
			else{
				description_win.SetActive(true);
				discription.text = Menu_Endless.mainData.ura_description;
			}
			
		}
		
		BuffIconSet(Menu_Endless.stage_side);
		
		rankingBtn.SetActive(false);//ランキング非表示
		eventInfoBtn.SetActive(true);//イベント情報表示
		
		//終了時は挑戦ボタン非表示
		if (Menu_Endless.mainData.isEnd == true)
		{
			entryBtn.SetActive(false);//挑戦ボタン非表示
			goDebug.SetActive(false);
			webBtn.SetActive(false);
			// The window opens only when a message text is set; it closes through
			// closeUtilityWindow.
			if (string.IsNullOrEmpty(Menu_Endless.backEpMess) == false)
			{
				// stageBackEpisode
				Utility.dispUtilityWindow(
					MenuCommon.WindowType.OK,
					Menu_Endless.backEpMess,
					Vector2.zero,
					gameObject,
					"closeUtilityWindow",
					"はい",
					null,
					null,
					"いいえ",
					false,
					"プレミアムメモリアを返喚する",
					true
				);
			}
			}
		else if (Menu_Endless.isFirst == true){
			// Reached only while the event is still running; on a first visit it opens the info
			// page for the current side.
			OpenWeb();
		}
	}
	
	/// <summary>
	/// Named as the callback in the dispUtilityWindow call in OnStart.
	/// </summary>
	void closeUtilityWindow()
	{
		JalvodexUtility.PlaySE_OK();
		Utility.HideUtilityWindow();
	}
	
	void ClickWebInfo(){
		JalvodexUtility.PlaySE_OK();
		OpenWeb();
	}
	
	void OpenWeb()
	{
		MainMenuScript.dispMenuInputMask();
		MainMenuScript.dispWebViewCloseButton();
		if (Menu_Endless.stage_side == 0)
		{
			MainMenuScript.setActiveWebView(true, DefineURL.EndlessInfoA, false);
		}
		else
		{
			MainMenuScript.setActiveWebView(true, DefineURL.EndlessInfoB, false);
		}
	}

	//ランキングボタンクリック
	void ClickRanking(){
	}

	//ミッションボタンクリック(保留)
	void ClickMission(){
	}
	
	//イベント情報ボタンクリック
	void ClickEventInfo(){
		if (isClick == true)
		{
			return;
		}
		isClick = true;

		JalvodexUtility.PlaySE_OK();
		MainMenuScript.changeBodyMenu("Menu_Endless", Menu_Endless.GoMyself, "startEventInfo", null, false, true);
	}

	//挑戦ボタンクリック
	void ClickEntry() {
		if (isClick == true) {
			return;
		}
		isClick = true;
		JalvodexUtility.PlaySE_OK();
		MainMenuScript.changeBodyMenu("Menu_GuestSelect", Menu_GuestSelectScript.MenuGuestSelectScriptObject, "dispGuestSelectFirst", null, false, true);
	}

	//裏スターボタンクリック
	void ClickRightBtn()
	{
		// Side switching waits until the previous title picture has finished loading, so repeated
		// taps cannot start overlapping loads.
		if (Menu_EndlessTitlePict.isLoaded == false)
	    {
	        return;
	    }
		JalvodexUtility.PlaySE_OK();
		rightBtn.SetActive(false); // 右矢印非表示
		leftBtn.SetActive(true); // 左矢印表示
		floorNumOmoteMax.SetActive(false);
		ulFloorNumOmote.gameObject.SetActive(false);
		ulFloorNumUra.gameObject.SetActive(true);
		Menu_Endless.stage_side = 1;
		if (string.IsNullOrEmpty(Menu_Endless.mainData.ura_description)) {
			description_win.SetActive(false);
		}
		else{
			description_win.SetActive(true);
			discription.text = Menu_Endless.mainData.ura_description;
		}
		// Skipped once the event has ended, because entryBtn is then hidden.
		if (Menu_Endless.mainData.isEnd == false)
		{
			// Back-side entry follows side_open.
			ButtonSetEnable(entryBtn, Menu_Endless.statusData.side_open);
		}
		titlePict.Load(Menu_Endless.mainData.ura_file_name);
		BuffIconSet(Menu_Endless.stage_side);
	}
	
	//表スターボタンクリック
	void ClickLeftBtn()
	{
		if (Menu_EndlessTitlePict.isLoaded == false)
	    {
	        return;
	    }
		JalvodexUtility.PlaySE_OK();
		rightBtn.SetActive(true); // 右矢印表示
		leftBtn.SetActive(false); // 左矢印非表示
		floorNumOmoteMax.SetActive(true);
		ulFloorNumOmote.gameObject.SetActive(true);
		ulFloorNumUra.gameObject.SetActive(false);
		Menu_Endless.stage_side = 0;
		if (string.IsNullOrEmpty(Menu_Endless.mainData.omote_description)) {
			description_win.SetActive(false);
		}
		else{
			description_win.SetActive(true);
			discription.text = Menu_Endless.mainData.omote_description;
		}
		if (Menu_Endless.mainData.isEnd == false)
		{
			// This is the inverse of the back side: while side_open is true, the front entry
			// button is dimmed and takes no taps.
			ButtonSetEnable(entryBtn, !Menu_Endless.statusData.side_open);
		}
		titlePict.Load(Menu_Endless.mainData.omote_file_name);
		BuffIconSet(Menu_Endless.stage_side);
	}
	
	//デバックボタンクリック
	void Click_Debug()
	{
	}
	
	/// <summary>
	/// Turns every child BoxCollider on or off and sets every child sprite and label alpha to 1 or
	/// 0.5. A disabled button therefore stays visible but dimmed and takes no input.
	/// </summary>
	void ButtonSetEnable(GameObject go, bool enable)
	{
		BoxCollider[] b = go.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider col in b)
		{
			col.enabled = enable;
		}
		float a;
		if (enable == true)
		{
			a = 1f;
		}
		else
		{
			a = 0.5f;
		}
		UISprite[] uis = go.GetComponentsInChildren<UISprite>();
		UILabel[] ul = go.GetComponentsInChildren<UILabel>();
		foreach (UISprite usc in uis)
		{
			usc.alpha = a;
		}
		foreach (UILabel ulc in ul)
		{
			ulc.alpha = a;
		}
	}
	
	//バフ獲得リスト更新
	void BuffIconSet(int side)
	{
		List<int> buffIdList;
		if (side == 0)
		{
			buffIdList = Menu_Endless.buffIdList_A;
		}
		else
		{
			buffIdList = Menu_Endless.buffIdList_B;
		}
		
		if (buffIdList.Count <= 0)
		{
			goBuffWindow.SetActive(false);
			return;
		}
		goBuffWindow.SetActive(true);
		
		int childCount = goBuffIconParent.transform.childCount; // 取得したアイコン削除
		if (childCount > 0)
		{
			// Children are destroyed from the last index down to the first.
			for (int i = childCount - 1; i >= 0; i--)
			{
				Destroy(goBuffIconParent.transform.GetChild(i).gameObject);
			}
		}
		
		// The template is active while it is cloned, so the clones start active; it is hidden
		// again after the loop.
		goBuffIconOrigin.SetActive(true);
		
		// Centres the row, with icons 70 apart starting at -(n-1)*35; for example, three icons sit
		// at x -70, 0 and 70.
		int baseX = (buffIdList.Count - 1) * -35 ;
		int offsetX = 70;
		
		int cnt = 0;
		foreach(int buffId in buffIdList)
		{
			GameObject go = Instantiate(goBuffIconOrigin) as GameObject;
			go.transform.parent = goBuffIconParent.transform;
			// The sprite name comes from the buff id padded to two digits; for example, id 5 gives
			// Menu_ArmsIcon_05.
			go.transform.FindChild("ArmsIcon").GetComponent<UISprite>().spriteName = string.Format("Menu_ArmsIcon_{0:D2}", buffId);
			float x = baseX + offsetX * cnt;
			go.transform.localPosition = new Vector3(x, -24, -50);
			go.transform.localScale = new Vector3(1f, 1f, 1f);
			go.name = "BuffIcon" + cnt;
			++cnt;
		}
		goBuffIconOrigin.SetActive(false);
	}
}
