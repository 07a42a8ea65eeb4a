/*
 * Shows one page of ranking rows from Menu_ExaBattlia.rankingDataList and lets the user change
 * page or switch between the current and middle ranking. OnStart rebuilds the rows and, when a
 * middle ranking is open, takes over the shared utility button. A frame later, Reset lays out the
 * list and aligns the button bar and text belt to the menu body's edges. The click handlers edit
 * only Menu_ExaBattlia's static page, self and part values; ClickTopRanking alone also calls
 * TapRankingList.
 */
using UnityEngine;
using System.Collections;

public class Menu_ExaRanking : MonoBehaviour {

	public UIButton forward;
	/// <summary>
	/// Set by the first handled tap and cleared only by OnStart, so one tap is taken per rebuild.
	/// </summary>
	bool isClick = false;

	//ドラッグパネルEntry
	public GameObject originalObj;
	public GameObject panelObj;
	public GameObject gridObj;

	public GameObject partChgBtn;
	public GameObject buttonSet;
	public GameObject textBelt;
	public UILabel update_text;

	void makeContents( int index, Menu_ExaBattlia.RankingData rDat )
	{
		GameObject work = (GameObject)Instantiate(originalObj);
		work.transform.parent = gridObj.transform;
		work.transform.localPosition = new Vector3( 1000, 200 * index, 0);
		work.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		work.name = "Contents"+index;
		work.GetComponent<Menu_ExaRankingDragContents>().setData(rDat);
	}

	public void OnStart(){

		partChgBtn.SetActive( false );
		if( Menu_ExaBattlia.isRankingMiddleOpen ){
			//ボタンにメッセージ追加
			UIButtonMessage btnMes = MainMenuScript.UtilityButtonObject.transform.Find("Button").GetComponent<UIButtonMessage>();
			// The utility button's message is redirected here, so tapping it calls ClickPartChg.
			// Its label text depends on rankingPart.
			btnMes.target = this.gameObject;
			btnMes.functionName = "ClickPartChg";
			//テキスト切り替え
			UILabel btnLabl = MainMenuScript.UtilityButtonObject.transform.Find("Button/Label").GetComponent<UILabel>();
			if( Menu_ExaBattlia.rankingPart == 0 ){
				btnLabl.text = "中間ランキングへ";
			}else{
				btnLabl.text = "現在のランキングへ";
			}
		}
		
		originalObj.SetActive(true);

		//前回のグリッドの子を削除
		int count = gridObj.transform.childCount;
		if( count > 0 ){
			//子供を削除
			for( int i = count- 1; i >=0 ; i-- ){
				Destroy( gridObj.transform.GetChild(i).gameObject );
			}
		}
		
		int index = 0;
		foreach( Menu_ExaBattlia.RankingData rDat in  Menu_ExaBattlia.rankingDataList ){
			makeContents( index, rDat );
			index++;
		}

		originalObj.SetActive(false);

		// There is no previous page on page 1.
		if( Menu_ExaBattlia.rankingPage == 1 ){
			forward.isEnabled = false;
		}else{
			forward.isEnabled = true;
		}

		update_text.text = Menu_ExaBattlia.ranking_update_text;

		
		isClick = false;

		panelObj.GetComponent<UIDraggablePanel>().verticalScrollBar =  MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();

		StartCoroutine( "Reset" );
	}

	IEnumerator Reset(){
		
		int cnt = 0;
		while( cnt < 1 ){
			cnt ++;
			yield return cnt;
		}
		
		panelObj.transform.localPosition = Vector3.zero;
		gridObj.GetComponent<UIGrid>().Reposition();
		
		// Unlike the other lists, the clipping is reset with explicit offsets.
		panelObj.GetComponent<BodyCommonDraggableSetting>().clippingReset(new Vector2( 0 , -80 ), new Vector2( 0 , 0 ) );
		MainMenuScript.setScrollBarLength( panelObj.GetComponent<BodyCommonDraggableSetting>() );

        // Each corner marker's position is added to its parent's to get the body edges. The button
        // bar goes to the bottom edge and the text belt to the top.
        Vector3 br = MainMenuScript.MenuBodyBR.transform.parent.localPosition + MainMenuScript.MenuBodyBR.transform.localPosition;
        buttonSet.transform.localPosition = new Vector3(buttonSet.transform.localPosition.x, br.y, buttonSet.transform.localPosition.z);
        Vector3 tl = MainMenuScript.MenuBodyTL.transform.parent.localPosition + MainMenuScript.MenuBodyTL.transform.localPosition;
		textBelt.transform.localPosition = new Vector3( textBelt.transform.localPosition.x, tl.y, textBelt.transform.localPosition.z );
	}

	void ClickTopRanking(){
		if (isClick) return;
		isClick = true;

		JalvodexUtility.PlaySE_OK();
		Menu_ExaBattlia.rankingSelf = 0;
		Menu_ExaBattlia.rankingPage = 1;
		Transform transform = Find.FindParent( this.gameObject.transform, "Menu_ExaBattlia" );
		transform.GetComponent<Menu_ExaBattlia>().TapRankingList();
	}

	void ClickForwardRanking(){
		if (isClick) return;
		isClick = true;

		JalvodexUtility.PlaySE_OK();
		Menu_ExaBattlia.rankingSelf = 0;
		// The page is clamped at 1, though the forward button is already disabled on that page.
		Menu_ExaBattlia.rankingPage--;
		if( Menu_ExaBattlia.rankingPage < 1){
			Menu_ExaBattlia.rankingPage = 1;
		}

	}

	void ClickNextRanking(){
		if (isClick) return;
		isClick = true;

		JalvodexUtility.PlaySE_OK();
		Menu_ExaBattlia.rankingSelf = 0;
		Menu_ExaBattlia.rankingPage++;
	}

	void ClickPartChg(){
		if (isClick) return;
		isClick = true;
		
		JalvodexUtility.PlaySE_OK();
		// Toggles between 0 and 1; any value other than 0 becomes 0.
		if( Menu_ExaBattlia.rankingPart == 0){
			Menu_ExaBattlia.rankingPart = 1;
		}else{
			Menu_ExaBattlia.rankingPart = 0;
		}

	}
}
