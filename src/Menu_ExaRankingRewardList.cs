/*
 * Builds a scrolling list of ranking reward categories, one clone of ScrollOriginalObj for each
 * entry of Menu_ExaBattlia.rrList, and reports a tapped entry back to the parent Menu_ExaBattlia.
 * OnStart empties the grid, clones the rows and starts Reset, which waits one frame and then lays
 * out the grid and scroll bar. Each row's Menu_ExaRankingRewardListDragContents calls
 * ClickListItem with its index, and isClick lets only the first tap through until OnStart runs
 * again.
 */
using UnityEngine;
using System.Collections;

public class Menu_ExaRankingRewardList : MonoBehaviour
{
	//--------------------------
	// public変数
	//--------------------------
	public GameObject ScrollRoot = null;
	public GameObject ScrollGrid = null;
	public GameObject ScrollOriginalObj = null;


	//--------------------------
	// private変数
	//--------------------------

	bool isClick = false;			// クリック制御用変数



	//-------------------------
	// private関数
	//-------------------------

	void makeContents(Menu_ExaBattlia.RankingReward rDat, int index)
	{
		// index is the entry's position in rrList; it becomes the row's ID and its temporary y
		// position before UIGrid.Reposition.
		GameObject obj = Instantiate(ScrollOriginalObj) as GameObject;
		obj.transform.parent = ScrollGrid.transform;

		obj.transform.localPosition = new Vector3(1000.0f, 200*index, 0.0f);
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		obj.name = "Contents" + index;

		obj.GetComponent<Menu_ExaRankingRewardListDragContents>().setData(rDat, index);
	}

	//-------------------------
	// public関数
	//-------------------------

	// 初期化関数
	public void OnStart()
	{
		//ドラッグパネル用オリジナルオブジェクトを消されないように表示する
		ScrollOriginalObj.SetActive(true);

		//コンテンツグリッド内を一度空にする
		int childCnt = ScrollGrid.transform.childCount;
		int i;
		if(childCnt > 0)
		{
			for(i=childCnt-1; i>=0; i--)
			{
				Destroy(ScrollGrid.transform.GetChild(i).gameObject);
			}
		}

		//報酬情報一覧情報の生成
		int cnt = 0;
		 // The template is still active here, so every clone starts active; it is hidden again
		 // once the loop ends.
		 foreach(Menu_ExaBattlia.RankingReward data in Menu_ExaBattlia.rrList)
		{
			makeContents(data, cnt);
			cnt++;
		}

		isClick = false;

		ScrollOriginalObj.SetActive(false);

		ScrollRoot.GetComponent<UIDraggablePanel>().verticalScrollBar = MainMenuScript.ScrollBarObject.GetComponent<UIScrollBar>();
		StartCoroutine("Reset");
	}

	// 各種初期化を遅らせる
	IEnumerator Reset()
	{
		// Waits one frame so the rows destroyed above have left the grid before Reposition runs.
		int cnt = 0;
		while(cnt < 1)
		{
			cnt++;
			yield return cnt;
		}

		// ドラッグパネルリセット
		ScrollRoot.transform.localPosition = Vector3.zero;
		ScrollGrid.GetComponent<UIGrid>().Reposition();
		ScrollRoot.GetComponent<BodyCommonDraggableSetting>().clippingReset();
		//スクロールバーの長さを初期化
		MainMenuScript.setScrollBarLength(ScrollRoot.GetComponent<BodyCommonDraggableSetting>());
	}

	// ドラッグパネルリスト内項目の見出しをタップした場合のリストのIDコード挿入
	public void ClickListItem(int ID)
	{
		// ID is an index into rrList; it is stored in rrListID for the rank-range list before the
		// parent Menu_ExaBattlia ancestor is told to switch screens.
		if(isClick == true) return;
		isClick = true;
		
		JalvodexUtility.PlaySE_OK();
		
		//表示したい報酬の順位範囲IDコードの登録
		Menu_ExaBattlia.rrListID = ID;

		//バトリア画面に戻る処理
		Transform bProt = Find.FindParent(this.gameObject.transform, "Menu_ExaBattlia");
		bProt.GetComponent<Menu_ExaBattlia>().TapRankingRewardList();
	}
}
