/*
 * Builds a scrollable list with one row per entry of Menu_ExaBattlia.breakRewardList, and hands
 * the first row click to the enclosing Menu_ExaBattlia. OnStart clears the grid and clones the
 * template for each entry. A coroutine then lays the grid out one frame later.
 */
using UnityEngine;
using System.Collections;

public class Menu_ExaBreakReward : MonoBehaviour
{
	/***********************************************************
	 * メニューList用
	 * **********************************************************/
	public GameObject ScrollRoot;
	public GameObject ScrollGrid;
	public GameObject ScrollOriginalObj;
	
	private bool isClick = false;
	
	// Menu_ExaBreakRewardDragContents.cs で実体化
	private void makeContents(int index,Menu_ExaBattlia.BreakRewardData breakreward)
	{
		GameObject goCnt = (GameObject)Instantiate(ScrollOriginalObj);
		goCnt.transform.parent = ScrollGrid.transform;
		// This position is only temporary (index 3 starts at y 600). Reposition in Reset sets the
		// final layout.
		goCnt.transform.localPosition = new Vector3(1000.0f,200 * index,0.0f);
		goCnt.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		goCnt.name = "Contents" + index;
		
		goCnt.GetComponent<Menu_ExaBreakRewardDragContents>().setData(breakreward);
	}
	
	// UICamPrefab.cs から呼ばれる;
	public void OnStart()
	{
		// The template is active while it is cloned, so the clones come out active. It is hidden
		// again after the loop.
		ScrollOriginalObj.SetActive(true);
		
		int cNum = ScrollGrid.transform.childCount;
		if(cNum > 0)
		{
			for(int i = (cNum - 1); i >= 0; i--)
			{
				Destroy(ScrollGrid.transform.GetChild(i).gameObject);
			}
		}
		
		int index = 0;
		foreach(Menu_ExaBattlia.BreakRewardData bData in Menu_ExaBattlia.breakRewardList)
		{
			makeContents(index,bData);
			index++;
		}
		isClick = false;
		ScrollOriginalObj.SetActive(false);
		StartCoroutine("Reset");
	}
	private IEnumerator Reset()
	{
		int cnt = 0;
		while(cnt < 1)
		{
			cnt++;
			yield return cnt;
		}
		// This runs after one yielded frame. Unity removes destroyed rows only at the end of a
		// frame, so the cleared rows no longer affect the grid layout.
		ScrollRoot.transform.localPosition = Vector3.zero;
		ScrollGrid.GetComponent<UIGrid>().Reposition();
		ScrollRoot.GetComponent<BodyCommonDraggableSetting>().clippingReset();
	}
		
	public void ClickListItem(Menu_ExaBattlia.BreakRewardData breakreward)
	{
		if(isClick)
		{
			return;
		}
		// The flag is set before forwarding, so further clicks are ignored until OnStart clears
		// it.
		isClick = true;
		JalvodexUtility.PlaySE_OK();
	
		Transform parent = Find.FindParent(gameObject.transform,"Menu_ExaBattlia");
		parent.GetComponent<Menu_ExaBattlia>().GetBreakReward(breakreward);
	}
}
