/*
 * Builds the event-info list. OnStart clears the grid, then adds one row per reward item (category
 * 0, indexed by item id) and one per ranking (category 1, indexed by position). Reset repositions
 * the grid one frame later. Each row calls OnClick, which stores the chosen index in Menu_Endless
 * and switches the body menu to the mission or ranking view; isClick allows only one switch per
 * OnStart.
 */
using UnityEngine;
using System.Collections;

public class Menu_EndlessEventInfo : MonoBehaviour
{
	public GameObject ScrollRoot;
	public GameObject ScrollGrid;
	public GameObject ScrollOriginalObj;
	
	//クリック連打防止
	bool isClick;
	
	void makeContents(int category, int index, string title)
	{
		GameObject go = Instantiate(ScrollOriginalObj) as GameObject;
		go.transform.parent = ScrollGrid.transform;
		// Rows are placed off to the side at x 1000, and the grid Reposition in Reset lays them
		// out.
		go.transform.localPosition = new Vector3(1000, 200 * index, 0);
		go.transform.localScale = new Vector3(1, 1, 1);
		go.name = "Contents" + index;
		
		
		go.GetComponent<Menu_EndlessEventInfoDragContents>().setData(title, category, index);
	}
	
	public void OnStart()
	{
		ScrollOriginalObj.SetActive(true);
		int childCount = ScrollGrid.transform.childCount;
		if (childCount > 0)
		{
			for (int i = childCount - 1; i >= 0; i--)
			{
				Destroy(ScrollGrid.transform.GetChild(i).gameObject);
			}
		}
		
		//特典一覧
		if (Menu_Endless.rewardItem != null)
		{
			foreach (Menu_Endless.RewardItem item in Menu_Endless.rewardItem)
			{
				// Reward rows use item.id as their index, which OnClick later stores as
				// missionListID.
				makeContents(0, item.id, item.title);
			}
		}
		
		//ランキング
		if (Menu_Endless.rankingItemList != null)
		{
			int count = 0;
			foreach (Menu_Endless.RankingItem item in Menu_Endless.rankingItemList)
			{
				makeContents(1, count, item.name + "ランキング");
				++count;
			}
		}
		
		isClick = false;
		
		ScrollOriginalObj.SetActive(false);
		ScrollRoot.GetComponentInChildren<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		// The scroll bar stays hidden until Reset has measured the content.
		ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar.alpha = 0;
		StartCoroutine("Reset");
	}
	
	IEnumerator Reset() {
		int cnt = 0;
		// Yields one frame before repositioning the root and grid.
		while (cnt < 1) {
			cnt++;
			yield return cnt;
		}
		//ロード直後はリストが見えなくなるので、再処理
		ScrollRoot.transform.localPosition = Vector3.zero;
		ScrollGrid.GetComponent<UIGrid>().Reposition();
		ScrollRoot.GetComponent<BodyCommonDraggableSetting>().clippingReset();
		
		MainMenuScript.setScrollBarLength(ScrollRoot.GetComponent<BodyCommonDraggableSetting>());
		// A bar size of 1 or more means all rows fit, so the bar stays hidden.
		if (ScrollRoot.GetComponentInChildren<UIDraggablePanel>().verticalScrollBar.barSize <= 1f) {
			ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar.alpha = 0f;
		}
	}
	
	public void OnClick(int category, int index)
	{
		if (isClick == true)
		{
			return;
		}
		isClick = true;
		JalvodexUtility.PlaySE_OK();
		switch (category)
		{
			case 0:
				Menu_Endless.missionListID = index;
				MainMenuScript.changeBodyMenu("Menu_Endless", Menu_Endless.GoMyself, "startMissionPersonalData", null, false, true);
				break;
			case 1:
				Menu_Endless.rankingID = index;
				MainMenuScript.changeBodyMenu("Menu_Endless", Menu_Endless.GoMyself, "startRanking", null, false, true);
				break;
		}
	}
}
