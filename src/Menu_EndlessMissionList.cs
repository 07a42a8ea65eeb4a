/*
 * Builds the mission menu list and routes clicks from it. OnStart clears the grid and clones one
 * row per Menu_Endless.rewardItem, using each item's id both as its index and as the ID the row
 * later reports. It then registers the shared scroll bar as transparent and starts Reset to lay
 * the rows out a frame later. OnClick accepts the first click only, stores the ID in
 * Menu_Endless.missionListID and, for IDs 0 and 1, switches the body menu to the personal data
 * screen or the ranking list screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// mission list
/// ミッションメニューの詳細一覧
/// </summary>
public class Menu_EndlessMissionList : MonoBehaviour {

	public GameObject ScrollRoot;
	public GameObject ScrollGrid;
	public GameObject ScrollOriginalObj;//スクロールプレハブ

	/// <summary>
	/// Set by the first OnClick and cleared only by OnStart, so later clicks are ignored until the
	/// list is rebuilt.
	/// </summary>
	bool isClick = false;


	/// <summary>
	/// メニューリストを作ります
	/// </summary>
	/// <param name="index">インデックス</param>
	/// <param name="title">名前</param>
	private void makeContents(int index, string title ) {
		
		//複製
		GameObject obj = (GameObject)Instantiate (ScrollOriginalObj);
		
		obj.transform.parent = this.ScrollGrid.transform;
		// Rows are spaced by item id, not by list position; Reposition in Reset sets the final
		// layout.
		obj.transform.localPosition = new Vector3( 1000f , 200 * index , 0f);
		
		obj.transform.localScale = new Vector3( 1f , 1f , 1f);

		obj.name = "Contents" + index;
		
		Menu_EndlessMissionListDragContents list = obj.GetComponent<Menu_EndlessMissionListDragContents>();
		list.setData( title, index );//タイトルを設定できます
		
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
		
		//ミッションの名前からコンテンツを作っていく
		foreach (Menu_Endless.RewardItem item in Menu_Endless.rewardItem) {
			//標本をまとめて表示
			makeContents( item.id, item.title );
		}

		//クリックできるようにする
		isClick = false;

		ScrollOriginalObj.SetActive( false ); // 元オブジェクトを無効化

		//スクロールバー登録
		this.ScrollRoot.GetComponentInChildren< UIDraggablePanel >().verticalScrollBar	= MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		// The bar starts transparent, and Reset makes it transparent again when barSize is 1 or
		// less.
		this.ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar.alpha = 0.0f;
		StartCoroutine( "Reset" );
	}

	/// <summary>
	/// 動きがおかしいので修正
	/// </summary>
	/// <returns>The reset.</returns>	
	IEnumerator Reset()
	{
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

		//スクロール不要な場合スクロールバーを非表示にする
		if ( this.ScrollRoot.GetComponentInChildren< UIDraggablePanel >().verticalScrollBar.barSize <= 1.0 ) {
			// Reached when barSize is 1 or less, which means the view already holds every row.
			this.ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar.alpha = 0.0f;
		}

	}

	/// <summary>
	/// クリックしたメニューによって分岐させる
	/// </summary>
	/// <param name="ID">クリックしたメニューID</param>
	public void OnClick( int ID )
	{
		if ( isClick ) {
            return;
        }
		isClick	= true;

		JalvodexUtility.PlaySE_OK();

		Menu_Endless.missionListID = ID;
		
		// Other IDs still set isClick and missionListID but switch no screen.
		switch(ID){
			case 0://自分の記録
				MainMenuScript.changeBodyMenu( "Menu_Endless", Menu_Endless.GoMyself, "startMissionPersonalData", null, false, true );
				break;
			case 1://全員の記録
				MainMenuScript.changeBodyMenu( "Menu_Endless", Menu_Endless.GoMyself, "startMissionRankingList", null, false, true );
				break;
		}

	}

}
