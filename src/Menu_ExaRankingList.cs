/*
 * Builds the list of ranking categories from Menu_ExaBattlia.rankingItemList. On the first tap it
 * stores the chosen index as rankingID and opens that ranking through the ancestor
 * Menu_ExaBattlia. Rows are numbered by their place in the list, so each row's index is also the
 * rankingItemList index that ranking rows later read their unit from.
 */
using UnityEngine;
using System.Collections;

public class Menu_ExaRankingList : MonoBehaviour
{

    //ドラッグパネルEntry
    public GameObject ScrollRoot = null;
    public GameObject ScrollGrid = null;
    public GameObject ScrollOriginalObj = null;
    private bool isClick = false;

    void makeContents(int index, string title)
    {
        GameObject work = (GameObject)Instantiate(ScrollOriginalObj);
        work.transform.parent = ScrollGrid.transform;
        // Rows start at x 1000 until Reset calls UIGrid.Reposition.
        work.transform.localPosition = new Vector3(1000, 200 * index, 0);
        work.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        work.name = "Contents" + index;
        work.GetComponent<Menu_ExaRankingListDragContents>().setData(title, index);
    }
    // Use this for initialization
    public void OnStart()
    {

        // The template is active while it is cloned so the clones start active, and is switched
        // off afterwards.
        ScrollOriginalObj.SetActive(true);

        int count = ScrollGrid.transform.childCount;
        if (count > 0)
        {
            //子供を削除
            for (int i = count - 1; i >= 0; i--)
            {
                Destroy(ScrollGrid.transform.GetChild(i).gameObject);
            }
        }

        int index = 0;
        foreach (Menu_ExaBattlia.RankingItem rItem in Menu_ExaBattlia.rankingItemList)
        {
            makeContents(index, rItem.name);
            index++;
        }

        // Reopens the list to taps after each rebuild.
        isClick = false;
        ScrollOriginalObj.SetActive(false);
        ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
        ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar.alpha = 0.0f;

        StartCoroutine("Reset");
    }


    IEnumerator Reset()
    {

        // A one-frame wait lets the destroyed rows disappear before Reposition.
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

        if (ScrollRoot.GetComponentInChildren<UIDraggablePanel>().verticalScrollBar.barSize <= 1.0f)
        {
            ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar.alpha = 0.0f;
        }
    }

    public void ClickListItem(int ID)
    {
        // Later taps are ignored until OnStart runs again.
        if (isClick) return;
        isClick = true;
        JalvodexUtility.PlaySE_OK();
        Menu_ExaBattlia.rankingID = ID;
        Transform transform = Find.FindParent(this.gameObject.transform, "Menu_ExaBattlia");
        transform.GetComponent<Menu_ExaBattlia>().TapRankingList();
    }
}
