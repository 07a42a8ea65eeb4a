/*
 * Shows the rank brackets of the chosen ranking reward and marks the bracket that holds the
 * player's rank. OnStart clears the grid, finds the player's rank for the reward chosen by
 * rrListID, builds one row per Menu_Endless.rrRankList entry with that rank, and starts Reset to
 * lay the rows out a frame later. ClickListItem accepts the first click only, stores the row index
 * in rrRankListID, clears isRankingConfrimation and switches to the ranking data screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// ミッションメニューの詳細一覧
/// </summary>
public class Menu_EndlessMissionRankingRankList : MonoBehaviour 
{
	public GameObject ScrollRoot;
	public GameObject ScrollGrid;
	public GameObject ScrollOriginalObj;//スクロールプレハブ
	
	private bool isClick = false;


	/// <summary>
	/// ランキングリストを作ります
	/// </summary>
	/// <param name="rDat">ランキング報酬の順位情報</param>
	/// <param name="index">インデックス</param>
	/// <param name="my_order">自分の順位</param>
	private void makeContents( Menu_Endless.RankingRewardRank rDat, int index, int my_order ) {
		//複製
		GameObject obj = (GameObject)Instantiate( ScrollOriginalObj );
		
		obj.transform.parent = this.ScrollGrid.transform;
		obj.transform.localPosition = new Vector3( 1000f , 200 * index , 0f);
		
		obj.transform.localScale = new Vector3( 1f , 1f , 1f );

		obj.name = "Contents" + index;
		
		Menu_EndlessMissionRankingRankListDragContents list = obj.GetComponent<Menu_EndlessMissionRankingRankListDragContents>();
		list.setData( rDat, index, my_order );//タイトルを設定できます
		
	}	
	
	/// <summary>
	/// 動的リストを作成
	/// </summary>
	public void OnStart ()
	{
		ScrollOriginalObj.SetActive( true ); // 元オブジェクトを一時的に有効化

		int childCnt = this.ScrollGrid.transform.childCount;					//格納されているコンテンツを破棄
		if (childCnt != 0) {
			for (int i = childCnt - 1; i >= 0; i--) {
				Destroy( this.ScrollGrid.transform.GetChild( i ).gameObject );
			}
		}

		//自分の順位を検索
		string clumnn	= Menu_Endless.rrList[ Menu_Endless.rrListID ].column;
		// An entry matches when both its column name and its turn equal those of the chosen
		// reward, and the first match wins.
		int turn		= Menu_Endless.rrList[ Menu_Endless.rrListID ].turn;
		// Stays -1 when no entry matches, and then a row only shows the rank marker if its bounds
		// enclose -1.
		int my_order	= -1;
		foreach ( Menu_Endless.MyRankingData mRankingData in Menu_Endless.myRankingDataList ) {
			if ( ( string.Compare( mRankingData.column_name, clumnn ) == 0 ) && ( mRankingData.turn == turn ) ) {
				my_order	= mRankingData.my_order;
				break;
			}
		}

		// Each row's ID is its position in rrRankList.
		int cnt = 0;
		//ミッションの名前からコンテンツを作っていく
		foreach ( Menu_Endless.RankingRewardRank rDat in Menu_Endless.rrRankList ) {
			//標本をまとめて表示
			makeContents( rDat, cnt, my_order );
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
	/// 表示された時に実行される
	/// つまり戻ってきた時も
	/// </summary>
	/// <returns>The reset.</returns>	
	IEnumerator Reset()
	{
		// The single yield delays the layout by one frame so that the destroyed rows are gone
		// first.
		int cnt = 0;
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

		// This index and the cleared isRankingConfrimation flag are both set before the switch to
		// the ranking data screen.
		Menu_Endless.rrRankListID = ID;

		//まだ確認していない
		Menu_Endless.isRankingConfrimation	= false;
		
		MainMenuScript.changeBodyMenu( "Menu_Endless", Menu_Endless.GoMyself, "startMissionRankingData", null, false, true );
	}
	
}
