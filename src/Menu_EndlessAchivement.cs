/*
 * Rebuilds the achievement list: OnStart clears the grid, clones the template row once per entry
 * in Menu_Endless.achieveList, and hides the template again. A coroutine then waits one frame
 * before laying out the grid and resetting the drag panel.
 */
using UnityEngine;
using System.Collections;

public class Menu_EndlessAchivement : MonoBehaviour
{
	public GameObject ScrollRoot;
	public GameObject ScrollGrid;
	public GameObject ScrollOriginalObj;

    private void makeContents(int index, Menu_Endless.RewardData reward)
    {
        GameObject goScroll = (GameObject)Instantiate(ScrollOriginalObj);

        goScroll.transform.parent = this.ScrollGrid.transform;
        // Placeholder position; the UIGrid.Reposition call in Reset sets the final layout.
        goScroll.transform.localPosition = new Vector3(1000, 200 * index, 0);
        goScroll.transform.localScale = new Vector3(1, 1, 1);
        goScroll.name = "Contents" + index;
        goScroll.GetComponent<Menu_EndlessAchiveDragContents>().setData(reward);
    }

	// Use this for initialization
	public void OnStart ()
	{
		this.gameObject.transform.localPosition = new Vector3 (0, 0, -100);

		ScrollOriginalObj.SetActive (true);

		//スクロール要素を一旦全部削除
		int cnt = this.ScrollGrid.transform.childCount;
		if (cnt > 0)
		{
			for (int i = cnt - 1; i >= 0; i--)
			{
				Destroy(this.ScrollGrid.transform.GetChild(i).gameObject);
			}
		}
		// Destroy only takes effect at the end of the frame, so DetachChildren takes the old rows
		// off the grid now and keeps them out of the Reposition pass.
		this.ScrollGrid.transform.DetachChildren();

		int listCount = 0;
        foreach (Menu_Endless.RewardData reward in Menu_Endless.achieveList)
		{
            this.makeContents(listCount, reward);
			listCount++;
		}
		

		ScrollOriginalObj.SetActive (false);
		
		StartCoroutine ("Reset");
	}
	
	IEnumerator Reset ()
	{
		int cnt = 0;

		//１フレ待つ
		while (cnt < 1)
		{
			cnt++;
			yield return cnt;
		}
		ScrollGrid.GetComponent<UIGrid> ().Reposition ();
		ScrollRoot.GetComponent<UIDraggablePanel> ().ResetPosition ();

		yield break;
	}

}
