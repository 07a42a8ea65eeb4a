/*
 * Rebuilds the friend grid from Friend_Main.friendList. Old rows are destroyed, and each friend
 * gets a clone of originalObj that is filled by Friend_FriendDragContents.setData. The Reset
 * coroutine then waits one frame before resetting the scroll position, repositioning the grid and
 * restoring the saved scroll.
 */
using UnityEngine;
using System.Collections;

public class Friend_FriendList : MonoBehaviour
{
	public GameObject originalObj;
	public GameObject panelObj;
	public GameObject gridObj;

	//すでに処理が終わってる前提で
	public void OnStart()
	{
		Utility.Log ("Friend List Init");
		// The template is made active so the clones start active. It is hidden again after
		// cloning.
		originalObj.SetActive (true);
		int childNum = gridObj.transform.childCount;
		if (childNum > 0)
		{
			// Removes the children from the end so the remaining indices stay valid during the
			// loop.
			for (int i = childNum - 1; i >= 0; i--)
			{
				Destroy(gridObj.transform.GetChild(i).gameObject);
			}
		}
		for (int i = 0; i < Friend_Main.friendList.Count; i++) {
			makeContents(i,Friend_Main.friendList[i]);
		}

		originalObj.SetActive (false);
		Friend_FriendDragContents.isClick = false;
		panelObj.GetComponent<UIDraggablePanel> ().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		StartCoroutine("Reset");
	}

	private IEnumerator Reset()
	{
		int cnt = 0;
		// Yields exactly once. Destroyed children only disappear after the frame, so Reposition
		// has to run later.
		while(cnt < 1)
		{
			cnt ++;
			yield return cnt;
		}
		
		//スクロールポジション初期化
		panelObj.transform.localPosition = Vector3.zero;
		
		//並び直す
		gridObj.GetComponent<UIGrid>().Reposition();
		panelObj.GetComponent<BodyCommonDraggableSetting>().clippingReset();

		panelObj.GetComponent<BodyCommonDraggableSetting>().scrollSaveKeyword = "Friend_FriendList";
		panelObj.GetComponent<BodyCommonDraggableSetting>().autoScrollSaveEnable = true;
		// Uses the same key as scrollSaveKeyword, so a saved scroll position for this list can be
		// restored.
		panelObj.GetComponent<BodyCommonDraggableSetting>().loadScrollLater("Friend_FriendList" , 2);
		
		//スクロールバーのサイズを設定する
		MainMenuScript.setScrollBarLength(panelObj.GetComponent<BodyCommonDraggableSetting>());
	}


	//アイテム欄のコンテンツを作成
	void makeContents(int index,Friend_Main.Friend fDat)
	{
		GameObject item = GameObject.Instantiate(originalObj) as GameObject;
		item.transform.parent = gridObj.transform;
		// Reset's grid Reposition replaces this position.
		item.transform.localPosition = new Vector3(1000f,200 * index, 0f);
		item.transform.localScale = new Vector3(1f,1f, 1f);
		item.name = "FriendItem" + index;
		
		//フレンドデータをセット 
		item.GetComponent<Friend_FriendDragContents> ().setData (fDat);

	}
	
	
}
