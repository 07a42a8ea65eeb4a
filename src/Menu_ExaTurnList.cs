/*
 * Builds the mission day list from Menu_ExaBattlia.personalAchiveCmpList and reports the chosen
 * day to the parent Menu_ExaBattlia. OnStart adds one row per day, placed by turn, then the
 * overall row, whose turn is -1, after the highest day. Reset lays out the grid a frame later and
 * sizes the shared scroll bar. isClick lets only one selection through.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Menu_ExaTurnList : MonoBehaviour {
    public GameObject ScrollRoot;
    public GameObject ScrollGrid;
    public GameObject ScrollOriginalObj;

    bool isClick;
    /// <summary>
    /// The highest day turn seen. The overall row sits at max_index + 1, which is how OnClick
    /// recognises it.
    /// </summary>
    int max_index;

    /**
   * リスト項目の生成
   * @param index 並び順
   * @param title 表示名
   * @param is_cmp 達成済みか
   */
    private void makeContents(int index, string title, bool is_cmp)
    {
        GameObject Contents = Instantiate(ScrollOriginalObj) as GameObject;
        Contents.transform.parent = ScrollGrid.transform;
        Contents.transform.localPosition = new Vector3(1000f, (float)(200 * index), 0);
        Contents.transform.localScale = new Vector3(1f, 1f, 1f);
        Contents.name = "Contents" + index;

        Contents.GetComponent<Menu_ExaTurnDragContents>().setData( title, index, is_cmp);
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
        max_index = 0;
        foreach (Menu_ExaBattlia.PersonalAchieveComp val in Menu_ExaBattlia.personalAchiveCmpList)
        {
            // Turn -1 is the overall entry, held back so it lands after every day row. A row
            // counts as complete when r_num is at most a_num.
            int tmp_turn = val.turn + 1;
            if (tmp_turn == 0) { continue; }//通算は-1で読まれるのでスルー
            makeContents(val.turn, tmp_turn + "日目ミッション", (val.r_num <= val.a_num));
            if (max_index < val.turn) { max_index = val.turn; }
        }
        foreach (Menu_ExaBattlia.PersonalAchieveComp val in Menu_ExaBattlia.personalAchiveCmpList)
        {
            int tmp_turn = val.turn + 1;
            // With days 0 to 4 the overall row gets index 5; with no day rows it gets 1.
            if (tmp_turn == 0) { makeContents(max_index + 1, "通算ミッション", (val.r_num <= val.a_num)); }//通算は-1で読まれる
        }
        isClick = false;
        ScrollOriginalObj.SetActive(false);

        // Hooks the drag panel to the shared scroll bar held by MainMenuScript.
        ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
        StartCoroutine("Reset");
    }


    /**
     * ドラッグリセット
     */
    private IEnumerator Reset()
    {
        int cnt = 0;
        while (cnt < 1)
        {
            cnt++;

            yield return cnt;
        }
        ScrollRoot.transform.localPosition = Vector3.zero;
        ScrollGrid.GetComponent<UIGrid>().Reposition();
        ScrollRoot.GetComponent<BodyCommonDraggableSetting>().clippingReset();
        MainMenuScript.setScrollBarLength(ScrollRoot.GetComponent<BodyCommonDraggableSetting>());
    }

    public void OnClick(int ID)
    {
        if (isClick) { return; }
        isClick = true;
        JalvodexUtility.PlaySE_OK();
        Menu_ExaBattlia.turnNum = ID;
        // Any ID above max_index is the overall row and is passed on as turn -1; with days 0 to 4,
        // index 5 maps to -1.
        if (max_index < ID) { Menu_ExaBattlia.turnNum = -1; }
        Transform parent = Find.FindParent(this.gameObject.transform, "Menu_ExaBattlia");
        parent.GetComponent<Menu_ExaBattlia>().TapParsonalRewardTurn();
    }
}
