/*
 * Builds the medal menu from Menu_ExaBattlia.rewardItem and routes taps to Menu_ExaBattlia. Each
 * row is tagged and positioned by the item's id rather than by its place in the list. isClick lets
 * only the first tap through until OnStart rebuilds the list.
 */
using UnityEngine;
using System.Collections;

public class Menu_ExaMedalList : MonoBehaviour {

	//ドラッグパネルEntry
	public GameObject ScrollRoot = null;
	public GameObject ScrollGrid = null;
	public GameObject ScrollOriginalObj = null;
	private bool isClick = false;

	void makeContents( int index, string title )
	{
		GameObject work = (GameObject)Instantiate(ScrollOriginalObj);
		work.transform.parent = ScrollGrid.transform;
		// y is 200 times the item id, so id 3 sits at 600 until Reset calls UIGrid.Reposition.
		work.transform.localPosition = new Vector3( 1000, 200 * index, 0);
		work.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );
		work.name = "Contents"+index;
		work.GetComponent<Menu_ExaMedalListDragContents>().setData( title, index );
	}
	
	// Use this for initialization
	public void OnStart() {
		
		ScrollOriginalObj.SetActive(true);
		
		int count = ScrollGrid.transform.childCount;
		if( count > 0 ){
			//子供を削除
			for( int i = count- 1; i >=0 ; i-- ){
				Destroy( ScrollGrid.transform.GetChild(i).gameObject );
			}
		}
		
		foreach( Menu_ExaBattlia.RewardItem rItem in  Menu_ExaBattlia.rewardItem ){
			makeContents( rItem.id, rItem.title );
		}
		
		isClick = false;
		ScrollOriginalObj.SetActive(false);
		ScrollRoot.GetComponentInChildren<UIDraggablePanel>().verticalScrollBar =  MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar.alpha = 0.0f;

		StartCoroutine( "Reset" );

	}


	/// <summary>
	/// Waits one frame so the rows destroyed in OnStart are gone before the grid is repositioned.
	/// </summary>
	IEnumerator Reset(){

		int cnt = 0;
		while( cnt < 1 ){
			cnt ++;
			yield return cnt;
		}

		ScrollRoot.transform.localPosition = Vector3.zero;
		ScrollGrid.GetComponent<UIGrid>().Reposition();
		
		ScrollRoot.GetComponent<BodyCommonDraggableSetting>().clippingReset();
		MainMenuScript.setScrollBarLength( ScrollRoot.GetComponent<BodyCommonDraggableSetting>() );

		if( ScrollRoot.GetComponentInChildren<UIDraggablePanel>().verticalScrollBar.barSize <= 1.0f){
			ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar.alpha = 0.0f;
		}
	}

	public void OnClick( int ID )
	{
		if (isClick) return;
		isClick = true;

		JalvodexUtility.PlaySE_OK();
		Menu_ExaBattlia.medalListID = ID;
		// Walks up to the ancestor named Menu_ExaBattlia to reach its Menu_ExaBattlia component.
		Transform transform = Find.FindParent( this.gameObject.transform ,"Menu_ExaBattlia");
		// Only ids 0, 1 and 3 open a screen. Any other id just stores medalListID and leaves
		// isClick set.
		switch (ID) {
		case 0:
			transform.GetComponent<Menu_ExaBattlia>().TapParsonalReward();
			break;
		case 1:
			transform.GetComponent<Menu_ExaBattlia>().TapQuestMedalList();
			break;
		case 3:
			transform.GetComponent<Menu_ExaBattlia>().TapRankingReward();
			break;
		}
	}
}
