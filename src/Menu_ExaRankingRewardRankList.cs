/*
 * Lists the rank ranges of the reward category picked by rrListID and marks the range that holds
 * the player. OnStart clears the grid and finds the player's order in myRankingDataList by
 * matching the category's column and turn. It then clones one row for each entry of rrRankList,
 * passing that order to each row, and starts Reset to lay out the grid after one frame. A tapped
 * row's index is stored in rrRankListID before TapRankingRewardRank is called on the parent
 * Menu_ExaBattlia.
 */
using UnityEngine;
using System.Collections;

public class Menu_ExaRankingRewardRankList : MonoBehaviour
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

	void makeContents(Menu_ExaBattlia.RankingRewardRank rDat, int index, int my_order)
	{
		GameObject obj = Instantiate(ScrollOriginalObj) as GameObject;
		obj.transform.parent = ScrollGrid.transform;

		obj.transform.localPosition = new Vector3(1000.0f, 200*index, 0.0f);
		obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		obj.name = "Contents" + index;

		obj.GetComponent<Menu_ExaRankingRewardRankListDragContents>().setData(rDat , index, my_order);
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

		string column = Menu_ExaBattlia.rrList[Menu_ExaBattlia.rrListID].column;
		int turn = Menu_ExaBattlia.rrList[Menu_ExaBattlia.rrListID].turn;
		// Stays -1 when no entry matches; the loop stops at the first entry whose column name and
		// turn both match.
		int my_order = -1;
		foreach(Menu_ExaBattlia.MyRankingData data in Menu_ExaBattlia.myRankingDataList)
		{
			if(string.Compare(data.column_name, column) == 0 && data.turn == turn)
			{
				my_order = data.my_order;
				break;
			}
		}

		//報酬情報一覧情報の生成
		int cnt = 0;
		 foreach(Menu_ExaBattlia.RankingRewardRank data in Menu_ExaBattlia.rrRankList)
		{
			makeContents(data, cnt, my_order);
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
		// One frame passes before layout, so the destroyed rows are no longer counted by
		// Reposition.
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
		// Ignores repeated taps; only OnStart clears isClick again.
		if(isClick == true) return;
		isClick = true;
		
		JalvodexUtility.PlaySE_OK();
		
		//表示したい報酬の順位範囲IDコードの登録
		Menu_ExaBattlia.rrRankListID = ID;

		//バトリア画面に戻る処理
		Transform bProt = Find.FindParent(this.gameObject.transform, "Menu_ExaBattlia");
		bProt.GetComponent<Menu_ExaBattlia>().TapRankingRewardRank();
	}

}
