/*
 * Builds the list of ranking categories and opens the one the user picks. OnStart clears the grid
 * and clones ScrollOriginalObj once per Menu_Endless.rankingItemList entry, giving each clone its
 * list index as ID. It then hooks the shared main-menu scroll bar and starts Reset. A row click
 * comes back through ClickListItem, which stores the ID in Menu_Endless.rankingID and switches the
 * body menu to Menu_Endless with startRanking.
 */
using UnityEngine;
using System.Collections;

public class Menu_EndlessRankingList : MonoBehaviour {
	public GameObject			ScrollRoot;
	public GameObject			ScrollGrid;
	public GameObject			ScrollOriginalObj;

	private bool isClick = false;

	private void makeContents(int index,string title){
		GameObject obj = (GameObject)Instantiate(ScrollOriginalObj);
		obj.transform.parent = ScrollGrid.transform;
		// This position is provisional; Reset calls UIGrid.Reposition a frame later, which lays
		// the rows out.
		obj.transform.localPosition = new Vector3(1000f, 200 * index, 0f);
		obj.transform.localScale = new Vector3(1f, 1f, 1f);
		obj.name = string.Format("Contents{0}", index);

		Menu_EndlessRankingListDragContents contents = obj.GetComponent<Menu_EndlessRankingListDragContents>();
		contents.setData(title,index);
	}

	public void OnStart(){
		//--- コンテンツの作成 ---
		// 存在するすべての子を削除
		ScrollOriginalObj.SetActive(true);
		int numChildren = ScrollGrid.transform.childCount;
		if( numChildren > 0 ) {
			for( int i = numChildren - 1; i >= 0; i-- ) {
				Destroy( ScrollGrid.transform.GetChild( i ).gameObject );
			}
		}

		int index = 0;
		foreach(Menu_Endless.RankingItem item in Menu_Endless.rankingItemList){
			makeContents(index,item.name);
			index++;
		}

		isClick = false;
		ScrollOriginalObj.SetActive(false);

		//--- スクロールバー座標を合わせる ---
		ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		// The bar stays hidden until Reset has measured the content.
		ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar.alpha = 0f;

		StartCoroutine("Reset");
	}

	private IEnumerator Reset()
	{
		int cnt = 0;
		// Yields once, so the layout below runs one frame after the clones were created.
		while(cnt < 1){
			cnt++;
			yield return cnt;
		}
		
		ScrollRoot.transform.localPosition = Vector3.zero;
		ScrollGrid.GetComponent<UIGrid>().Reposition();
		ScrollRoot.GetComponent<BodyCommonDraggableSetting>().clippingReset();

		//--- 縦スクロールバー設定 ---
		MainMenuScript.setScrollBarLength(ScrollRoot.GetComponent<BodyCommonDraggableSetting>());
		// A bar size of 1 or more means the rows fit the view, so the bar stays invisible.
		if(ScrollRoot.GetComponentInChildren<UIDraggablePanel>().verticalScrollBar.barSize <= 1.0f){
			ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar.alpha = 0.0f;
		}
	}

	public void ClickListItem(int ID){
		// Only OnStart clears this flag, so a second click is ignored until the list is rebuilt.
		if (isClick) {
			return;
		}
		isClick = true;

		JalvodexUtility.PlaySE_OK ();
		Menu_Endless.rankingID = ID;

		MainMenuScript.changeBodyMenu ("Menu_Endless", Menu_Endless.GoMyself, "startRanking", null, false, true);
	}

}
