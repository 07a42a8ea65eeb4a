/*
 * Fills the achievement scroll list with reward rows. OnStart() lists every unachieved reward, and
 * OnStart(floor) lists the rewards recorded for one floor. A coroutine then raises widget depths
 * and, one frame later, repositions the grid and resets the scroll. Closing by the OK button or
 * the back key hides the window and sends messageName to messageObject when the object is set and
 * active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Menu_EndlessFloorMapAchivement : MonoBehaviour
{
	public GameObject ScrollRoot;
	public GameObject ScrollGrid;
	public GameObject ScrollOriginalObj;

	public GameObject messageObject;
	public string messageName;
	
	void makeContents(int index, Menu_Endless.RewardData reward)
	{
		GameObject go = Instantiate(ScrollOriginalObj) as GameObject;
		go.transform.parent = ScrollGrid.transform;
		go.transform.localPosition = new Vector3(1000, 200 * index, -100);
		go.transform.localScale = new Vector3(1, 1, 1);
		go.name = "Contents" + index;
		
		go.GetComponent<Menu_EndlessAchiveDragContents>().setDataForFloorMap(reward);
	}
	
	public void OnStart()
	{
		// Moved forward to z -100 before the list is rebuilt.
		gameObject.transform.localPosition = new Vector3(0,0,-100);

		ScrollOriginalObj.SetActive(true);
		int childCount = ScrollGrid.transform.childCount;
		if (childCount > 0)
		{
			for (int i = childCount - 1; i >= 0; i--)
			{
				Destroy(ScrollGrid.transform.GetChild(i).gameObject);
			}
		}
		// Detaching now keeps the rows awaiting destruction out of the grid before new rows are
		// added.
		ScrollGrid.transform.DetachChildren();
		
		int count = 0;
		foreach (Menu_Endless.RewardData reward in Menu_Endless.notAchievedList)
		{
			makeContents(count, reward);
			++count;
		}
		ScrollOriginalObj.SetActive(false);
		StartCoroutine("Reset");
	}
	
	public void OnStart(int floor)
	{
		gameObject.transform.localPosition = new Vector3(0,0,-100);
		
		ScrollOriginalObj.SetActive(true);
		int childCount = ScrollGrid.transform.childCount;
		if (childCount > 0)
		{
			for (int i = childCount - 1; i >= 0; i--)
			{
				Destroy(ScrollGrid.transform.GetChild(i).gameObject);
			}
		}
		ScrollGrid.transform.DetachChildren();
	
		// The given floor must have an entry in floorMapAchievedDic.
		List<Menu_Endless.RewardData> rewardList = Menu_Endless.floorMapAchievedDic[floor].rewardList;
		
		int count = 0;
		foreach (Menu_Endless.RewardData reward in rewardList)
		{
			makeContents(count, reward);
			++count;
		}
		ScrollOriginalObj.SetActive(false);
		StartCoroutine("Reset");
	}
	
	IEnumerator Reset() {
		
		int cnt = 0;
		
		//ボタンスプライトが埋もれたりするので補正
		UILabel[] ulcs = ScrollGrid.GetComponentsInChildren<UILabel>();
		if (ulcs != null && ulcs.GetLength(0) > 0)
		{
			foreach (UILabel ul in ulcs)
			{
				// Every label and sprite is raised by one depth at once, before the one-frame
				// wait.
				ul.depth += 1;
			}
		}
		
		UISprite[] uscs = ScrollGrid.GetComponentsInChildren<UISprite>();
		if (uscs != null && uscs.GetLength(0) > 0)
		{
			foreach (UISprite us in uscs)
			{
				us.depth += 1;
			}
		}
		
		//ロード直後はリストが見えなくなるので、再処理
		while (cnt < 1) {
			cnt++;
			yield return cnt;
		}
		ScrollGrid.GetComponent<UIGrid>().Reposition();
		ScrollRoot.GetComponent<UIDraggablePanel>().ResetPosition();
	}
	
	void Update()
	{
		// The back key is ignored while the next-battle UI is moving.
		if(Menu_EndlessNextBattle.isNextUIMove == false && Input.GetKeyDown(KeyCode.Escape)){
			Utility.Log("Menu_EndlessFloorMapAchivement Press Baack Key");
			ClickAchiveOK();
		}
	}
	
	void ClickAchiveOK()
	{
		JalvodexUtility.PlaySE_OK();
		// The window hides itself first; the follow-up message is sent only when messageObject is
		// active and messageName is not empty.
		gameObject.SetActive(false);
		if (messageObject != null)
		{
			if (messageObject.activeSelf == true)
			{
				if (string.IsNullOrEmpty(messageName) == false)
				{
					messageObject.SendMessage(messageName);
				}
			}
		}
	}
}
