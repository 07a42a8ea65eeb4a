/*
 * Lists the ranking rewards from Menu_Endless.rrList and opens the rank breakdown of the chosen
 * one. OnStart clears the grid, clones one row per entry with its list position as index,
 * registers the shared scroll bar and starts Reset. Reset waits a frame, then lays out the grid
 * again and resets dragging and the scroll bar. ClickListItem accepts the first click only, stores
 * the index in Menu_Endless.rrListID and switches to the rank list screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// mission list
/// ミッションメニューの詳細一覧
/// </summary>
public class Menu_EndlessMissionRankingList : MonoBehaviour {

	public GameObject ScrollRoot;
	public GameObject ScrollGrid;
	public GameObject ScrollOriginalObj;//スクロールプレハブ
	
	/// <summary>
	/// Blocks repeat clicks after the first ClickListItem until OnStart runs again.
	/// </summary>
	bool isClick = false;
	
	/// <summary>
	/// メニューリストを作ります
	/// </summary>
	/// <param name="rDat">ランキング報酬情報</param>
	/// <param name="index">インデックス</param>
	private void makeContents( Menu_Endless.RankingReward rDat, int index ) {
		//複製
		GameObject obj = (GameObject)Instantiate( ScrollOriginalObj );
		
		obj.transform.parent = this.ScrollGrid.transform;
		obj.transform.localPosition = new Vector3( 1000f , 200 * index , 0f);
		
		obj.transform.localScale = new Vector3( 1f , 1f , 1f);

		obj.name = "Contents" + index;
		
		Menu_EndlessMissionRankingListDragContents list = obj.GetComponent<Menu_EndlessMissionRankingListDragContents>();
		list.setData( rDat, index );//タイトルを設定できます
		
	}	
	
	public void OnStart ()
	{
		ScrollOriginalObj.SetActive( true ); // 元オブジェクトを一時的に有効化

		int childCnt = this.ScrollGrid.transform.childCount;					//格納されているコンテンツを破棄
		if (childCnt != 0) {
			for (int i = childCnt - 1; i >= 0; i--) {
				Destroy (this.ScrollGrid.transform.GetChild (i).gameObject);
			}
		}

		// cnt counts rows in list order, so each row's ID is its index in rrList, which the rank
		// list screen reads back as rrList[rrListID].
		int cnt = 0;
		//ミッションの名前からコンテンツを作っていく
		foreach ( Menu_Endless.RankingReward rDat in Menu_Endless.rrList ) {
			//標本をまとめて表示
			makeContents( rDat, cnt );
			cnt++;
		}
		
		//クリックできるようにする
		isClick = false;

		ScrollOriginalObj.SetActive( false ); // 元オブジェクトを無効化

		//スクロールバー登録
		this.ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar	= MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		StartCoroutine( "Reset" );
	}
	
	/// <summary>
	/// 動きがおかしいので修正
	/// </summary>
	/// <returns>The reset.</returns>	
	IEnumerator Reset()
	{
		int cnt = 0;
		// Yielding once lets the Destroy calls finish before the grid is repositioned.
		while (cnt < 1) {
			cnt ++;
			yield return cnt;
		}

		//コンテンツサイズ変更後に初期化おかしいので修正する
		this.ScrollRoot.transform.localPosition = Vector3.zero;
		
		//位置整列
		this.ScrollGrid.GetComponent<UIGrid>().Reposition();
		
		//ドラッグ情報初期化
		ScrollRoot.GetComponent< BodyCommonDraggableSetting >().clippingReset();
	
		//スクロールバーの長さを設定する
		MainMenuScript.setScrollBarLength( ScrollRoot.GetComponent<BodyCommonDraggableSetting>() );
	}

	/// <summary>
	/// クリックしたメニューによって分岐させる
	/// </summary>
	/// <param name="ID">クリックしたメニューID</param>
	public void ClickListItem( int ID )
	{
		if ( isClick ) {
            return;
        }
		isClick	= true;

		JalvodexUtility.PlaySE_OK();

		Menu_Endless.rrListID = ID;
		
		MainMenuScript.changeBodyMenu( "Menu_Endless", Menu_Endless.GoMyself, "startMissionRankingRankList", null, false, true );

	}
}
