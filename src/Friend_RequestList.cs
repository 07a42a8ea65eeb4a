/*
 * Rebuilds the request list from Friend_Main.reqFriendList. It activates the template, destroys
 * the old rows, clones the template once per entry and hides the template again. Reset then waits
 * one frame, lays out the grid and restores the saved scroll position.
 */
using UnityEngine;
using System.Collections;

public class Friend_RequestList : MonoBehaviour
{
	public GameObject originalObj;
	public GameObject panelObj;
	public GameObject gridObj;

	public void OnStart(){
		Utility.Log("Friend Request List Init");
		// Clones copy the template's active state, so it is shown while cloning and hidden
		// afterwards.
		originalObj.SetActive(true);

		int delCnt = gridObj.transform.childCount;
		if(delCnt>0){
			// Children are taken from last to first, so the indices still to be visited stay
			// valid.
			for(int i=delCnt-1;i>=0;i--){
				Destroy(gridObj.transform.GetChild(i).gameObject);
			}
		}
		for(int i=0;i<Friend_Main.reqFriendList.Count;i++){
			makeContents(i,Friend_Main.reqFriendList[i]);
		}

		originalObj.SetActive(false);
		Friend_FriendDragContents.isClick = false;
		panelObj.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		StartCoroutine("Reset");
	}

	//1フレーム待機のためのコルーチン
	private IEnumerator Reset() {
		int cnt = 0;
		// The loop yields exactly once, so the layout below runs on the next frame, after the
		// destroyed rows are gone.
		while (cnt < 1) {
			cnt++;
			yield return cnt;
		}
		panelObj.transform.localPosition = Vector3.zero;
		gridObj.GetComponent<UIGrid>().Reposition();
		panelObj.GetComponent<BodyCommonDraggableSetting>().clippingReset();

		panelObj.GetComponent<BodyCommonDraggableSetting>().scrollSaveKeyword = "Friend_RequestList";
		panelObj.GetComponent<BodyCommonDraggableSetting>().autoScrollSaveEnable = true;
		panelObj.GetComponent<BodyCommonDraggableSetting>().loadScrollLater("Friend_RequestList",2);

		MainMenuScript.setScrollBarLength(panelObj.GetComponent<BodyCommonDraggableSetting>());


	}

	private void makeContents(int index,Friend_Main.RequestFriend rfDat){
		GameObject obj = (GameObject)Instantiate(originalObj);
		obj.transform.parent = gridObj.transform;
		// Rows start at x 1000 and y 200 times the index, so index 3 sits at y 600 until
		// Reposition arranges the grid.
		obj.transform.localPosition = new Vector3(1000, 200*index, 0);
		obj.transform.localScale = new Vector3(1, 1, 1);
		obj.name = "RequestItem" + index;
		obj.GetComponent<Friend_RequestDragContents>().setData(rfDat);
	}
	
}
