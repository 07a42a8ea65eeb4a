/*
 * Builds the scrollable list of achievement rewards for the success screen. OnStart clears the
 * grid, clones the row template once per entry of Menu_ExaBattlia.achieveList and lets each row
 * fill itself from its reward. Reset then lays the grid out one frame later.
 */
using UnityEngine;
using System.Collections;

public class Menu_ExaSuccessAchivement : MonoBehaviour {
    public GameObject ScrollRoot;
    public GameObject ScrollGrid;
    public GameObject ScrollOriginalObj;

    /**
   * リスト項目の生成
   * @param index 並び順
   * @param reward 報酬データ
   */
    private void makeContents(int index, Menu_ExaBattlia.RewardData reward)
    {
        // Each clone is parented to the grid and named by its index. Its x of 1000 holds only
        // until the grid repositions it.
        GameObject Contents = Instantiate(ScrollOriginalObj) as GameObject;
        Contents.transform.parent = ScrollGrid.transform;
        Contents.transform.localPosition = new Vector3(1000f, (float)(200 * index), 0);
        Contents.transform.localScale = new Vector3(1f, 1f, 1f);
        Contents.name = "Contents" + index;
        Contents.GetComponent<Menu_ExaSuccessAchiveDragContents>().setData(reward);
    }

    /**
     * セットアップ
     */
    public void OnStart()
    {
        gameObject.transform.localPosition = new Vector3(0f, 0f, -100f);
        // The template is active only while cloning, so the copies start active.
        ScrollOriginalObj.SetActive(true);
        int childCount = ScrollGrid.transform.childCount;
        if (childCount > 0)
        {
            for (int i = childCount - 1; i >= 0; i--)
            {
                // Children are destroyed last to first. Destroy takes effect at frame end, which
                // is why layout waits for Reset.
                Destroy(ScrollGrid.transform.GetChild(i).gameObject);
            }
        }

        int cnt = 0;
        foreach (Menu_ExaBattlia.RewardData val in Menu_ExaBattlia.achieveList)
        {
            makeContents(cnt, val);
            cnt++;
        }
        ScrollOriginalObj.SetActive(false);
        StartCoroutine("Reset");
    }

    /**
    * ドラッグリセット
    */
    private IEnumerator Reset()
    {
        // After one frame the grid repositions its rows and the drag panel resets its position for
        // the new list.
        int cnt = 0;
        while (cnt < 1)
        {
            cnt++;

            yield return cnt;
        }

        ScrollGrid.GetComponent<UIGrid>().Reposition();
        ScrollRoot.GetComponent<UIDraggablePanel>().ResetPosition();
    }
}
